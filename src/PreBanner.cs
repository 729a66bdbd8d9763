/*
 * Shows a pre-close banner image and opens its link. Start makes sure a GameManager exists, and
 * the texture for bannerID is then polled until GameManager has downloaded it. myStar is shown
 * only while a texture is present.
 */
using UnityEngine;

public class PreBanner : MonoBehaviour {
	
	/// <summary>
	/// Has to be between 1 and 3 to ever get a texture, since GameManager fetches only those.
	/// </summary>
	public int bannerID = 1;
	public GameObject myStar;
	
	// Use this for initialization
	void Start () {
		GameManager.instantiate();
		LoadTexture();
	}
	
	// Update is called once per frame
	void Update () {
        // Polling covers the texture arriving after Start, once the download coroutine has
        // finished.
        if (!textureSet)
            LoadTexture();
	}
	
	bool textureSet = false;
	void LoadTexture() {
		if(GameManager.Instance!=null) {
			if(GameManager.Instance.GetPreBannerTexture(bannerID) != null)
			{
				AdvertButton buttonRef = GetComponent<AdvertButton>();
				if(buttonRef) {
					buttonRef.setTexture(GameManager.Instance.GetPreBannerTexture(bannerID));
				}
				
				// myStar must be assigned, because it is toggled on every poll.
				myStar.SetActive (true);
			} 
			else { 
				myStar.SetActive (false);
			}
		}
	}
	
	public void OnClick()
	{
		string url = GameManager.Instance.GetPreAdURL(bannerID);
		// An unknown or unfilled banner gives an empty URL, so nothing opens.
		if(url != string.Empty)
			Application.OpenURL(url);
		
	}
}

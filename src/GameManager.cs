/*
 * Holds pre-close banner data for other scripts. On Start it registers itself as Instance and runs
 * a coroutine that downloads a JSON slot list, files each slot's link and image URL under a banner
 * index taken from the slot id's last digit, and then downloads the images for banners 1 to 3. The
 * getters return empty or null until that data has arrived, and whenever an index is out of range.
 */
using UnityEngine;
using System.Collections;
using SimpleJSON;

// I know this is rudimentary, works though :)
public class GameManager : MonoBehaviour {
		
	public static GameManager Instance;
	private const string preCloseUrl = "http://ads.example/ad/23.json";
	
	
	/// <summary>
	/// Four entries per array, indexed by banner id; unfilled entries stay empty or null.
	/// </summary>
	string[] preBannerURL = {string.Empty, string.Empty, string.Empty, string.Empty};
	string[] preBannerImageURL = {string.Empty, string.Empty, string.Empty, string.Empty};	
	Texture[] preBannerTextures = new Texture[4];
		
	// Use this for initialization
	void Start () {
		Instance = this;
		StartCoroutine("FetchPreCloseBannerData");
	}
	
	/// <summary>
	/// Creates a GameManager on a new object only when none is registered; that component's Start
	/// then begins the download.
	/// </summary>
	public static void instantiate() {
		if (Instance == null) Instance = new GameObject("GameManager").AddComponent<GameManager>();
	}
	
	//-----------------------------------------------------------------------------------
	public string GetPreAdURL(int bannerID = 0) 
	{
		// Ids outside 0 to 3 give an empty string instead of throwing.
		if((bannerID>-1)&&(bannerID<preBannerURL.Length))	
			return preBannerURL[bannerID];
		return string.Empty;
	}
	
	
	//-----------------------------------------------------------------------------------
	public Texture GetPreBannerTexture(int bannerID = 0)	
	{
		if((bannerID>-1)&&(bannerID<preBannerTextures.Length))
			return preBannerTextures[bannerID];
		return null;
	}
	
	
	//-----------------------------------------------------------------------------------
	IEnumerator FetchPreCloseBannerData()
	{
		WWW wwwJSON = new WWW(preCloseUrl);
		yield return wwwJSON;
		// On a network error the coroutine stops, leaving every URL empty and every texture null.
		if (wwwJSON.error != null) {
			wwwJSON.Dispose();
			yield break;
		}
		JSONNode rootNode = JSON.Parse (wwwJSON.text);
		foreach (JSONNode node in rootNode["slots"].AsArray)
		{
			string slotid = (string)node["slotid"];
			int bannerID;
			// The banner index is the slot id's final character read as a digit, so "slot2" maps
			// to 2, and ids not ending in a digit are skipped.
			if(string.IsNullOrEmpty(slotid) || !int.TryParse(new string(slotid[slotid.Length-1],1), out bannerID))
				continue;
			if(bannerID < 0 || bannerID >= preBannerURL.Length || bannerID >= preBannerImageURL.Length)
				continue;
			preBannerURL[bannerID] = (string)node["adurl"];
			preBannerImageURL[bannerID] = (string)node["imgurl"];
			// Any query string is cut off the image URL, so "banner.png?v=3" becomes "banner.png".
			int queryIndex = preBannerImageURL[bannerID].IndexOf ("?");
			if(queryIndex > -1)
				preBannerImageURL[bannerID] = preBannerImageURL[bannerID].Substring(0,queryIndex);
		}
		wwwJSON.Dispose();
		
		// Only indices 1 to 3 are fetched, one after another, so banner 0 never gets a texture
		// here.
		for (int i=1; i<=3; ++i)
		{
			WWW wwwImage = new WWW(preBannerImageURL[i]);
			yield return wwwImage;
			preBannerTextures[i] = wwwImage.texture;
			wwwImage.Dispose();
		}	
	}
	
	
	
}

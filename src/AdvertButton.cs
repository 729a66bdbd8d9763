using UnityEngine;

/// <summary>
/// Moo advert button. Also manages pre close 
/// </summary>
public class AdvertButton : MonoBehaviour {

  
    public GUITexture adTexture;
	
	/// <summary>
	/// The ad U. remember if it is set from an advert that we 
	/// don't want it over written by for example prefered location if user clicks too quickly.
	/// </summary>
	public static string adURL = string.Empty;
	
	/// <summary>
	/// Is this button the one in the main menu or not 
	/// </summary>
	public bool isMain = false;
	
	/// <summary>
	/// The self reference, so there is no need for the "Find" call which is expensive. 
	/// </summary>
	public static AdvertButton self;

	
	//-----------------------------------------------------------------------------------
	void start() {
		if(isMain){
			self = this;
		}
		
	}
	
	
	//-----------------------------------------------------------------------------------
	void Awake() {
		// Only the main-menu button registers as self; the last main one awakened wins.
		if(isMain){
			self = this;
		}
	}
	
	
	//-----------------------------------------------------------------------------------
	public static void hide() {

		// hide and show do nothing until a main button has awoken.
		if(self != null) {
			self.gameObject.SetActive(false);	
		}
	}
	
	
	
	//-----------------------------------------------------------------------------------
	public static void show() {

		if(self != null) {
			self.gameObject.SetActive(true);	
		}
	}
	
	
	
	//-----------------------------------------------------------------------------------
	public void setTexture(Texture inTexture) {
		GUITexture g = GetComponent<GUITexture>();
		if(g!=null) {
			g.texture = inTexture;
		}
	}
	
	
	
	//-----------------------------------------------------------------------------------
	public void forceUpdate() {
		// Lets callers rescale right after a texture change instead of waiting a frame.
		Update();
	}
	
	
	//-----------------------------------------------------------------------------------
	void Update () {
	
		GUITexture g = GetComponent<GUITexture>();
		if(g!=null) {
			Texture t = g.texture;
			
			if(t!=null) {
	
				float widthRatio  = (float)t.width / Screen.width;
				float heightRatio = (float)t.height / Screen.height;
				float scaleFactor = 0.35f;
				if(isMain) {
					
					// On finished level 20 the main button shrinks and moves up; level 0 also
					// shrinks but keeps its position.
					if(BodyTrigger.finish == true && Menu_LevelSelect.currentLevelID==20) {
						
						scaleFactor = 0.3f;	
						transform.localPosition = new Vector3 (0.5f, 0.7f , 0f); 

					}
					
					
					if(Menu_LevelSelect.currentLevelID==0) {
						scaleFactor =0.3f;	
					}
				}
				else {
					scaleFactor = 0.25f;
				}
		
				// Keeps the texture's on-screen aspect. E.g. 512x256 on 1024x768 gives ratios 0.5
				// and 0.333, so y = 0.35 * 0.667 ≈ 0.233.
				g.transform.localScale = new Vector3 (scaleFactor, scaleFactor * (heightRatio/widthRatio) ,1f); 
			}
		}
	}
}

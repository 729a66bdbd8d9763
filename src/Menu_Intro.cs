/*
 * Drives the intro screen: each frame it aims the follow camera, tries once to add an in-app
 * advert and a top-right ad, then reveals the advert button after a countdown. gogo opens level
 * select and resets these flags so they run again next time.
 */
using UnityEngine;

public class Menu_Intro : MonoBehaviour {
	
	public GameObject levelSelect;
	public GameObject moreGamesButton;
	
	public GameObject followObj;
	public GameObject lookObj;
	
	static bool addedIAS;
	static bool addedAdmob;
	
	void Start(){
		self = this;
		this.gameObject.SetActive(true);
		// Testing mode wipes saved progress and the rate-screen flag.
		if( Persistent.testing ){
			PlayerPrefs.SetInt("shownRateScreen",0);
			PlayerPrefs.SetInt("medal",0);
			PlayerPrefs.SetFloat("best",0);
			PlayerPrefs.Save();
		}
	}
	public static Menu_Intro self = null;
	int frameCount;
	int fixedFrameCount;
	int framesSinceIAS = -1;
	
	void FixedUpdate(){
		fixedFrameCount++;
	}
	bool escWasDown;
	void Update(){
		if( self != null && CameraFollow2D.self != null ){
			CameraFollow2D.self.camLookTarget = self.lookObj.transform;
			CameraFollow2D.self.camPosTarget = self.followObj;
		}
		
		if( Persistent.self != null ){
			// Retried every frame until simpleAdvert succeeds.
			if( !Persistent.disableIAS && !addedIAS && IASConnect.has_downloaded_adverts ){
				addedIAS = IASConnect.simpleAdvert(true);
				if( addedIAS ){
					// Starting at 20, the countdown reaches -1 on the 21st Update, when the button
					// is shown.
					framesSinceIAS = 20;
					if( AdvertButton.self != null ){
						AdvertButton.self.forceUpdate();
					}
				}
			}
			
			if( !Persistent.disableAds && !addedAdmob ){
				addedAdmob = true;
				AdHandler.showTopRightAdvert(true,false);
			}
			
			if( addedIAS && framesSinceIAS > -1 ){
				framesSinceIAS--;
				if( AdvertButton.self != null ){
					AdvertButton.self.forceUpdate();
				}
				if( framesSinceIAS == -1 ){
					AdvertButton.show();
				}
			}
		}
		
		Persistent.checkEscapeKeyForExitScreen();
		
		frameCount++;
		
	}
	
	public static void gogo(){
		if( self != null ) self.gogogo();
	}
	private void gogogo(){
		this.levelSelect.SetActive(true);
		Menu_LevelSelect.show(false);
		this.gameObject.SetActive(false);
		AdvertButton.hide();
		// Cleared so the adverts are added again on the next intro.
		addedIAS = false;
		addedAdmob = false;
		frameCount = 0;
		framesSinceIAS = -1;
	}
}

/*
 * A GUITexture button whose public flags choose what a click does. A component with several flags
 * set runs every matching action in one click. Update counts down a lockout timer, handles the
 * Return/Space, R and Escape shortcuts once unlocked, then asks clicked() whether a full press and
 * release landed on the texture, and dispatches. A button reacts only while the second camera's
 * enabled state matches its secondCamera flag. clickTimer, wasDownInside, lastNumTouches and
 * had_period_where_no_fingers_down carry the press state between frames.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

	/// <summary>
	/// Lockout length in frames. Update decrements while above -1 and input is accepted only at -1,
	/// so a value of 10 gives eleven locked frames.
	/// </summary>
	const int clickTimerDefault = 10;

	public bool secondCamera;

	public bool buttonActive;

	public bool restartButton;

	public bool menuButton;

	public bool nextButton;

	public bool yesEnjoyButton;
	
	public bool yesRateButton;

	public bool noRateButton;

	public bool fastButton;

	public bool analogueButton;

	public bool digitalButton;

	public bool touchButton;

	public bool tiltButton;

	public bool restartIngame;

	public bool exitIngame;

	public bool submitButton;

	public bool highScoresButton;

	public bool adButton;

	public bool moreGamesButton;

	public bool briefButton;

	public bool preExit_AdButton;

	public bool preExit_ContinueButton;

	public bool preExit_ExitButton;

	public bool rateMeButton;

	/// <summary>
	/// Static, so it is shared by every instance; it is opened when any adButton is clicked.
	/// </summary>
	static public string adURL = "";

	int clickTimer = clickTimerDefault;
	bool wasDownInside;
	int lastNumTouches;

	/// <summary>
	/// Restarts the lockout so the button ignores input for the next frames.
	/// </summary>
	public void reLockButton(){
		clickTimer = clickTimerDefault;
	}

	void Start () {
		
	}
	
	/// <summary>
	/// Rest scale read in Awake; clicked() grows it by 0.01 per axis while a press is held.
	/// </summary>
	public Vector3 startSize;
	void Awake(){
		// The last adButton to wake becomes the static currentAdvertButton.
		if( adButton ){
			currentAdvertButton = this;
			reLockButton();
		}
		startSize = transform.localScale;
	}
	
	bool had_period_where_no_fingers_down;
	/// <summary>
	/// On desktop this only checks the cursor is over the texture, whatever the mouse buttons are
	/// doing.
	/// </summary>
	bool anyFingersDown(){
		if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ){
			foreach( var t in Input.touches ){
				if( GetComponent<GUITexture>().HitTest( t.position ) ) return true;
			}
		}else{
			return GetComponent<GUITexture>().HitTest( Input.mousePosition );
		}
		return false;
	}
	
	/// <summary>
	/// Returns true at most once per completed press. Nothing registers until one frame has been
	/// seen with nothing over the button, nor while the lockout runs.
	/// </summary>
	bool clicked () {
		
		// When the back screen swaps cameras, this makes only buttons with secondCamera set
		// respond.
		if( secondCamera && !Persistent.self.secondCamera.enabled ) return false;
		if( !secondCamera && Persistent.self.secondCamera.enabled ) return false;
		
		//we need to wait until nothing is pressed before registering anything, get rid of false positives
		if( !had_period_where_no_fingers_down ){
			// This branch never reports a click; it only waits for the button area to be clear.
			had_period_where_no_fingers_down = !anyFingersDown();
		}else{
			
			// Clearing here means a press that began during the lockout cannot finish as a click.
			if( clickTimer > -1 ){
				wasDownInside = false;
				return false;
			}
			
			//only register multiple touchscreen presses if one has been to of the buttons bounds
			if( Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer ){
				// On touch, a click is the total touch count dropping after a touch was over the
				// button. Example: one finger on the button sets lastNumTouches to 1; lifting it
				// gives 0 < 1, so true. Dragging off without lifting clears wasDownInside at the
				// later check.
				bool outsideAll = true;
				int numTouches = Input.touches.Length;
				foreach( var t in Input.touches ){
					if( GetComponent<GUITexture>().HitTest( t.position ) ) outsideAll = false;
				}
				
				if( !outsideAll ){
					wasDownInside = true;
				}
				if( wasDownInside && lastNumTouches > numTouches ){
					wasDownInside = false;
					lastNumTouches = numTouches;
					return true;
				}
				if( outsideAll ) wasDownInside = false;
				
				lastNumTouches = numTouches;
			}else if( GetComponent<GUITexture>().HitTest( Input.mousePosition ) ){
				
				// With a mouse, the press must begin and end over the texture; leaving it in
				// between clears the press below.
				if( Input.GetMouseButtonDown(0) ){
					wasDownInside = true;
				}
				
				if( Input.GetMouseButtonUp(0) ){
					if( wasDownInside ){
						wasDownInside = false;
						return true;
					}
					wasDownInside = false;
				}
				
			}else{
				wasDownInside = false;
			}
			
		
			if( wasDownInside ){
				transform.localScale = startSize + new Vector3(0.01f,0.01f,0.01f);
			}else{
				// Ad buttons keep whatever scale they have instead of being reset.
				if( !adButton && !preExit_AdButton )transform.localScale = startSize;
			}
		
			return false;
		}
		
		
		return false;
	}
	
	/// <summary>
	/// Counted per instance, so each restart button keeps its own tally.
	/// </summary>
	int numResets;
	bool escWasDown;
	void Update(){
		
		if( clickTimer > -1 ) clickTimer--;
		
		// The shortcuts share the lockout with clicks, so a key cannot fire during the frames
		// after a click.
		if( clickTimer == -1 ){
			if( Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.Space) ){
				if( nextButton ){
					reLockButton();
					doNextLevel();
				}
				if( restartButton){
					Menu_LevelSelect.restartLevel();
					reLockButton();
				}
				if( briefButton){
					Menu_LevelSelect.loadFromBrief();
					reLockButton();
				}
			}
			
			if( Input.GetKeyDown(KeyCode.R) && restartIngame ){
				Menu_LevelSelect.restartLevel();
			}
			
			// Escape acts on release, and only if its press was also seen while unlocked.
			if( Input.GetKeyUp(KeyCode.Escape) && escWasDown ){
				escWasDown = false;
				if( preExit_ContinueButton ){
					reLockButton();
					Menu_Ingame.hideBackScreen();
				}
			}
			if( Input.GetKeyDown(KeyCode.Escape) ) escWasDown = true;
			
		}
		
		
		if( clicked() ){
			// Keeps the clear-area wait satisfied, and 40 locks the button for about 41 frames,
			// longer than reLockButton's default.
			had_period_where_no_fingers_down = true;
			if( Persistent.self != null ) SoundHandler.playClip( SoundHandler.self.clip_button, true, 1f);
			clickTimer = 40;
			if( briefButton){
				Menu_LevelSelect.loadFromBrief();
			}
			if( adButton ){
				if( GoogleAnalytics.Instance != null)GoogleAnalytics.Instance.LogEvent("IAS Clicks", adURL, "", 0);
				Application.OpenURL( adURL );
			}
			if( submitButton ){
				Persistent.Toast("Connecting...");
				PlayConnect.shareScore( PlayerPrefs.GetFloat("best",0) );
			}
			if( rateMeButton ){
				StaticBits.RateMe();
			}
			if( highScoresButton ){
				Persistent.Toast("Connecting...");
				PlayConnect.showLeaderboard();
			}
			
			if( restartButton || restartIngame ){
				Menu_LevelSelect.restartLevel();
				if( GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("Level Restarts", "Level " + Menu_LevelSelect.currentLevelID, "", 0);
				numResets++;
				// The large ad shows on this button's 5th, 10th, 15th and later multiples of five
				// restarts.
				if( numResets >= 5 && numResets % 5 == 0 ) AdHandler.showLargeAd();
			}
			if( touchButton){
				ControlHandler.tilt_enabled = false;
				Menu_Ingame.hideSelectionScreen();
			}
			if( tiltButton){
				ControlHandler.tilt_enabled = true;
				Menu_Ingame.hideSelectionScreen();
			}
			if( menuButton || exitIngame){
				Menu_LevelSelect.show(false);
				if( GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("Levelselect returns", "Level " + Menu_LevelSelect.currentLevelID, "", 0);
			}
			if( nextButton){
				doNextLevel();
			}
			if( noRateButton ){
				doNextLevel();
			}
			if( yesEnjoyButton ){
				Menu_Ingame.showRateScreen();
			}
			if( yesRateButton ){
				StaticBits.RateMe();
				Menu_LevelSelect.show(false);
			}
			if( moreGamesButton ){
				if( GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("MoreGames Clicks", Menu_LevelSelect.currentLevelID.ToString(), "", 0);
				Application.OpenURL(StaticBits.moreGamesURL);
			}
			if( preExit_AdButton ){
				if( GetComponent<PreBanner>() ){
					GetComponent<PreBanner>().OnClick();
				}
				if( GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("Backscreen IAS Click", "During level " + Menu_LevelSelect.currentLevelID, "", 0);
			}
			if( preExit_ContinueButton ){
				Menu_Ingame.hideBackScreen();
			}
			if( preExit_ExitButton ){
				if( GoogleAnalytics.Instance != null) GoogleAnalytics.Instance.LogEvent("Backscreen Quit", "Quit during level " + Menu_LevelSelect.currentLevelID, "", 0);
				Application.Quit();
			}
			
			// The control choice needs both singletons. It stores analogue or digital before gogo
			// leaves the intro.
			if( Persistent.self != null && Menu_Intro.self != null ){
				if( digitalButton){
					Persistent.analogue = false;
					Menu_Intro.gogo();
					if( Application.platform == RuntimePlatform.Android ){
						NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
					}
				}
				if( analogueButton){
					Persistent.analogue = true;
					Menu_Intro.gogo();
					if( Application.platform == RuntimePlatform.Android ){
						NativeTools.doToast("Don't forget to rate the game if you enjoy it!");
					}
				}
				
			}
		}
	}
	
	/// <summary>
	/// From level 12 on, the first call ever shows the rate screen instead of advancing. Both the
	/// saved pref and the session flag must be unset. Example: at level 13 with neither set, the
	/// rate screen opens and both get set. Otherwise it advances, except at level 20, which returns
	/// to level select.
	/// </summary>
	void doNextLevel(){
		if( Menu_LevelSelect.currentLevelID >= 12 && PlayerPrefs.GetInt("shownRateScreen") != 1 && !Persistent.shownRateScreen ){
			PlayerPrefs.SetInt("shownRateScreen",1);
			Persistent.shownRateScreen = true;
			Menu_Ingame.showRateScreen();
		}else if( Menu_LevelSelect.currentLevelID != 20 ) 
			Menu_LevelSelect.nextLevel();
		else
			Menu_LevelSelect.show(false);
	}
	
	public static MenuButton currentAdvertButton;
	
	void OnMouseEnter(){buttonActive = true;}

	void OnMouseExit(){buttonActive = false;}
	
}

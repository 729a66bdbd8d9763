/*
 * Static front for one persistent in-game menu object that holds the overlay screens; callers use
 * static show/hide methods that toggle them through self. Awake keeps the first instance across
 * scene loads and destroys later copies. A brief first asks touch or tilt if never asked, and
 * hideSelectionScreen then reopens the brief for the cached level. The back screen swaps cameras
 * and pauses play, and the restart screen updates the saved best distance and medal. Only clearMe
 * checks that self exists.
 */
using UnityEngine;

public class Menu_Ingame : MonoBehaviour {

    public static Menu_Ingame self;

    public GameObject WinScreen;

    public GameObject WinScreenLastLevel;

	public GameObject RestartScreen;
	public GameObject MenuBackground;

	public GameObject enjoyScreen;
	public GameObject rateScreen;

	public GameObject clickGuard;

    public GameObject RestartScreenBasic;

    public GameObject briefScreen;
    public GameObject backScreen;

    public GameObject errorScreen;

    public BriefReader briefReader;

    public GameObject selectionScreen;
    
    public GUIText medalText1;
    public GUIText medalText2;

    public GUIText bestScore1;
    public GUIText bestScore2;

    public GUIText myScore1;
    public GUIText myScore2;

    public GUIText restartText1;
    public GUIText restartText2;

    public GUIText winText1;
    public GUIText winText2;
	
	private static bool created = false;

    /// <summary>
    /// Stored in PlayerPrefs as 1 or 0, so the touch/tilt question is asked once across sessions.
    /// </summary>
    public static bool touchTiltHasAsked {
        get {
            return PlayerPrefs.GetInt("has_asked_touchtilt",0) > 0;
        }
        set {
            PlayerPrefs.SetInt("has_asked_touchtilt", (value?1:0));
        }
    }

    /// <summary>
    /// Static, so the large ad tied to the first brief shows once per run.
    /// </summary>
    public static bool shownOneBrief = false;

    /// <summary>
    /// Level remembered so hideSelectionScreen can open the right brief after the control choice.
    /// </summary>
    private static int briefCache = 0;

    /// <summary>
    /// Hides every overlay; does nothing before an instance exists.
    /// </summary>
    public static void clearMe(){
        if( self != null ){
            self.WinScreen.SetActive(false);
            self.WinScreenLastLevel.SetActive(false);
            self.RestartScreen.SetActive(false);
            self.MenuBackground.SetActive(false);
            self.enjoyScreen.SetActive(false);
            self.rateScreen.SetActive(false);
            self.clickGuard.SetActive(false);
            self.RestartScreenBasic.SetActive(false);
            self.briefScreen.SetActive(false);
            self.backScreen.SetActive(false);
            self.selectionScreen.SetActive(false);
            self.errorScreen.SetActive(false);
        }
    }

    void Awake(){
		
		if( !created ){
			DontDestroyOnLoad( gameObject );
			created = true;
            self = this;
            if( clickGuard != null ){
                // Sized once from the screen at wake, so the guard covers the whole screen at that
                // resolution.
                clickGuard.GetComponent<GUITexture>().pixelInset = new Rect(0,0,Screen.width,Screen.height);
            }
        }else{
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Indexed by the "medal" pref; showRestartScreen only writes 0 to 4.
    /// </summary>
    public static string[] medalNames = new string[] {"Bronze","Silver","Gold","Platinum","Awesome","Cheater"};

    

    public static void showSelectionScreen(){
        ControlHandler.hideControls();
        // Set before showing, so the brief reopened by hideSelectionScreen skips this screen.
        touchTiltHasAsked = true;
        self.selectionScreen.gameObject.SetActive(true);
    }
    public static void hideSelectionScreen(){
        self.selectionScreen.gameObject.SetActive(false);
        showBriefScreen( briefCache );
    }

    public static void showBriefScreen( int inLevel ){
        briefCache = inLevel;

        // BriefReader.self must point at this reader before setValuesForLevel runs.
        BriefReader.self = self.briefReader;
        BriefReader.setValuesForLevel( inLevel );
        Persistent.self.disableUI();

        if( !touchTiltHasAsked ){
            showSelectionScreen();
            
        }else{
            self.clickGuard.SetActive(true);
            self.briefScreen.SetActive(true);

            if( !shownOneBrief ){
                shownOneBrief = true;
                AdHandler.showLargeAd();
            }
        }
    }
    public static void showErrorScreen(){
        Menu_LevelSelect.self.gameObject.SetActive(false);
        Persistent.self.disableUI();
        self.errorScreen.SetActive(true);
    }
	public static void showEnjoyScreen(){
		Persistent.self.disableUI();
		self.enjoyScreen.SetActive(true);
		self.clickGuard.SetActive(true);
	}
	public static void showRateScreen(){
        // Clears all other overlays first, so only the rate screen and click guard stay visible.
        clearMe();
		Persistent.setText("");
        ControlHandler.hideControls();
        AdHandler.hideAdverts();
        self.rateScreen.SetActive(true);
		self.clickGuard.SetActive(true);
        AdvertButton.hide();
	}

    /// <summary>
    /// Each penalty removes one wing. If both apply, both wings drop and the off-course text wins
    /// because it is set last.
    /// </summary>
    public static void showLevelPassed(){
        
        Winimation.leftWing = true;
        Winimation.rightWing = true;

        string words = "Full completion!";
        if( Motorcycle_Controller.timeLeft <= 0 ){
            words = "Penalty: Late arrival!";
            Winimation.leftWing = false;
        }
        if( !LoopScript.did_get_all_loops ){
            words = "Penalty: Went off course!";
            Winimation.rightWing = false;
        }
        Winimation.shouldReset = true;
        self.winText1.text = words;
        self.winText2.text = words;
        
        // Level 20 uses its own screen, matching doNextLevel treating 20 as the end.
        if( Menu_LevelSelect.currentLevelID != 20 ){
            self.WinScreen.SetActive(true);
        }else{
            self.WinScreenLastLevel.SetActive(true);
        }
    }
	
	public static void showBackScreen( int nextScreen = 0 ){
		// Enabling the second camera is what makes the back screen's secondCamera buttons respond
		// and the others ignore input.
		CameraFollow2D.self.GetComponent<Camera>().enabled = false;
		Persistent.self.secondCamera.enabled = true;
		
		if( Menu_LevelSelect.playing ) Motorcycle_Controller.pause();
        
		self.backScreen.SetActive(true);

		AdHandler.hideAdverts();
		if( GoogleAnalytics.Instance != null)GoogleAnalytics.Instance.LogEvent("Backscreen Opened", "Opened during level " + Menu_LevelSelect.currentLevelID, "", 0);
	}
	
	public static void hideBackScreen(){
		
		// Reverses showBackScreen's camera swap and pause.
		Persistent.self.secondCamera.enabled = false;
		CameraFollow2D.self.GetComponent<Camera>().enabled = true;
		
		if( Menu_LevelSelect.playing ) Motorcycle_Controller.unpause();
		
		self.backScreen.SetActive(false);
		if( GoogleAnalytics.Instance != null)GoogleAnalytics.Instance.LogEvent("Backscreen Closed", "Game resumed during level " + Menu_LevelSelect.currentLevelID, "", 0);
	}

    

    public static void showRestartScreenBasic(){
        
        string words = "Crashed!";

        // Checked in order, so a later match overrides an earlier one; an unmatched reason keeps
        // "Crashed!".
        if( Persistent.crash_reason == Persistent.CRASH_REASON_ROUGH_LANDING ) words = "Crash Landing!";
        if( Persistent.crash_reason == Persistent.CRASH_REASON_TOOCLOSE ) words = "Blew yourself up!";
        if( Persistent.crash_reason == Persistent.CRASH_REASON_OUT_OF_MISSILES ) words = "Out of missiles!";
        if( Persistent.crash_reason == Persistent.CRASH_REASON_OOB ) words = "Shot down!";

        self.restartText1.text = words;
        self.restartText2.text = words;
        ControlHandler.hideBottomControls();
        self.RestartScreenBasic.SetActive(true);
    }
	
	public static void showRestartScreen(){
		
        self.RestartScreen.SetActive(true);
		
		// The distance is floored before comparing. The medal is recomputed only on a new best, so
		// it never drops. Example: 150.7 becomes 150, beats a best of 90, passes the 20, 40 and
		// 100 thresholds, and saves medal 3, "Platinum".
		float myBest = Mathf.Floor(Motorcycle_Controller.bikePos);
		float bestBest = PlayerPrefs.GetFloat("best",0);
		int oldMedal = PlayerPrefs.GetInt("medal",0);
		
		if( myBest > bestBest ){
			bestBest = myBest;
			PlayerPrefs.SetFloat("best",bestBest);
			if( bestBest > 20 ) oldMedal = 1;
			if( bestBest > 40 ) oldMedal = 2;
			if( bestBest > 100 ) oldMedal = 3;
			if( bestBest > 200 ) oldMedal = 4;
			
			PlayerPrefs.SetInt("medal",oldMedal);
		}

        string medalText = "Medal: " + medalNames[oldMedal];
        self.medalText1.text = medalText;
        self.medalText2.text = medalText;

        string bestTxt = bestBest + "m";
        self.bestScore1.text = bestTxt;
        self.bestScore2.text = bestTxt;

        string myTxt = myBest + "m";
        self.myScore1.text = myTxt;
        self.myScore2.text = myTxt;
	}
}

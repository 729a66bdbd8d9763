/*
 * Runs the level select screen and the life of a level. A click or tap on a level button calls
 * LoadLevel with the brief flag, which stores the level in briefCache and opens the brief screen.
 * loadFromBrief then calls LoadLevel without the flag, which clears the old level and sets
 * levelCache. On the next LateUpdate, which runs only while this object is active, the level and
 * plane prefabs are instantiated and the menu is hidden. Play starts only after both
 * RegisterBikeDidLoad and RegisterLevelDidLoad have run. LevelComplete or LevelCrash ends play,
 * and progress is saved to PlayerPrefs under levelMax and badges_N.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_LevelSelect : MonoBehaviour
{
/// <summary>
/// Resource name of the vehicle prefab that continueLoadingLevel instantiates for every level.
/// </summary>
public static string bikeString = "plane_707";
    public static bool playing = false;
    public static bool loading = false;
    public static bool has_selected_one_level = false;
    public GameObject loadingScreen;
    public mobileControlsCS mobControls;
	public GUITexture moreGamesButton;
	
	/// <summary>
	/// Set in Awake; static methods such as LoadLevel, showIntro and LoadingComplete dereference it
	/// directly, so it must be set before they are called.
	/// </summary>
	public static Menu_LevelSelect self;
    /// <summary>
    /// LevelLocks and LevelButtons are parallel lists indexed by level minus one: entry i is read
    /// against the saved key badges_(i+1).
    /// </summary>
    public List<MeshRenderer> LevelLocks = new List<MeshRenderer>();
    public List<BoxCollider> LevelButtons = new List<BoxCollider>();

    /// <summary>
    /// Set by the static show, which may run while this object is inactive; the next Update of an
    /// active instance then rebuilds the lock materials.
    /// </summary>
    private static bool needsRefresh = false;

    void Awake()
    {
        self = this;
    }

    void refresh()
    {
        needsRefresh = false;
        //refresh locks

        if (PlayerPrefs.GetInt("levelMax") == 0)
        {
            PlayerPrefs.SetInt("levelMax", 1);
            PlayerPrefs.SetInt("badges_1", 1);
        }
        // Always reads 20 entries, so both lists need at least 20 items; a null entry is skipped.
        for (int i = 0; i < 20; i++)
        {
            if (LevelButtons[i] && LevelLocks[i])
            {
                // Badge value 0 keeps the button disabled, 1 means unlocked but not passed, and 2
                // to 4 is the star count saved by LevelComplete.
                int diamonds = PlayerPrefs.GetInt("badges_" + (i + 1), 0);
                LevelButtons[i].enabled = diamonds > 0 || Persistent.testing;

                Renderer rend = LevelLocks[i].renderer;
                rend.enabled = true;
                // Any value outside 1 to 4, including 0, shows the lock material; for example, a
                // 3-star run (all loops but no time left) shows material_select_two.
                switch (diamonds)
                {
                    default:
                        rend.material = Persistent.self.material_select_lock;
                        break;
                    case 1:
                        rend.material = Persistent.self.materials_select_blank;
                        break;
                    case 2:
                        rend.material = Persistent.self.material_select_one;
                        break;
                    case 3:
                        rend.material = Persistent.self.material_select_two;
                        break;
                    case 4:
                        rend.material = Persistent.self.material_select_full;
                        break;
                }
            }
        }
        // In testing mode each lock renderer the loop above turned on is hidden again.
        if (Persistent.testing)
        {
            for (int i = 0; i < 20; i++)
            {
                if (LevelLocks[i])
                    LevelLocks[i].enabled = false;
            }
        }
    }

    private int frameCount = 0;
    /// <summary>
    /// levelFrameCount counts physics steps only while playing is true, and ClearLevel resets it to
    /// 0.
    /// </summary>
    void FixedUpdate()
    {
        if (playing)
        {
            levelFrameCount++;
        }
        frameCount++;
    }


    private bool escWasDown = false;
    void LateUpdate()
    {
        // Loading is deferred to here. LoadLevel only records levelCache and keeps this object
        // active, and continueLoadingLevel sets levelCache back to -1, so each request is handled
        // once.
        if (levelCache > -1)
        {
            continueLoadingLevel(levelCache);
        }
    }

    /// <summary>
    /// briefCache holds the level chosen while the brief screen is open; levelCache holds the level
    /// waiting to be instantiated, with -1 meaning none.
    /// </summary>
    private static int briefCache = -1;
    private static int levelCache = -1;
	
	
    public static GameObject bikeInstance;
    private static GameObject levelInstance;
    public static string currentLevel = "lev_1";
    public static int currentLevelID = 0;

    public static int levelFrameCount = 0;
	
	//status
	private static bool level_has_loaded = false;
	/// <summary>
	/// Both flags must be true before LoadingComplete starts play; ClearLevel resets each one when
	/// it destroys the matching instance.
	/// </summary>
	private static bool bike_has_loaded = false;

	private static bool adDidLoad = false;
	
    void Update()
    {
        // Without a main camera no ray can be cast, so input handling and the pending refresh both
        // wait.
        if (!Camera.main)
        {
            return;
        }
        if (needsRefresh)
        {
            refresh();
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        // In the editor, F6 turns testing on, and refresh then enables every level button; nothing
        // here turns testing off again.
        if (Persistent.inEditor &&
            Input.GetKeyDown(KeyCode.F6) &&
            !Persistent.testing)
        {
            Persistent.testing = true;
            refresh();
        }

        RaycastHit hit = new RaycastHit();
        if (Physics.Raycast(ray, out hit))
        {

            if (Input.GetMouseButtonDown(0) &&
                hit.collider != null)
            {
                // Colliders are told apart by GameObject name. Freeplay loads level 21 and needs
                // levelMax of at least 6.
                if (hit.collider.gameObject.name == "freeplay")
                {                   
                    if (PlayerPrefs.GetInt("levelMax", 0) >= 6)
                    {
                        if (GoogleAnalytics.Instance != null)
                        {
                            GoogleAnalytics.Instance.LogEvent("Freeplay", "User played freeplay.", "PlayedFreeplay", 1);
                        }

                        LoadLevel(21, true);
                    }
                    else
                    {
                        if (GoogleAnalytics.Instance != null)
                        {
                            GoogleAnalytics.Instance.LogEvent("Freeplay", "User attempted freeplay, but still locked.", "AttemptedFreeplay", 1);
                        }
                        Menu_Ingame.showErrorScreen();
                    }
                }
                else if (hit.collider.gameObject.name == "undo")
                {
                    showIntro();
                }
                else if (checkHitLevelButton(hit.collider))
                {
                    // A level button's GameObject name must be its level number, since int.Parse
                    // throws on any other text.
                    int seeIfILoad = int.Parse(hit.collider.gameObject.name);
                    LoadLevel(seeIfILoad, true);
                }
            }
        }
        // Touches only start levels; freeplay and undo respond only to the mouse path above.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                Ray tcray = Camera.main.ScreenPointToRay(touch.position);
                RaycastHit tchit = new RaycastHit();

                if (Physics.Raycast(tcray, out tchit) && tchit.collider != null && checkHitLevelButton(tchit.collider))
                {

                    if (loadingScreen != null)
                    {
                        loadingScreen.SetActive(true);
                    }
                    // Only level buttons are parsed as a level number, as on the mouse path.
                    int seeIfILoad = int.Parse(tchit.collider.gameObject.name);
                    LoadLevel(seeIfILoad, true);
                }
            }
        }

        // The escape check for the exit screen runs only while neither loading nor playing.
        if (!loading && !playing)
        {
            Persistent.checkEscapeKeyForExitScreen();
        }
    }

    private bool checkHitLevelButton(Collider inCollider)
    {
        // Matches by reference against LevelButtons, so other colliders with numeric names are
        // never treated as levels.
        for (int i = 0; i < LevelButtons.Count; i++)
        {
            if (LevelButtons[i] == inCollider)
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Tears down any running level, relocks the current advert button if one is set, and swaps
    /// this screen for the intro menu.
    /// </summary>
    public static void showIntro()
    {
        ClearLevel();
        LoopScript.reset();
        self.gameObject.SetActive(false);
        AdvertButton.hide();

        if (GoogleAnalytics.Instance != null)
        {
            GoogleAnalytics.Instance.LogScreen("Level Select");
        }
        AdvertButton.hide();
        if (MenuButton.currentAdvertButton != null)
        {
            MenuButton.currentAdvertButton.reLockButton();
        }
        Menu_Intro.self.gameObject.SetActive(true);
    }


    public static void ClearLevel(bool reloadingSameLevel = false)
    {
        Persistent.doHintPause();
        ControlHandler.resetJoysticks();

        // The parameter is overwritten here, so every call destroys the level instance and sets
        // currentLevelID to 0.
        reloadingSameLevel = false; //disable this!
        ControlHandler.throttleDown = false;
        Persistent.crash_reason = Persistent.CRASH_REASON_TOOCLOSE;
        Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);
        Persistent.self.arrow_quad.SetActive(false);
        if (bikeInstance != null)
        {
            Destroy(bikeInstance);
            bike_has_loaded = false;
        }
        if (!reloadingSameLevel && levelInstance != null)
        {
            Destroy(levelInstance);
            level_has_loaded = false;
        }


        BatteryIndicator.flashArrow(null);
        Persistent.Toast(string.Empty);
        MeshRadar.clearTargets();
        Fire.clearList();

        if (!reloadingSameLevel)
        {
            currentLevelID = 0;
        }
        LevelScript.clearMe();
        Menu_Ingame.clearMe();
        ControlHandler.hideControls();
        Persistent.setText(string.Empty);
        playing = false;
        levelFrameCount = 0;
        Wrapper.cleanup();

    }

    /// <summary>
    /// Shows a large ad unless ads are disabled, then opens the brief screen for the following
    /// level number.
    /// </summary>
    public static void nextLevel()
    {
        if (!Persistent.disableAds)
        {
            AdHandler.showLargeAd();
        }

        LoadLevel(currentLevelID + 1, true);

    }

    public static void restartLevel()
    {
        // Reloads the same level without the brief; currentLevelID is passed by value before
        // LoadLevel's ClearLevel sets it to 0.
        LoadLevel(currentLevelID, false);
    }

    public static void loadFromBrief()
    {
        LoadLevel(briefCache, false);
    }

    /// <summary>
    /// With showBrief the level is only remembered and the brief screen shown. Without it, this
    /// object is activated so its LateUpdate can load levelCache, and the previous level is
    /// cleared.
    /// </summary>
    public static void LoadLevel(int inLevel, bool showBrief = false)
    {
        if (showBrief)
        {
            briefCache = inLevel;
            self.gameObject.SetActive(false);
            Menu_Ingame.showBriefScreen(inLevel);
        }
        else
        {
            loading = true;
            self.gameObject.SetActive(true);
            has_selected_one_level = true;
            levelCache = inLevel;
            AdvertButton.hide();
            LoopScript.reset();
            ClearLevel();
            self.loadingScreen.SetActive(true);
        }
    }

    static void continueLoadingLevel(int inLevel)
    {
        levelCache = -1;
        // Builds the prefab name, e.g. lev_3 for level 3; because ClearLevel has just set
        // currentLevelID to 0, the level is instantiated for any nonzero level.
        string str = "lev_" + inLevel;
        //load and instantiate level
        if (currentLevelID != inLevel)
        {
            levelInstance = (GameObject)Instantiate(Resources.Load(str, typeof(GameObject)));
        }

        //load and instantiate ride
        bikeInstance = (GameObject)Instantiate(Resources.Load(bikeString, typeof(GameObject)));

        currentLevel = str;
        currentLevelID = inLevel;

		//load advert
		adDidLoad = IASConnect.simpleAdvert(false);
		
        self.gameObject.SetActive(false);
    }

    public static void show(bool goStraightToIntro = false)
    {
        if (Persistent.self != null && !Persistent.disableAds)
        {
            AdHandler.hideAdverts();
            AdHandler.showTopRightAdvert(true, false);
        }
        AdvertButton.hide();
        ClearLevel();

        CameraFollow2D.self.menuMode = true;
        CameraFollow2D.setCamPos();
        // The lock refresh is queued rather than run directly, because this static method can be
        // called while self is inactive.
        needsRefresh = true;
        if (self != null)
        {
            self.gameObject.SetActive(true);
        }
    }
    
	/// <summary>
	/// The bike and level registrations can arrive in either order; whichever comes second calls
	/// LoadingComplete.
	/// </summary>
	public static void RegisterBikeDidLoad()
	{
		bike_has_loaded = true;
	
		if(bike_has_loaded && level_has_loaded)
		{
			LoadingComplete();
		}
	}
	
	public static void RegisterLevelDidLoad()
	{
		level_has_loaded = true;
		
		if(bike_has_loaded && level_has_loaded)
		{
			LoadingComplete();
		}
	}
	
	private static void LoadingComplete()
	{
			
		CameraFollow2D.self.menuMode = false;
		ControlHandler.showControls();
		BatteryIndicator.goingForward = true;
		BatteryIndicator.force_update();
		self.loadingScreen.SetActive(false);

		Persistent.setText(string.Empty);

		if (!Persistent.disableAds)
		{
			AdHandler.hideAdverts();
		}
		Persistent.toastTimer = 1;

		var numPlays = PlayerPrefs.GetInt("numPlays", 0);
		numPlays++;
		PlayerPrefs.SetInt("numPlays", numPlays);
        if (GoogleAnalytics.Instance != null)
        {
            GoogleAnalytics.Instance.LogEvent("Level Plays", "Entered level " + currentLevelID, string.Empty, 0);
        }
		// playing is set only here, so FixedUpdate starts counting levelFrameCount once both parts
		// have loaded.
		playing = true;
		loading = false;

		Persistent.self.radar_quad.SetActive(true);
		Persistent.self.velo_quad.SetActive(true);
	}

    public static void LevelComplete()
    {
        playing = false;
        BodyTrigger.finish = true;
        Motorcycle_Controller.isControllable = false;

        //if we beat a level for the first time, also unlock the next level
        if (PlayerPrefs.GetInt("levelMax") <= currentLevelID &&
            PlayerPrefs.GetInt("levelMax") != 20)
        {
            PlayerPrefs.SetInt("levelMax", currentLevelID + 1);
        }
        ControlHandler.hideBottomControls();
        Menu_Ingame.showLevelPassed();
        if (adDidLoad)
        {
            AdvertButton.show();
        }
        if (GoogleAnalytics.Instance != null)
        {
            GoogleAnalytics.Instance.LogEvent("Level Passed", "Level " + currentLevelID, string.Empty, 0);
        }
        Persistent.setText(string.Empty);
        showMiddleAdmob();
        MeshRadar.setPos();
        MeshVelo.setPos();
        ArrowScript.setPos();
        Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);
        Persistent.self.arrow_quad.SetActive(false);
		
	    // awards      
		int num_stars = 2;
		
		// Two stars for finishing, plus one for all loops and one for time left, gives 2 to 4.
		if(LoopScript.did_get_all_loops)
		{
			num_stars++;
		}
		if(Motorcycle_Controller.timeLeft > 0f)
		{
			num_stars++;
		}
		
		// The saved badge only ever rises; for example, a stored 4 is kept after a 3-star run.
		if(num_stars > PlayerPrefs.GetInt("badges_"+currentLevelID))
		{
        	PlayerPrefs.SetInt("badges_"+currentLevelID, num_stars);
		}
		// Unlocks the next level on the select screen, keeping a badge it already has.
		PlayerPrefs.SetInt("badges_"+(currentLevelID+1), Mathf.Max(1, PlayerPrefs.GetInt("badges_"+(currentLevelID+1))));        
    }

    public static void LevelCrash()
    {
        playing = false;
        Menu_Ingame.showRestartScreenBasic();
        if (adDidLoad)
        {
            AdvertButton.show();
        }
        if (GoogleAnalytics.Instance != null)
        {
            GoogleAnalytics.Instance.LogEvent("Level Failed", "Level " + currentLevelID, string.Empty, 0);
        }
        Persistent.setText(string.Empty);
        showMiddleAdmob();
        Persistent.self.radar_quad.SetActive(false);
        Persistent.self.velo_quad.SetActive(false);
        Persistent.self.arrow_quad.SetActive(false);
    }

    public static void showMiddleAdmob()
    {
        if (Persistent.self != null && !Persistent.disableAds)
        {
            AdHandler.hideAdverts();
            AdHandler.showTopRightAdvert(true, false);
        }
    }
}

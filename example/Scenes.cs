// The scenes of the game, built in code the way the Unity editor's scene files would hold them:
// objects, components and the fields wired between them.
using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// Scene 0 is the loading scene and scene 1 the game. Each level, the plane and the radar
	/// sphere are registered as named prefabs, and their builder runs whenever the engine asks for
	/// that name.
	/// </summary>
	public static void Register()
	{
		Engine.RegisterScene(0, BuildLoading);
		Engine.RegisterScene(1, BuildGame);
		for (int i = 1; i <= 21; i++)
		{
			// A for loop has one variable shared by all iterations. Without this copy every lambda
			// would build level 22, the value i holds after the loop.
			int level = i;
			Engine.RegisterPrefab("lev_" + level, () => Level(level));
		}
		Engine.RegisterPrefab("plane_707", Plane);
		// The radar sphere is a bare mesh with no parent.
		Engine.RegisterPrefab("radarsphere", () => Mesh("radarsphere", null, Vector3.zero, Vector3.one));
	}

	static void BuildLoading()
	{
		new GameObject("GoogleAnalytics").AddComponent<GoogleAnalytics>();
		new GameObject("Loading").AddComponent<LoadingScript>();
	}

	// ---- helpers ----

	static GameObject Obj(string name, Transform parent, Vector3 position)
	{
		// The parent is set before localPosition, so the position is relative to the parent. With
		// a null parent it is a world position.
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
		}
		go.transform.localPosition = position;
		return go;
	}

	static GameObject Mesh(string name, Transform parent, Vector3 position, Vector3 scale)
	{
		GameObject go = Obj(name, parent, position);
		go.transform.localScale = scale;
		// Every mesh gets a new material named after the object.
		go.AddComponent<MeshRenderer>().material = Mat(name);
		return go;
	}

	static Material Mat(string name)
	{
		return new Material(name);
	}

	static Texture2D Tex(string name)
	{
		// A blank 64×64 texture that only carries a name.
		Texture2D texture = new Texture2D(64, 64);
		texture.name = name;
		return texture;
	}

	static GUITexture Gui(string name, Transform parent, float x, float y, float width, float height)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		// Zero scale means the GUITexture's size comes only from pixelInset. Together with the
		// zero position, x and y become pixel offsets from the screen's bottom-left corner.
		go.transform.localScale = Vector3.zero;
		GUITexture gui = go.AddComponent<GUITexture>();
		gui.texture = Tex(name);
		gui.pixelInset = new Rect(x, y, width, height);
		return gui;
	}

	static MenuButton Button(string name, Transform parent, float x, float y, float width, float height)
	{
		return Gui(name, parent, x, y, width, height).gameObject.AddComponent<MenuButton>();
	}

	static MooClickGT Clicker(GUITexture gui)
	{
		MooClickGT clicker = gui.gameObject.AddComponent<MooClickGT>();
		// The clicker watches the same GUITexture it sits on.
		clicker.myTex = gui;
		return clicker;
	}

	static GUIText Text(string name, Transform parent, float x, float y, string text)
	{
		// x and y go into the position, where 0.5, 0.5 is the screen centre for a GUIText.
		GUIText gui = Obj(name, parent, new Vector3(x, y, 0)).AddComponent<GUIText>();
		gui.text = text;
		return gui;
	}

	static GUIText LocalText(string name, Transform parent, float x, float y, string key)
	{
		// The text starts empty, and SetLanguageString fills it from the given localization key.
		GUIText gui = Text(name, parent, x, y, string.Empty);
		gui.gameObject.AddComponent<SetLanguageString>().LocalizationName = key;
		return gui;
	}

	static GameObject Screen(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, Vector3.zero);
		// Screens start inactive and are turned on by the menu scripts that hold them.
		go.SetActive(false);
		return go;
	}

	static AudioClip Clip(string name)
	{
		AudioClip clip = new AudioClip();
		clip.name = name;
		return clip;
	}

	// ---- scene 1: the game ----

	static void BuildGame()
	{
		GameObject persistentObj = Obj("Persistent", null, Vector3.zero);
		Persistent persistent = persistentObj.AddComponent<Persistent>();
		persistent.material_select_lock = Mat("lock");
		persistent.materials_select_blank = Mat("blank");
		persistent.material_select_one = Mat("one_star");
		persistent.material_select_two = Mat("two_stars");
		persistent.material_select_full = Mat("full_stars");
		// The toast and message texts have no parent, so hiding any menu screen leaves them alone.
		persistent.toastText = Text("toast", null, 0.5f, 0.2f, string.Empty);
		persistent.messageText = Text("message", null, 0.5f, 0.5f, string.Empty);

		Obj("Localization", null, Vector3.zero).AddComponent<Localization>();
		Obj("IAS", null, Vector3.zero).AddComponent<IASConnect>();
		GameObject soundObj = Obj("Sound", null, Vector3.zero);
		SoundHandler sound = soundObj.AddComponent<SoundHandler>();
		sound.source = soundObj.AddComponent<AudioSource>();
		sound.clip_typewriter = Clip("typewriter");
		sound.clip_pop = Clip("pop");
		sound.clip_button = Clip("button");
		LoopManager loops = Obj("LoopManager", null, Vector3.zero).AddComponent<LoopManager>();
		loops.mat_loop_enabled = Mat("loop_enabled");
		loops.mat_loop_disabled = Mat("loop_disabled");
		Obj("Tilter", null, Vector3.zero).AddComponent<Tilter>();
		// TT sits on the same object as Persistent.
		persistentObj.AddComponent<TT>();

		// cameras
		GameObject cameraObj = Obj("Main Camera", null, new Vector3(0, 0, -10));
		// The tag is what makes this camera Camera.main, which the host uses to place clicks and
		// touches on world objects.
		cameraObj.tag = "MainCamera";
		Camera mainCamera = cameraObj.AddComponent<Camera>();
		cameraObj.AddComponent<CameraFollow2D>().menuMode = true;
		GameObject secondObj = Obj("Second Camera", null, new Vector3(0, 0, -10));
		persistent.secondCamera = secondObj.AddComponent<Camera>();
		// The second camera is wired into Persistent and starts disabled. The back-screen buttons
		// below are flagged to use it.
		persistent.secondCamera.enabled = false;

		// the advert button of the intro and the win screens
		GUITexture advert = Gui("advert", null, 0, 0, 0, 0);
		// Unlike other GUI items, the advert is sized by its scale, 0.3 × 0.2 of the screen, with
		// a zero inset. Its null texture keeps it out of "show" until one is assigned.
		advert.transform.localScale = new Vector3(0.3f, 0.2f, 1);
		advert.texture = null;
		AdvertButton advertButton = advert.gameObject.AddComponent<AdvertButton>();
		advertButton.isMain = true;
		advertButton.adTexture = advert;
		advert.gameObject.AddComponent<MenuButton>().adButton = true;

		// The order matters. Level select is built before the intro because the intro's menu keeps
		// a reference to it. The controls also hand the main camera to the HUD quads.
		BuildControls(persistent, mainCamera);
		BuildIngame();
		GameObject levelSelect = BuildLevelSelect();
		BuildIntro(levelSelect);
	}

	static void BuildIntro(GameObject levelSelect)
	{
		GameObject intro = Obj("Intro", null, Vector3.zero);
		Menu_Intro menu = intro.AddComponent<Menu_Intro>();
		menu.levelSelect = levelSelect;
		menu.followObj = Obj("intro_camera", intro.transform, new Vector3(0, 0, -10));
		menu.lookObj = Obj("intro_look", intro.transform, Vector3.zero);
		LocalText("title", intro.transform, 0.5f, 0.85f, "title");
		LocalText("choose", intro.transform, 0.5f, 0.6f, "choose_controls");
		// The two control choices sit side by side at y 380: one at x 300 to 500 and the other at
		// x 524 to 724.
		Button("buttons", intro.transform, 300, 380, 200, 100).digitalButton = true;
		Button("stick", intro.transform, 524, 380, 200, 100).analogueButton = true;
		menu.moreGamesButton = Button("moregames", intro.transform, 20, 20, 150, 60).gameObject;
		menu.moreGamesButton.GetComponent<MenuButton>().moreGamesButton = true;
		Button("rateme", intro.transform, 190, 20, 150, 60).rateMeButton = true;
		Button("submit", intro.transform, 684, 20, 150, 60).submitButton = true;
		Button("highscores", intro.transform, 854, 20, 150, 60).highScoresButton = true;

		// a model of the plane that the mouse turns, and its shadow copying the turn
		GameObject model = Mesh("intro_plane", intro.transform, new Vector3(0, -2, 0), Vector3.one);
		// The model turns on the mouse's horizontal axis only. The shadow half a unit below copies
		// the model's transform through CopyCat.
		model.AddComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		Mesh("intro_plane_shadow", intro.transform, new Vector3(0, -2.5f, 0), Vector3.one).AddComponent<CopyCat>().target = model.transform;
		Mesh("intro_backdrop", intro.transform, new Vector3(0, 0, 5), new Vector3(16, 12, 1)).AddComponent<FixRatio>();
	}

	static GameObject BuildLevelSelect()
	{
		// The whole level grid lives under one inactive root that the intro menu switches on.
		GameObject root = Screen("LevelSelect", null);
		Menu_LevelSelect select = root.AddComponent<Menu_LevelSelect>();
		// The loading screen has no parent, so it can show while the grid root is off. It is
		// deactivated only after its text child is attached.
		select.loadingScreen = Gui("loading", null, 0, 0, 0, 0).gameObject;
		select.loadingScreen.AddComponent<Fullscreen>();
		LocalText("loading_text", select.loadingScreen.transform, 0.5f, 0.5f, "loading");
		select.loadingScreen.SetActive(false);
		select.moreGamesButton = Gui("levelselect_moregames", root.transform, 20, 20, 150, 60);
		select.moreGamesButton.gameObject.AddComponent<MenuButton>().moreGamesButton = true;
		for (int i = 1; i <= 20; i++)
		{
			// Five columns 2.25 apart and four rows 1.6 apart, using integer division for the row.
			// Level 1 is at (−4.5, 2.4), level 5 at (4.5, 2.4), level 6 at (−4.5, 0.8) and level
			// 20 at (4.5, −2.4).
			GameObject button = Obj(i.ToString(), root.transform, new Vector3(-4.5f + ((i - 1) % 5) * 2.25f, 2.4f - ((i - 1) / 5) * 1.6f, 0));
			// Level i's collider and lock end up at list index i − 1. Only levels 1 to 20 get a
			// button.
			select.LevelButtons.Add(button.AddComponent<BoxCollider>());
			select.LevelLocks.Add(Mesh("lock_" + i, button.transform, new Vector3(0, 0, -0.1f), new Vector3(0.5f, 0.5f, 0.1f)).GetComponent<MeshRenderer>());
			GameObject label = Obj("label_" + i, button.transform, new Vector3(0, -0.6f, 0));
			label.AddComponent<TextMesh>();
			SetLanguageArrayString digits = label.AddComponent<SetLanguageArrayString>();
			digits.LocalizationName = "digits";
			// The label's text is entry i of the "digits" localization array, shown on the
			// TextMesh.
			digits.ArrayKey = i;
			digits.isMesh = true;
			digits.isNumber = true;
		}
		Obj("freeplay", root.transform, new Vector3(2.5f, -4, 0)).AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		Obj("undo", root.transform, new Vector3(-2.5f, -4, 0)).AddComponent<BoxCollider>().size = new Vector3(3, 1, 1);
		return root;
	}

	static void BuildIngame()
	{
		GameObject root = Obj("Ingame", null, Vector3.zero);
		Menu_Ingame menu = root.AddComponent<Menu_Ingame>();
		Transform t = root.transform;

		menu.clickGuard = Gui("clickguard", t, 0, 0, 0, 0).gameObject;
		menu.clickGuard.SetActive(false);
		menu.MenuBackground = Screen("menu_background", t);

		menu.WinScreen = Screen("win", t);
		// Each text is paired with a second one at the same spot, and the menu fills both.
		menu.winText1 = Text("win_text", menu.WinScreen.transform, 0.5f, 0.7f, string.Empty);
		menu.winText2 = Text("win_text_shadow", menu.WinScreen.transform, 0.5f, 0.7f, string.Empty);
		Winimation wings = menu.WinScreen.AddComponent<Winimation>();
		wings.leftWingObject = Gui("wing_left", menu.WinScreen.transform, 312, 420, 180, 90).gameObject;
		wings.rightWingObject = Gui("wing_right", menu.WinScreen.transform, 532, 420, 180, 90).gameObject;
		Button("next", menu.WinScreen.transform, 532, 200, 200, 100).nextButton = true;
		Button("menu", menu.WinScreen.transform, 292, 200, 200, 100).menuButton = true;

		menu.WinScreenLastLevel = Screen("win_last", t);
		LocalText("win_last_text", menu.WinScreenLastLevel.transform, 0.5f, 0.7f, "all_done");
		Button("menu_last", menu.WinScreenLastLevel.transform, 412, 200, 200, 100).menuButton = true;

		menu.RestartScreen = Screen("scores", t);
		menu.medalText1 = Text("medal", menu.RestartScreen.transform, 0.5f, 0.7f, string.Empty);
		menu.medalText2 = Text("medal_shadow", menu.RestartScreen.transform, 0.5f, 0.7f, string.Empty);
		menu.bestScore1 = Text("best", menu.RestartScreen.transform, 0.5f, 0.6f, string.Empty);
		menu.bestScore2 = Text("best_shadow", menu.RestartScreen.transform, 0.5f, 0.6f, string.Empty);
		menu.myScore1 = Text("score", menu.RestartScreen.transform, 0.5f, 0.5f, string.Empty);
		menu.myScore2 = Text("score_shadow", menu.RestartScreen.transform, 0.5f, 0.5f, string.Empty);

		menu.RestartScreenBasic = Screen("crashed", t);
		menu.restartText1 = Text("crash_text", menu.RestartScreenBasic.transform, 0.5f, 0.7f, string.Empty);
		menu.restartText2 = Text("crash_text_shadow", menu.RestartScreenBasic.transform, 0.5f, 0.7f, string.Empty);
		Button("restart", menu.RestartScreenBasic.transform, 532, 200, 200, 100).restartButton = true;
		Button("menu_crash", menu.RestartScreenBasic.transform, 292, 200, 200, 100).menuButton = true;

		menu.enjoyScreen = Screen("enjoy", t);
		LocalText("enjoy_text", menu.enjoyScreen.transform, 0.5f, 0.7f, "enjoy");
		Button("enjoy_yes", menu.enjoyScreen.transform, 532, 300, 200, 100).yesEnjoyButton = true;
		Button("enjoy_no", menu.enjoyScreen.transform, 292, 300, 200, 100).noRateButton = true;

		menu.rateScreen = Screen("rate", t);
		LocalText("rate_text", menu.rateScreen.transform, 0.5f, 0.7f, "rate");
		Button("rate_yes", menu.rateScreen.transform, 532, 300, 200, 100).yesRateButton = true;
		Button("rate_no", menu.rateScreen.transform, 292, 300, 200, 100).noRateButton = true;

		menu.briefScreen = Screen("brief", t);
		BriefReader brief = menu.briefScreen.AddComponent<BriefReader>();
		menu.briefReader = brief;
		brief.titleText = Text("brief_title", menu.briefScreen.transform, 0.5f, 0.8f, string.Empty);
		GameObject briefText = Obj("brief_text", menu.briefScreen.transform, new Vector3(0, 0, -9));
		briefText.AddComponent<TextMesh>();
		brief.briefText = briefText.AddComponent<MooSubText>();
		Obj("brief_text_shadow", briefText.transform, Vector3.zero).AddComponent<TextMesh>();
		Mesh("backpanel", briefText.transform, Vector3.zero, Vector3.one);
		Button("go", menu.briefScreen.transform, 412, 100, 200, 100).briefButton = true;

		menu.backScreen = Screen("back", t);
		LocalText("back_text", menu.backScreen.transform, 0.5f, 0.8f, "leave");
		for (int i = 1; i <= 3; i++)
		{
			// The three banners sit at viewport x 0.25, 0.5 and 0.75, each 0.2 × 0.15 of the
			// screen. They are sized by scale rather than inset, with textures left null until
			// set.
			GUITexture banner = Gui("banner" + i, menu.backScreen.transform, 0, 0, 0, 0);
			banner.transform.localPosition = new Vector3(0.25f * i, 0.5f, 0);
			banner.transform.localScale = new Vector3(0.2f, 0.15f, 1);
			banner.texture = null;
			banner.gameObject.AddComponent<AdvertButton>().adTexture = banner;
			MenuButton bannerButton = banner.gameObject.AddComponent<MenuButton>();
			bannerButton.preExit_AdButton = true;
			bannerButton.secondCamera = true;
			PreBanner pre = banner.gameObject.AddComponent<PreBanner>();
			// bannerID runs from 1 to 3 and matches the banner's name.
			pre.bannerID = i;
			pre.myStar = Gui("star" + i, banner.transform, 0, 0, 0, 0).gameObject;
		}
		MenuButton resume = Button("continue", menu.backScreen.transform, 532, 100, 200, 100);
		resume.preExit_ContinueButton = true;
		resume.secondCamera = true;
		MenuButton exit = Button("exit", menu.backScreen.transform, 292, 100, 200, 100);
		exit.preExit_ExitButton = true;
		exit.secondCamera = true;

		menu.errorScreen = Screen("error", t);
		LocalText("error_text", menu.errorScreen.transform, 0.5f, 0.6f, "freeplay_locked");
		Button("error_back", menu.errorScreen.transform, 412, 200, 200, 100).menuButton = true;

		menu.selectionScreen = Screen("select_controls", t);
		LocalText("select_text", menu.selectionScreen.transform, 0.5f, 0.7f, "touch_or_tilt");
		Button("touch", menu.selectionScreen.transform, 292, 300, 200, 100).touchButton = true;
		Button("tilt", menu.selectionScreen.transform, 532, 300, 200, 100).tiltButton = true;
	}

	static void BuildControls(Persistent persistent, Camera mainCamera)
	{
		Transform t = Obj("Controls", null, Vector3.zero).transform;
		ControlHandler controls = t.gameObject.AddComponent<ControlHandler>();
		// Pixel insets from the bottom-left corner. The direction pad sits at the left, throttle
		// and brake are stacked at the right, and esc and undo are along the top.
		controls.btnUp = Gui("jump", t, 90, 150, 120, 120);
		controls.btnDown = Gui("down", t, 320, 22, 120, 120);
		controls.btnLeft = Gui("left", t, 15, 22, 120, 120);
		controls.btnRight = Gui("right", t, 170, 22, 120, 120);
		controls.btnThrottle = Gui("throttle", t, 878.6f, 20, 110, 120);
		controls.btnThrottle.gameObject.AddComponent<mobileControlsCS>();
		controls.btnBrake = Gui("brake", t, 878.6f, 150, 110, 120);
		// The waterbrake and its "on" variant share one rectangle, and each has its own clicker.
		controls.btnOtherBrake = Clicker(Gui("waterbrake", t, 560, 40, 120, 120));
		controls.btnOtherOver = Clicker(Gui("waterbrake_on", t, 560, 40, 120, 120));
		MenuButton exit = Button("esc", t, 20, 670.9f, 95, 95);
		exit.exitIngame = true;
		controls.btnExit = exit.GetComponent<GUITexture>();
		MenuButton restart = Button("undo", t, 908.6f, 670.9f, 95, 95);
		restart.restartIngame = true;
		controls.btnRestart = restart.GetComponent<GUITexture>();
		controls.joystick = Gui("joystick", t, 40, 40, 240, 240).gameObject;
		controls.joystick.AddComponent<Joystick>();
		controls.throttleBackground = Gui("lever_background", t, 720, 40, 120, 320).gameObject;
		controls.otherJoystick = Gui("lever", t, 720, 40, 120, 320).gameObject;
		controls.otherJoystick.AddComponent<Lever>();
		controls.gearSwitch = Clicker(Gui("gear", t, 880, 400, 100, 80)).gameObject;
		// This loop visits only the direct children of Controls, so every control starts inactive.
		// The hint text below has no parent and stays active.
		foreach (Transform control in t)
		{
			control.gameObject.SetActive(false);
		}

		GUIText hint = Text("hint", null, 0.5f, 0.9f, string.Empty);
		BatteryIndicator battery = hint.gameObject.AddComponent<BatteryIndicator>();
		battery.hintText = hint;
		battery.throttle = controls.btnThrottle.gameObject;
		battery.brake = controls.btnBrake.gameObject;
		battery.stick = controls.joystick;
		battery.gear = controls.gearSwitch;
		// gear and gearSwitch are the same object. The tilt control is never assigned here.
		battery.gearSwitch = controls.gearSwitch;
		battery.forwardTexture = Tex("gear_forward");
		battery.reverseTexture = Tex("gear_reverse");

		// radar, speedometer and arrow: quads in front of the camera, placed by their setPos
		GameObject radar = Mesh("radar", null, Vector3.zero, Vector3.one);
		MeshRadar meshRadar = radar.AddComponent<MeshRadar>();
		meshRadar.MainCamera = mainCamera;
		meshRadar.mat_yellow = Mat("yellow");
		meshRadar.mat_green = Mat("green");
		meshRadar.mat_white = Mat("white");
		meshRadar.mat_red = Mat("red");
		meshRadar.mat_grey = Mat("grey");
		meshRadar.radarTri = Mesh("radar_arrow", radar.transform, Vector3.zero, Vector3.one);
		meshRadar.radarOverlay = Mesh("radar_overlay", radar.transform, Vector3.zero, Vector3.one);
		// The radar, speedometer and arrow quads start inactive. They are reachable through
		// Persistent, which the host's "show" reads.
		radar.SetActive(false);
		persistent.radar_quad = radar;
		battery.radar = radar;

		GameObject velo = Mesh("speedometer", null, Vector3.zero, Vector3.one);
		MeshVelo meshVelo = velo.AddComponent<MeshVelo>();
		velo.AddComponent<Animation>();
		meshVelo.MainCamera = mainCamera;
		meshVelo.needleHolder = Mesh("needle", velo.transform, Vector3.zero, Vector3.one);
		velo.SetActive(false);
		persistent.velo_quad = velo;

		GameObject arrow = Mesh("arrow", null, Vector3.zero, Vector3.one);
		arrow.AddComponent<ArrowScript>().MainCamera = mainCamera;
		arrow.SetActive(false);
		persistent.arrow_quad = arrow;
	}
}

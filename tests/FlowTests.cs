/*
 * Runs whole player journeys through the menus and levels, then checks single game rules, all
 * through GameTest's Launch, PlayLevel, Run, Board and Printed. Journeys go from launch through
 * the intro, level select, the brief and the control choice into a level, and on to win, crash,
 * rate, back and advert screens, checking which screens are active and what Printed shows for
 * analytics, toasts and opened URLs. The rule tests set state directly, through PlayerPrefs,
 * Motorcycle_Controller fields or Menu_LevelSelect calls, and skip the flight. Three helpers close
 * the file: TakeOff flies up from the water, Until runs frames until a condition holds, and Finish
 * ends a level with chosen results.
 */
using System;
using UnityEngine;
using Xunit;

public class FlowTests : GameTest
{
	// ---- the jobs ----

	[Fact]
	public void Launch_CountsLaunchesInPrefs()
	{
		Launch();
		Assert.Contains("Analytics event: Total App Launches | 1 |", Printed());
		// The second Launch in the same test sees the count saved by the first, so PlayerPrefs
		// outlasts a relaunch.
		Launch();
		Assert.Contains("Analytics event: Total App Launches | 2 |", Printed());
		Assert.Equal(2, PlayerPrefs.GetInt("numLoads"));
	}

	[Theory]
	[InlineData("buttons", false, "Android")]
	[InlineData("stick", true, "Android")]
	[InlineData("buttons", false, "LinuxPlayer")]
	[InlineData("stick", true, "LinuxPlayer")]
	public void IntroChoice_OpensLevelSelectWithControls(string button, bool analogue, string platform)
	{
		// Set to the opposite first, so the final assert proves the button wrote the choice.
		Persistent.analogue = !analogue;
		Launch();
		Run("frames 20", "platform " + platform);
		if (platform == "Android")
		{
			// On Android a button is pressed by a touch and a lift in separate frames.
			Run("touch " + button, "frames 2", "lift", "frames 2");
		}
		else
		{
			Run("click " + button, "frames 2");
		}
		Assert.True(Menu_LevelSelect.self.gameObject.activeSelf);
		Assert.False(Menu_Intro.self.gameObject.activeSelf);
		Assert.Equal(analogue, Persistent.analogue);
		// The rating toast is printed only on Android.
		Assert.Equal(platform == "Android", Printed().Contains("Toast: Don't forget to rate the game if you enjoy it!"));
	}

	[Fact]
	public void LevelSelect_LocksFreeplayUndoAndEscape()
	{
		Launch();
		Run("frames 20", "click buttons", "frames 12");
		Menu_LevelSelect select = Menu_LevelSelect.self;
		// Only level 1 is open at first, with a blank lock; level 2 shows the lock material.
		Assert.True(select.LevelButtons[0].enabled);
		Assert.Equal("blank", select.LevelLocks[0].renderer.material.name);
		Assert.False(select.LevelButtons[1].enabled);
		Assert.Equal("lock", select.LevelLocks[1].renderer.material.name);

		// Escape on level select opens the back screen; continue then undo returns to the intro.
		Run("key Escape", "frames 2");
		Assert.True(Menu_Ingame.self.backScreen.activeSelf);
		Run("frames 12", "click continue", "frames 2", "click undo", "frames 2");
		Assert.True(Menu_Intro.self.gameObject.activeSelf);
		Assert.False(select.gameObject.activeSelf);

		// Freeplay needs a higher levelMax, so at first it opens the error screen.
		Run("frames 42", "click buttons", "frames 12", "click freeplay", "frames 2");
		Assert.True(Menu_Ingame.self.errorScreen.activeSelf);
		PlayerPrefs.SetInt("badges_2", 3);
		PlayerPrefs.SetInt("levelMax", 6);
		// Going back from the error screen rereads PlayerPrefs: level 2 is now enabled, and
		// badges_2 of 3 shows two_stars.
		Run("frames 12", "click error_back", "frames 2");
		Assert.True(select.LevelButtons[1].enabled);
		Assert.Equal("two_stars", select.LevelLocks[1].renderer.material.name);

		// on a touch device a tap on freeplay is not read as a level number
		Printed();
		Run("platform Android", "touch freeplay", "frames 2", "lift", "frames 2");
		// Touching freeplay must not throw; the output is searched for any exception text, and no
		// level starts loading.
		Assert.DoesNotContain("Exception", Printed());
		Assert.False(select.loadingScreen.activeSelf);
	}

	[Fact]
	public void Freeplay_StartsInFlightWithIslandsAndEndsInItsExit()
	{
		// levelMax 6 is enough to open freeplay.
		PlayerPrefs.SetInt("levelMax", 6);
		Launch();
		Run("frames 20", "click buttons", "frames 12", "click freeplay", "frames 12", "click touch", "frames 12");
		Assert.Equal("Freeplay", Menu_Ingame.self.briefReader.titleText.text);
		Run("key Return", "frames 5");
		// Freeplay is level ID 21; it starts in flight with no passengers and puts ten islands on
		// the radar.
		Assert.Equal(21, Menu_LevelSelect.currentLevelID);
		Assert.Equal(LevelScript.STATE_FLIGHT, LevelScript.state);
		Assert.Equal(0, LevelScript.numPassengers);
		Assert.Equal(10, MeshRadar.targetList.FindAll(t => t.name.StartsWith("island_")).Count);

		// taxi on and drift to a stop inside the exit dock
		Run("hold Space", "frames 435", "release Space", "frames 150");
		Assert.True(Menu_LevelSelect.self.gameObject.activeSelf);
		Assert.False(Menu_LevelSelect.playing);
	}

	[Fact]
	public void BriefAndControlChoice_LoadTheLevel()
	{
		Launch();
		// The first level pick shows the control selection screen before the brief.
		Run("frames 20", "click buttons", "frames 12", "click 1", "frames 12");
		Assert.True(Menu_Ingame.self.selectionScreen.activeSelf);
		Assert.False(Menu_Ingame.self.briefScreen.activeSelf);
		Run("click tilt", "frames 12");
		Assert.True(ControlHandler.tilt_enabled);
		Assert.True(Menu_Ingame.self.briefScreen.activeSelf);
		Assert.Equal("First Flight", Menu_Ingame.self.briefReader.titleText.text);
		Assert.StartsWith("Taxi to the green dock,", Menu_Ingame.self.briefReader.briefText.text);
		// Empties the output, so only the level's own analytics are checked.
		Printed();
		Run("key Return", "frames 5");
		Assert.True(Menu_LevelSelect.playing);
		Assert.Equal(1, Menu_LevelSelect.currentLevelID);
		Assert.True(ControlHandler.self.btnThrottle.gameObject.activeSelf);
		Assert.True(Persistent.self.radar_quad.activeSelf);
		Assert.True(Persistent.self.velo_quad.activeSelf);
		Assert.Contains("Analytics event: Level Plays | Entered level 1 |", Printed());

		// the second time: straight to the brief, and its "go" button loads the level
		Run("frames 12", "click esc", "frames 12", "click 1", "frames 12");
		Assert.False(Menu_Ingame.self.selectionScreen.activeSelf);
		Assert.True(Menu_Ingame.self.briefScreen.activeSelf);
		Run("click go", "frames 5");
		Assert.True(Menu_LevelSelect.playing);
		Assert.Equal(1, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void Level1_FlownByKeyboard_CompletesAndNextLoadsLevel2()
	{
		PlayLevel(1);
		// Board, take off, hold throttle for 900 frames through the rings, then let go and alight
		// within 800 frames.
		Board();
		TakeOff();
		Run("frames 900", "release Space", "frames 800");
		Assert.True(Menu_Ingame.self.WinScreen.activeSelf);
		Assert.Equal("Full completion!", Menu_Ingame.self.winText1.text);
		// A clean run gives 4 badges and opens level 2 in levelMax; both wings are still in the
		// scene.
		Assert.Equal(4, PlayerPrefs.GetInt("badges_1"));
		Assert.Equal(2, PlayerPrefs.GetInt("levelMax"));
		Assert.NotNull(GameObject.Find("wing_left"));
		Assert.NotNull(GameObject.Find("wing_right"));

		Run("click next", "frames 12", "key Return", "frames 5");
		Assert.True(Menu_LevelSelect.playing);
		Assert.Equal(2, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void Rings_TakenInOrder_SkippingOneIsOffCourse()
	{
		PlayLevel(1);
		Board();
		TakeOff();
		// Waits until ring0 has been passed.
		Until(() => LoopScript.currentId == 1, 300);
		// fly round ring 1: on past it, between rings 1 and 2
		Vector3 p = PlanePosition;
		// Rings are Scenes.RingSpacing apart from Scenes.FirstRingZ, so 1.5 spacings puts the
		// plane between ring 1 and ring 2 and ring 1 is missed.
		Motorcycle_Controller.self.body.position = new Vector3(p.x, p.y, Scenes.FirstRingZ + 1.5f * Scenes.RingSpacing);
		Until(() => PlanePosition.z >= 155, 1500);
		// Later rings do not count once one is skipped, so the current ring stays 1.
		Assert.Equal(1, LoopScript.currentId);
		Run("release Space", "frames 800");
		Assert.False(LoopScript.did_get_all_loops);
		Assert.True(Menu_Ingame.self.WinScreen.activeSelf);
		Assert.Equal("Penalty: Went off course!", Menu_Ingame.self.winText1.text);
	}

	[Fact]
	public void Crash_ShowsRestartScreen_RestartsAndReturnsToMenu()
	{
		PlayLevel(1);
		Board();
		TakeOff();
		Run("hold UpArrow");
		// Holding UpArrow in flight leads to a crash; waits up to 300 frames for the restart
		// screen.
		Until(() => Menu_Ingame.self.RestartScreenBasic.activeSelf, 300);
		Run("release UpArrow", "release Space");
		Assert.Equal("Crash Landing!", Menu_Ingame.self.restartText1.text);
		Assert.Contains("Analytics event: Level Failed | Level 1 |", Printed());

		for (int restart = 1; restart <= 5; restart++)
		{
			if (restart > 1)
			{
				// From the second round the crash is triggered directly rather than flown again.
				Menu_LevelSelect.LevelCrash();
			}
			Run("frames 42", "click restart", "frames 5");
			Assert.True(Menu_LevelSelect.playing);
			string printed = Printed();
			Assert.Contains("Analytics event: Level Plays | Entered level 1 |", printed);
			// The large ad appears on the fifth restart only.
			Assert.Equal(restart == 5, printed.Contains("Ad: large"));
		}

		Run("hold Space", "frames 50", "release Space");
		// After taxiing forward, R puts the plane back at z 0 and logs a new entry.
		Assert.True(PlanePosition.z > 1);
		Run("key R", "frames 5");
		Assert.True(Menu_LevelSelect.playing);
		Assert.Equal(0, PlanePosition.z, 3);
		Assert.Contains("Analytics event: Level Plays | Entered level 1 |", Printed());

		Menu_LevelSelect.LevelCrash();
		// The crash screen's menu button returns to level select.
		Run("frames 42", "click menu_crash", "frames 2");
		Assert.True(Menu_LevelSelect.self.gameObject.activeSelf);
		Assert.False(Menu_LevelSelect.playing);
	}

	[Fact]
	public void BackScreen_BannersContinueAndExit()
	{
		Launch();
		Run("frames 20", "key Escape", "frames 2");
		Assert.True(Menu_Ingame.self.backScreen.activeSelf);
		// The back screen turns the second camera on, and continue turns it off again.
		Assert.True(Persistent.self.secondCamera.enabled);
		Run("frames 12");
		for (int i = 1; i <= 3; i++)
		{
			// Each banner shows a downloaded image 4 pixels wide.
			Assert.Equal(4, GameObject.Find("banner" + i).GetComponent<GUITexture>().texture.width);
		}
		Printed();
		Run("click banner2", "frames 2");
		Assert.Contains("OpenURL http://ads.example/go/pre2", Printed());

		Run("click continue", "frames 2");
		Assert.False(Menu_Ingame.self.backScreen.activeSelf);
		Assert.False(Persistent.self.secondCamera.enabled);

		Run("key Escape", "frames 12", "click exit");
		Assert.Contains("Application.Quit", Printed());
		Assert.True(Engine.QuitRequested);
	}

	[Theory]
	[InlineData("rate_yes")]
	[InlineData("rate_no")]
	public void RateScreen_FromLevel12_ShownOnce(string answer)
	{
		// Completing level 12 and clicking next shows the rate screen the first time.
		PlayLevel(12);
		Menu_LevelSelect.LevelComplete();
		Run("frames 12", "click next", "frames 2");
		Assert.True(Menu_Ingame.self.rateScreen.activeSelf);
		Printed();
		Run("frames 12", "click " + answer, "frames 12", "key Return", "frames 5");
		if (answer == "rate_yes")
		{
			// Rating opens the store page and returns to level select; declining loads level 13.
			Assert.Contains("OpenURL market://details?id=com.example.seaplane", Printed());
			Assert.True(Menu_LevelSelect.self.gameObject.activeSelf);
		}
		else
		{
			Assert.Equal(13, Menu_LevelSelect.currentLevelID);
			Assert.True(Menu_LevelSelect.playing);
		}

		// A second completion of level 12 goes straight to level 13's brief without the rate
		// screen.
		Menu_LevelSelect.LoadLevel(12);
		Run("frames 5");
		Menu_LevelSelect.LevelComplete();
		Run("frames 45", "click next", "frames 12", "key Return", "frames 5");
		Assert.False(Menu_Ingame.self.rateScreen.activeSelf);
		Assert.Equal(13, Menu_LevelSelect.currentLevelID);
	}

	[Fact]
	public void IASAdverts_DownloadedShownAndClicked()
	{
		Launch();
		Run("frames 40");
		string[] slots = IASConnect.downloadedAdverts.ConvertAll(a => a.getSlotName()).ToArray();
		Array.Sort(slots);
		// Only the adverts for slots 1a and 3a are downloaded.
		Assert.Equal(new[] { "1a", "3a" }, slots);
		Assert.True(AdvertButton.self.gameObject.activeSelf);
		Assert.Equal(4, AdvertButton.self.adTexture.texture.width);
		// Slot 3 holds only 3a, so every random pick returns it.
		for (int i = 0; i < 10; i++)
		{
			Assert.Equal("3a", IASConnect.advertFromID(IASConnect.getRandomSlot("3"))?.getSlotName());
		}
		Printed();
		Run("click advert", "frames 2");
		string printed = Printed();
		Assert.Contains("OpenURL http://ads.example/go/1a", printed);
		Assert.Contains("Analytics event: IAS Clicks | http://ads.example/go/1a |", printed);

		// a slot query while the list is still downloading leaves the download running
		IASConnect.reset();
		WWW download = IASConnect.jsonWWW;
		Assert.Equal(string.Empty, IASConnect.getRandomSlot("3"));
		Assert.Same(download, IASConnect.jsonWWW);
		Run("frames 5");
		Assert.Equal("3a", IASConnect.advertFromID(IASConnect.getRandomSlot("3"))?.getSlotName());
	}

	[Fact]
	public void LastLevel_ShowsItsOwnScreenAndKeepsLevelMax()
	{
		// levelMax is already at the last level, and finishing there must not raise it.
		PlayerPrefs.SetInt("levelMax", 20);
		PlayLevel(20);
		Finish(allRings: true, late: false);
		Run("frames 1");
		Assert.True(Menu_Ingame.self.WinScreenLastLevel.activeSelf);
		Assert.False(Menu_Ingame.self.WinScreen.activeSelf);
		Assert.Equal("You finished every level!", GameObject.Find("win_last_text").GetComponent<GUIText>().text);
		Assert.Equal(20, PlayerPrefs.GetInt("levelMax"));
	}

	[Fact]
	public void RestartScreen_ShowsWholeMetresAndKeepsTheBestAndMedal()
	{
		PlayLevel(1);
		// 48.7 metres shows as "48m", so the score is truncated, not rounded; a later 30 leaves
		// the best at 48 with its gold medal.
		Motorcycle_Controller.bikePos = 48.7f;
		Menu_Ingame.showRestartScreen();
		Assert.True(Menu_Ingame.self.RestartScreen.activeSelf);
		Assert.Equal("48m", Menu_Ingame.self.myScore1.text);
		Assert.Equal("48m", Menu_Ingame.self.bestScore1.text);
		Assert.Equal("Medal: Gold", Menu_Ingame.self.medalText1.text);

		Motorcycle_Controller.bikePos = 30;
		Menu_Ingame.showRestartScreen();
		Assert.Equal("30m", Menu_Ingame.self.myScore1.text);
		Assert.Equal("48m", Menu_Ingame.self.bestScore1.text);
		Assert.Equal("Medal: Gold", Menu_Ingame.self.medalText1.text);
	}

	[Theory]
	[InlineData("enjoy_yes")]
	[InlineData("enjoy_no")]
	public void EnjoyScreen_YesAsksForARatingNoGoesOn(string answer)
	{
		PlayLevel(1);
		// LevelComplete on level 1 leaves level 2 next, so "no" opens its brief, Harbour Hop.
		Menu_LevelSelect.LevelComplete();
		Menu_Ingame.showEnjoyScreen();
		Run("frames 12", "click " + answer, "frames 12");
		if (answer == "enjoy_yes")
		{
			Assert.True(Menu_Ingame.self.rateScreen.activeSelf);
		}
		else
		{
			Assert.True(Menu_Ingame.self.briefScreen.activeSelf);
			Assert.Equal("Harbour Hop", Menu_Ingame.self.briefReader.titleText.text);
		}
	}

	// ---- the rules ----

	[Theory]
	[InlineData(1, "Throttle up to the boarding area.")]
	[InlineData(2, "Find pickup on radar (Green Dot)")]
	[InlineData(3, "")]
	public void LevelScript_StartHint_AfterAbout60StepsClearedByThrottle(int level, string hint)
	{
		PlayLevel(level);
		// No hint after 40 frames, one by 65; level 3 has an empty hint, and throttle clears it
		// within two frames.
		Run("frames 40");
		Assert.Equal(string.Empty, BatteryIndicator.self.hintText.text);
		Run("frames 25");
		Assert.Equal(hint, BatteryIndicator.self.hintText.text);
		Run("hold Space", "frames 2");
		Assert.Equal(string.Empty, BatteryIndicator.self.hintText.text);
	}

	[Fact]
	public void LevelScript_MovingThroughPickup_DoesNotBoard()
	{
		PlayLevel(1);
		// Passing the pickup at speed, more than 5 past it, keeps the level in its starting state.
		Run("hold Space", "frames 250");
		Assert.True(PlanePosition.z > Scenes.PickupZ + 5);
		Assert.Equal(LevelScript.STATE_STARTING, LevelScript.state);
	}

	[Fact]
	public void Badges_StarsFromRingsAndTime_NeverLowered()
	{
		PlayLevel(1);
		// All rings but late gives 3 badges.
		Finish(allRings: true, late: true);
		Assert.Equal("Penalty: Late arrival!", Menu_Ingame.self.winText1.text);
		Assert.Equal(3, PlayerPrefs.GetInt("badges_1"));

		PlayerPrefs.SetInt("badges_2", 4);
		// Restarts level 1; a worse run must not lower badges_1 nor touch badges_2.
		Menu_LevelSelect.restartLevel();
		Run("frames 5");
		Finish(allRings: false, late: true);
		Assert.Equal("Penalty: Went off course!", Menu_Ingame.self.winText1.text);
		Assert.Equal(3, PlayerPrefs.GetInt("badges_1"));
		Assert.Equal(4, PlayerPrefs.GetInt("badges_2"));

		Menu_LevelSelect.LoadLevel(3);
		Run("frames 5");
		Finish(allRings: false, late: true);
		// Off course and late on a fresh level 3 gives 2 badges.
		Assert.Equal(2, PlayerPrefs.GetInt("badges_3"));
	}

	[Fact]
	public void MenuButton_ClickLock_AfterAppearingAndAfterAClick()
	{
		Launch();
		// A click straight after launch is ignored, so the intro stays open.
		Run("click buttons", "frames 2");
		Assert.True(Menu_Intro.self.gameObject.activeSelf);

		// The second click 12 frames after the first is ignored, leaving one "show" (Split gives 2
		// parts); 40 frames later a click works again.
		Run("frames 12", "click highscores", "frames 12", "click highscores");
		Assert.Equal(2, Printed().Split("Leaderboard: show").Length);
		Run("frames 40", "click highscores");
		Assert.Contains("Leaderboard: show", Printed());
	}

	// ---- helpers ----

	/// <summary>Full throttle (held on), pull back to take off.</summary>
	static void TakeOff()
	{
		Run("hold Space", "frames 100", "hold DownArrow", "frames 50", "release DownArrow");
	}

	static void Until(Func<bool> done, int maxFrames)
	{
		// Checks before each frame and stops at maxFrames; the final assert makes a timeout fail
		// the test.
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Host.Frames(1);
		}
		Assert.True(done());
	}

	/// <summary>What the alighting step does at the end of a level, after the given flight.</summary>
	static void Finish(bool allRings, bool late)
	{
		Assert.True(Menu_LevelSelect.playing);
		LoopScript.did_get_all_loops = allRings;
		// timeLeft -1 marks a late arrival and 10 an on-time one; LevelComplete then runs without
		// any flight.
		Motorcycle_Controller.timeLeft = late ? -1 : 10;
		Menu_LevelSelect.LevelComplete();
	}
}

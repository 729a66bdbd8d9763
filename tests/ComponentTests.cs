/*
 * Drives the game through GameTest's script runner and checks single components after real frames:
 * localization loading, TT text formatting, the brief's wrapped text, the radar and speed needle,
 * ControlHandler input mapping, scenery layout and analytics triggers. Most tests start either at
 * the intro with Launch or inside a level with PlayLevel, then feed Run commands such as "frames
 * N", "click name", "hold Key" or "touch name" and read the game's static fields. The bare
 * Printed() calls empty the captured output, so a later check sees only what followed. Tests that
 * change the culture or write files undo it in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ComponentTests : GameTest
{
	/// <summary>
	/// Index-aligned with buttons and with the order Pressed returns: 0 up, 1 down, 2 left, 3
	/// right, 4 throttle, 5 brake; ControlHandler_MapsKeysAndTouchedButtons relies on that, and on
	/// 0-1 being vertical, 2-3 horizontal and 4-5 throttle.
	/// </summary>
	static readonly string[] keys = { "UpArrow", "DownArrow", "LeftArrow", "RightArrow", "Space", "LeftAlt" };
	static readonly string[] buttons = { "jump", "down", "left", "right", "throttle", "brake" };

	/// <summary>up, down, left, right, throttle, brake as ControlHandler last set them.</summary>
	static bool[] Pressed() => new[] { ControlHandler.upDown, ControlHandler.downDown, ControlHandler.leftDown, ControlHandler.rightDown, ControlHandler.throttleDown, ControlHandler.brakeDown };

	/// <summary>
	/// Expected flags with only one index set; a negative index such as -1 gives all six false,
	/// meaning nothing is pressed.
	/// </summary>
	static bool[] Only(int index)
	{
		bool[] pressed = new bool[6];
		if (index >= 0)
		{
			pressed[index] = true;
		}
		return pressed;
	}

	/// <summary>Degrees wrapped into -180..180.</summary>
	static float Wrap(float angle) => ((angle % 360) + 540) % 360 - 180;

	/// <summary>
	/// Finds the radar dot by the target's index in MeshRadar.targetList, so texes has to stay in
	/// step with that list; a target not on the radar gives index -1.
	/// </summary>
	static Material Dot(GameObject target) => MeshRadar.texes[MeshRadar.targetList.IndexOf(target)].renderer.material;

	/// <summary>Runs frames until the speedometer's next update (every third frame).</summary>
	static void ToNeedleFrame()
	{
		// A do-while always runs at least one frame, so when the count is already a multiple of 3
		// it waits for the next update three frames later rather than returning at once.
		do
		{
			Host.Frames(1);
		}
		while (Time.frameCount % 3 != 0);
	}

	[Fact]
	public void Localization_FallsBackToTheDefaultStringsAndFillsTitleAndLevelLabels()
	{
		// French has no values folder of its own, so the default strings are used.
		Application.systemLanguage = SystemLanguage.French;
		Launch();
		Assert.Equal("Seaplane", Localization.Instance.TextStrings["title"]);
		// The title GUIText is filled only after the intro has run for some frames; "click
		// buttons" then opens level select, whose labels hold level numbers.
		Run("frames 20");
		Assert.Equal("Seaplane", GameObject.Find("title").GetComponent<GUIText>().text);
		Run("click buttons", "frames 12");
		Assert.Equal("12", GameObject.Find("label_12").GetComponent<TextMesh>().text);
	}

	[Theory]
	[InlineData(SystemLanguage.Finnish, "fi")]
	[InlineData(SystemLanguage.Slovenian, "sl")]
	[InlineData(SystemLanguage.Vietnamese, "vi")]
	public void Localization_ReadsTheFolderOfTheDeviceLanguage(SystemLanguage language, string iso)
	{
		// A temporary values-<iso> folder holds a copy of the default strings with the title
		// changed, so the asserted title proves which folder was read.
		string folder = Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "values-" + iso);
		string strings = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", "values", "strings.xml"));
		Directory.CreateDirectory(folder);
		File.WriteAllText(Path.Combine(folder, "strings.xml"), strings.Replace(">Seaplane<", ">Seaplane " + iso + "<"));
		try
		{
			Application.systemLanguage = language;
			Launch();
			Assert.Equal("Seaplane " + iso, Localization.Instance.TextStrings["title"]);
		}
		finally
		{
			// Deleted even when the assert fails, so no other test picks up the extra language.
			Directory.Delete(folder, true);
		}
	}

	[Fact]
	public void TT_FormatsColoursPricesDistancesAndLargeCurrency()
	{
		CultureInfo culture = CultureInfo.CurrentCulture;
		// The invariant culture fixes "," as the group separator and "." as the decimal point for
		// the expected strings; the old culture comes back in finally.
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		try
		{
			Assert.Equal("<color=#DFC960>a</color>", TT.blue("a"));
			Assert.Equal("<color=#666666>a</color>", TT.grey("a"));
			Assert.Equal("<color=#40EE40>a</color>", TT.green("a"));
			Assert.Equal("<color=#F83636>a</color>", TT.red("a"));
			Assert.Equal("1,234,567", TT.price(1234567));
			Assert.Equal("123,456", TT.price(123456));
			Assert.Equal("12.0", TT.formatDistance(12));
			Assert.Equal("1,234.6", TT.formatDistance(1234.56f));
			// 1999 gives "1.9k", not "2.0k", and 1050 gives "1k", so the expected short form
			// truncates to one decimal and drops a trailing .0.
			Assert.Equal("1.9k", TT.formatLargeCurrency(1999));
			Assert.Equal("1.2m", TT.formatLargeCurrency(1250000));
			Assert.Equal("1k", TT.formatLargeCurrency(1050));
			Assert.Equal("999", TT.formatLargeCurrency(999));
			// a culture with a decimal comma keeps its own separator
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			comma.NumberFormat.NumberGroupSeparator = ".";
			CultureInfo.CurrentCulture = comma;
			Assert.Equal("12,5", TT.formatDistance(12.5f));
			Assert.Equal("1.234,0", TT.formatDistance(1234));
		}
		finally
		{
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void MooSubText_WrapsTheBriefAt28AndStripsTagsOnTheShadowOnly()
	{
		Launch();
		// Picks button controls, level 1, then touch controls on the selection screen, which opens
		// the brief.
		Run("frames 20", "click buttons", "frames 12", "click 1", "frames 12", "click touch", "frames 12");
		MooSubText brief = Menu_Ingame.self.briefReader.briefText;
		TextMesh main = brief.GetComponent<TextMesh>();
		TextMesh shadow = GameObject.Find("brief_text_shadow").GetComponent<TextMesh>();
		string[] lines = main.text.Split('\n');
		// Every line is 1 to 28 characters and at least one is over 26, so the wrap fills lines
		// close to the limit; rejoining with spaces gives back the brief, so breaks only replace
		// spaces.
		Assert.All(lines, line => Assert.InRange(line.Length, 1, 28));
		Assert.Contains(lines, line => line.Length > 26);
		Assert.Equal(Localization.Instance.ArrayStrings["level_briefs"][0], string.Join(" ", lines));

		// The main mesh keeps the colour tags, the shadow gets the plain text.
		brief.text = TT.red("Crash") + " landing";
		Assert.Equal("<color=#F83636>Crash</color> landing", main.text);
		Assert.Equal("Crash landing", shadow.text);

		// the back panel grows round a sub mesh larger than itself
		shadow.transform.localScale = new Vector3(3, 2, 1);
		brief.text = "Crash landing";
		Bounds panel = GameObject.Find("backpanel").renderer.bounds, sub = shadow.renderer.bounds;
		Assert.True(panel.Contains(new Vector3(sub.min.x, sub.min.y, panel.center.z)));
		Assert.True(panel.Contains(new Vector3(sub.max.x, sub.max.y, panel.center.z)));
	}

	[Fact]
	public void MeshRadar_ShowsPickupThenRingsInTurnPointsToThePickupAndClears()
	{
		PlayLevel(1);
		// Level 1 has three radar targets: the pickup shown green, the buoy shown white, and the
		// fire.
		GameObject pickup = LevelScript.pickupTrigger, buoy = GameObject.Find("buoy"), fire = GameObject.Find("fire");
		Assert.Equal(3, MeshRadar.targetList.Count);
		Assert.Same(MeshRadar.self.mat_green, Dot(pickup));
		Assert.Same(MeshRadar.self.mat_white, Dot(buoy));
		Assert.Contains(fire, MeshRadar.targetList);

		// the arrow on the turning radar points at the pickup relative to the nose
		Transform radar = MeshRadar.self.transform, arrow = MeshRadar.self.radarTri.transform;
		// At the start the pickup lies straight ahead, so the radar's turn plus the arrow's turn
		// sums to 0; after the right turn the sum matches the plane's yaw within half a degree.
		Assert.Equal(0, Wrap(radar.localEulerAngles.z + arrow.localEulerAngles.z), 0.5f);
		Run("hold RightArrow", "frames 40", "release RightArrow", "frames 30");
		float yaw = Motorcycle_Controller.self.transform.eulerAngles.y;
		Assert.InRange(yaw, 30, 90);
		Assert.Equal(yaw, Wrap(radar.localEulerAngles.z + arrow.localEulerAngles.z), 0.5f);
		// turned back to the start heading for the flight to the pickup
		Run("hold LeftArrow", "frames 40", "release LeftArrow", "frames 30");

		// Once aboard, only the current ring is a target: ring0 green, ring1 not yet shown.
		Board();
		GameObject ring0 = GameObject.Find("ring0"), ring1 = GameObject.Find("ring1");
		Assert.Same(MeshRadar.self.mat_green, Dot(ring0));
		Assert.DoesNotContain(ring1, MeshRadar.targetList);
		// Full throttle and a pull back take off and fly through ring0, so the current ring
		// becomes 1 and ring1 takes its place.
		Run("hold Space", "frames 100", "hold DownArrow", "frames 50", "release DownArrow", "frames 100");
		Assert.Equal(1, LoopScript.currentId);
		Assert.DoesNotContain(ring0, MeshRadar.targetList);
		Assert.Same(MeshRadar.self.mat_green, Dot(ring1));

		// The dots are copied first because clearing the level empties texes; Unity's overloaded
		// == reports destroyed objects as null, hence dot == null instead of Assert.Null.
		List<GameObject> dots = new List<GameObject>(MeshRadar.texes);
		Run("click esc", "frames 1");
		Assert.Empty(MeshRadar.targetList);
		Assert.All(dots, dot => Assert.True(dot == null));
	}

	[Fact]
	public void MeshVelo_NeedleFollowsForwardSpeedAndStaysAtZeroInReverse()
	{
		PlayLevel(1);
		Transform needle = MeshVelo.self.needleHolder.transform;
		// The needle only moves on an update frame, so each read waits for one.
		ToNeedleFrame();
		Assert.Equal(0, needle.localEulerAngles.z);
		Run("hold Space", "frames 400");
		ToNeedleFrame();
		Assert.InRange(Motorcycle_Controller.forwardSpeed, 6.5f, 7);
		// 7 speed units map to -300 degrees; for example speed 7 expects -300, read as
		// localEulerAngles.z 60, Wrap(60) is 60 and 60 - 360 is -300.
		Assert.Equal(-Motorcycle_Controller.forwardSpeed * 300 / 7, Wrap(needle.localEulerAngles.z) - 360, 1);
		// LeftAlt drives backwards; a negative speed leaves the needle at 0 rather than turning it
		// the other way.
		Run("release Space", "hold LeftAlt", "frames 200");
		ToNeedleFrame();
		Assert.True(Motorcycle_Controller.forwardSpeed < -1);
		Assert.Equal(0, Wrap(needle.localEulerAngles.z));
	}

	[Fact]
	public void ControlHandler_MapsKeysAndTouchedButtons()
	{
		PlayLevel(1);
		for (int i = 0; i < 6; i++)
		{
			// Each key is released before the next, so at most one flag is set and its axis amount
			// is exactly 1.
			Run("hold " + keys[i], "frames 1");
			Assert.Equal(Only(i), Pressed());
			Assert.Equal(1, i < 2 ? ControlHandler.vertAmount : i < 4 ? ControlHandler.horzAmount : ControlHandler.throttleAmount);
			Run("release " + keys[i], "frames 1");
		}
		// On Android the on-screen buttons drive the same six flags.
		Run("platform Android");
		for (int i = 0; i < 6; i++)
		{
			Run("touch " + buttons[i], "frames 1");
			Assert.Equal(Only(i), Pressed());
			Run("lift", "frames 1");
		}
		// the brake key is for desktops only
		Run("hold LeftAlt", "frames 1");
		Assert.Equal(Only(-1), Pressed());
	}

	[Fact]
	public void ControlHandler_MapsTheStickAndTheLeverWhichBrakesInReverseGear()
	{
		// The "stick" scheme replaces the arrow buttons with a joystick and a throttle lever.
		PlayLevel(1, "stick");
		Run("touch joystick 0.6 0", "frames 2");
		Assert.Equal(Only(3), Pressed());
		Assert.Equal(0.6f, ControlHandler.horzAmount, 3);
		// A deflection of 0.15 on each axis counts as centred: no flag and both amounts 0.
		Run("touch joystick 0.15 -0.15", "frames 2");
		Assert.Equal(Only(-1), Pressed());
		Assert.Equal((0f, 0f), (ControlHandler.horzAmount, ControlHandler.vertAmount));

		// The lever at 0.5 reads as throttle 0.75.
		Run("lift", "frames 1", "touch lever 0 0.5", "frames 2");
		Assert.Equal(Only(4), Pressed());
		Assert.Equal(0.75f, ControlHandler.throttleAmount, 3);
		// After the gear click switches to reverse, the same lever sets brake instead of throttle,
		// with the same amount.
		Run("lift", "frames 20", "click gear", "frames 1");
		Assert.False(BatteryIndicator.goingForward);
		Assert.Equal(Only(5), Pressed());
		Assert.Equal(0.75f, ControlHandler.throttleAmount, 3);
	}

	[Fact]
	public void ControlHandler_SteersByTilt()
	{
		PlayLevel(1, "stick", "tilt");
		// A tilt reading of (0.3, -0.74, 0) gives Tilter.xPos 0.4, which steers right with
		// horzAmount 0.4.
		Run("tilt 0.3 -0.74 0", "frames 2");
		Assert.Equal(0.4f, Tilter.self.xPos, 3);
		Assert.Equal(Only(3), Pressed());
		Assert.Equal(0.4f, ControlHandler.horzAmount, 3);
	}

	[Fact]
	public void Scenery_LoadingScreenFillsTheScreenLevelMovesWaterPlacesGrassHidesDocksAndLaysOutButtons()
	{
		// Twice the 1024x768 design size on each axis.
		Screen.width = 2048;
		Screen.height = 1536;
		PlayLevel(1);
		Run("frames 50");
		// The water's texture offset moves 0.015 per second of game time.
		Assert.Equal(Time.time * 0.015f, GameObject.Find("water").renderer.material.mainTextureOffset.x, 4);

		FastGrass grass = UnityEngine.Object.FindObjectOfType<FastGrass>();
		Particle[] blades = grass.particleEmitter.particles;
		Assert.Equal(6, blades.Length);
		for (int i = 0; i < 6; i++)
		{
			// Each blade sits at its stored x, y, z with y raised by half its size, so its lower
			// edge rests on the stored height.
			Assert.Equal(new Vector3(grass.xPositions[i], grass.yPositions[i] + blades[i].size / 2, grass.zPositions[i]), blades[i].position);
		}

		Assert.Equal(new Rect(0, 0, 2048, 1536), Menu_LevelSelect.self.loadingScreen.GetComponent<GUITexture>().pixelInset);
		// The pickup and exit docks are present but not drawn.
		Assert.False(GameObject.Find("pickup").renderer.enabled);
		Assert.False(GameObject.Find("exit").renderer.enabled);

		// laid out for the 2048x1536 screen from the 1024x768 design
		Rect throttle = GameObject.Find("throttle").GetComponent<GUITexture>().pixelInset;
		// The asserted width and height are 220 and 240 on this screen.
		Assert.Equal((1757.2, 40.0, 220.0, 240.0), (Math.Round(throttle.x, 1), Math.Round(throttle.y, 1), Math.Round(throttle.width, 1), Math.Round(throttle.height, 1)));
	}

	[Fact]
	public void Scenery_IntroShadowCopiesTheMouseTurnAndBackdropFollowsTheScreenRatio()
	{
		Screen.width = 1280;
		Screen.height = 720;
		Launch();
		Run("frames 5");
		Transform plane = GameObject.Find("intro_plane").transform, shadow = GameObject.Find("intro_plane_shadow").transform;
		// Clicking the intro plane turns it away from 0, and its shadow takes the same yaw.
		Run("click intro_plane");
		Assert.NotEqual(0, Wrap(plane.eulerAngles.y), 1);
		Assert.Equal(plane.eulerAngles.y, shadow.eulerAngles.y, 3);
		// The backdrop's y scale is 16 times the aspect ratio: 16 * 1280 / 720 is about 28.44.
		Assert.Equal(16 * 1280f / 720, GameObject.Find("intro_backdrop").transform.localScale.y, 3);
	}

	[Fact]
	public void DeleteTestStuff_StaysInAMenuLoadedLevelReportsItAndSetsItsTime()
	{
		// Level 20 contains a DeleteTestStuff object and is entered from the menu, so the
		// analytics line for entering level 20 is printed.
		PlayLevel(20);
		Assert.NotNull(UnityEngine.Object.FindObjectOfType<DeleteTestStuff>());
		Assert.Contains("Analytics event: Level Plays | Entered level 20 |  | 0", Printed());
		Assert.Equal(120, Motorcycle_Controller.timeAllowed);
		// A few load frames have passed, so a little less than the 120 allowed seconds is left.
		Assert.InRange(Motorcycle_Controller.timeLeft, 119.5f, 120);
	}

	[Fact]
	public void Fire_RegistersOnTheRadarAndGoesWithClearLevel()
	{
		PlayLevel(1);
		// Level 1 has exactly one fire, and it is also a radar target.
		Fire fire = Assert.Single(Fire.fireList);
		Assert.Contains(fire.gameObject, MeshRadar.targetList);
		// Leaving the level empties Fire.fireList and destroys the fire; == null is true for the
		// destroyed object.
		Run("frames 12", "click esc", "frames 1");
		Assert.Empty(Fire.fireList);
		Assert.True(fire == null);
	}

	[Fact]
	public void ForceAnalytics_WrongWayWarnsOnceAndRemovePassengerHintClearsItNearThePickup()
	{
		PlayLevel(1);
		Printed();
		// Reversing for 150 frames takes the plane past z -13, into the zone that shows the
		// passenger warning.
		Run("hold LeftAlt", "frames 150", "release LeftAlt");
		Assert.True(PlanePosition.z < -13);
		Assert.True(BatteryIndicator.self.isShowingPassengerWarning);
		Assert.Equal("Go back for the passengers!", BatteryIndicator.self.hintText.text);
		// forward again, back through the zone (no second log) to the pickup
		Run("hold Space");
		// Up to 500 frames, stopping as soon as the warning clears near the pickup; driving
		// forward crosses the zone a second time.
		for (int i = 0; i < 500 && BatteryIndicator.self.isShowingPassengerWarning; i++)
		{
			Host.Frames(1);
		}
		Assert.InRange(Vector3.Distance(PlanePosition, LevelScript.pickupTrigger.transform.position), 5, 10);
		string log = Printed();
		// Exactly one wrong-way event across both crossings.
		Assert.Single(Regex.Matches(log, "Analytics event: Level Triggers \\| Went the wrong way \\|  \\| 0"));
		Assert.Contains("Analytics event: Forgot Passenger Action | Player turned back and collected passengers |  | 0", log);
	}

	[Fact]
	public void ForceAnalytics_RingsStartLogsOnlyWithPassengersAboard()
	{
		PlayLevel(1);
		// taxi through the zone without stopping for the passengers
		Run("hold Space", "frames 400", "release Space");
		Assert.True(PlanePosition.z > 33);
		Assert.DoesNotContain("Reached the rings", Printed());
		// the restart brings a fresh zone
		Run("key R", "frames 5");
		Board();
		Run("hold Space", "frames 200");
		Assert.Contains("Analytics event: Level Triggers | Reached the rings (Level 1) |  | 0", Printed());
	}
}

// The host: does the Unity player's part. It registers the scenes and prefabs built in code, loads
// scene 0, runs the frame loop and feeds it the commands read from standard input.
using System;
using System.Globalization;
using UnityEngine;

public static class Host
{
	public static void Main(string[] args)
	{
		// Both the default and the current thread culture are set to invariant. This makes
		// float.Parse in commands and number printing use '.' whatever the machine's locale is.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		// An optional first argument chooses where PlayerPrefs are stored.
		if (args.Length > 0)
		{
			PlayerPrefs.filePath = args[0];
		}
		Start();
		string line;
		// QuitRequested is tested before ReadLine, so no further input line is consumed once the
		// game asks to quit. End of input also ends the loop.
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
		{
			Command(line);
		}
		// Prefs are saved after the loop, whether it ended by quitting or by end of input.
		PlayerPrefs.Save();
	}

	/// <summary>Starts the advert server stand-in, registers the scenes and loads scene 0.</summary>
	public static void Start()
	{
		Stubs.AdServer.Start();
		Scenes.Register();
		Application.LoadLevel(0);
	}

	/// <summary>
	/// The mouse is parked at this off-screen point after a click, so no object stays under the
	/// cursor.
	/// </summary>
	static readonly Vector3 away = new Vector3(-100, -100, 0);

	/// <summary>
	/// A line is split on spaces and tabs, and blank lines are ignored. A missing argument, an
	/// unparsable number, an unknown key or platform name, or an object not found prints "Bad
	/// command" and the loop continues.
	/// </summary>
	public static void Command(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return;
		}
		try
		{
			switch (words[0])
			{
				case "frames":
					Frames(int.Parse(words[1]));
					break;
				case "click":
					// The button goes down on one frame and up on the next, so code watching for
					// press and release sees each exactly once.
					Input.mousePosition = ScreenPoint(Find(words[1]), 0, 0);
					Input.SetMouseButton(0, true);
					Frames(1);
					Input.SetMouseButton(0, false);
					Frames(1);
					Input.mousePosition = away;
					break;
				case "key":
					Input.SetKey(Key(words[1]), true);
					Frames(1);
					Input.SetKey(Key(words[1]), false);
					Frames(1);
					break;
				// A held key stays down across later "frames" commands until "release".
				case "hold":
					Input.SetKey(Key(words[1]), true);
					break;
				case "release":
					Input.SetKey(Key(words[1]), false);
					break;
				case "touch":
					// The offsets are read only when both are given. A single offset is ignored
					// and both stay 0. The touch persists until "lift".
					float dx = words.Length > 3 ? float.Parse(words[2]) : 0;
					float dy = words.Length > 3 ? float.Parse(words[3]) : 0;
					Input.SetTouch(0, (Vector2)ScreenPoint(Find(words[1]), dx, dy));
					break;
				case "lift":
					Input.SetTouch(0, null);
					break;
				case "tilt":
					Input.acceleration = new Vector3(float.Parse(words[1]), float.Parse(words[2]), float.Parse(words[3]));
					break;
				case "platform":
					Application.platform = (RuntimePlatform)Enum.Parse(typeof(RuntimePlatform), words[1], true);
					break;
				case "show":
					Show();
					break;
				case "prefs":
					Prefs();
					break;
				default:
					Console.WriteLine("Unknown command: " + words[0]);
					break;
			}
		}
		catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
		{
			Console.WriteLine("Bad command: " + line);
		}
	}

	public static void Frames(int count)
	{
		// Stops early if a frame requested quitting.
		for (int i = 0; i < count && !Engine.QuitRequested; i++)
		{
			Engine.Frame();
		}
	}

	static KeyCode Key(string name)
	{
		return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
	}

	static GameObject Find(string name)
	{
		// A missing object becomes an ArgumentException, which Command reports as a bad command.
		GameObject go = GameObject.Find(name);
		if (go == null)
		{
			throw new ArgumentException(name);
		}
		return go;
	}

	/// <summary>The screen point of an object: inside its GUITexture, offset by fractions of its
	/// half size, or where the main camera sees it.</summary>
	static Vector3 ScreenPoint(GameObject go, float dx, float dy)
	{
		GUITexture gui = go.GetComponent<GUITexture>();
		if (gui != null)
		{
			// dx and dy are fractions of the half size measured from the centre: 0 is the centre,
			// 1 the right or top edge, −1 the left or bottom. For a rect with x 90 and width 120,
			// dx 0 gives 150 and dx 0.5 gives 180.
			Rect r = gui.GetScreenRect();
			return new Vector3(r.x + r.width * (1 + dx) / 2, r.y + r.height * (1 + dy) / 2, 0);
		}
		// Objects without a GUITexture are projected through the camera tagged MainCamera.
		return Camera.main.WorldToScreenPoint(go.transform.position);
	}

	/// <summary>The renderer's stand-in: what a player would see on the screen.</summary>
	static void Show()
	{
		// Only enabled GUITextures that have a texture are listed, so the advert and banner slots
		// with null textures stay hidden.
		foreach (GUITexture t in UnityEngine.Object.FindObjectsOfType<GUITexture>())
		{
			if (t.enabled && t.texture != null)
			{
				Console.WriteLine("[texture] " + t.name);
			}
		}
		foreach (GUIText t in UnityEngine.Object.FindObjectsOfType<GUIText>())
		{
			if (t.enabled && !string.IsNullOrEmpty(t.text))
			{
				// Newlines are replaced so each item prints on one output line.
				Console.WriteLine("[text] " + t.name + ": " + t.text.Replace("\n", " / "));
			}
		}
		if (Persistent.self != null)
		{
			// The HUD quads are listed only while active. The radar line adds how many targets it
			// currently tracks.
			foreach (GameObject hud in new[] { Persistent.self.radar_quad, Persistent.self.velo_quad, Persistent.self.arrow_quad })
			{
				if (hud.activeSelf)
				{
					Console.WriteLine("[hud] " + hud.name + (hud == Persistent.self.radar_quad ? " (" + MeshRadar.targetList.Count + " dots)" : string.Empty));
				}
			}
		}
		foreach (TextMesh t in UnityEngine.Object.FindObjectsOfType<TextMesh>())
		{
			// Text meshes are printed whether enabled or empty.
			Console.WriteLine("[mesh] " + t.name + ": " + t.text.Replace("\n", " / "));
		}
	}

	/// <summary>
	/// All of these are read as ints, and keys that were never set are skipped.
	/// </summary>
	static readonly string[] prefKeys = { "numLoads", "numPlays", "levelMax", "has_asked_touchtilt", "shownRateScreen", "medal" };

	static void Prefs()
	{
		foreach (string key in prefKeys)
		{
			if (PlayerPrefs.HasKey(key))
			{
				Console.WriteLine(key + " = " + PlayerPrefs.GetInt(key));
			}
		}
		// Badge keys run from badges_1 to badges_21, one per level.
		for (int i = 1; i <= 21; i++)
		{
			if (PlayerPrefs.HasKey("badges_" + i))
			{
				Console.WriteLine("badges_" + i + " = " + PlayerPrefs.GetInt("badges_" + i));
			}
		}
	}
}

// Stand-in for the Unity engine (UnityEngine): application, time, screen, player prefs, debug log, resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		WindowsPlayer, OSXPlayer, LinuxPlayer, Android, IPhonePlayer, WindowsEditor, OSXEditor
	}

	public enum SystemLanguage
	{
		Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English,
		Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian,
		Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian,
		Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown
	}

	public static class Application
	{
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;
		/// <summary>
		/// Fixed at false here; Unity reports true when running in the editor.
		/// </summary>
		public static bool isEditor => false;
		public static int loadedLevel { get; internal set; }

		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		/// <summary>
		/// Only prints the URL; Unity opens it in a browser or store.
		/// </summary>
		public static void OpenURL(string url) => Console.WriteLine("OpenURL " + url);

		public static void Quit()
		{
			// Only flags the host loop and prints; Unity closes the player.
			Engine.QuitRequested = true;
			Console.WriteLine("Application.Quit");
		}
	}

	// A fixed step of 0.02 s per frame.
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime => 0.02f;
		public static float fixedDeltaTime => 0.02f;
		public static int frameCount { get; private set; }

		internal static void Advance()
		{
			frameCount++;
			time = (float)(frameCount * 0.02);
		}

		internal static void Reset()
		{
			frameCount = 0;
			time = 0;
		}
	}

	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}

	// Ints and floats, kept in memory, and in a text file (key TAB type TAB value) when the host names one.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs = new Dictionary<string, object>();
		static string path;

		public static string filePath
		{
			get { return path; }
			set
			{
				path = value;
				prefs.Clear();
				if (path == null || !File.Exists(path))
				{
					return;
				}
				foreach (string line in File.ReadAllLines(path))
				{
					string[] p = line.Split('\t');
					if (p.Length == 3)
					{
						CultureInfo ci = CultureInfo.InvariantCulture;
						prefs[p[0]] = p[1] == "int" ? int.Parse(p[2], ci) : (object)float.Parse(p[2], ci);
					}
				}
			}
		}

		internal static void Reset()
		{
			prefs.Clear();
			path = null;
		}

		static T Get<T>(string key, T defaultValue) => prefs.TryGetValue(key, out object v) && v is T t ? t : defaultValue;

		public static int GetInt(string key, int defaultValue = 0) => Get(key, defaultValue);
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, defaultValue);
		public static void SetInt(string key, int value) => prefs[key] = value;
		public static void SetFloat(string key, float value) => prefs[key] = value;
		public static bool HasKey(string key) => prefs.ContainsKey(key);

		public static void Save()
		{
			if (path == null)
			{
				return;
			}
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in prefs)
			{
				string type = kv.Value is int ? "int" : "float";
				lines.Add(kv.Key + "\t" + type + "\t" + ((IFormattable)kv.Value).ToString(null, CultureInfo.InvariantCulture));
			}
			File.WriteAllLines(path, lines);
		}
	}

	public static class Debug
	{
		static void Print(string prefix, object message) => Console.WriteLine(prefix + (message == null ? "Null" : message.ToString()));

		public static void Log(object message) => Print("", message);
		/// <summary>
		/// The context object is ignored; Unity uses it to highlight that object.
		/// </summary>
		public static void Log(object message, Object context) => Print("", message);
		public static void LogWarning(object message) => Print("Warning: ", message);
		public static void LogWarning(object message, Object context) => Print("Warning: ", message);
		public static void LogError(object message) => Print("Error: ", message);
		public static void LogError(object message, Object context) => Print("Error: ", message);
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	// GameObject: a prefab the host registered; TextAsset: a file under the output's Resources folder.
	public static class Resources
	{
		public static Object Load(string path) => Load(path, typeof(Object));

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)))
			{
				GameObject g = Engine.Prefab(path);
				if (g != null)
				{
					return g;
				}
			}
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)))
			{
				// Only .xml, .txt and .json files are found; Unity also loads other text assets
				// such as .bytes.
				foreach (string ext in new[] { ".xml", ".txt", ".json" })
				{
					string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
					if (File.Exists(file))
					{
						return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
					}
				}
			}
			return null;
		}
	}
}

// Stand-in for Unity's application services: Application, Debug, Time, Input, PlayerPrefs (a file) and Resources.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }

	public static class Application
	{
		public static string persistentDataPath { get; internal set; } = ".";
		/// <summary>
		/// Always Android here, while Unity reports the platform the player actually runs on.
		/// </summary>
		public static RuntimePlatform platform => RuntimePlatform.Android;
		/// <summary>
		/// The host never reads this and always advances each frame by 1/60 s, while in Unity it
		/// sets the frame rate the player aims for.
		/// </summary>
		public static int targetFrameRate { get; set; } = 60;
		/// <summary>
		/// Only prints the address, while Unity opens it.
		/// </summary>
		public static void OpenURL(string url) => Host.Print("[url] " + url);
	}

	public static class Debug
	{
		public static void Log(object message) => Host.Print("[log] " + message);
		public static void LogWarning(object message) => Host.Print("[warning] " + message);
		public static void LogError(object message) => Host.Print("[error] " + message);
	}

	public static class Time
	{
		internal static double now;
		public static float time => (float)now;
		public static float deltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1;
		public static float fixedDeltaTime { get; set; } = 0.02f;
	}

	public enum KeyCode { None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32 }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
	}

	public static class Input
	{
		internal static readonly List<Touch> touches = new List<Touch>();
		internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
		public static int touchCount => touches.Count;
		public static Touch GetTouch(int index) => touches[index];
		public static bool GetKeyDown(KeyCode key) => keys.Contains(key);
		public static Vector3 acceleration { get; internal set; }
		public static bool multiTouchEnabled { get; set; } = true;
	}

	// Kept in <persistentDataPath>/PlayerPrefs.json: each value is its type letter (i, f, s) and its text.
	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string File => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

		internal static void Load() => values = System.IO.File.Exists(File)
			? JsonSerializer.Deserialize<Dictionary<string, string>>(System.IO.File.ReadAllText(File))
			: new Dictionary<string, string>();

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllText(File, JsonSerializer.Serialize(values));
		}

		static string Get(string key, char type) => values.TryGetValue(key, out string v) && v[0] == type ? v.Substring(1) : null;
		public static int GetInt(string key, int defaultValue = 0) => Get(key, 'i') is string v ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => Get(key, 'f') is string v ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => values[key] = "i" + value.ToString(CultureInfo.InvariantCulture);
		public static void SetFloat(string key, float value) => values[key] = "f" + value.ToString("R", CultureInfo.InvariantCulture);
		public static void SetString(string key, string value) => values[key] = "s" + value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteKey(string key) => values.Remove(key);
		public static void DeleteAll() => values.Clear();
	}

	public class TextAsset(string text) : Object
	{
		public string text { get; } = text;
	}

	public static class Resources
	{
		// A prefab the host registered, else a TextAsset from <app folder>/Resources/<path>.<any extension>.
		public static Object Load(string path)
		{
			if (Host.prefabs.TryGetValue(path, out Object prefab))
				return prefab;
			string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
			// Any extension matches, and the file's text always comes back as a TextAsset, while
			// Unity returns the asset as its imported type.
			string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").OrderBy(f => f).FirstOrDefault() : null;
			return file == null ? null : new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
		}
	}
}

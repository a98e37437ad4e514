// Stand-in for the Unity engine (not Unity's code): time, input, screen, application, player
// prefs, resources, quality settings, the debug log and gizmos.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		/// <summary>
		/// Returns deltaTime unsmoothed, unlike Unity's smoothed value.
		/// </summary>
		public static float smoothDeltaTime { get { return deltaTime; } }
		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public const float FrameLength = 1 / 60f;
		internal static void Reset() { time = deltaTime = realtimeSinceStartup = 0; frameCount = 0; timeScale = 1; }
		/// <summary>
		/// Each call steps a fixed sixtieth of a second (scaled by timeScale for time);
		/// realtimeSinceStartup takes that step too, where Unity reads the wall clock.
		/// </summary>
		internal static void Advance()
		{
			deltaTime = FrameLength * timeScale;
			time += deltaTime;
			realtimeSinceStartup += FrameLength;
			frameCount++;
		}
	}

	public static class Screen
	{
		public static int width = 1280, height = 960;
		public static bool showCursor = true, lockCursor;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }
		public static string loadedLevelName { get; internal set; }
		public static int levelCount { get { return Engine.SceneCount; } }
		public static bool isPlaying { get { return true; } }
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		/// <summary>
		/// Only sets a flag; Unity closes a built player.
		/// </summary>
		public static void Quit() { Engine.QuitRequested = true; if (Engine.Echo) Console.WriteLine("[quit]"); }
		/// <summary>
		/// Records the address instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.OpenedUrls.Add(url); if (Engine.Echo) Console.WriteLine("[url] " + url); }
	}

	public static class QualitySettings
	{
		internal static int level = 2;
		public static string[] names = { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Mathf.Clamp(index, 0, names.Length - 1); }
	}

	// Keys and values kept in a text file under the user's home, one "type key value" line each.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;
		static string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), ".unity-standin", "PlayerPrefs.txt");

		internal static void Open(string path) { file = path; values = null; }
		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, object>();
				if (File.Exists(file))
					foreach (string line in File.ReadAllLines(file, Encoding.UTF8))
					{
						string[] p = line.Split(new[] { '\t' }, 3);
						if (p.Length < 3) continue;
						string v = Uri.UnescapeDataString(p[2]);
						values[Uri.UnescapeDataString(p[1])] = p[0] == "i" ? (object)int.Parse(v) : p[0] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return values;
			}
		}
		/// <summary>
		/// Each set writes the whole file at once, where Unity holds changes in memory until Save
		/// or quit.
		/// </summary>
		static void Put(string key, object value)
		{
			Values[key] = value;
			Save();
		}
		public static void Save()
		{
			Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
			File.WriteAllLines(file, Values.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Uri.EscapeDataString(kv.Key) + "\t"
				+ Uri.EscapeDataString(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))), Encoding.UTF8);
		}
		public static void SetInt(string key, int value) { Put(key, value); }
		public static void SetFloat(string key, float value) { Put(key, value); }
		public static void SetString(string key, string value) { Put(key, value); }
		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { object v; return Values.TryGetValue(key, out v) && v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0); }
		public static float GetFloat(string key, float defaultValue) { object v; return Values.TryGetValue(key, out v) && v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { object v; return Values.TryGetValue(key, out v) && v is string ? (string)v : defaultValue; }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
		public byte[] bytes { get; internal set; }
	}

	// Reads Resources/<path>.* beside the program (src/Resources is copied there by the build).
	public static class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(TextAsset)); }
		public static Object Load(string path, Type type)
		{
			// Only text assets load; any other type gives null, unlike Unity, which loads any
			// asset type.
			if (!typeof(TextAsset).IsAssignableFrom(type)) return null;
			foreach (string root in new[] { AppDomain.CurrentDomain.BaseDirectory, Path.GetDirectoryName(typeof(Resources).Assembly.Location) })
			{
				string dir = Path.Combine(root, "Resources", Path.GetDirectoryName(path) ?? "");
				if (!Directory.Exists(dir)) continue;
				string f = Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault();
				if (f != null) return new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(f, Encoding.UTF8), bytes = File.ReadAllBytes(f) };
			}
			return null;
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Write(Convert.ToString(message, CultureInfo.InvariantCulture)); }
		public static void LogWarning(object message) { Write("Warning: " + message); }
		public static void LogError(object message) { Write("Error: " + message); }
		static void Write(string line)
		{
			Engine.Log.Add(line);
			if (Engine.Echo) Console.WriteLine("[log] " + line);
		}
		/// <summary>
		/// Empty here; in the Unity editor these draw lines in the scene view and Break pauses
		/// play.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void Break() { }
	}

	// Editor drawing: the lines and spheres are only counted.
	public static class Gizmos
	{
		public static Color color = Color.white;
		public static int drawn;
		public static void DrawLine(Vector3 from, Vector3 to) { drawn++; }
		public static void DrawSphere(Vector3 center, float radius) { drawn++; }
		public static void DrawWireSphere(Vector3 center, float radius) { drawn++; }
	}
}

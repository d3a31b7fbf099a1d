// Stand-in for the Unity engine: device statics (Screen, SystemInfo, Debug, AudioSettings, PlayerPrefs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine {
	public struct Resolution {
		public int width, height;
	}

	public static class Screen {
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;
		public static Resolution currentResolution => new Resolution { width = 640, height = 1136 };
		/// <summary>
		/// The size changes at once and fullscreen is ignored; in Unity the change takes effect at
		/// the end of the frame.
		/// </summary>
		public static void SetResolution(int w, int h, bool fullscreen) { width = w; height = h; }
	}

	public static class SystemInfo {
		public static string deviceModel => "Stand-in device";
		public static string operatingSystem => "Android OS (stand-in)";
	}

	public static class Debug {
		/// <summary>
		/// Always false, while Unity gives true in the editor and in development builds.
		/// </summary>
		public static bool isDebugBuild => false;
		static void Write(string level, object message) {
			// Writes only when the ENGINE_LOG environment variable is set; Unity logs every
			// message.
			if (Environment.GetEnvironmentVariable("ENGINE_LOG") != null) Console.Error.WriteLine(level + message);
		}
		public static void Log(object message) => Write("", message);
		public static void LogWarning(object message) => Write("Warning: ", message);
		public static void LogError(object message) => Write("Error: ", message);
	}

	public static class AudioSettings {
		public static int outputSampleRate { get; set; } = 44100;
	}

	public static class PlayerPrefs {
		// Each value is kept with its kind: "s" string, "i" int, "f" float.
		class Entry {
			public string t { get; set; }
			public string s { get; set; }
			public int i { get; set; }
			public float f { get; set; }
		}
		static Dictionary<string, Entry> prefs;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
		static Dictionary<string, Entry> Prefs {
			get {
				if (prefs == null) {
					prefs = File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, Entry>>(File.ReadAllText(FilePath)) : null;
					prefs ??= new Dictionary<string, Entry>();
				}
				return prefs;
			}
		}
		internal static void Reload() { prefs = null; }
		static Entry Find(string key, string kind) => Prefs.TryGetValue(key, out Entry e) && e.t == kind ? e : null;
		public static bool HasKey(string key) => Prefs.ContainsKey(key);
		public static void DeleteAll() { Prefs.Clear(); }
		public static string GetString(string key) => GetString(key, "");
		public static string GetString(string key, string defaultValue) => Find(key, "s")?.s ?? defaultValue;
		public static int GetInt(string key) => GetInt(key, 0);
		public static int GetInt(string key, int defaultValue) => Find(key, "i")?.i ?? defaultValue;
		public static float GetFloat(string key) => GetFloat(key, 0);
		public static float GetFloat(string key, float defaultValue) => Find(key, "f")?.f ?? defaultValue;
		public static void SetString(string key, string value) { Prefs[key] = new Entry { t = "s", s = value ?? "" }; }
		public static void SetInt(string key, int value) { Prefs[key] = new Entry { t = "i", i = value }; }
		public static void SetFloat(string key, float value) { Prefs[key] = new Entry { t = "f", f = value }; }
		public static void Save() {
			Directory.CreateDirectory(Application.persistentDataPath);
			File.WriteAllText(FilePath, JsonSerializer.Serialize(Prefs));
		}
	}
}

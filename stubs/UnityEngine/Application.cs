// Stand-in for the Unity engine: Application (scenes, save folder, URLs, quit, genuine check) and Resources (files under Resources/, else the host's or placeholder prefabs).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public static class Application {
		public static string loadedLevelName { get; internal set; } = "";
		public static void LoadLevel(string name) => World.RequestLoad(name);
		public static string persistentDataPath {
			get {
				var path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Environment.CurrentDirectory, "save");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static RuntimePlatform platform => RuntimePlatform.Android;
		// This is no genuine build: the game's own limit for such builds stays in force.
		public static bool genuineCheckAvailable => true;
		public static bool genuine => false;
		public static void OpenURL(string url) {
			EngineHost.OpenedURLs.Add(url);
			Console.Out.WriteLine("URL: " + url);
		}
		public static void Quit() => World.quit = true;
		// The file is written at the end of the frame, once the screen is drawn.
		public static void CaptureScreenshot(string filename) {
			string path = Path.Combine(persistentDataPath, filename);
			World.endOfFrame.Add(() => File.WriteAllBytes(path, new Texture2D(1, 1).EncodeToPNG()));
		}
	}

	public static class Resources {
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] texts = { ".txt", ".csv", ".json", ".xml", ".bytes", ".html", ".htm", ".yaml" }, images = { ".png", ".jpg", ".jpeg" };
		public static Object Load(string path) {
			if (cache.TryGetValue(path, out var found) && found) return found;
			return cache[path] = FromFile(path) ?? World.Prefab(path);
		}
		public static ResourceRequest LoadAsync(string path) => new ResourceRequest(Load(path));
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
		internal static void Clear() => cache.Clear();
		static Object FromFile(string path) {
			var full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			var dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (var file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*")) {
				if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
				var ext = Path.GetExtension(file).ToLowerInvariant();
				Object o = Array.IndexOf(texts, ext) >= 0 ? new TextAsset(File.ReadAllText(file))
					: ext == ".png" ? Texture2D.FromPNG(File.ReadAllBytes(file))
					: Array.IndexOf(images, ext) >= 0 ? new Texture2D(1, 1) : null;
				if (o == null) continue;
				o.name = Path.GetFileName(full);
				return o;
			}
			return null;
		}
	}
}

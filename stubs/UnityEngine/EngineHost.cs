// Stand-in for the Unity engine: the host's side (scene list, frames, input, application events).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public static class EngineHost {
		public static readonly List<string> OpenedURLs = new List<string>();
		public static bool QuitRequested => World.quit;
		// An exception from game code in a message, coroutine or Invoke (reported once each); the frame goes on.
		public static Action<string, Exception> OnError = (where, e) => Console.Error.WriteLine("Exception in " + where + ": " + e);
		public static void RegisterScene(string name, Action build) => World.scenes[name] = build;
		// What the prefab at a Resources path (or under a folder ending in '/') holds, given to the placeholder that stands for it.
		public static void RegisterPrefab(string path, Action<GameObject> build) => World.prefabs[path] = build;
		public static void Reset() {
			World.Reset();
			Resources.Clear();
			Physics2D.Clear();
			Time.Reset();
			Input.Clear();
			OpenedURLs.Clear();
			Application.loadedLevelName = "";
			PlayerPrefs.Reload();
			Social.Reset();
			AudioListener.volume = 1f;
		}
		public static void Start(string firstScene) => World.LoadNow(firstScene);
		public static void Frame() => World.Frame();
		public static void RunSeconds(float seconds) {
			for (int n = (int)Math.Ceiling(seconds / Time.Step - 1e-3); n > 0; n--) World.Frame();
		}
		public static void PressKey(KeyCode key) => Input.PressKey(key);
		public static void Tap(Vector2 screenPoint) => Input.Tap(screenPoint);
		public static void SendApplicationPause(bool paused) => World.Broadcast("OnApplicationPause", paused);
		public static void SendApplicationFocus(bool focus) => World.Broadcast("OnApplicationFocus", focus);
	}
}

using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Program {
	static string lastScene;
	static string lastBGM;
	static float lastVolume;
	static readonly Dictionary<UILabel, string> shown = new Dictionary<UILabel, string>(ReferenceEqualityComparer.Instance);

	public static void Main() {
		EngineHost.OnError = (where, e) => Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Replace("\n", " ") + " (" + where + ")");
		Boot();
		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) Command(line);
		// The engine writes PlayerPrefs to disk as the app quits.
		PlayerPrefs.Save();
	}

	// Starts the game at its first scene and prints what the screen shows.
	public static void Boot() {
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		lastScene = null;
		lastBGM = "";
		lastVolume = 1f;
		shown.Clear();
		Scenes.Register();
		EngineHost.Reset();
		Run(() => EngineHost.Start("SplashScene"));
		Run(EngineHost.Frame);
		Report();
	}

	// Runs one command line, then a frame, and prints what changed.
	public static void Command(string line) {
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		Run(() => Execute(line));
		Run(EngineHost.Frame);
		Report();
	}

	static void Execute(string line) {
		string[] parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1].Trim() : null;
		switch (parts[0]) {
		case "back":
			EngineHost.PressKey(KeyCode.Escape);
			return;
		case "wait":
			EngineHost.RunSeconds(float.Parse(arg ?? "1", CultureInfo.InvariantCulture));
			return;
		case "click":
			Click(arg);
			return;
		case "type":
			TypeText(arg);
			return;
		case "where":
			Where(arg);
			return;
		case "tap":
			string[] xy = (arg ?? "0 0").Split(' ', StringSplitOptions.RemoveEmptyEntries);
			EngineHost.Tap(new Vector2(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture)));
			EngineHost.RunSeconds(0.1f);
			return;
		}
		int dot = parts[0].LastIndexOf('.');
		if (dot <= 0) {
			Console.WriteLine("unknown command: " + line);
			return;
		}
		Call(parts[0].Substring(0, dot), parts[0].Substring(dot + 1), arg);
	}

	static void Click(string name) {
		GameObject go = name == null ? null : GameObject.Find(name);
		if (go == null) {
			Console.WriteLine("no active object: " + name);
			return;
		}
		go.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
		go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
		EngineHost.RunSeconds(0.1f);
	}

	// Where the active objects of that name show on the screen, for a tap.
	static void Where(string name) {
		Camera cam = Camera.main;
		if (cam == null) return;
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>()) {
			if (t.gameObject.name != name) continue;
			Vector3 p = cam.WorldToScreenPoint(t.position);
			Console.WriteLine(name + " at " + Math.Round(p.x) + " " + Math.Round(p.y));
		}
	}

	static void TypeText(string arg) {
		string[] p = (arg ?? "").Split(' ', 2);
		GameObject go = GameObject.Find(p[0]);
		UILabel label = go == null ? null : go.GetComponent<UILabel>();
		if (label == null) {
			Console.WriteLine("no active label: " + p[0]);
			return;
		}
		label.text = p.Length > 1 ? p[1] : "";
	}

	static void Call(string typeName, string methodName, string arg) {
		Type type = FindType(typeName);
		if (type == null) {
			Console.WriteLine("unknown type: " + typeName);
			return;
		}
		int count = arg == null ? 0 : 1;
		MethodInfo method = type.GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static)
			.FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length == count);
		if (method == null) {
			Console.WriteLine("unknown method: " + typeName + "." + methodName);
			return;
		}
		object target = null;
		if (!method.IsStatic) {
			target = UnityEngine.Object.FindObjectOfType(type);
			if (target == null) {
				Console.WriteLine("no live " + typeName);
				return;
			}
		}
		object[] args = count == 0 ? new object[0] : new[] { Convert(arg, method.GetParameters()[0].ParameterType) };
		try {
			method.Invoke(target, args);
		} catch (TargetInvocationException e) {
			Error(e.InnerException);
		}
	}

	static object Convert(string s, Type t) {
		if (t == typeof(string)) return s;
		if (t == typeof(bool)) return bool.Parse(s);
		if (t == typeof(float)) return float.Parse(s, CultureInfo.InvariantCulture);
		return System.Convert.ChangeType(s, t, CultureInfo.InvariantCulture);
	}

	static Type FindType(string name) {
		Type t = typeof(GameDataManager).Assembly.GetTypes().FirstOrDefault(x => x.Name == name || x.FullName == name);
		return t ?? AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes())
			.FirstOrDefault(x => (x.Name == name || x.FullName == name) && typeof(Component).IsAssignableFrom(x));
	}

	static void Run(Action a) {
		try {
			a();
		} catch (Exception e) {
			Error(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
		}
	}

	static void Error(Exception e) {
		Console.WriteLine("error: " + e.GetType().Name + ": " + e.Message.Replace("\n", " "));
	}

	static void Report() {
		string scene = Application.loadedLevelName;
		if (scene != lastScene) {
			lastScene = scene;
			Console.WriteLine("scene: " + scene);
		}
		// What the speaker gives: the BGM that plays and the volume that the game sets.
		SoundManager sound = UnityEngine.Object.FindObjectOfType<SoundManager>();
		string bgm = sound != null && sound.isPlayingBGM(sound.playingFile) ? sound.playingFile : "";
		if (bgm != lastBGM) Console.WriteLine("BGM: " + ((lastBGM = bgm).Length > 0 ? bgm : "off"));
		if (AudioListener.volume != lastVolume) Console.WriteLine("volume: " + (lastVolume = AudioListener.volume));
		foreach (UILabel gone in shown.Keys.Where(l => l == null).ToList()) shown.Remove(gone);
		foreach (UILabel label in UnityEngine.Object.FindObjectsOfType<UILabel>()) {
			string text = label.text ?? "";
			if ((shown.TryGetValue(label, out string old) ? old : "") == text) continue;
			shown[label] = text;
			Console.WriteLine(label.gameObject.name + ": " + text.Replace("\n", "\\n"));
		}
	}
}

// Stand-in for the Unity engine: Time (a fixed simulated step) and Input (keys, touches and mouse set by the host).
using System.Collections.Generic;

namespace UnityEngine {
	public static class Time {
		internal const float Step = 1f / 30;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; } = Step;
		public static float fixedDeltaTime { get; set; } = Step;
		public static float timeScale { get; set; } = 1;
		public static float unscaledDeltaTime => Step;
		public static float realtimeSinceStartup { get; private set; }
		internal static void Advance() {
			deltaTime = Step * timeScale;
			time += deltaTime;
			// Grows by one fixed step per frame, not by wall-clock time as Unity's does.
			realtimeSinceStartup += Step;
		}
		internal static void Reset() {
			time = realtimeSinceStartup = 0;
			deltaTime = fixedDeltaTime = Step;
			timeScale = 1;
		}
	}

	public struct Touch {
		public Vector2 position { get; internal set; }
		public TouchPhase phase { get; internal set; }
	}

	public static class Input {
		static readonly List<KeyCode> queuedKeys = new List<KeyCode>(), keys = new List<KeyCode>();
		static readonly Queue<Vector2> taps = new Queue<Vector2>();
		static Touch[] current = new Touch[0];
		static bool down, up, held;
		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyUp(KeyCode key) => keys.Contains(key);
		public static int touchCount => current.Length;
		public static Touch[] touches => (Touch[])current.Clone();
		public static Touch GetTouch(int index) => current[index];
		/// <summary>
		/// Any button other than 0 is always false here, where Unity also reports the right and
		/// middle buttons.
		/// </summary>
		public static bool GetMouseButtonDown(int button) => button == 0 && down;
		public static bool GetMouseButtonUp(int button) => button == 0 && up;

		internal static void PressKey(KeyCode key) => queuedKeys.Add(key);
		internal static void Tap(Vector2 point) => taps.Enqueue(point);
		// A key counts for one frame; a tap begins on one frame and ends on the next.
		internal static void Advance() {
			keys.Clear();
			keys.AddRange(queuedKeys);
			queuedKeys.Clear();
			down = up = false;
			if (held) {
				held = false;
				up = true;
				current = new[] { new Touch { position = mousePosition, phase = TouchPhase.Ended } };
			} else if (taps.Count > 0) {
				mousePosition = taps.Dequeue();
				held = down = true;
				current = new[] { new Touch { position = mousePosition, phase = TouchPhase.Began } };
			} else current = new Touch[0];
		}
		internal static void Clear() {
			queuedKeys.Clear();
			keys.Clear();
			taps.Clear();
			current = new Touch[0];
			down = up = held = false;
			mousePosition = Vector3.zero;
		}
	}
}

// Stand-in for the Unity engine: enums (KeyCode, TouchPhase, RuntimePlatform, TextureFormat).
namespace UnityEngine {
	public enum KeyCode { None, Escape, F5 }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public enum RuntimePlatform { IPhonePlayer, Android }

	public enum TextureFormat { RGBA32, ARGB32 }
}

// Stand-in for the Unity engine: enums (KeyCode, TouchPhase, RuntimePlatform, TextureFormat).
namespace UnityEngine {
	public enum KeyCode { Escape, F5 }

	public enum TouchPhase { Began, Ended }

	public enum RuntimePlatform { Android }

	public enum TextureFormat { ARGB32 }
}

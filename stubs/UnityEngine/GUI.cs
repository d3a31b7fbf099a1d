// Stand-in for the Unity engine: immediate-mode GUI (keeps its colour, draws nothing).
namespace UnityEngine {
	public static class GUI {
		public static Color color { get; set; } = Color.white;
		public static void DrawTexture(Rect position, Texture image) { }
	}
}

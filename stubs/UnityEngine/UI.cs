// Stand-in for the Unity engine: UnityEngine.UI (Text) and UnityEngine.Events.
namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}
}

namespace UnityEngine.Events {
	public delegate void UnityAction();
}

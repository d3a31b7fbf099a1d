// Stand-in for the Unity engine: component classes (Camera, renderers, audio, particles, animator, 3D colliders) that keep their state.
namespace UnityEngine {
	public class Camera : Behaviour {
		public float orthographicSize { get; set; } = 5;
		public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
		public static Camera main {
			get {
				Camera any = null;
				foreach (Camera c in World.Live(typeof(Camera))) {
					if (!c.enabled) continue;
					if (c.tag == "MainCamera") return c;
					any ??= c;
				}
				return any;
			}
		}
		// An orthographic camera looking along +z over the screen's part given by rect.
		void Viewport(out float x, out float y, out float w, out float h) {
			x = rect.x * Screen.width;
			y = rect.y * Screen.height;
			w = rect.width * Screen.width;
			h = rect.height * Screen.height;
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Viewport(out float x, out float y, out float w, out float h);
			var c = transform.position;
			return new Vector3(c.x + ((p.x - x) / w * 2 - 1) * orthographicSize * w / h, c.y + ((p.y - y) / h * 2 - 1) * orthographicSize, c.z + p.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p) {
			Viewport(out float x, out float y, out float w, out float h);
			var c = transform.position;
			return new Vector3(x + ((p.x - c.x) / (orthographicSize * w / h) + 1) / 2 * w, y + ((p.y - c.y) / orthographicSize + 1) / 2 * h, p.z - c.z);
		}
	}

	public class Renderer : Component {
		Material shared;
		public Material sharedMaterial { get => shared ??= new Material { name = "Material" }; set => shared = value; }
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color { get; set; } = Color.white;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1;
		public bool loop { get; set; }
		public float time { get; set; }
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; time = 0; }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class AudioListener : Behaviour {
		public static float volume { get; set; } = 1;
	}

	public class ParticleSystem : Component {
		public Color startColor { get; set; } = Color.white;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Clear() { }
	}

	// Plays one clip of clipLength seconds (scaled time, so a paused game holds it) from when it is
	// enabled; its end sends OnAnimationFinish to the object, as the clip's end event does.
	public class Animator : MonoBehaviour {
		public float clipLength;
		float played;
		void OnEnable() { played = 0; }
		void Update() {
			if (played < clipLength && (played += Time.deltaTime) >= clipLength)
				gameObject.SendMessage("OnAnimationFinish", null, SendMessageOptions.DontRequireReceiver);
		}
	}

	public abstract class Collider : Component {
		public bool enabled { get; set; } = true;
	}

	public class BoxCollider : Collider { }
}

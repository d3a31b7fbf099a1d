// Stand-in for the Unity engine: Component, Behaviour and MonoBehaviour (messages, coroutines, Invoke).
using System;
using System.Collections;

namespace UnityEngine {
	public class Component : Object {
		internal GameObject go;
		internal int depth;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public override string name { get => go.name; set => go.name = value; }
		public string tag { get => go.tag; set => go.tag = value; }
		public T GetComponent<T>() where T : Component => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public Component GetComponent(string type) => go.GetComponent(type);
		public T[] GetComponents<T>() where T : Component => go.GetComponents<T>();
		public T GetComponentInChildren<T>() where T : Component => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() where T : Component => go.GetComponentsInChildren<T>(false);
		public AudioSource audio => go.audio;
		public Renderer renderer => go.renderer;
		public Camera camera => go.camera;
		public Rigidbody2D rigidbody2D => go.rigidbody2D;
	}

	public class Behaviour : Component {
		internal bool on = true;
		public bool enabled {
			get => on;
			set {
				if (on == value) return;
				on = value;
				Sync();
			}
		}
		internal virtual void Sync() { }
	}

	public class MonoBehaviour : Behaviour {
		internal bool held, awoken, started, live;

		// OnEnable/OnDisable when being enabled and active changes; leaving the hierarchy stops the coroutines.
		internal override void Sync() {
			bool want = !destroyed && awoken && on && go.activeInHierarchy;
			if (want == live) return;
			live = want;
			Call(want ? "OnEnable" : "OnDisable");
			if (!want && !go.activeInHierarchy) StopAllCoroutines();
		}
		internal object Call(string method, object arg = null) => World.Call(this, method, arg);

		public Coroutine StartCoroutine(IEnumerator routine) => World.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
		public Coroutine StartCoroutine(string methodName, object value) => Call(methodName, value) is IEnumerator e ? World.StartCoroutine(this, e, methodName) : null;
		public void StopCoroutine(string methodName) => World.StopCoroutines(this, c => c.method == methodName);
		public void StopCoroutine(IEnumerator routine) => World.StopCoroutines(this, c => c.routine == routine);
		public void StopCoroutine(Coroutine routine) => World.StopCoroutines(this, c => c == routine);
		public void StopAllCoroutines() => World.StopCoroutines(this, c => true);

		public void Invoke(string methodName, float time) => World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time });
		public void InvokeRepeating(string methodName, float time, float repeatRate) => World.invokes.Add(new World.Invocation { owner = this, method = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this));
		public void CancelInvoke(string methodName) => World.invokes.RemoveAll(i => ReferenceEquals(i.owner, this) && i.method == methodName);
	}
}

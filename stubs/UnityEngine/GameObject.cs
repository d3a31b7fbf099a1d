// Stand-in for the Unity engine: GameObject (components, activity, tag and layer, placeholder growth).
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, placeholder, isAsset, kept;
		internal GameObject fieldOwner;
		public Transform transform { get; }
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject(string name) {
			this.name = name;
			placeholder = World.building;
			isAsset = World.prefabbing;
			transform = new Transform();
			World.Attach(this, transform);
			World.objects.Add(this);
		}
		public GameObject gameObject => this;
		public bool activeSelf => active;
		public bool activeInHierarchy => !destroyed && active && (transform.parentT == null ? !isAsset : transform.parentT.gameObject.activeInHierarchy);
		public void SetActive(bool value) {
			if (active == value) return;
			active = value;
			World.Refresh(this);
		}

		public static GameObject Find(string name) {
			var parts = name.Split('/', StringSplitOptions.RemoveEmptyEntries);
			if (parts.Length == 0) return null;
			foreach (var go in World.objects.ToArray()) {
				if (go.name != parts[0] || !go.activeInHierarchy || name.StartsWith("/") && go.transform.parentT != null) continue;
				var t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.Child(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type componentType) => World.Add(this, componentType, false);

		internal Component Existing(Type type) {
			if (type == typeof(Transform)) return transform;
			foreach (var c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		/// <summary>
		/// On a placeholder object a missing component is added and returned; Unity's GetComponent
		/// gives null when the object has none.
		/// </summary>
		internal Component Grow(Type type) => Existing(type) ?? (placeholder ? World.Add(this, type, true) : null);
		public T GetComponent<T>() where T : Component => (T)GetComponent(typeof(T));
		public Component GetComponent(Type type) => Grow(type);
		public Component GetComponent(string type) {
			foreach (var c in components) {
				if (c.destroyed) continue;
				for (var t = c.GetType(); t != null; t = t.BaseType) if (t.Name == type) return c;
			}
			var found = World.TypeByName(type);
			return found == null ? null : Grow(found);
		}
		public T[] GetComponents<T>() where T : Component {
			var list = new List<T>();
			foreach (var c in components) if (!c.destroyed && c is T t) list.Add(t);
			// When a placeholder has no match, one component is grown and returned here; Unity's
			// GetComponents gives an empty array.
			if (list.Count == 0 && Grow(typeof(T)) is T grown) list.Add(grown);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() where T : Component => (T)(FindIn(this, typeof(T)) ?? (placeholder ? Grow(typeof(T)) : null));
		public T[] GetComponentsInChildren<T>() where T : Component => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}
		static Component FindIn(GameObject go, Type type) {
			if (!go.activeInHierarchy) return null;
			var c = go.Existing(type);
			if (c != null) return c;
			foreach (var child in go.transform.children) if ((c = FindIn(child.gameObject, type)) != null) return c;
			return null;
		}
		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) where T : Component {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (var c in go.components) if (!c.destroyed && c is T t) list.Add(t);
			foreach (var child in go.transform.children) Collect(child.gameObject, includeInactive, list);
		}

		public void SendMessage(string methodName, object value) => SendMessage(methodName, value, SendMessageOptions.RequireReceiver);
		/// <summary>
		/// The options are ignored, so a missing receiver passes silently, while Unity logs an
		/// error under RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) {
			if (!activeInHierarchy) return;
			foreach (var c in components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) mb.Call(methodName, value);
		}

		public AudioSource audio => GetComponent<AudioSource>();
		public Renderer renderer => GetComponent<Renderer>();
		public Camera camera => GetComponent<Camera>();
		public Rigidbody2D rigidbody2D => GetComponent<Rigidbody2D>();
	}
}

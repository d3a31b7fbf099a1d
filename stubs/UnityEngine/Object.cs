// Stand-in for the Unity engine: Object (identity, destroyed-as-null, Destroy, Instantiate, FindObjectOfType).
using System;

namespace UnityEngine {
	public class Object {
		static int lastId;
		int id = ++lastId;
		internal bool destroyed;
		string objectName = "";
		/// <summary>
		/// The name can still be read and set after Destroy, while Unity throws when a destroyed
		/// object's name is used.
		/// </summary>
		public virtual string name { get => objectName; set => objectName = value; }
		public int GetInstanceID() => id;
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => ReferenceEquals(this, o) || o == null && destroyed;
		public override int GetHashCode() => id;
		static bool Alive(Object o) => (object)o != null && !o.destroyed;
		public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => Alive(o);
		internal Object CloneAsset() {
			var o = (Object)MemberwiseClone();
			o.id = ++lastId;
			o.name = name + "(Clone)";
			return o;
		}
		public static void Destroy(Object obj) => World.Destroy(obj, 0);
		public static void Destroy(Object obj, float t) => World.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object target) {
			var go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.kept = true;
		}
		public static Object Instantiate(Object original) => World.Instantiate(original, null, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => World.Instantiate(original, position, rotation);
		public static Object FindObjectOfType(Type type) {
			foreach (var c in World.Live(type)) return c;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
		public static Object[] FindObjectsOfType(Type type) => World.Live(type).ToArray();
		public static T[] FindObjectsOfType<T>() where T : Object => World.Live(typeof(T)).ConvertAll(o => (T)o).ToArray();
	}
}

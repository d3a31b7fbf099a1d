// Stand-in for the Unity engine: Transform (hierarchy, local and world position, rotation and scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 localScale { get; set; } = Vector3.one;

		public Transform parent { get => parentT; set => SetParent(value, true); }
		internal void SetParent(Transform p, bool worldPositionStays) {
			for (var t = p; t != null; t = t.parentT) if (ReferenceEquals(t, this)) return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				var ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			World.Refresh(gameObject);
		}
		public Transform root => parentT == null ? this : parentT.root;

		public Vector3 position {
			get => parentT == null ? localPosition : parentT.TransformPoint(localPosition);
			set => localPosition = parentT == null ? value : parentT.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => parentT == null ? localRotation : parentT.rotation * localRotation;
			set => localRotation = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}
		public Vector3 lossyScale => parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale);
		public Vector3 up => rotation * Vector3.up;
		public Vector3 right => rotation * Vector3.right;

		public Vector3 TransformPoint(Vector3 p) {
			var w = localRotation * Vector3.Scale(localScale, p) + localPosition;
			return parentT == null ? w : parentT.TransformPoint(w);
		}
		public Vector3 InverseTransformPoint(Vector3 p) {
			var v = Quaternion.Inverse(localRotation) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition);
			return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
		}
		static float Div(float a, float b) => b == 0 ? 0 : a / b;

		public int childCount => children.Count;
		// A placeholder grows the children that are asked for.
		public Transform GetChild(int index) {
			while (gameObject.placeholder && children.Count <= index) World.Child(this, "Child" + children.Count);
			return children[index];
		}
		public Transform FindChild(string name) => Find(name);
		public Transform Find(string name) {
			var t = this;
			foreach (var part in name.Split('/')) {
				if (t == null) return null;
				// Where no child has the name and this transform is a placeholder, the stub makes
				// that child instead of giving null as Unity does. It does not do so when a field
				// of one of its components holds a prefab by that name (see World.Instantiates).
				// Along a slash path, each missing level is made in turn.
				t = t.Child(part) ?? (t.gameObject.placeholder && !World.Instantiates(t.gameObject, part) ? World.Child(t, part) : null);
			}
			return t;
		}
		internal Transform Child(string name) {
			foreach (var c in children) if (c.gameObject.name == name) return c;
			return null;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}

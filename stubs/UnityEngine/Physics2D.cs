// Stand-in for the Unity engine: 2D physics (box and circle colliders, Rigidbody2D velocity, trigger messages, point queries) and layer names.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public abstract class Collider2D : Behaviour {
		public Vector2 offset { get; set; }
		public Rigidbody2D attachedRigidbody {
			get {
				for (var t = transform; t != null; t = t.parentT) if (t.gameObject.Existing(typeof(Rigidbody2D)) is Rigidbody2D r) return r;
				return null;
			}
		}
		// The world shape: a centre with half sizes (box) or a radius (circle), scaled by the transform, not rotated.
		internal abstract void Shape(out Vector2 centre, out Vector2 half, out float radius);
		internal Vector2 Centre(Vector3 scale) => (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
		internal bool Contains(Vector2 p) {
			Shape(out var c, out var h, out float r);
			return r > 0 ? (p - c).magnitude <= r : Math.Abs(p.x - c.x) <= h.x && Math.Abs(p.y - c.y) <= h.y;
		}
		internal bool Overlaps(Collider2D other) {
			Shape(out var c1, out var h1, out float r1);
			other.Shape(out var c2, out var h2, out float r2);
			if (r1 > 0 && r2 > 0) return (c1 - c2).magnitude < r1 + r2;
			if (r1 <= 0 && r2 <= 0) return Math.Abs(c1.x - c2.x) < h1.x + h2.x && Math.Abs(c1.y - c2.y) < h1.y + h2.y;
			if (r1 > 0) (c1, c2, h2, r2) = (c2, c1, h1, r1);
			var nearest = new Vector2(Math.Clamp(c2.x, c1.x - h2.x, c1.x + h2.x), Math.Clamp(c2.y, c1.y - h2.y, c1.y + h2.y));
			return (nearest - c2).magnitude < r2;
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size { get; set; } = Vector2.one;
		internal override void Shape(out Vector2 centre, out Vector2 half, out float radius) {
			var s = transform.lossyScale;
			centre = Centre(s);
			half = new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2);
			radius = 0;
		}
	}

	public class CircleCollider2D : Collider2D {
		public float radius { get; set; } = 0.5f;
		internal override void Shape(out Vector2 centre, out Vector2 half, out float r) {
			var s = transform.lossyScale;
			centre = Centre(s);
			half = Vector2.zero;
			r = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
		}
	}

	public class Rigidbody2D : Component {
		public Vector2 velocity { get; set; }
	}

	public static class Physics2D {
		static readonly Dictionary<(int, int), (Collider2D a, Collider2D b)> touching = new Dictionary<(int, int), (Collider2D, Collider2D)>();
		// The collider nearest the camera (lowest z) that holds the point.
		public static Collider2D OverlapPoint(Vector2 point) {
			Collider2D best = null;
			foreach (var c in Colliders()) if (c.Contains(point) && (best == null || c.transform.position.z < best.transform.position.z)) best = c;
			return best;
		}
		public static Collider2D[] OverlapPointAll(Vector2 point) => Colliders().FindAll(c => c.Contains(point)).ToArray();
		static List<Collider2D> Colliders() => World.Live(typeof(Collider2D)).ConvertAll(o => (Collider2D)o).FindAll(c => c.enabled);
		internal static void Clear() => touching.Clear();

		// Velocities move their objects; then trigger messages for pairs that start or stop overlapping.
		internal static void Step() {
			// Bodies move only by their velocity, with no gravity, drag or collision response,
			// unlike Unity's Rigidbody2D, whose default gravity scale of 1 pulls it down.
			foreach (Rigidbody2D r in World.Live(typeof(Rigidbody2D)))
				if (r.velocity != Vector2.zero) r.transform.position += (Vector3)(r.velocity * Time.deltaTime);
			var all = Colliders();
			var now = new Dictionary<(int, int), (Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++) {
					Collider2D a = all[i], b = all[j];
					Rigidbody2D ra = a.attachedRigidbody, rb = b.attachedRigidbody;
					// Every overlapping pair counts as a trigger, with no isTrigger check and no
					// OnTriggerStay2D; in Unity, two non-trigger colliders send collision
					// messages, and triggers get a stay message on each frame they keep
					// overlapping.
					if (ra == null && rb == null || ra != null && ra == rb || a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					var key = (Math.Min(a.GetInstanceID(), b.GetInstanceID()), Math.Max(a.GetInstanceID(), b.GetInstanceID()));
					now[key] = (a, b);
					if (!touching.ContainsKey(key)) Send("OnTriggerEnter2D", a, b);
				}
			foreach (var pair in touching)
				if (!now.ContainsKey(pair.Key) && Usable(pair.Value.a) && Usable(pair.Value.b)) Send("OnTriggerExit2D", pair.Value.a, pair.Value.b);
			touching.Clear();
			foreach (var pair in now) touching[pair.Key] = pair.Value;
		}
		static bool Usable(Collider2D c) => c && c.enabled && c.gameObject.activeInHierarchy;
		static void Send(string message, Collider2D a, Collider2D b) {
			if (Usable(a) && Usable(b)) Message(a.gameObject, message, b);
			if (Usable(a) && Usable(b)) Message(b.gameObject, message, a);
		}
		static void Message(GameObject go, string message, Collider2D other) {
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb && !mb.destroyed) {
				World.Begin(mb);
				mb.Call(message, other);
			}
		}
	}

	public struct LayerMask {
		static string[] names;
		static string[] Names {
			get {
				if (names != null) return names;
				names = new string[32];
				names[0] = "Default"; names[1] = "TransparentFX"; names[2] = "Ignore Raycast"; names[4] = "Water"; names[5] = "UI";
				var file = Path.Combine(AppContext.BaseDirectory, "ProjectSettings", "Layers.txt");
				if (File.Exists(file))
					foreach (var line in File.ReadAllLines(file)) {
						var parts = line.Trim().Split(' ', 2);
						if (parts.Length == 2 && int.TryParse(parts[0], out int i) && i >= 0 && i < 32) names[i] = parts[1].Trim();
					}
				return names;
			}
		}
		public static string LayerToName(int layer) => layer >= 0 && layer < 32 ? Names[layer] ?? "" : "";
		public static int NameToLayer(string layerName) => Array.IndexOf(Names, layerName);
	}
}

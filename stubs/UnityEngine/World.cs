// Stand-in for the Unity engine: the runtime under the object model (registry, lifecycle, placeholders, copies, coroutines, scenes).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {
	internal static class World {
		internal class Invocation {
			internal MonoBehaviour owner;
			internal string method;
			internal float at, rate;
		}
		const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabs = new Dictionary<string, Action<GameObject>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<(Component c, bool fill)> pending = new List<(Component, bool)>();
		static readonly List<Object> doomed = new List<Object>();
		static readonly List<(Object obj, float at)> delayed = new List<(Object, float)>();
		// Work that the engine does once the frame is drawn (a screenshot's file is written then).
		internal static readonly List<Action> endOfFrame = new List<Action>();
		static readonly HashSet<string> reported = new HashSet<string>();
		static readonly Dictionary<(Type, string, bool), MethodInfo> methods = new Dictionary<(Type, string, bool), MethodInfo>();
		static readonly Dictionary<Type, FieldInfo[]> serialized = new Dictionary<Type, FieldInfo[]>(), copied = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();
		internal static bool building, holding, inFrame, loading, quit, prefabbing;
		static string pendingScene;
		static int frame, growDepth;

		// Components and activity.
		internal static void Attach(GameObject go, Component c) {
			c.go = go;
			go.components.Add(c);
			if (c is MonoBehaviour mb) behaviours.Add(mb);
		}
		internal static Component Add(GameObject go, Type type, bool grow) {
			// Unity's AddComponent refuses an abstract type and gives null. This stub swaps
			// Collider2D for BoxCollider2D and Collider for BoxCollider, and gives null only for
			// other abstract types.
			if (type.IsAbstract) type = type == typeof(Collider2D) ? typeof(BoxCollider2D) : type == typeof(Collider) ? typeof(BoxCollider) : null;
			if (type == null || !typeof(Component).IsAssignableFrom(type) || type == typeof(Transform) || go.destroyed) return null;
			var c = (Component)Activator.CreateInstance(type, true);
			c.depth = grow ? growDepth : 0;
			Attach(go, c);
			if (holding) Hold(c, grow || building && go.placeholder);
			else {
				if (grow) Fill(c);
				Wake(c);
			}
			return c;
		}
		static void Hold(Component c, bool fill) {
			if (c is MonoBehaviour mb) mb.held = true;
			pending.Add((c, fill));
		}
		static void Wake(Component c) {
			if (c is MonoBehaviour mb && !mb.awoken && !mb.held && !mb.destroyed && mb.go.activeInHierarchy) {
				mb.awoken = true;
				mb.Call("Awake");
				mb.Sync();
			}
		}
		internal static void Refresh(GameObject go) {
			foreach (var c in go.components.ToArray()) if (c is MonoBehaviour mb) { if (mb.awoken) mb.Sync(); else Wake(mb); }
			foreach (var t in go.transform.children.ToArray()) Refresh(t.gameObject);
		}
		// Scene components: fill their empty fields (which may add more), then Awake and OnEnable in creation order.
		static void Release() {
			for (int i = 0; i < pending.Count; i++) if (pending[i].fill) Fill(pending[i].c);
			var list = pending.ConvertAll(p => p.c);
			pending.Clear();
			holding = false;
			foreach (var c in list) if (c is MonoBehaviour mb) mb.held = false;
			foreach (var c in list) Wake(c);
		}
		internal static List<Object> Live(Type type) {
			var list = new List<Object>();
			foreach (var go in objects)
				if (go.activeInHierarchy) foreach (var c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) list.Add(c);
			return list;
		}
		internal static Type TypeByName(string name) {
			if (typesByName.TryGetValue(name, out var found)) return found;
			foreach (var a in AppDomain.CurrentDomain.GetAssemblies()) {
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (var t in types) if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t)) found ??= t;
			}
			return typesByName[name] = found;
		}

		// Placeholders: empty serialized fields get placeholders, empty arrays and lists.
		static bool StandIn(Type t) => t.Assembly == typeof(Object).Assembly || t.Assembly.GetName().Name == "NGUI";
		static FieldInfo[] Serialized(Type type) {
			if (serialized.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != null && t != typeof(Object); t = t.BaseType)
				foreach (var f in t.GetFields(Declared))
					if (!f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute), false) && (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && Storable(f.FieldType)) list.Add(f);
			return serialized[type] = list.ToArray();
		}
		static bool Storable(Type t) {
			if (t.IsArray) return t.GetArrayRank() == 1 && Storable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Storable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t);
		}
		static void Fill(Component c) {
			foreach (var f in Serialized(c.GetType())) {
				if (f.GetValue(c) != null) continue;
				if (f.FieldType.IsArray) f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(f.FieldType));
				if (!typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType == typeof(Object)) continue;
				// Unity leaves an unassigned object field null. This stub puts something in it: a
				// placeholder object, a placeholder or live component, or a new asset for a
				// concrete type with a parameterless constructor.
				var v = Placeholder(f.FieldType, f.Name, c);
				if ((object)v != null) f.SetValue(c, v);
			}
		}
		static Object Placeholder(Type type, string name, Component owner) {
			if (type == typeof(GameObject)) return NewPlaceholder(name, owner);
			if (type == typeof(Transform)) return NewPlaceholder(name, owner).transform;
			if (typeof(Component).IsAssignableFrom(type)) {
				// Game and plug-in types, cameras, and anything below the first level share the live instance.
				if (owner.depth > 0 || !StandIn(type) || type == typeof(Camera)) foreach (var live in Live(type)) return live;
				int saved = growDepth;
				growDepth = owner.depth + 1;
				try { return NewPlaceholder(name, owner).Grow(type); } finally { growDepth = saved; }
			}
			if (type.IsAbstract || type.GetConstructor(Type.EmptyTypes) == null) return null;
			var asset = (Object)Activator.CreateInstance(type);
			asset.name = name;
			return asset;
		}
		// A prefab that Resources has no file for: a placeholder, built by the host's builder for the longest registered
		// path or folder that the path starts with, as a scene is built. What the builder makes is an asset too.
		internal static GameObject Prefab(string path) {
			string key = null;
			foreach (var k in prefabs.Keys) if ((k == path || k.EndsWith("/") && path.StartsWith(k)) && (key == null || k.Length > key.Length)) key = k;
			prefabbing = true;
			try {
				var root = new GameObject(path.Substring(path.LastIndexOf('/') + 1)) { placeholder = true };
				if (key == null) return root;
				holding = building = true;
				try { prefabs[key](root); } finally { building = false; }
				Release();
				return root;
			} finally {
				prefabbing = false;
			}
		}
		static GameObject NewPlaceholder(string name, Component owner) => new GameObject(name) { placeholder = true, fieldOwner = owner.go };
		internal static Transform Child(Transform parent, string name) {
			var go = new GameObject(name) { placeholder = true, layer = parent.gameObject.layer };
			go.transform.SetParent(parent, false);
			return go.transform;
		}
		// A prefab that one of go's components holds in a field is what code puts under go (a target mark, a label), not part of go.
		internal static bool Instantiates(GameObject go, string name) {
			foreach (var c in go.components)
				foreach (var f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (f.FieldType == typeof(GameObject) && f.GetValue(c) is GameObject g && g && g.name == name && g.transform.parentT != go.transform) return true;
			return false;
		}

		// Instantiate: a deep copy of the hierarchy; references into the copied tree point at the copies.
		internal static Object Instantiate(Object original, Vector3? position, Quaternion? rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneAsset();
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var made = new List<(Component from, Component to)>();
			var root = Copy(src, map, made);
			root.name = src.name + "(Clone)";
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			foreach (var (from, to) in made) {
				if (to is Behaviour b) b.on = ((Behaviour)from).on;
				foreach (var f in Copied(to.GetType())) f.SetValue(to, Remap(f.GetValue(from), map));
			}
			foreach (var (_, to) in made) if (holding) Hold(to, building && root.placeholder); else Wake(to);
			return map[original];
		}
		static GameObject Copy(GameObject src, Dictionary<Object, Object> map, List<(Component, Component)> made) {
			var go = new GameObject(src.name) { placeholder = src.placeholder || building, tag = src.tag, layer = src.layer, active = src.active };
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (var c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var k = (Component)Activator.CreateInstance(c.GetType(), true);
				Attach(go, k);
				map[c] = k;
				made.Add((c, k));
			}
			foreach (var child in src.transform.children) {
				if (child.gameObject.destroyed) continue;
				var t = Copy(child.gameObject, map, made).transform;
				t.parentT = go.transform;
				go.transform.children.Add(t);
			}
			return go;
		}
		static bool CopyAll(Type t) => StandIn(t) || t.Assembly.GetName().Name == "Plugins";
		static FieldInfo[] Copied(Type type) {
			if (copied.TryGetValue(type, out var fields)) return fields;
			var list = new List<FieldInfo>();
			for (var t = type; t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				list.AddRange(CopyAll(t) ? t.GetFields(Declared) : Array.FindAll(Serialized(t), f => f.DeclaringType == t));
			return copied[type] = list.ToArray();
		}
		static object Remap(object v, Dictionary<Object, Object> map) {
			switch (v) {
				case Object o: return map.TryGetValue(o, out var m) ? m : o;
				case Array a when a.Rank == 1:
					var array = (Array)a.Clone();
					if (!a.GetType().GetElementType().IsValueType) for (int i = 0; i < a.Length; i++) array.SetValue(Remap(a.GetValue(i), map), i);
					return array;
				case IList l when v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>):
					var list = (IList)Activator.CreateInstance(v.GetType());
					foreach (var e in l) list.Add(Remap(e, map));
					return list;
				default: return v;
			}
		}

		// Destroy: null at once, OnDisable/OnDestroy at the end of the frame.
		internal static void Destroy(Object obj, float t) {
			if (!obj) return;
			if (t > 0) delayed.Add((obj, Time.time + t));
			else if (!(obj is Transform)) {
				Mark(obj);
				doomed.Add(obj);
				// Unity always defers destruction until the current Update loop is over. Outside a
				// frame, a scene load or a held build, this stub ends the object at once, so
				// OnDisable and OnDestroy run before Destroy returns.
				if (!inFrame && !loading && !holding) Flush();
			}
		}
		static void Mark(Object obj) {
			obj.destroyed = true;
			if (obj is GameObject go) {
				foreach (var c in go.components) c.destroyed = true;
				foreach (var child in go.transform.children) Mark(child.gameObject);
			}
		}
		static void Flush() {
			while (doomed.Count > 0) {
				var list = doomed.ToArray();
				doomed.Clear();
				foreach (var o in list) End(o);
			}
		}
		static void End(Object obj) {
			if (obj is GameObject go) {
				foreach (var child in go.transform.children.ToArray()) End(child.gameObject);
				foreach (var c in go.components.ToArray()) EndComponent(c);
				go.transform.parentT?.children.Remove(go.transform);
				objects.Remove(go);
			} else if (obj is Component c) {
				EndComponent(c);
				c.go.components.Remove(c);
			}
		}
		static void EndComponent(Component c) {
			if (!(c is MonoBehaviour mb)) return;
			if (mb.live) {
				mb.live = false;
				mb.Call("OnDisable");
			}
			if (mb.awoken) {
				mb.awoken = false;
				mb.Call("OnDestroy");
			}
			behaviours.Remove(mb);
			invokes.RemoveAll(i => ReferenceEquals(i.owner, mb));
			StopCoroutines(mb, co => true);
		}

		// Messages by reflection, private methods too; an exception is reported once and the frame goes on.
		static MethodInfo Method(Type type, string name, bool withArg) {
			if (methods.TryGetValue((type, name, withArg), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(Declared))
					if (mi.Name == name && !mi.IsGenericMethodDefinition && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length == (withArg ? 1 : 0))) m = mi;
			return methods[(type, name, withArg)] = m;
		}
		internal static object Call(MonoBehaviour mb, string name, object arg) {
			var m = Method(mb.GetType(), name, arg != null);
			if (m == null) return null;
			var ps = m.GetParameters();
			// Unity logs every exception a message throws. Here the exception is swallowed, null
			// is returned, and Report shows each place, exception type and message once.
			try {
				return m.Invoke(mb, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
			} catch (TargetInvocationException e) {
				Report(mb.GetType().Name + "." + name, e.InnerException);
			} catch (ArgumentException e) {
				Report(mb.GetType().Name + "." + name, e);
			}
			return null;
		}
		static void Report(string where, Exception e) {
			if (reported.Add(where + e.GetType() + e.Message)) EngineHost.OnError(where, e);
		}
		internal static void Broadcast(string message, object arg) {
			foreach (var mb in behaviours.ToArray()) if (mb.awoken && !mb.destroyed && mb.go.activeInHierarchy) mb.Call(message, arg);
		}

		// Coroutines.
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method) {
			if (routine == null) return null;
			if (!owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Step(co);
			return co;
		}
		static void Step(Coroutine co) {
			try {
				do {
					if (!co.routine.MoveNext()) {
						Finish(co);
						return;
					}
					if (co.done) return;
					co.wait = co.routine.Current;
				} while (co.wait is Coroutine c && c.done);
				co.frame = frame;
				if (co.wait is WaitForSeconds w) co.until = Time.time + w.seconds;
			} catch (Exception e) {
				Report(co.owner.GetType().Name + " coroutine " + co.method, e);
				Finish(co);
			}
		}
		static void Finish(Coroutine co) {
			co.done = true;
			coroutines.Remove(co);
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match) {
			foreach (var co in coroutines.ToArray()) if (ReferenceEquals(co.owner, owner) && match(co)) Finish(co);
		}
		static void RunCoroutines(bool endOfFrame) {
			foreach (var co in coroutines.ToArray()) {
				if (co.done) continue;
				if (co.owner.destroyed) {
					Finish(co);
					continue;
				}
				bool ready = co.wait switch {
					WaitForEndOfFrame _ => endOfFrame,
					_ when endOfFrame => false,
					WaitForSeconds _ => frame > co.frame && Time.time >= co.until,
					Coroutine c => c.done,
					_ => frame > co.frame,
				};
				if (ready) Step(co);
			}
		}
		static void RunInvokes() {
			foreach (var inv in invokes.ToArray()) {
				if (!invokes.Contains(inv) || Time.time < inv.at) continue;
				if (inv.rate > 0 && !inv.owner.destroyed) inv.at += inv.rate;
				else invokes.Remove(inv);
				if (!inv.owner.destroyed) inv.owner.Call(inv.method);
			}
		}

		// Frames and scenes.
		internal static void Frame() {
			inFrame = true;
			try {
				frame++;
				Time.Advance();
				Input.Advance();
				foreach (var mb in behaviours.ToArray()) Begin(mb);
				// Unity runs FixedUpdate zero or more times a frame on its fixed timestep. This
				// stub runs it exactly once per frame whenever timeScale is above zero.
				if (Time.timeScale > 0) Each("FixedUpdate");
				Each("Update");
				RunInvokes();
				RunCoroutines(false);
				Each("LateUpdate");
				Each("OnGUI");
				// Unity steps 2D physics right after FixedUpdate. Here the step comes after
				// Update, LateUpdate and OnGUI.
				Physics2D.Step();
				RunCoroutines(true);
				foreach (var drawn in endOfFrame.ToArray()) drawn();
				endOfFrame.Clear();
				var due = delayed.FindAll(d => Time.time >= d.at);
				delayed.RemoveAll(d => Time.time >= d.at);
				foreach (var d in due) Destroy(d.obj, 0);
				Flush();
			} finally {
				inFrame = false;
			}
			if (pendingScene != null) LoadNow(null);
		}
		// Start, once, before the first Update or trigger message of a live behaviour.
		internal static void Begin(MonoBehaviour mb) {
			if (!mb.live || mb.started || mb.destroyed) return;
			mb.started = true;
			if (mb.Call("Start") is IEnumerator e) StartCoroutine(mb, e, "Start");
		}
		static void Each(string message) {
			foreach (var mb in behaviours.ToArray()) if (mb.live && mb.started && !mb.destroyed) mb.Call(message);
		}
		internal static void RequestLoad(string name) {
			pendingScene = name;
			// Unity completes a scene load in the next frame. This stub loads at once when called
			// outside a frame, and right after the frame ends when called inside one (see Frame).
			if (!inFrame && !loading) LoadNow(null);
		}
		internal static void LoadNow(string name) {
			if (name != null) Load(name);
			while (pendingScene != null) {
				var next = pendingScene;
				pendingScene = null;
				Load(next);
			}
		}
		static void Load(string name) {
			if (!scenes.TryGetValue(name, out var build)) {
				Console.Error.WriteLine("Scene '" + name + "' is not registered.");
				return;
			}
			loading = true;
			try {
				foreach (var go in objects.ToArray())
					if (go.transform.parentT == null && !go.destroyed && !Survives(go)) {
						Mark(go);
						doomed.Add(go);
					}
				Flush();
				Application.loadedLevelName = name;
				holding = building = true;
				try { build(); } finally { building = false; }
				Release();
			} finally {
				loading = holding = false;
				pending.Clear();
			}
			Flush();
		}
		// Kept objects, assets and the placeholders that fill the fields of kept objects stay.
		static bool Survives(GameObject root) {
			for (int i = 0; i < 32 && root != null; i++) {
				if (root.kept || root.isAsset) return true;
				if (root.fieldOwner == null || root.fieldOwner.destroyed) return false;
				root = root.fieldOwner.transform.root.gameObject;
			}
			return false;
		}
		internal static void Reset() {
			loading = true;
			try {
				foreach (var go in objects.ToArray())
					if (go.transform.parentT == null && !go.destroyed) {
						Mark(go);
						doomed.Add(go);
					}
				Flush();
			} finally {
				loading = false;
			}
			objects.Clear();
			behaviours.Clear();
			invokes.Clear();
			coroutines.Clear();
			delayed.Clear();
			endOfFrame.Clear();
			pending.Clear();
			reported.Clear();
			pendingScene = null;
			building = holding = inFrame = quit = false;
			frame = 0;
		}
	}
}

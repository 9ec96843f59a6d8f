// Stand-in for the Unity engine's player loop (UnityEngine): scenes, messages, coroutines, Instantiate and Destroy.
// Player is the host's handle on the engine: Player.scenes, Player.LoadScene, Player.Frame, Player.quit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Player {
		public static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static bool quit;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static bool building;
		internal static float clock;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		/// <summary>Builds a scene, then wakes its active objects in the order they were made.</summary>
		public static void LoadScene(string name) { Build(scenes[name]); }

		static void Build(Action builder) {
			// Objects that already exist stay alive and the new scene is built at once. Unity's
			// single-mode LoadScene unloads the current scene and finishes loading on the next
			// frame.
			int first = objects.Count;
			bool outer = !building;
			building = true;
			try {
				builder();
			} finally {
				if (outer) building = false;
			}
			if (outer) {
				foreach (GameObject g in objects.Skip(first).ToArray()) {
					if (g.live) foreach (Component c in g.components.ToArray()) { if (g.live) Wake(c); }
				}
			}
		}

		/// <summary>Destroys every object and clears the clock, for a new start in the same process.</summary>
		public static void Reset() {
			foreach (GameObject g in objects.Where((o) => o.transform.parent == null).ToArray()) DestroyNow(g);
			coroutines.Clear();
			destroys.Clear();
			quit = false;
			Time.timeScale = 1f;
			Time.time = 0f;
			Input.Clear();
		}

		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime * Time.timeScale;
			Time.time += Time.deltaTime;
			Time.frameCount++;
			clock += deltaTime;
			if (Time.deltaTime > 0) {
				// FixedUpdate runs once per frame with the scaled frame delta. Unity runs it zero
				// or more times per frame on a fixed timestep.
				Broadcast("FixedUpdate");
				foreach (Rigidbody2D body in Object.FindObjectsOfType<Rigidbody2D>()) body.Step(Time.deltaTime);
			}
			// Start runs after this frame's FixedUpdate broadcast, which skips behaviours that
			// have not started, so a new behaviour's first FixedUpdate comes a frame later than in
			// Unity, where Start precedes that frame's FixedUpdate.
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (!b.started && b.enabled && b.gameObject.live) { b.started = true; Send(b, "Start", null); }
			}
			Broadcast("Update");
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || !c.owner.gameObject.live) { coroutines.Remove(c); continue; }
				bool ready = (c.waiting == null && c.frame != Time.frameCount)
					|| (c.waiting is WaitForSeconds && Time.time >= c.resumeAt)
					|| (c.waiting is Coroutine && ((Coroutine)c.waiting).done)
					|| (c.waiting is AsyncOperation && ((AsyncOperation)c.waiting).isDone);
				if (ready) Step(c);
			}
			foreach (Animator a in Object.FindObjectsOfType<Animator>()) a.Step(Time.deltaTime);
			Broadcast("LateUpdate");
			foreach (KeyValuePair<Object, float> d in destroys.ToArray()) {
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			}
			Input.Clear();
		}

		static void Broadcast(string message) {
			foreach (MonoBehaviour b in Object.FindObjectsOfType<MonoBehaviour>()) {
				if (b.enabled && b.started && b.gameObject.live && !b.destroyed) Send(b, message, null);
			}
		}

		/// <summary>Calls a message by name on the most derived class that declares it; errors are logged.</summary>
		internal static object Send(Component c, string name, object value, bool log = true) {
			Type type = c.GetType();
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = type; m == null && t != null; t = t.BaseType) {
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where((x) => x.Name == name && x.GetParameters().Length <= 1).OrderByDescending((x) => x.GetParameters().Length).FirstOrDefault();
				}
				methods[key] = m;
			}
			if (m == null) return null;
			try {
				object result = m.Invoke(c, m.GetParameters().Length == 1 ? new object[] { value } : null);
				if (log && result is IEnumerator) ((MonoBehaviour)c).StartCoroutine((IEnumerator)result);
				return result;
			} catch (TargetInvocationException e) {
				if (!log) throw e.InnerException;
				Console.Error.WriteLine(e.InnerException);
				return null;
			}
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine) {
			Coroutine c = new Coroutine();
			c.owner = owner;
			c.routine = routine;
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c) {
			c.frame = Time.frameCount;
			try {
				if (c.routine.MoveNext()) {
					c.waiting = c.routine.Current;
					if (c.waiting is WaitForSeconds) c.resumeAt = Time.time + ((WaitForSeconds)c.waiting).seconds;
					return;
				}
			} catch (Exception e) {
				Console.Error.WriteLine(e);
			}
			c.done = true;
			coroutines.Remove(c);
			// what waits on this coroutine goes on at once
			foreach (Coroutine parent in coroutines.Where((x) => x.waiting == c).ToArray()) Step(parent);
		}

		internal static IEnumerable<GameObject> Hierarchy(GameObject g) {
			yield return g;
			foreach (Transform t in g.transform.children.ToArray()) {
				foreach (GameObject child in Hierarchy(t.gameObject)) yield return child;
			}
		}

		internal static void Wake(Component c) {
			if (!c.awoken) { c.awoken = true; Send(c, "Awake", null); }
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !c.enabledCalled && c.gameObject.live) { c.enabledCalled = true; Send(c, "OnEnable", null); }
		}

		internal static void Activate(GameObject g) {
			if (building) return;
			foreach (GameObject o in Hierarchy(g).ToArray()) {
				foreach (Component c in o.components.ToArray()) { if (o.live) Wake(c); }
			}
		}

		internal static void Deactivate(GameObject g) {
			foreach (GameObject o in Hierarchy(g).ToArray()) {
				foreach (Component c in o.components.ToArray()) {
					if (c.enabledCalled) { c.enabledCalled = false; Send(c, "OnDisable", null); }
				}
				coroutines.RemoveAll((c) => c.owner.gameObject == o);
			}
		}

		internal static void DestroyNow(Object obj) {
			if (obj == null) return;
			GameObject g = obj as GameObject;
			if (g == null) {
				Component c = (Component)obj;
				if (c.enabledCalled) Send(c, "OnDisable", null);
				if (c.awoken) Send(c, "OnDestroy", null);
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll((x) => x.owner == c);
				return;
			}
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			foreach (GameObject o in Hierarchy(g).ToArray()) {
				foreach (Component c in o.components.ToArray()) {
					if (c.enabledCalled) Send(c, "OnDisable", null);
					if (c.awoken) Send(c, "OnDestroy", null);
					c.destroyed = true;
				}
				o.destroyed = true;
				objects.Remove(o);
				coroutines.RemoveAll((x) => x.owner.gameObject == o);
			}
		}

		/// <summary>Copies a GameObject hierarchy and the serialized fields of its components, pointing references inside it at the copy.</summary>
		internal static Object Clone(Object original, Action<GameObject> place = null) {
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<object, object>();
			GameObject copy = null;
			Build(() => {
				copy = Copy(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray()) {
					if (!(pair.Key is Component) || pair.Key is Transform) continue;
					for (Type t = pair.Key.GetType(); t != typeof(Component); t = t.BaseType) {
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
							if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute))) {
								f.SetValue(pair.Value, CopyValue(f.GetValue(pair.Key), map));
							}
						}
					}
				}
				if (place != null) place(copy);
			});
			return original is GameObject ? (Object)copy : (Object)map[original];
		}

		static GameObject Copy(GameObject source, Transform parent, Dictionary<object, object> map) {
			GameObject g = new GameObject(source.name);
			g.tag = source.tag;
			g.layer = source.layer;
			g.isStatic = source.isStatic;
			g.SetActive(source.activeSelf);
			map[source] = g;
			map[source.transform] = g.transform;
			if (parent != null) g.transform.parent = parent;
			g.transform.localPosition = source.transform.localPosition;
			g.transform.localRotation = source.transform.localRotation;
			g.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components.Skip(1)) map[c] = g.AddComponent(c.GetType());
			foreach (Transform child in source.transform.children) Copy(child.gameObject, g.transform, map);
			return g;
		}

		static object CopyValue(object v, Dictionary<object, object> map) {
			object mapped;
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out mapped)) return mapped;
			if (v is Object) return v;
			if (v is Array) {
				Array a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(CopyValue(a.GetValue(i), map), i);
				return a;
			}
			if (v is IList) {
				IList list = (IList)Activator.CreateInstance(v.GetType());
				foreach (object item in (IList)v) list.Add(CopyValue(item, map));
				return list;
			}
			if (v.GetType().IsDefined(typeof(SerializableAttribute), false)) {
				object copy = Activator.CreateInstance(v.GetType(), true);
				foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
					f.SetValue(copy, CopyValue(f.GetValue(v), map));
				}
				return copy;
			}
			// Any other reference type, such as a Dictionary, comes back as the same object, so
			// the clone and the original share it. Unity does not serialize such fields and leaves
			// the clone with its own initial value.
			return v;
		}
	}
}

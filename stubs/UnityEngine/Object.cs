// Stand-in for the Unity engine's object model (UnityEngine): Object, GameObject, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class Object {
		string name_;
		internal bool destroyed;

		public virtual string name { get { return name_; } set { name_ = value; } }

		public static bool operator ==(Object a, Object b) {
			bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
			return (an || bn) ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o) || (o == null && destroyed); }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		public static Object Instantiate(Object original) { return Player.Clone(original); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			return Player.Clone(original, (go) => {
				go.transform.position = position;
				go.transform.rotation = rotation;
			});
		}

		public static T[] FindObjectsOfType<T>() where T : Object {
			return Player.objects.Where((g) => g.live).SelectMany((g) => g.components.OfType<T>()).ToArray();
		}

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj != null) Player.destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }
		public static void DestroyImmediate(Object obj) { Player.DestroyNow(obj); }
	}

	public sealed class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool asset;
		bool active = true;
		public string tag = "Untagged";
		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) {
			this.name = name;
			AddComponent(typeof(Transform));
			Player.objects.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy { get { return active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !asset && !destroyed && activeInHierarchy; } }

		public void SetActive(bool value) {
			if (active == value) return;
			bool was = live;
			active = value;
			if (!was && live) Player.Activate(this);
			else if (was && !live) Player.Deactivate(this);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!Player.building && live) Player.Wake(c);
			return c;
		}

		public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			return Player.Hierarchy(this).Where((g) => includeInactive || g.activeInHierarchy).SelectMany((g) => g.components.OfType<T>()).ToArray();
		}

		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }

		public static GameObject Find(string name) {
			if (name.StartsWith("/")) {
				string[] path = name.Substring(1).Split(new char[] { '/' }, 2);
				GameObject root = Player.objects.FirstOrDefault((g) => g.live && g.transform.parent == null && g.name == path[0]);
				if (root == null || path.Length == 1) return root;
				Transform t = root.transform.Find(path[1]);
				return t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
			}
			// A name that contains '/' but has no leading '/' is matched whole against object
			// names here. Unity walks such a name as a hierarchy path.
			return Player.objects.FirstOrDefault((g) => g.live && g.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			// A tag that no live object carries gives null here, with no check that the tag
			// exists. Unity throws when the tag is not defined in its tag list.
			return Player.objects.FirstOrDefault((g) => g.live && g.tag == tag);
		}

		/// <summary>
		/// Nothing happens when no component has the method. By default Unity logs an error that
		/// the message has no receiver.
		/// </summary>
		public void SendMessage(string methodName, object value = null) {
			foreach (Component c in components.ToArray()) Player.Send(c, methodName, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
		/// <summary>
		/// The walk ignores whether the parents are active, while Unity by default skips components
		/// on inactive GameObjects.
		/// </summary>
		public T GetComponentInParent<T>() {
			for (Transform t = transform; t != null; t = t.parent) {
				T c = t.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
		public Rigidbody2D rigidbody2D { get { return gameObject.rigidbody2D; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public AudioSource audio { get { return gameObject.audio; } }
		public Camera camera { get { return gameObject.camera; } }
		public void SendMessage(string methodName, object value = null) { gameObject.SendMessage(methodName, value); }

		// lifecycle state kept by the player loop
		internal bool awoken, enabledCalled, started;
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public Coroutine StartCoroutine(IEnumerator routine) { return Player.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine(string methodName, object value = null) {
			return StartCoroutine((IEnumerator)Player.Send(this, methodName, value, false));
		}
	}

	public sealed class Coroutine {
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object waiting;
		internal float resumeAt;
		internal int frame;
		internal bool done;
	}

	public class YieldInstruction {}

	public sealed class WaitForSeconds : YieldInstruction {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class AsyncOperation : YieldInstruction {
		public bool isDone { get; internal set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute {}
}

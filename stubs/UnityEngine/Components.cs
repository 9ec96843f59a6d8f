// Stand-in for the Unity engine's built-in components and assets (UnityEngine): no rendering, no sound output, no collision detection.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {
	public class AnimationEvent {
		public float time;
		public string functionName;
		public int intParameter;
		public string stringParameter;
	}

	public class AnimationClip : Object {
		public float length;
		public AnimationEvent[] events = new AnimationEvent[0];
	}

	/// <summary>Plays clips by state name; Animator.clips (stand-in only) maps a state to its clip.</summary>
	public class Animator : Behaviour {
		public static Dictionary<string, AnimationClip> clips = new Dictionary<string, AnimationClip>();
		public string state;
		public float time;
		Dictionary<string, float> floats = new Dictionary<string, float>();

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime) {
			AnimationClip clip;
			state = stateName;
			time = clips.TryGetValue(stateName, out clip) ? normalizedTime * clip.length : 0f;
		}

		public void SetFloat(string name, float value) { floats[name] = value; }

		internal void Step(float deltaTime) {
			AnimationClip clip;
			if (!enabled || state == null || !clips.TryGetValue(state, out clip)) return;
			string playing = state;
			float from = time;
			time += deltaTime;
			foreach (AnimationEvent e in clip.events) {
				if (state != playing || !enabled || !gameObject.live) break;
				if (e.time >= from && e.time < time) gameObject.SendMessage(e.functionName, e.stringParameter ?? (object)e.intParameter);
			}
		}
	}

	public class AudioClip : Object {
		public float length = 1f;
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool loop;
		float start = float.MaxValue;

		public bool isPlaying { get { return start != float.MaxValue && (loop || clip == null || Player.clock < start + clip.length); } }
		public void Play() { start = Player.clock; }
		public void PlayDelayed(float delay) { start = Player.clock + delay; }
		public void Stop() { start = float.MaxValue; }
	}

	public class TextAsset : Object {
		public string text;
		public TextAsset(string text) { this.text = text; }
	}

	public class Sprite : Object {
		public Bounds bounds = new Bounds(Vector3.zero, Vector3.one);
	}

	public class Material : Object {
		public Vector2 mainTextureOffset;
	}

	public class Renderer : Component {
		public Material material = new Material();
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class Camera : Behaviour {
		public float orthographicSize = 5f;
		public float aspect = 1.5f;

		public static Camera main {
			get { return FindObjectsOfType<Camera>().FirstOrDefault((c) => c.enabled && c.tag == "MainCamera"); }
		}

		/// <summary>
		/// The ray starts at the camera position plus the raw screen position and always points
		/// along the camera's forward axis. Unity instead maps pixel coordinates through the
		/// camera's projection.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 position) { return new Ray(transform.position + position, transform.rotation * new Vector3(0, 0, 1)); }
	}

	public class Light : Behaviour {
		public float intensity = 1f;
	}

	/// <summary>Integrates forces and linear drag into velocity and velocity into position; no gravity, no collisions.</summary>
	public class Rigidbody2D : Component {
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1f;
		public float drag;
		Vector2 force;
		float torque;

		public void AddForce(Vector2 f) { force = force + f; }
		public void AddTorque(float t) { torque += t; }
		/// <summary>
		/// This does nothing because bodies in this stub never sleep. In Unity it wakes a sleeping
		/// body.
		/// </summary>
		public void WakeUp() {}

		internal void Step(float dt) {
			velocity = (velocity + force * (dt / mass)) * (1f / (1f + dt * drag));
			// Torque is divided by mass here, whereas Unity divides it by the body's rotational
			// inertia.
			angularVelocity += torque * dt / mass;
			force = Vector2.zero;
			torque = 0;
			transform.position = transform.position + (Vector3)(velocity * dt);
			transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
		}
	}

	public class Collider2D : Behaviour {}

	public class ContactPoint2D {
		public Vector2 point;
	}

	public class Collision2D {
		public Collider2D collider;
		public ContactPoint2D[] contacts;
	}
}

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Audio controller for sound effects.
/// </summary>
public class SoundFXManager : MonoBehaviour {
	private	const int maxAudioCount = 16;
	private static SoundFXManager instance;
	private List<AudioSource> audios;
	private Dictionary<string, AudioClip> cache = new Dictionary<string, AudioClip>();

	/// <summary>
	/// called at first time the script wakes up
	/// </summary>
	void Awake() {
		if (instance == null) {
			instance = this;
			audios = new List<AudioSource>();
			audios.Capacity = maxAudioCount;
		} else {
			// Only the duplicate component is removed; its GameObject stays.
			Destroy(this);
		}
	}

	/// <summary>
	/// called when the script destorys
	/// </summary>
	private void OnDestroy() {
		if (instance == this) {
			instance = null;
		}
	}

	/// <summary>
	/// Release this instance.
	/// </summary>
	public static void Release() {
		if (instance != null) {
			// Destroy is deferred to the end of the frame. Clearing instance now lets the next
			// Play create a fresh manager at once.
			Destroy(instance.gameObject);
			instance = null;
		}
	}

	/// <summary>
	/// Play the specified clip using file name.
	/// </summary>
	public static void Play(string filename) {
		if (instance == null) {
			GameObject o = new GameObject("SoundFXManager");
			// AddComponent runs Awake immediately, so instance is set before the lines below.
			o.AddComponent<SoundFXManager>();
		}
		if (instance.cache.ContainsKey(filename)) {
			Play(instance.cache[filename]);			
		} else {
			AudioClip clip = Resources.Load<AudioClip>("Sounds/Fx/" + filename);
			// The clip is cached whatever Load returned, so each file is loaded at most once.
			instance.cache.Add(filename, clip);
			Play(clip);
		}
	}

	/// <summary>
	/// Play the specified clip.
	/// </summary>
	public static void Play(AudioClip clip) {
		if (instance == null) {
			GameObject o = new GameObject("SoundFXManager");
			o.AddComponent<SoundFXManager>();
		}
		// Idle sources are reused before any new one is added.
		foreach(AudioSource a in instance.audios) {
			if (! a.isPlaying) {
				a.clip = clip;
				a.Play();
				return;
			}
		}

		// Once 16 sources are all busy, the clip is dropped without playing.
		if (instance.audios.Count < maxAudioCount) {
			AudioSource a = instance.gameObject.AddComponent<AudioSource>();
			instance.audios.Add(a);
			a.loop = false;
			a.clip = clip;
			a.Play();
		}
	}
}

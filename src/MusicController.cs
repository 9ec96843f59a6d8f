using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Music controller.
/// </summary>
public class MusicController : MonoBehaviour {

	private AudioSource currentAudio;
	private Dictionary<string, AudioSource> audioMap = new Dictionary<string, AudioSource>();

	/// <summary>
	/// called at first time the script wakes up
	/// </summary>
	void Awake() {
		foreach (AudioSource a in GetComponents<AudioSource>()) {
			// Sources are keyed by clip name. Two sources with the same clip name make Add throw,
			// and so does a source with no clip.
			audioMap.Add(a.clip.name, a);
		}
	}

	/// <summary>
	/// Play the specified name.
	/// </summary>
	public void Play(string name) {
		if (currentAudio != null) {
			currentAudio.Stop();
		}
		// An unknown name throws here, after the previous track has already been stopped.
		currentAudio = audioMap[name];
		currentAudio.Play();
	}

	/// <summary>
	/// Stop the music.
	/// </summary>
	public void Stop() {
		if (currentAudio != null) {
			currentAudio.Stop();
			currentAudio = null;
		}
	}
}

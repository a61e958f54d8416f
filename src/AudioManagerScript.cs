using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Plays the sound effects, one AudioSource per clip made on its first use, so a clip that plays
/// again restarts and a looping clip can be stopped by the clip alone.
/// </summary>
public class AudioManagerScript : MonoBehaviour {

	public static AudioManagerScript instance;

	private List<AudioSource> sources = new List<AudioSource> ();
	private List<AudioSource> replicates = new List<AudioSource> ();

	void Awake () {
		instance = this;
	}

	AudioSource getSource (List<AudioSource> list, AudioClip clip) {
		foreach (AudioSource source in list) {
			if (source.clip == clip) {
				return source;
			}
		}

		AudioSource newSource = gameObject.AddComponent<AudioSource> ();
		newSource.clip = clip;
		list.Add (newSource);
		return newSource;
	}

	/// <summary>
	/// A looping clip plays until unregisterSound.
	/// </summary>
	public void playAudio (AudioClip clip, bool loop) {
		AudioSource source = getSource (sources, clip);
		source.loop = loop;
		source.Play ();
	}

	/// <summary>
	/// While the clip is already playing, a second copy plays over it instead of restarting it.
	/// </summary>
	public void playAudioReplicate1 (AudioClip clip) {
		AudioSource source = getSource (sources, clip);
		if (source.isPlaying) {
			source = getSource (replicates, clip);
		}
		source.loop = false;
		source.Play ();
	}

	/// <summary>
	/// Stops the clip and releases its sources.
	/// </summary>
	public void unregisterSound (AudioClip clip) {
		releaseSource (sources, clip);
		releaseSource (replicates, clip);
	}

	void releaseSource (List<AudioSource> list, AudioClip clip) {
		for (int i = list.Count - 1; i >= 0; i--) {
			if (list [i].clip == clip) {
				list [i].Stop ();
				Destroy (list [i]);
				list.RemoveAt (i);
			}
		}
	}
}

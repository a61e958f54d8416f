// Stand-in for the Unity engine (headless, no drawing, no sound): audio clips, sources and mixers as state holders.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		// Seconds; set it for a clip that must end by itself (0: a non-looping source plays until stopped).
		public float length { get; set; }
	}

	// Nothing is heard: a source plays from Play until Stop, or, not looping, until its clip's length of real
	// time has been heard (frames of 1/60 s; timeScale does not slow sound; time paused does not count).
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		bool playing;
		bool paused;
		float heardBefore;
		int resumedFrame;

		float heard { get { return heardBefore + (paused ? 0f : (float)((Time.frameCount - resumedFrame) * Time.FrameSeconds)); } }

		public bool isPlaying { get { return playing && !paused && (loop || clip == null || clip.length <= 0f || heard < clip.length); } }

		// As in the engine, a source without a clip does not start.
		public void Play()
		{
			playing = clip != null;
			paused = false;
			heardBefore = 0f;
			resumedFrame = Time.frameCount;
		}

		public void Stop() { playing = false; paused = false; }

		public void Pause()
		{
			if (paused) return;
			heardBefore = heard;
			paused = true;
		}

		public void UnPause()
		{
			if (!paused) return;
			paused = false;
			resumedFrame = Time.frameCount;
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		Dictionary<string, float> values = new Dictionary<string, float>();

		public bool SetFloat(string name, float value) { values[name] = value; return true; }

		// False (and 0) for a parameter never set.
		public bool GetFloat(string name, out float value) { return values.TryGetValue(name, out value); }
	}

	public class AudioMixerSnapshot : Object
	{
		public void TransitionTo(float timeToReach) { }
	}
}

// Stand-in for the Unity engine (headless, no drawing, no sound): a particle system as a play/stop state holder.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		// Starts stopped; Stop ends at once (no particles linger to die out).
		bool playing;

		public bool isPlaying { get { return playing; } }
		public bool isEmitting { get { return playing; } }
		public bool isStopped { get { return !playing; } }

		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
	}
}

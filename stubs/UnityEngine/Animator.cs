// Stand-in for the Unity engine (headless, no drawing, no sound): an animator that records its state and parameters.
using System.Collections.Generic;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
	}

	public struct AnimatorStateInfo
	{
		string stateName;

		internal AnimatorStateInfo(string stateName) { this.stateName = stateName; }

		public bool IsName(string name) { return name == stateName; }
	}

	// The current state is the one last Play()ed; triggers are bools that SetTrigger/ResetTrigger set and clear.
	public class Animator : Behaviour
	{
		public RuntimeAnimatorController runtimeAnimatorController;
		public bool fireEvents = true;
		string state = "";
		Dictionary<string, bool> bools = new Dictionary<string, bool>();
		Dictionary<string, float> floats = new Dictionary<string, float>();

		// Bound once it has a controller and is active and enabled.
		public bool isInitialized { get { return runtimeAnimatorController != null && isActiveAndEnabled; } }

		public void Play(string stateName) { state = stateName; }
		public void Play(string stateName, int layer, float normalizedTime) { state = stateName; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(state); }

		public void SetBool(string name, bool value) { bools[name] = value; }
		public bool GetBool(string name) { bool value; bools.TryGetValue(name, out value); return value; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public void SetTrigger(string name) { bools[name] = true; }
		public void ResetTrigger(string name) { bools[name] = false; }

		// Playback mode only matters to a running state machine; nothing here animates.
		public void StartPlayback() { }
		public void StopPlayback() { }
	}
}

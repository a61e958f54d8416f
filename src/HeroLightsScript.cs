using UnityEngine;

/// <summary>
/// The lights the hero carries in the dark cave; CaveStageScript parents them to the hero.
/// </summary>
public class HeroLightsScript : MonoBehaviour {

	void OnEnable () {
		// Switched back on, the lights shine at full strength again.
		setLightFactor (1);
	}

	/// <summary>
	/// Scales the intensity of every light caster under this object, 0 turns them off.
	/// </summary>
	public void setLightFactor (float factor) {
		foreach (LightCasterScript light in GetComponentsInChildren<LightCasterScript> (true)) {
			light.lightIntensity = factor;
		}
	}
}

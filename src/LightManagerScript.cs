using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The scene's light settings and its lights; the dynamic shadows of the entities are made from
/// lightCasters.
/// </summary>
public class LightManagerScript : MonoBehaviour {

	public static LightManagerScript instance;

	/// <summary>
	/// How dark the scene is.
	/// </summary>
	public float factor;
	/// <summary>
	/// Light added to the entities over the scene's.
	/// </summary>
	public float extraEntityFactor;
	/// <summary>
	/// Strength of the static shadows.
	/// </summary>
	public float staticShadowFactor;

	public LightCasterScript[] lightCasters;

	void Awake () {
		instance = this;
		reinit ();
	}

	/// <summary>
	/// Gathers the scene's lights again, the shadow casting ones first, since the entity shadows
	/// make one shadow for each of the first lights.
	/// </summary>
	public void reinit () {
		LightCasterScript[] sceneLights = FindObjectsOfType<LightCasterScript> ();
		List<LightCasterScript> lights = new List<LightCasterScript> ();
		foreach (LightCasterScript light in sceneLights) {
			if (light.castShadows) {
				lights.Add (light);
			}
		}
		foreach (LightCasterScript light in sceneLights) {
			if (!light.castShadows) {
				lights.Add (light);
			}
		}
		lightCasters = lights.ToArray ();
	}
}

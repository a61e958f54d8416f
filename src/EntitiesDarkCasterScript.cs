using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Darkens the sprites of the entities in the cave: each colour channel is 1 minus the light
/// manager's factor plus its extraEntityFactor, as the stage does for the hero.
/// </summary>
public class EntitiesDarkCasterScript : MonoBehaviour {

	public SpriteRenderer[] entitySprites;

	void Start () {
		reinit ();
	}

	/// <summary>
	/// Gathers the sprites of the entities alive now; shadows and objects tagged NoDarkCaster are
	/// left as they are.
	/// </summary>
	public void reinit () {
		List<SpriteRenderer> sprites = new List<SpriteRenderer> ();
		foreach (EntityScript entity in FindObjectsOfType<EntityScript> ()) {
			foreach (SpriteRenderer sprite in entity.GetComponentsInChildren<SpriteRenderer> (true)) {
				if (sprite.gameObject.tag != "NoDarkCaster" && sprite.gameObject.name != EntityScript.SHADOW_NAME_STRING && !sprites.Contains (sprite)) {
					sprites.Add (sprite);
				}
			}
		}
		entitySprites = sprites.ToArray ();
	}

	void Update () {
		float darkness = Mathf.Clamp01 (LightManagerScript.instance.factor + LightManagerScript.instance.extraEntityFactor);
		foreach (SpriteRenderer sprite in entitySprites) {
			// Sprites of entities destroyed since reinit are skipped; alpha is kept.
			if (sprite != null) {
				sprite.color = new Color (1 - darkness, 1 - darkness, 1 - darkness, sprite.color.a);
			}
		}
	}
}

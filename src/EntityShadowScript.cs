/*
 * Gives an entity one shadow copy per shadow-casting light and keeps those copies in step with it.
 * Start or reinitShadow asks each caster for a shadow object and stores that object's sprite and
 * animator in slots whose index matches shadowCasters. Update then hands the entity's sprite and
 * each slot's sprite to its caster every frame, and hides the entity's own shadowObject while the
 * entity stands inside a bright enough light. The animation methods repeat an animator call on
 * every stored shadow animator, so the arrays must exist before any of them runs.
 */
using UnityEngine;

public class EntityShadowScript : MonoBehaviour {
	public LightCasterScript[] shadowCasters;
	public SpriteRenderer[] shadowSprites;
	public Animator sourceAnimator;
	public Animator[] shadowAnimations;
	protected SpriteRenderer entitySprite;
	protected EntityScript entity;

	public Transform shadowTransform;

	/// <summary>
	/// Needs an EntityScript on the same object; without one it logs an error and returns before
	/// any array is built.
	/// </summary>
	private void Start() {
		entity = GetComponent<EntityScript> ();
		if (entity == null) {
			Debug.LogError ("Entity Shadow must have a entity");
			return;
		}
		entity.bidnDynamicShadow ();

		int lightCount = 0;

		// Without a light manager lightCount stays 0, so no shadows are created and the arrays
		// keep whatever they held before.
		if (LightManagerScript.instance) {
			// After this filter every entry has castShadows set, so lightCount below always ends
			// equal to shadowCasters.Length.
			shadowCasters = System.Array.FindAll (LightManagerScript.instance.lightCasters, c => c.castShadows);

			foreach (LightCasterScript target in shadowCasters) {
				if (target.castShadows)
					++lightCount;
			}

			entitySprite = GetComponent<SpriteRenderer> ();
			// Arrays are sized by casters with castShadows; shadowCasters holds only those
			// casters, so the loop below indexes them from 0.
			shadowSprites = new SpriteRenderer[lightCount];
			shadowAnimations = new Animator[lightCount];
		}

		for (int i = 0; i < lightCount; ++i) {
			// A caster may return null; that slot then stays null in both arrays.
			var shadowObject = shadowCasters [i].initilizeShadow (GetComponent<EntityScript> ());

			if (shadowObject != null) {
				shadowSprites [i] = shadowObject.GetComponent<SpriteRenderer> ();
				shadowAnimations [i] = shadowObject.GetComponent<Animator> ();

				if (shadowAnimations [i] != null) {
					// With fireEvents off, animation events in the clips a shadow plays are not
					// raised on the shadow object.
					shadowAnimations [i].fireEvents = false;
				}
			}
		}

		if (shadowTransform == null) {
			shadowTransform = transform;
		}

		sourceAnimator = entity.GetComponent<Animator> ();
	}

	private void Update() {
		bool disableShadow = false;

		if (shadowSprites != null) {
			for (int i = 0; i < shadowSprites.Length; ++i) {
				if (shadowCasters [i] == null)
					continue;

				if (shadowCasters [i].isActiveAndEnabled) {
					float lightRadius = shadowCasters [i].lightRadius;

					// The squared distance is compared with the squared radius, which avoids a
					// square root. With radius 5 and distance 4, 16 < 25, so an intensity above
					// 0.3 hides the entity's shadowObject for this frame. One such light is
					// enough.
					if (Vector3.SqrMagnitude (transform.position - shadowCasters [i].transform.position) < lightRadius * lightRadius &&
						shadowCasters [i].lightIntensity > 0.3f) {
						disableShadow = true;
					}

					shadowCasters [i].updateShadow (entitySprite, shadowSprites [i], shadowTransform);
				} 
				else {
					// A caster that is inactive or disabled gets its shadow sprite hidden instead
					// of updated.
					shadowSprites [i].gameObject.SetActive (false);
				}
			}
		}

		// The shadowObject is shown again on the first frame in which no active caster qualifies.
		if (entity != null && entity.shadowObject != null) {
			entity.shadowObject.SetActive (!disableShadow);
		}
	}

	private void FixedUpdate() {
	}

	/// <summary>
	/// Rebuilds the slots the way Start does, but finds casters by scanning the scene instead of
	/// the light manager's list. It needs no light manager and leaves shadowTransform and
	/// sourceAnimator as they are.
	/// </summary>
	public void reinitShadow() {
		shadowCasters = System.Array.FindAll (FindObjectsOfType<LightCasterScript> (), c => c.castShadows);

		int lightCount = 0;

		foreach (LightCasterScript target in shadowCasters) {
			if (target.castShadows)
				++lightCount;
		}

		entitySprite = GetComponent<SpriteRenderer> ();
		shadowSprites = new SpriteRenderer[lightCount];
		shadowAnimations = new Animator[lightCount];

		for (int i = 0; i < lightCount; ++i) {
			var shadowObject = shadowCasters [i].initilizeShadow (GetComponent<EntityScript> ());

			if (shadowObject != null) {
				shadowSprites [i] = shadowObject.GetComponent<SpriteRenderer> ();
				shadowAnimations [i] = shadowObject.GetComponent<Animator> ();
				if (shadowAnimations [i] != null) {
					shadowAnimations [i].fireEvents = false;
				}
			}
		}
	}

	public void playAnimation(string clipName) {
		if (LightManagerScript.instance) {
			for (int i = 0; i < shadowAnimations.Length; ++i) {
				if (shadowAnimations [i] != null && shadowAnimations [i].isActiveAndEnabled) {
					// Layer 0 at normalized time 0 restarts the clip from its first frame.
					shadowAnimations [i].Play (clipName, 0, 0);
				}
			}
		}
	}

	public void playDefaultAnimation() {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			if (shadowAnimations [i] != null) {
			}
		}
	}

	public void resetAnimatorTrigger(string trigger) {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			// Animators on inactive objects are skipped by this method and the three that follow.
			if (shadowAnimations [i] != null && shadowAnimations [i].gameObject.activeInHierarchy) {
				shadowAnimations [i].ResetTrigger (trigger);
			}
		}
	}

	public void setAnimatorTrigger(string trigger) {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			if (shadowAnimations [i] != null && shadowAnimations [i].gameObject.activeInHierarchy) {
				shadowAnimations [i].SetTrigger (trigger);
			}
		}
	}

	public void startAnimationPlayback() {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			if (shadowAnimations [i] != null && shadowAnimations [i].gameObject.activeInHierarchy) {
				shadowAnimations [i].StartPlayback ();
			}
		}
	}

	public void stopAnimationPlayback() {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			if (shadowAnimations [i] != null && shadowAnimations [i].gameObject.activeInHierarchy) {
				shadowAnimations [i].StopPlayback ();
			}
		}
	}

	public void setAnimationBool(string name, bool flag) {
		for (int i = 0; i < shadowAnimations.Length; ++i) {
			// Here the animator must also report isInitialized before the bool is set.
			if (shadowAnimations [i] != null && shadowAnimations [i].gameObject.activeInHierarchy && shadowAnimations[i].isInitialized) {
				shadowAnimations [i].SetBool (name, flag);
			}
		}
	}
}

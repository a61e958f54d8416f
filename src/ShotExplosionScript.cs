using UnityEngine;
using System.Collections;

/// <summary>
/// Explosion shown where a shot ends: Activate plays its particles and the object removes itself
/// after duration seconds.
/// </summary>
public class ShotExplosionScript : MonoBehaviour {

	public float duration;

	public void Activate () {
		gameObject.SetActive (true);
		foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem> ()) {
			particles.Play ();
		}
		StartCoroutine (explosionCoroutine ());
	}

	IEnumerator explosionCoroutine () {
		yield return new WaitForSeconds (duration);
		Destroy (gameObject);
	}
}

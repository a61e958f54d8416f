/*
 * Shield around the hero that spins all the time, pops in with show and fades out with fade. Each
 * of those starts a coroutine that animates the scale, and fade ends by resetting the shield and
 * deactivating it.
 */
using UnityEngine;
using System.Collections;

public class HeroShieldScript : EntityScript {
	public float rotateSpeed;
	public float scaleSpeed;
	
	public HeroShieldScript() {
	}

	private void Start() {
		base.Start ();
	}

	private IEnumerator fadeCoroutine() {
		float factor = transform.localScale.x;
		float oldSpeed = scaleSpeed;
		
		scaleSpeed = 2.5f;

		float alpha = 1f;
		// Runs on unscaled time, so it still completes while time is paused. Starting from scale
		// 1, it reaches 2 after about 0.33 s, when alpha is near 0.67.
		while (factor < 2f) {
			alpha -= Time.unscaledDeltaTime;

			factor += Time.unscaledDeltaTime * 3;
			spriteRenderer.color = new Color (spriteRenderer.color.r, spriteRenderer.color.g, spriteRenderer.color.b, alpha);
			transform.localScale = Vector3.one * factor;
			yield return null;
		}
		scaleSpeed = oldSpeed;
		spriteRenderer.color = Color.white;
		transform.localScale = Vector3.one * 0.6f;
		gameObject.SetActive (false);
	}

	private IEnumerator showCoroutine() {
		
		// Overshoots to 1.2, then MoveTowards lands exactly on 1, which lets the second loop end
		// on the equality test.
		while (transform.localScale.x < 1.2f) {
			transform.localScale += Vector3.one * scaleSpeed * Time.deltaTime;
			yield return null;
		}

		while (transform.localScale != Vector3.one) {
			transform.localScale = Vector3.MoveTowards(transform.localScale, Vector3.one, scaleSpeed * Time.deltaTime);
			yield return null;
		}
		
	}

	public void show() {
		StartCoroutine(showCoroutine());
	}

	public void fade() {
		StartCoroutine (fadeCoroutine ());
	}

	private void FixedUpdate() {
		// Inside FixedUpdate, Time.deltaTime returns the fixed step, so rotateSpeed is in degrees
		// per second about z.
		transform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed);
	}
}

/*
 * Fades a full-screen GUITexture's alpha, keeping its starting RGB, between 0 and 0.6 in
 * FixedUpdate after an optional delay. hasEndFade becomes true when the fade ends, and destroyMe
 * removes the whole object.
 */
using UnityEngine;

public class FadeInOutScript : MonoBehaviour
{
	public enum FadeType {
		FADE_IN,
		FADE_OUT
	}

	public GameObject defaultTexture;

	public GameObject fadeTexture;
	public FadeType fadeType;

	public float speed;

	public Color fadeColor;
	public float fadeFactor;


	public bool hasEndFade;
	public bool forceEnd;

	public GUITexture guiTexture;

	public bool init;

	public float delay;
	public float timeToStart;

	public bool willAutoDestroy;

	void Start ()
	{
		// GUITexture positions are in viewport space, so 0.5,0.5 centres the texture.
		fadeTexture.transform.position = new Vector3 (0.5f, 0.5f, 10f);
		fadeTexture.transform.localScale = Vector3.one;
		guiTexture = fadeTexture.GetComponent<GUITexture> ();

		fadeColor = guiTexture.color;

		switch (fadeType) {
		case FadeType.FADE_IN:
			guiTexture.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, 0);
			break;

		case FadeType.FADE_OUT:
			guiTexture.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, 0.6f);
			break;

		}

		// A speed of zero would never change the alpha, so 0.15 per second is used, and a full
		// 0-to-0.6 fade then takes 4 s.
		if (speed == 0) {
			speed = 0.15f;
		}
	
		fadeFactor = guiTexture.color.a;
	
	}

	void FixedUpdate ()
	{

		if (timeToStart < delay) {
			timeToStart += Time.deltaTime;
			return;
		}

		switch (fadeType) {
		case FadeType.FADE_IN:
			// With forceEnd, alpha 1 is written in this same step and the fade ends; after a
			// normal end, 1 is stored but no longer drawn.
			if (fadeFactor >= 0.6f || forceEnd) {
				fadeFactor = 1;
			}

			if (!hasEndFade) {
				guiTexture.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, fadeFactor);
				fadeFactor += Time.deltaTime * speed;

				if (fadeFactor >= 0.6f) {
					hasEndFade = true;
				}
			}

			break;

		case FadeType.FADE_OUT:
			// With forceEnd, alpha 0 is written at once and the fade ends in this step.
			if (fadeFactor <= 0 || forceEnd) {
				fadeFactor = 0;
			}

			if (!hasEndFade) {
				guiTexture.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, fadeFactor);
				fadeFactor -= Time.deltaTime * speed;

				if (fadeFactor <= 0) {
					hasEndFade = true;
				}
			}
			break;
		}

	}

	public void destroyMe() {
		Destroy(gameObject);
	}
}

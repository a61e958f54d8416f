/*
 * Applies the same timed fade to an exSprite's alpha between minAlpha and maxAlpha, and can loop
 * by flipping fadeType at each end. Without loop the range is forced to 0 to 1 and the fade stops
 * at the far end. With willAutoDestroy, the object is destroyed on the next FixedUpdate after the
 * fade ends.
 */
using UnityEngine;

public class FadeSpriteScript : FadeInOutScript {


public exSprite sprite;
	public bool loop;
	public float minAlpha;
	public float maxAlpha;

	void Start ()
	{

		sprite = GetComponent<exSprite> ();

		if (!loop) {
			minAlpha = 0;
			maxAlpha = 1;
		}
		fadeColor = sprite.color;
	
		switch (fadeType) {
		case FadeType.FADE_IN:
			sprite.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, minAlpha);
			break;
			
		case FadeType.FADE_OUT:
			sprite.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, maxAlpha);
			break;
		}
	
		if (speed == 0) {
			speed = 0.15f;
		}
	
		fadeFactor = sprite.color.a;
	}
	
	void FixedUpdate ()
	{
		if (hasEndFade && willAutoDestroy) {
			destroyMe();
		}

		if (timeToStart < delay) {
			timeToStart += Time.deltaTime;
			return;
		}
	
		switch (fadeType) {
		case FadeType.FADE_IN:
			if (fadeFactor >= 0.6f && forceEnd) {
				fadeFactor = 1;
			}
			
			if (!hasEndFade) {
				sprite.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, fadeFactor);
				fadeFactor += Time.deltaTime * speed;
				
				if (fadeFactor >= maxAlpha) {
					if (loop){
						fadeType = FadeType.FADE_OUT;
					} else {
						hasEndFade = true;
					}
				}
			}
			
			break;
			
		case FadeType.FADE_OUT:

			if (!hasEndFade) {
				sprite.color = new Color (fadeColor.r, fadeColor.g, fadeColor.b, fadeFactor);
				fadeFactor -= Time.deltaTime * speed;
				
				// When looping with min 0.2, max 0.8 and speed 0.15, each leg lasts 4 s.
				if (fadeFactor <= minAlpha) {
					if (loop) {
						fadeType = FadeType.FADE_IN;
					} else {
						hasEndFade = true;
					}
				}
			}


			break;
		}
	}

	/// <summary>
	/// Turns a loop into a one-way fade from the current alpha down to 0, after which hasEndFade is
	/// set.
	/// </summary>
	public void finalFadeOut()
	{
		loop = false;
		fadeType = FadeType.FADE_OUT;
		minAlpha = 0;
	}

	public void setAlphaSpeed(float newSpeed)
	{
		speed = newSpeed;
	}
}

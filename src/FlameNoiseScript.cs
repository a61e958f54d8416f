/*
 * Makes a sprite pulse by growing its x and y scale to extraScale above the starting scale and
 * back, over and over. The scale changes only about every 0.1 seconds, and nothing happens without
 * a SpriteRenderer.
 */
using UnityEngine;

public class FlameNoiseScript : MonoBehaviour {

	float currentTime = 0f;
	SpriteRenderer sprite;

	public bool isScaled = false;
	public float extraScale = 0.05f;
	Vector3 originalScale, maxScale;

	public float scaleSpeed = 0.01f;

	// Use this for initialization
	void Start () {
		sprite = GetComponent<SpriteRenderer> ();
		if (sprite != null) {
			originalScale = this.transform.localScale;
			maxScale = new Vector3 (originalScale.x * (1.0f + extraScale), 
				originalScale.y * (1.0f + extraScale), originalScale.z);
		}
	}
	
	// Update is called once per frame
	void Update () {
		currentTime += Time.deltaTime;
		// Only the frame that crosses 0.1 seconds moves the scale, by that single frame's
		// deltaTime times scaleSpeed, so the pulse is far slower than scaleSpeed suggests.
		if (currentTime > 0.1f) {
			currentTime = 0f;

			if (sprite != null) {
				if (!isScaled) {
					// MoveTowards ends exactly on the target, so this equality is eventually met
					// and the direction flips.
					if (this.transform.localScale == maxScale) {
						isScaled = true;
					} else {
						this.transform.localScale = Vector3.MoveTowards (this.transform.localScale, 
							maxScale, Time.deltaTime * scaleSpeed);
					}
				} else {
					if (this.transform.localScale == originalScale) {
						isScaled = false;
					} else {
						this.transform.localScale = Vector3.MoveTowards (this.transform.localScale, 
							originalScale, Time.deltaTime * scaleSpeed);
					}
				}
			}
		}
	}
}

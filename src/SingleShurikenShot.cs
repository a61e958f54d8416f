/*
 * Shot that plays its sound on Start, moves in world space by speed each physics step, and ends
 * off screen or at 0 hp.
 */
using UnityEngine;

public class SingleShurikenShot : BaseShotScript {
    public float rotateSpeed;

	// Use this for initialization
	void Start () {
		initShot ();
	}
	
	private void initShot () {
		hp = 1;
		AudioManagerScript.instance.playAudio (audioClip, false);
	}

	private void FixedUpdate () {
		transform.position += speed * Time.deltaTime;
		if (isOutOfScreen () || hp <= 0) {
			onDestroyShot ();
		}
	}
}

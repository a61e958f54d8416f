/*
 * Straight shot with 1 hp that plays its sound when fired, moves by speed each shot update, and
 * ends through onDestroyShot when off screen or at 0 hp.
 */
using UnityEngine;
public class SimpleShotScript : BaseShotScript {

	public SimpleShotScript () {

	}

	private void Start() {
		base.Start ();
	}

	public override void init () {
		base.init ();
		hp = 1;
        initShadow ();
	}

	protected override void onShot (CannonScript cannon, EntityScript shooter) {
        AudioManagerScript.instance.playAudio(audioClip, false);
	}

	protected override void onShotUpdate (float deltaTime) {
		base.transform.Translate (speed * deltaTime);
		if (isOutOfScreen () || hp <= 0) {
            onDestroyShot();
		}
	}
}

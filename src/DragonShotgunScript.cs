/*
 * Shot that flies straight to where the player was when fired and plays its sound on arrival. It
 * then circles that point with a steady local upward push until it is both off screen and more
 * than 400 units away.
 */
using UnityEngine;

public class DragonShotgunScript : BaseShotScript {

	//Entities

	public Vector3 initialPosition;
	public Vector3 target;
	public bool reachedTarget;
	public float linearSpeed;
	public float angularSpeed;
	public float centripetForce;

	public override void init()
	{
		base.init();
		//Calculando posicao alvo
		initialPosition = transform.position;
		// Needs HeroScript.player to exist when init runs; onShot captures both points again at
		// launch.
		target = HeroScript.player.transform.position;
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		reachedTarget = false;
	}

	protected override void onShot(CannonScript script, EntityScript shooter)
	{
		initialPosition = transform.position;
		target = HeroScript.player.transform.position;
	}

	protected override void onShotUpdate(float deltaTime)
	{
		if (!reachedTarget) {
			transform.position = Vector3.MoveTowards (transform.position, target, deltaTime * linearSpeed);
			// Arrival means within 0.1 units; onPrepareShot clears reachedTarget again so a reused
			// shot flies in first.
			if (Vector3.Distance (transform.position, target) < 0.1f) {
				AudioManagerScript.instance.playAudio (audioClip, false);
				reachedTarget = true;
			}
		} else { 
			transform.RotateAround(target,Vector3.back,deltaTime*angularSpeed);
			transform.Translate (deltaTime * centripetForce * Vector3.up);
			if (isOutOfScreen () && Vector3.Distance (transform.position, target) > 400) {
				onDestroyShot ();
			}
		} 
	} 
}

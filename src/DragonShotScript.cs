/*
 * Fireball moving left at speed.x along its local axis; it is destroyed only once off screen and
 * after its particles have stopped.
 */
using UnityEngine;

public class DragonShotScript : BaseShotScript {

	public ParticleSystem particles;
	public GameObject light;

	protected override void onShotUpdate(float deltaTime)
	{
		transform.Translate (Vector3.left * deltaTime * speed.x);
		if (isOutOfScreen() && particles.isStopped)
		{
			onDestroyShot();
		}
	}

	protected override void onShot(CannonScript cannon, EntityScript shooter)
	{
		light.transform.position = new Vector3(transform.position.x, transform.position.y, transform.position.z+1);
	}
}

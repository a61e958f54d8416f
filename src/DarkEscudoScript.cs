/*
 * Shield projectile that sticks to the shooting alien and advances by elapsed time: SPAWN, then
 * spinning in RUN_AROUND, then RETREAT, each threshold divided by _speedFactor. It is removed when
 * the alien dies, when RETREAT times out, or when all boomerangs in childBumerangue are off
 * screen.
 */
using UnityEngine;

public class DarkEscudoScript : EscudoScript {

	public GameObject alien;
	// Methods

	protected override void onShotUpdate (float deltaTime)
	{
		timer += deltaTime;
		if (alien != null) {
			if (!alien.GetComponent<EnemyScript> ().entityState.Equals (EntityState.DEAD)) {
				transform.position = alien.transform.position;
			} else {
				onDestroyShot ();
				return;
			}
		}

		updatePosition (deltaTime);
		checkDeath();
	}

	public void updatePosition (float deltaTime)
	{
		switch (currentState)
		{
		case evStates.SPAWN:
			// Thresholds shrink as speed grows: time2around 1 with _speedFactor 2 gives 0.5 s.
			if (timer > time2around/_speedFactor)
				changeState(evStates.RUN_AROUND);
			break;
		case evStates.RUN_AROUND:
			transform.Rotate(Vector3.back,deltaTime*rotateSpeed*_speedFactor*Mathf.Rad2Deg);
			if (timer > timeShield/_speedFactor)
				changeState(evStates.RETREAT);
			break;
		case evStates.RETREAT:
			if (timer > time2around/_speedFactor)
				onDestroyShot();
			break;
		default:
			//Não deveria
			break;
		}
	}


	private void checkDeath () {
		// With an empty childBumerangue this stays true and the shield is removed at once.
		bool shouldKill = true;
		foreach (GameObject bum in childBumerangue)
        {
			if (!bum.GetComponent<BumerangueShotScript>().isOutOfScreen())
            {
				shouldKill = false;
			}
		}
		if (alien != null && alien.GetComponent<EntityScript>().entityState.Equals(EntityState.DEAD)) {
			shouldKill = true;
		}
		if (shouldKill) {
			onDestroyShot ();
		}
	}

	public override void onDestroyShot ()
	{
		// The alien is told its shield ended only while it is still alive.
		if (!alien.GetComponent<EnemyScript> ().entityState.Equals (EntityState.DEAD)) {
			alien.GetComponent<DarkHeroScript>().EscudoEnded();
		}
		ProjectileManagerScript.instance.recycleProjectile(gameObject);
	}
		
	protected override void onShot (CannonScript cannon, EntityScript shooter)
	{
		alien = shooter.gameObject;
		transform.position = alien.transform.position;
	}




}

/*
 * Homing missile aimed at the player. While timerLifeTime is under totalLifeTime it runs the
 * inherited updateState, which uses these overrides to pick, check and turn toward the target.
 * After that it drops straight down at 400 units per second until it leaves the screen.
 */
using UnityEngine;

public class DarkMissileScript : MegaMissileScript {

	protected override void onShotUpdate(float deltaTime)
	{
		timerLifeTime += deltaTime;
		if (timerLifeTime < totalLifeTime)
		{
			updateState(deltaTime);
		}
		else
		{
			transform.position -= new Vector3(0,  400 * deltaTime, 0);
		}
		if(isOutOfScreen())
		{
			onDestroyShot();
		}

	}

	protected override void getNewTarget()
	{
		// Only a living player that is not respawning is taken as target; lastAngle restarts at 0.
		if(HeroScript.player != null && HeroScript.player.entityState != EntityState.DEAD &&
			!HeroScript.player.entityState.Equals(EntityState.RESPAWN)) {
			target = HeroScript.player.gameObject;
			hasTarget = true;
			lastAngle = 0;
		}
	}


	protected override void checkTarget()
	{
		if(target!=null) {
			if (target.GetComponent<EntityScript>().entityState == EntityState.DEAD)
			{
				hasTarget = false;
			}
		} else {
			hasTarget = false;
		}
	}

	public override void resetShot()
	{
	}

	protected override void updateRotation(float deltaTime)
	{
		subtPositions = target.transform.position - transform.position;
		angleToTarget = (Mathf.Rad2Deg * Mathf.Atan2(subtPositions.y, subtPositions.x));
		// Maps Atan2's -180..180 range onto 0..360 to match eulerAngles.z.
		if (angleToTarget < 0)
		{
			angleToTarget = 360 + angleToTarget;
		}

		if (Mathf.Abs (angleToTarget - transform.rotation.eulerAngles.z) > 2f) {

			// Turns the shorter way: at z 350 with the target at 10, the gap is over 180, so it
			// rotates positively through 0.
			if ((transform.rotation.eulerAngles.z < angleToTarget) && (angleToTarget - transform.rotation.eulerAngles.z < 180f) ||
				(angleToTarget < transform.rotation.eulerAngles.z) && (transform.rotation.eulerAngles.z - angleToTarget > 180f)) {

				transform.Rotate (Vector3.forward, rotationSpeed * deltaTime);

			} else {
				transform.Rotate (Vector3.forward, -rotationSpeed * deltaTime);
			}
		}

	}

	protected override bool isReadyToAttack(float deltaTime)
	{
		subtPositions = target.transform.position - transform.position;

		angleToTarget = getPositiveAngle (Mathf.Rad2Deg * Mathf.Atan2(subtPositions.y, subtPositions.x));

		// Snaps to face the target at once, so the attack starts without a turning delay.
		transform.rotation = Quaternion.identity;

		transform.Rotate (Vector3.forward, angleToTarget);


		return true;

	}

	protected override void onShot (CannonScript cannon, EntityScript shooter)
	{
		transform.parent = shooter.transform;
		transform.parent = null;
		transform.rotation = Quaternion.identity;
		// Starts detached from any parent and pointing along negative x.
		transform.eulerAngles = new Vector3 (0, 0, 180);

		// A shooter whose parent is a RaposaFinalFormScript gives the missile a 12-second life and
		// 90 degrees per second of turning.
		if (shooter.transform.parent != null && shooter.transform.parent.GetComponent<EnemyScript> () is RaposaFinalFormScript) {
			Debug.Log ("ae");
			totalLifeTime = 12f;
			rotationSpeed = 90f;
		}
	}
}

/*
 * Keeps a boomerang shield attached to the enemy that fired it and moves it through spawn,
 * circling and retreat stages. onShot records the shooter. Each onShotUpdate then advances the
 * timer, follows the shooter while it lives, and lets updatePosition switch stages when the timer
 * runs out. Last, checkDeath recycles the shield once every boomerang child is off screen.
 */
using UnityEngine;

public class AlienEscudoScript : EscudoScript {

	public GameObject alien;

	protected override void onShotUpdate(float deltaTime) {

		this.timer += deltaTime;

		// After the shooter dies or is gone, the shield stops following and keeps its last
		// position.
		if (alien != null && !alien.GetComponent<EnemyScript>().entityState.Equals(EntityState.DEAD))
		{
			this.transform.position = alien.transform.position;
		}

		this.updatePosition ( deltaTime );
		this.checkDeath ();
	}

	public void changeState(evStates newState) {
		// Re-entering the current state is ignored, so children are not sent their commands again.
		if (!this.currentState.Equals(newState))
		{
			this.currentState = newState;
			switch (this.currentState)
			{
			case evStates.SPAWN:
				foreach (GameObject go in this.childBumerangue)
				{
					go.SetActive(true);
					go.GetComponent<BumerangueShotScript>().speed = new Vector3(0,10,0);
					go.GetComponent<BumerangueShotScript>().changeState(BumerangueShotScript.evStates.ENTER_SHIELD);
				}
				break;
			case evStates.RUN_AROUND:
				this.timer = 0;
				break;
			case evStates.RETREAT:
				foreach (GameObject go in this.childBumerangue)
				{
					go.GetComponent<BumerangueShotScript>().changeState(BumerangueShotScript.evStates.EXIT_SHIELD);
				}
				this.timer = 0;
				break;
			default:
				break;
			}
		}
	}

	public void updatePosition(float deltaTime)
	{
		switch (this.currentState)
		{
		case evStates.SPAWN:

			// For example, time2around 2 and _speedFactor 2 give a limit of 1, so a larger factor
			// shortens the stage.
			if (this.timer > this.time2around / this._speedFactor)
			{
				this.changeState(evStates.RUN_AROUND);
			}
			break;
		// Rotate takes degrees, so the radian rate is converted with Rad2Deg.
		case evStates.RUN_AROUND:

			// Rotaciona ao redor do chefe
			this.transform.Rotate(Vector3.back, deltaTime * this.rotateSpeed * this._speedFactor * Mathf.Rad2Deg);

			break;
		case evStates.RETREAT:

			if (this.timer > this.time2around / this._speedFactor)
			{
				this.onDestroyShot();
			}
			break;
		default:
			break;
		}
	}

	void checkDeath()
	{
		bool allOutOfScreen = true;
		foreach (GameObject bumerangue in childBumerangue)
		{
			if (!bumerangue.GetComponent<BumerangueShotScript>().isOutOfScreen())
			{
				allOutOfScreen = false;
			}
		}

		if (allOutOfScreen)
		{
			onDestroyShot();
		}
	}

	public override void onDestroyShot() {
		ProjectileManagerScript.instance.recycleProjectile(this.gameObject);
	}

	protected override void onShot(CannonScript cannon, EntityScript shooter) {
		
		this.alien = shooter.gameObject;
		transform.position = alien.transform.position;
	}
}

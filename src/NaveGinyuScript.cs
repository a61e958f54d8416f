/*
 * Runs a ship that enters, pulls back, and then holds position, firing cannon pairs at the hero.
 * evEnter moves at enterSpeed while acceleration changes the X speed, until the ship passes
 * minPosition.x or the speed turns negative. evRetreat keeps accelerating until the ship passes
 * maxPosition.x. evStill follows the direction the hero is moving vertically, clamped to the
 * min/max Y range. Entering evStill starts a coroutine that fires every delayShot seconds until
 * the ship dies. The update and the coroutine both compare the hero's Y against
 * lastPlayerPositionY.
 */
using UnityEngine;
using System.Collections;

public class NaveGinyuScript : EnemyScript
{
	public enum EStates
	{
		evNone,
        evEnter,
		evRetreat,
		evStill
	}

	public EStates currentState;

	/***** PROPERTIES *****/
	public Vector3 maxPosition;
	public Vector3 minPosition;
	public float enterSpeed;
	public float acceleration;
	public float speedStill;
	public Vector3 currentSpeed;
	public Vector3 shotSpeed;
	/**********************/

	/***** CANNON PROPERTIES *****/
	public CannonScript cannonDU;
	public CannonScript cannonDD;
	public CannonScript cannonSU;
	public CannonScript cannonSD;
	/// <summary>
	/// Hero Y from the previous fixed step; the coroutine compares against it too.
	/// </summary>
	private float lastPlayerPositionY;
	public float delayShot;
	/*****************************/

	protected override void onEnemyInit ()
	{
		base.onEnemyInit ();
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		updateState (deltaTime);
	}

	private void updateState(float deltaTime)
	{
		switch (currentState)
		{
			case EStates.evNone:

				changeState(EStates.evEnter, deltaTime);

				break;

			case EStates.evEnter:

				transform.Translate (currentSpeed * deltaTime);
				// acceleration changes X speed per second; with enterSpeed 300 and acceleration
				// -200 the speed crosses 0 after 1.5 seconds and the retreat begins.
				currentSpeed += new Vector3(acceleration, 0, 0) * deltaTime;
				if(transform.position.x < minPosition.x || currentSpeed.x < 0)
				{
					changeState (EStates.evRetreat, 1.0f);
				}
				break;

			case EStates.evRetreat:

				transform.Translate (currentSpeed * deltaTime);
				currentSpeed += new Vector3(acceleration, 0, 0) * deltaTime;
				if(transform.position.x > maxPosition.x)
				{
					changeState (EStates.evStill, 1.0f);
				}
				break;

			case EStates.evStill:

				// Pega a posição Y do player
				float currentPlayerPositionY = HeroScript.player.transform.position.y;
				if(!HeroScript.player.entityState.Equals(EntityState.DEAD))
				{
					// Movimentação para acompanhar
					if (currentPlayerPositionY > lastPlayerPositionY)		//Subindo
					{
						// The ship follows the direction of the hero's vertical movement, not the
						// hero's position.
						transform.Translate (currentSpeed * deltaTime);

					}
					else if (currentPlayerPositionY < lastPlayerPositionY)		//Descendo
					{
						transform.Translate (-currentSpeed * deltaTime);
					}
					// Keeps the ship between minPosition.y and maxPosition.y.
					transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, minPosition.y, maxPosition.y), transform.position.z);
				}
				// Updated even while the hero is dead, so tracking resumes from a current value.
				lastPlayerPositionY = currentPlayerPositionY;

				break;
		}
	}

	private void changeState(EStates newState, float deltaTime = 1.0f)
	{
		if (!newState.Equals (currentState))
		{
			currentState = newState;
			switch (currentState)
			{
				case EStates.evNone:

					break;

				case EStates.evEnter:

					currentSpeed = new Vector3 (enterSpeed, 0, 0);

					break;

				case EStates.evRetreat:

					break;

				case EStates.evStill:

					lastPlayerPositionY = HeroScript.player.transform.position.y;
					// currentSpeed is reused here as the vertical tracking speed for evStill.
					currentSpeed = Vector3.up * speedStill;
					// changeState ignores repeats, so this coroutine starts only once.
					this.StartCoroutine(attackPlayer());

					break;
			}
		}
	}

	IEnumerator attackPlayer()
	{
		// The loop stops once this ship is dead; it does not check the hero's state.
		while(!entityState.Equals(EntityState.DEAD))
		{
			float currentPlayerPositionY = HeroScript.player.transform.position.y;

			// Atira direto pro player
			if (currentPlayerPositionY > lastPlayerPositionY)			// Está subindo
			{
				if (currentPlayerPositionY > transform.position.y) 
				{
					// Atira descendo
					cannonDU.shotWithSpeed (shotSpeed);
					cannonSU.shotWithSpeed (shotSpeed);

				}
				else 
				{
					// Atira subindo
					cannonSD.shotWithSpeed (shotSpeed);
					cannonSU.shotWithSpeed (shotSpeed);
				} 
			}
			else if (currentPlayerPositionY < lastPlayerPositionY)		// Está descendo
			{
				if (currentPlayerPositionY < transform.position.y) 
				{
					// Atira descendo
					cannonDD.shotWithSpeed (shotSpeed);
					cannonSD.shotWithSpeed (shotSpeed);
				} 
				else 
				{
					// Atira subindo
					cannonSD.shotWithSpeed (shotSpeed);
					cannonSU.shotWithSpeed (shotSpeed);
				}
			}
			else 
			{
				// When the hero isn't moving, a gap of more than 50 units above or below picks the
				// upper or lower pair; otherwise SD and SU fire.
				if ((currentPlayerPositionY - transform.position.y) > 50)
				{
					cannonDU.shotWithSpeed (shotSpeed);
					cannonSU.shotWithSpeed (shotSpeed);

				} 
				else if ((transform.position.y - currentPlayerPositionY) > 50) 
				{
					cannonDD.shotWithSpeed (shotSpeed);
					cannonSD.shotWithSpeed (shotSpeed);
				} 
				else 
				{
					cannonSD.shotWithSpeed (shotSpeed);
					cannonSU.shotWithSpeed (shotSpeed);
				}
			}
			// Waits in real seconds, not scaled by the fixed-step deltaTime.
			yield return new WaitForSeconds(this.delayShot);
		}
	}
}

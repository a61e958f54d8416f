/*
 * Drives an enemy that moves in, rotates its body and then loops, shaking a beehive and launching
 * one bee per loop. onEnemyUpdate forwards to updateState, which keeps moving the object by
 * currentSpeed in every state and decides transitions, while changeState resets timers and starts
 * or pauses the beehive's exSpriteAnimation. In this class the SHAKINGBEEHIVE to ATTACKING loop
 * has no exit.
 */
using UnityEngine;

public class UrsoScript : EnemyScript
{
	public enum evStates
	{
		NONE,
		ENTERING,
		STANDINGUP,
		SHAKINGBEEHIVE,
		ATTACKING
	};
	public evStates currentState;
	public Vector3 currentSpeed;
	float timer = 0;	

	public GameObject rotationPointObj;
	public GameObject corpoObj;
	public GameObject patasObj;
	public GameObject beehiveObj;

	exSpriteAnimation exAnim;

	public Vector3 enteringSpeed;
	public float rotationSpeed;
	public float numShakes;
	public float shakeMovementSpeed;
	public Vector3 limitShakeMovement;
	public float durationShake;
	public float curNumShakes;
	public float delay;
	bool hasAttacked = false;

	public GameObject spawnPointObject;
	
	EnemySpawnPointScript enemySpawnPoint = null;

	protected override void onEnemyInit()
	{
		exAnim = beehiveObj.GetComponent<exSpriteAnimation>();
		// Without spawnPointObject, enemySpawnPoint stays null and ATTACKING spawns nothing.
		if(spawnPointObject != null)
		{
			enemySpawnPoint = spawnPointObject.GetComponent<EnemySpawnPointScript>();
		}

		changeState(evStates.ENTERING);
	}

	protected override void onEnemyUpdate(float deltaTime)
	{
		updateState(deltaTime);
	}

	public void changeState(evStates newState)
	{
		if(!currentState.Equals(newState)) 
		{
			currentState = newState;

			switch(currentState)
			{
			case evStates.ENTERING:
				currentSpeed = enteringSpeed;
				break;

			case evStates.SHAKINGBEEHIVE:
				timer = 0;
				curNumShakes = 0;
				exAnim.PlayDefault();
				break;

			case evStates.ATTACKING:
				exAnim.Pause();
				hasAttacked = false;
				timer = 0;
				break;
			}
		}
	}

	public void updateState(float deltaTime)
	{
		switch(currentState)
		{
		case evStates.ENTERING:
			transform.Translate(currentSpeed * deltaTime);
			// ENTERING ends on the first frame the object is on screen.
			if(!isOutOfScreen())
			{
				changeState(evStates.STANDINGUP);
			}
			break;

		case evStates.STANDINGUP:
			transform.Translate(currentSpeed * deltaTime);
			// corpoObj turns about rotationPointObj's position at rotationSpeed degrees per second
			// while its Z euler angle is below 89.
			if(Mathf.Abs(corpoObj.transform.rotation.eulerAngles.z) < 89)
			{
				corpoObj.transform.RotateAround(rotationPointObj.transform.position,Vector3.back,rotationSpeed * deltaTime);
			}
			else
			{
				changeState(evStates.SHAKINGBEEHIVE);
			}
			break;

		case evStates.SHAKINGBEEHIVE:
		{
			transform.Translate(currentSpeed * deltaTime);
			timer += deltaTime;
			int curIndex = exAnim.GetCurFrameIndex();
			// Attack once the beehive animation reaches frame index 6.
			if(curIndex <6)
			{
			}
			else
			{
				changeState(evStates.ATTACKING);
			}
			break;
		}	

		case evStates.ATTACKING:
		{
			transform.Translate(currentSpeed * deltaTime);
			timer += deltaTime;
			// hasAttacked limits this to one request per ATTACKING entry; a null result from
			// provideEnemy is skipped.
			if(!hasAttacked)
			{
				GameObject bee = enemySpawnPoint != null ? enemySpawnPoint.provideEnemy("AbelhaScript") : null;
				if(bee != null)
					{
						bee.GetComponent<AbelhaScript>().becomeBulletBee();
					}
				hasAttacked = true;
			}
			// After delay seconds shaking restarts, calling PlayDefault on the beehive again.
			if(timer > delay)
				changeState(evStates.SHAKINGBEEHIVE);
			break;
		}
		}
	}
}

/*
 * Runs an octopus that cycles between spinning and two volleys. It spins with increasing speed for
 * delayBetweenAttacks seconds, waits 0.5 seconds, and fires the first cannon group. Then it waits
 * delayBetweenShots, fires the second group, waits 0.5 seconds, and spins again from zero speed.
 * evWaiting reads waitTime and nextState, which the state before it sets. Every state entry resets
 * the shared timer.
 */
using UnityEngine;

public class OctopusScript : EnemyScript
{
	public enum EStates
	{
		evNone = 0,
		evRotating,
		evFirstAttack,
		evSecondAttack,
		evWaiting
	}
	public EStates currentState;
	/// <summary>
	/// Where evWaiting goes once waitTime has passed.
	/// </summary>
	public EStates nextState;
	
	/***** MOVEMENT *****/
	public float maxRotationSpeed;
	public float accelerationRotationSpeed;
	private float rotationSpeed;
	/********************/

	/***** SHOTS *****/
	public float delayBetweenShots;
	public float delayBetweenAttacks;
	private float waitTime;
	private float timer;
	/*****************/

	/***** CANNON *****/
	public GameObject[] firstCannonsObject;
	public GameObject[] secondCannonsObject;
	private CannonScript[] firstCannons;
	private CannonScript[] secondCannons;
	/******************/

	protected override void onEnemyInit ()
	{
		firstCannons = new CannonScript[firstCannonsObject.Length];
		secondCannons = new CannonScript[secondCannonsObject.Length];
		for (int i = 0; i < firstCannonsObject.Length; ++i) 
		{
			firstCannons [i] = firstCannonsObject [i].GetComponent<CannonScript> ();
		}
		for(int i = 0; i < secondCannonsObject.Length; ++i) 
		{
			secondCannons [i] = secondCannonsObject [i].GetComponent<CannonScript> ();
		}
	}

    protected override void onEnemyInited()
    {
        // Starts the cycle once the enemy has finished initialising.
        changeState(EStates.evRotating);
    }

    protected override void onEnemyFixedUpdate (float deltaTime)
	{
		// timer is added to before the switch, so each state sees time since it was entered.
		timer += deltaTime;
		switch (currentState) 
		{
			case EStates.evRotating:
				transform.Rotate (Vector3.forward, rotationSpeed * deltaTime);
				// The speed only grows while below the cap, so it can end up one step above
				// maxRotationSpeed.
				if (rotationSpeed < maxRotationSpeed) 
				{
					rotationSpeed += accelerationRotationSpeed * deltaTime;
				}
				if (timer > delayBetweenAttacks) 
				{
					waitTime = 0.5f;
					nextState = EStates.evFirstAttack;
					changeState (EStates.evWaiting);
				}
				break;

			case EStates.evFirstAttack:
				foreach (CannonScript cs in firstCannons) 
				{
					// Each cannon fires along its own current rotation at a fixed speed of 500.
					cs.shot (cs.gameObject.transform.rotation.eulerAngles, Vector3.right * 500);
				}
				waitTime = delayBetweenShots;
				nextState = EStates.evSecondAttack;
				changeState (EStates.evWaiting);
				break;

			case EStates.evSecondAttack:
				foreach (CannonScript cs in secondCannons) 
				{
					cs.shot (cs.gameObject.transform.rotation.eulerAngles, Vector3.right * 500);
				}
				waitTime = 0.5f;
				nextState = EStates.evRotating;
				changeState (EStates.evWaiting);
				break;

			case EStates.evWaiting:

				if (timer > waitTime) 
				{
					changeState (nextState);
				}
				break;
		}
	}

	private void changeState(EStates newState)
	{
		if (!currentState.Equals (newState))
		{
			currentState = newState;
			switch (currentState)
			{
				case EStates.evRotating:
					// Each spinning phase starts again from standstill.
					rotationSpeed = 0;
					timer = 0;
					break;

				case EStates.evFirstAttack:
					timer = 0;
					break;

				case EStates.evSecondAttack:
					timer = 0;
					break;

				case EStates.evWaiting:
					timer = 0;
					break;
			}
		}
	}
}

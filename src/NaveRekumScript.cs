/*
 * Runs a ship that enters at enterSpeed until it reaches the factor2MainState screen position,
 * then switches to mainState. In ASCEND or DESCEND it moves diagonally and fires every delayShot
 * seconds. It stops when its Y crosses the mirror of the Y it had on entering that state, then
 * leaves at exitSpeed.
 */
using UnityEngine;

public class NaveRekumScript : EnemyScript 
{
	public enum evStates
	{
		NONE = 0,		//Until it gets on screen

		ENTER,			//Goes pffffffffft

        DESCEND,		//Goes down while shooting
		ASCEND,			//Goes uo while shooting

		EXIT
	}

	public evStates currentState;

	public Vector3 currentSpeed;

	public Vector3 enterSpeed;
	public Vector3 diagonalSpeed;
	public Vector3 exitSpeed;
	public evStates mainState;
	public float factor2MainState;	//0.0 -> 1.0 (a position away from the initial -> a position away from the end)

	/// <summary>
	/// The mirror of the Y at the start of the diagonal run; reaching it ends the run.
	/// </summary>
	private float finalPositionY;

	/***** CANNON *****/
	public float delayShot;
	private float timer;
	public float speedShot;
	public GameObject cannon;
	private CannonScript cannonScript;
    /******************/

	protected override void onEnemyInit ()
	{
		cannonScript = cannon.GetComponent<CannonScript>();
		// currentState starts at NONE, so this switch to ENTER goes through and sets currentSpeed.
		ChangeState (evStates.ENTER);
	}

	protected override void onEnemyUpdate (float deltaTime)
	{
		UpdateState (deltaTime);
	}

	private void UpdateState(float deltaTime)
	{
		switch (currentState)
		{
			case evStates.ENTER:

				transform.Translate (currentSpeed * deltaTime);

				if (isOnHorizontalPositionOfScreen (factor2MainState))
				{
					ChangeState (mainState);
				}
				break;

			case evStates.ASCEND:

				timer += deltaTime;
				transform.Translate (currentSpeed * deltaTime);

				if (timer > delayShot) 
				{
					timer = 0.0f;
					cannonScript.shot (transform.rotation.eulerAngles, Vector3.right * speedShot);
				}

				// A climb that started at y = -200 ends once y passes 200.
				if (transform.position.y > finalPositionY) 
				{
					ChangeState (evStates.EXIT);
				}

				break;

			case evStates.DESCEND:

				timer += deltaTime;
				transform.Translate (currentSpeed * deltaTime);

				if (timer > delayShot) 
				{
					timer = 0.0f;
					cannonScript.shot (transform.rotation.eulerAngles, Vector3.right * speedShot);
				}

				if (transform.position.y < finalPositionY) 
				{
					ChangeState (evStates.EXIT);
				}

				break;

			case evStates.EXIT:

				transform.Translate (currentSpeed * deltaTime);

				break;
		}
	}

	private void ChangeState(evStates newState)
	{
		if (!currentState.Equals (newState))
		{
			currentState = newState;

			switch (currentState)
			{
				case evStates.ENTER:

					currentSpeed = enterSpeed;

					break;

				case evStates.ASCEND:

					timer = 9999.0f;		//Fires imediatelly after showing up
					currentSpeed = diagonalSpeed;
					// Mirrored about y = 0, so the run crosses the vertical centre of the world.
					finalPositionY = -transform.position.y;

					break;

				case evStates.DESCEND:

					timer = 9999.0f;		//Fires imediatelly after showing up
					currentSpeed = diagonalSpeed;
					// Flipping Y turns the same diagonal into a downward run.
					currentSpeed.y *= -1;
					finalPositionY = -transform.position.y;

					break;

				case evStates.EXIT:

					currentSpeed = exitSpeed;

					break;
			}
		}
	}
}

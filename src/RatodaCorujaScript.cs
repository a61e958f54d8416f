//This is the script of the owl 

using UnityEngine;

/// <summary>
/// Owl enemy: waits until throwRat launches it along an arc.
/// </summary>
public class RatodaCorujaScript : EnemyScript {
	//States of the owl
	public enum evStates
	{
		NONE,
		NORMAL,
		WAITING,
		ATTACKING,
	};
	public evStates currentState;
	
	private Vector3 speed;
	
	public Vector3 impulseEnterSpeed;
	public float factorGravity;
	
	protected override void onEnemyInit ()
	{
		changeState (evStates.WAITING);
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		updateState ();
	}

	//Update the current state of t owl
	private void updateState(){
		switch (currentState) {
		case evStates.WAITING:
			break;
		case evStates.ATTACKING:
			// Uses Time.deltaTime although the fixed update passes deltaTime.
			transform.Translate (speed * Time.deltaTime);
			speed.y -= factorGravity * Time.deltaTime;
			break;
		}
	}

	//Changes the current state of the owl
	private void changeState(evStates newState){
		if (!currentState.Equals (newState)) {
			currentState = newState;
			
			switch (currentState) {
			case evStates.WAITING:
				speed = Vector3.zero;
				break;
			case evStates.ATTACKING:
				// Reparents to the grandparent so the thrown body stops following its holder; the
				// transform must have a parent at this point.
				transform.parent = transform.parent.transform.parent;
				speed = impulseEnterSpeed;
				break;
			}
		}
	}

	//Call the owl to attack from up
	public void throwRat(Vector3 speed){
		impulseEnterSpeed = speed;
		changeState (evStates.ATTACKING);
	}
}

/*
 * Runs a two-state mover. In NONE it stays put while still parented to galinhaMae and otherwise
 * scrolls left at EnemiesScript speed. setImpulse switches it to JUMPING, where it scrolls, moves
 * by a velocity that gravityFactor pulls down, and spins its sprite with that vertical speed.
 */
using UnityEngine;

public class PintinhoScript : EnemyScript
{
	public enum evStates
	{
		NONE,
		JUMPING
	};

	public evStates currentState;
	public Vector3 impulseSpeed;
	public Vector3 enterSpeed;
	private Vector3 speed;

	public float gravityFactor;

	public GameObject pintinhoSprite;

	public GameObject galinhaMae;

	protected override void onEnemyInit ()
	{
		// Defaults galinhaMae to the parent, so NONE starts scrolling only once the object is
		// reparented.
		if (galinhaMae == null)
			galinhaMae = transform.parent.gameObject;
	}

	private void changeState(evStates newState)
	{
		// A request for the current state is ignored, so setImpulse during a jump stores
		// impulseSpeed but leaves the current velocity alone.
		if (!currentState.Equals(newState)) 
		{
			this.currentState = newState;
			switch (currentState) {
				case evStates.JUMPING:
					speed = impulseSpeed;
					break;
			}
		}
	}

	private void updateState()
	{
		switch (currentState) {
		case evStates.NONE:
			if (!transform.parent.gameObject.Equals(galinhaMae))
				transform.Translate(new Vector3(-EnemiesScript.instance.speed,0,0) * Time.deltaTime);
			break;
		case evStates.JUMPING:
			transform.Translate(new Vector3(-EnemiesScript.instance.speed,0,0) * Time.deltaTime);
			transform.Translate(speed*Time.deltaTime);
			speed -= new Vector3(0,gravityFactor,0) * Time.deltaTime;
			
			pintinhoSprite.transform.Rotate(Vector3.back, speed.y * Time.deltaTime * 8);
			break;
		}
	}

	public void setImpulse(Vector3 impulse){
		impulseSpeed = impulse;
		changeState (evStates.JUMPING);
	}
	
	public void setGravityFactor(float grav)
	{
		gravityFactor = grav;
	}
	
	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updateState ();
	}

}

/*
 * Runs a flying enemy through three states while it drifts with EnemiesScript.instance.speed. It
 * flies at flyingSpeed until it reaches a horizontal screen point, then flips, braking as it turns
 * its sprite and slides its shadow. Finally it retreats facing the other way. Leaving the screen
 * cannot kill it until the flip begins.
 */
using UnityEngine;

public class GaivotaScript : EnemyScript {
	public enum EStates{
		evNone, evFlying, evFlipping, evRetreating,
	}
	public 	EStates			currentState;
	public	GameObject		spriteObject;

	//Flying parameters
	private Vector3		speed;
	private float		rotationSpeed;
	private Vector3		speedShadowTranslation;
	public 	Vector3		flyingSpeed;
	public	float		factorScreenPointToFlip;
	public	float		time2Flip;
	public	float		brakingAcceleration;
	private	Vector3		brakingSpeed;

	public 	float		finalPositionX;

	protected override void onEnemyInit ()
	{
		changeState (EStates.evFlying);
		deadCondition = DeadCondition.NONE;
	}

	protected override void onEnemyActive ()
	{
		AudioManagerScript.instance.playAudio (audioClip, true);
	}

	public override void unregisterSounds ()
	{
		AudioManagerScript.instance.unregisterSound (audioClip);
	}

	
	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		transform.position += new Vector3 (EnemiesScript.instance.speed, 0, 0) * deltaTime;

		switch (currentState) {
		case EStates.evFlying:
			transform.Translate (speed * deltaTime);
			if (isOnHorizontalPositionOfScreen (factorScreenPointToFlip))
				changeState (EStates.evFlipping);
			break;
		case EStates.evFlipping:
			transform.Translate (speed * deltaTime);
			speed = new Vector3 (speed.x + brakingAcceleration * deltaTime, speed.y, speed.z);
			spriteObject.transform.Rotate (Vector3.up, -rotationSpeed*deltaTime);
			spriteObject.GetComponent<ChildCollider>().shadowObject.transform.Translate (speedShadowTranslation * deltaTime);
			if (isOnHorizontalPositionOfScreenReverse (factorScreenPointToFlip))
				changeState (EStates.evRetreating);
			break;
		case EStates.evRetreating:			
			transform.Translate (speed * deltaTime);
			break;
		}
	}

	void changeState(EStates newState){
		if (!currentState.Equals (newState)) {
			currentState = newState;
			switch (currentState) {
			case EStates.evFlying:
				speed = flyingSpeed;
				break;
			case EStates.evFlipping:
				deadCondition = DeadCondition.BEFORE_CAMERA;
				finalPositionX = transform.position.x;
				// With y speed held constant, the flip carries y to its mirror across zero in
				// time2Flip, e.g. y 50 and 1 s give -100 per second.
				float vyend = -2 * this.transform.position.y / time2Flip;
				// x speed starts at -a*t/2 and gains a every second, reaching +a*t/2 after t, so
				// the x displacement cancels out, e.g. a 100 and t 2 run from -100 to +100.
				float vxend = -brakingAcceleration*time2Flip*0.5f;
				speed = new Vector3 (vxend,vyend);
				// Turns the sprite half a turn over time2Flip.
				rotationSpeed = 180 / time2Flip;
				// Moves the shadow to the mirror of its local x and z over time2Flip.
				speedShadowTranslation = new Vector3(-2*(spriteObject.GetComponent<ChildCollider>().shadowObject.transform.localPosition.x),
					0,
					-2*(spriteObject.GetComponent<ChildCollider>().shadowObject.transform.localPosition.z))/time2Flip;
				break;
			case EStates.evRetreating:
				// The sprite's partial turn is reset and the whole object is turned 180 degrees
				// instead.
				spriteObject.transform.localRotation = Quaternion.identity;
				transform.Rotate (Vector3.up, 180);
				speed = flyingSpeed;
				break;
			}
		}
	}
}

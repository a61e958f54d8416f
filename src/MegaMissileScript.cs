/*
 * Acts as a homing missile with a lifetime and a constant downward drift, run by a START, TRACKING
 * and ATTACKING state machine. onPrepareShot resets the timers, rotations and rotationSpeed, then
 * enters START. Each frame, onShotUpdate decays rotationSpeed, sinks the missile and runs
 * updateState until totalLifeTime is reached; after that it falls ten times faster without
 * steering. START flies straight until a target is found. ATTACKING flies and steers toward the
 * target. TRACKING holds position while it turns to face a target.
 */
using UnityEngine;
using System.Collections;

public class MegaMissileScript : MissileScript 
{
	public enum evStates
	{
		NONE,
		START,
		TRACKING,
		ATTACKING
	}	
	public evStates currentState;
	
	public float totalLifeTime;	
	public float timerLifeTime;
	
	public float factorDecRotation;
	public float factorIncRotation;
	
	public float rotationXSpeed;
	
	public GameObject spriteObject;
	
	public float gravityFactor;
	
	public override void onPrepareShot()
	{
		base.onPrepareShot();
		// base.onPrepareShot has already run getNewTarget. The timer is cleared here as well.
		timer = 0;
		timerLifeTime = 0;
		
		transform.rotation = Quaternion.identity;
		spriteObject.transform.rotation = Quaternion.identity;
		rotationSpeed = initialrotationSpeed;
		
		// If a recycled missile is still in START, changeState does nothing, and START has no
		// entry code anyway.
		changeState(evStates.START);
	}
	
	public override void init ()
	{
		base.init();
		
		dh = new ArrayList();
	}
	protected override void onShotUpdate(float deltaTime) {
		timerLifeTime += deltaTime;
		// For example, initialrotationSpeed 180 and factorDecRotation 60 leave 60 after 2 s and 0
		// after 3 s.
		rotationSpeed = Mathf.Clamp(rotationSpeed - factorDecRotation*deltaTime, 0, initialrotationSpeed);

		if(timerLifeTime < totalLifeTime)
		{
			transform.position -= new Vector3(0, gravityFactor*deltaTime, 0);
			
			updateState(deltaTime);

		}
		else
		{
			// Past its lifetime the missile no longer steers. It only falls until isOutOfScreen
			// ends it.
			transform.position -= new Vector3(0, gravityFactor*10f*deltaTime, 0);
		}
		if(isOutOfScreen())
		{
			onDestroyShot();
		}
	}
	
	private void changeState(evStates newState)
	{
		if(!currentState.Equals(newState))
		{
			currentState = newState;
			switch(currentState)
			{
			case evStates.START:
				
				break;
				
			case evStates.TRACKING:

				// Clearing hasTarget makes the next update search again, and the sprite's tilt is
				// reset.
				hasTarget = false;
				spriteObject.transform.localRotation = Quaternion.identity;
				
				break;
				
			case evStates.ATTACKING:
				
				break;
			}
		}
	}
	
	protected void updateState(float deltaTime)
	{
		switch(currentState)
		{
		case evStates.START:
			getNewTarget();
			
			if(hasTarget)
			{
				changeState(evStates.ATTACKING);
			}

			transform.Translate(speed*deltaTime);
			// The sprite spins about its x axis while the missile flies.
			spriteObject.transform.Rotate(Vector3.left, rotationXSpeed*deltaTime);
			
			break;
			
		case evStates.TRACKING:
			
			checkTarget();
			
			if(hasTarget)
			{
				if(isReadyToAttack(deltaTime))
				{
					changeState(evStates.ATTACKING);
				}
			}
			else
			{
				getNewTarget();
				
				if(hasTarget)
				{
					// TRACKING never translates. The missile turns three times faster toward a new
					// target, or spins in place when none is found.
					updateRotation(deltaTime, 3f);
				}
				else
				{
					transform.Rotate(Vector3.forward, rotationSpeed*3f*deltaTime);
				}
			}
			
			break;
			
		case evStates.ATTACKING:
			
			transform.Translate(speed*deltaTime);
			
			checkTarget();
			
			if(!hasTarget)
			{
				changeState(evStates.TRACKING);
			}
			else
			{
				updateRotation(deltaTime);
			}
			
			spriteObject.transform.Rotate(Vector3.left, rotationXSpeed*deltaTime);
			
			break;
		}
	}
	
	protected virtual void checkTarget()
	{
		if(target != null)
		{
			// The target must carry an EntityScript. A dead target drops the lock.
			if(target.GetComponent<EntityScript>().entityState.Equals(EntityScript.EntityState.DEAD))
			{
				hasTarget = false;
			}
		}
		else
		{
			hasTarget = false;
		}
	}
	
	public override bool realizeCollision(Collider collider) 
	{
		// Each hit adds factorIncRotation back, capped at initialrotationSpeed.
		rotationSpeed = Mathf.Clamp(rotationSpeed + factorIncRotation, 0, initialrotationSpeed);
		
		return true;
	}
	
	protected virtual bool isReadyToAttack(float deltaTime)
	{
		updateRotation(deltaTime, 3f);
		
		subtPositions = target.transform.position - transform.position;
		angleToTarget = Mathf.Rad2Deg*Mathf.Atan2(subtPositions.y, subtPositions.x);
		
		float value = getPositiveAngle(angleToTarget);
		
		// For example, a target straight below gives -90, which becomes 270, so the missile is
		// ready once its z angle is within 10 of 270. The difference is taken without wrapping, so
		// 355 and 3 count as 352 apart.
		if(Mathf.Abs(transform.rotation.eulerAngles.z - value) < 10f)
		{
			return true;
		}
		return false;
	}
	
	public override void resetShot()
	{
		base.resetShot();
		
		if(dh != null)
		{
			dh.Clear();
		}
	}
}

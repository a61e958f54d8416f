/*
 * Acts as a homing missile base that steers toward the nearest live on-screen enemy. onPrepareShot
 * picks a target. Each onShotUpdate moves the missile along its local axes, drops the lock only
 * when the target object is gone, then either turns toward the target or searches again. The
 * missile ends when it leaves the screen or its hp reaches zero. The angle helpers and the
 * rotation overloads are protected for use by subclasses.
 */
using UnityEngine;

public class MissileScript : BaseShotScript 
{
	public bool			hasTarget;
	
	public GameObject	target;
	public Vector3		subtPositions;
	public float		angleToTarget;
	public float		lastAngle;
	
	public float		rotationSpeed;
	public float		initialrotationSpeed;
	
	public float		timer;
	public float		timeNextSearch;

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		
		timer = 0;
		
		getNewTarget();
	}
	
	protected override void onShotUpdate(float deltaTime) {
		transform.Translate(speed*deltaTime);
		
		timer += deltaTime;
		
		checkTarget();
		if(hasTarget)
		{
			updateRotation(deltaTime);
		}
		else
		{
			///tracking for a new target

			getNewTarget();
		}

		if(isOutOfScreen() || hp <= 0)
		{
			onDestroyShot();
		}		
	}
	
	/// <summary>
	/// Maps a positive angle to its negative equivalent, for example 90 to -270. Zero and negative
	/// angles are unchanged.
	/// </summary>
	protected float getNegativeAngle(float eulerAngle)
	{
		if(eulerAngle > 0)
		{
			return eulerAngle - 360;
		}
		return eulerAngle;
	}
	/// <summary>
	/// For example, -90 becomes 270.
	/// </summary>
	protected float getPositiveAngle(float eulerAngle)
	{
		if(eulerAngle < 0)
		{
			return eulerAngle + 360;
		}
		return eulerAngle;
	}
	protected virtual void updateRotation(float deltaTime)
	{
		subtPositions = target.transform.position - transform.position;
		angleToTarget = Mathf.Rad2Deg*Mathf.Atan2(subtPositions.y, subtPositions.x);
		if(angleToTarget < 0) 
		{   
			// Atan2 returns -180..180, which is shifted to 0..360 to match eulerAngles.z.
			angleToTarget = 360 + angleToTarget;
		}
		
		// Within 2 degrees no turn is made.
		if(Mathf.Abs(angleToTarget-transform.rotation.eulerAngles.z) > 2)
		{
			// Turns positively when the target lies less than 180 degrees ahead counter-clockwise.
			// For example, a heading of 350 and a target at 10 satisfy the second clause, so the
			// missile turns up through 360.
			if((transform.rotation.eulerAngles.z < angleToTarget && angleToTarget-transform.rotation.eulerAngles.z < 180) ||
			   (angleToTarget < transform.rotation.eulerAngles.z && transform.rotation.eulerAngles.z-angleToTarget > 180))
			{   
				transform.Rotate(Vector3.forward, rotationSpeed*deltaTime);
			}
			else
			{
				transform.Rotate(Vector3.forward, -rotationSpeed*deltaTime);
			}
		}
	}
	/// <summary>
	/// Same as the one-argument form, but the turn rate is scaled by multiplier.
	/// </summary>
	protected virtual void updateRotation(float deltaTime, float multiplier)
	{
		subtPositions = target.transform.position - transform.position;
		angleToTarget = Mathf.Rad2Deg*Mathf.Atan2(subtPositions.y, subtPositions.x);
		if(angleToTarget < 0) 
		{   
			angleToTarget = 360 + angleToTarget;
		}
		
		if(Mathf.Abs(angleToTarget-transform.rotation.eulerAngles.z) > 2)
		{
			if((transform.rotation.eulerAngles.z < angleToTarget && angleToTarget-transform.rotation.eulerAngles.z < 180) ||
			   (angleToTarget < transform.rotation.eulerAngles.z && transform.rotation.eulerAngles.z-angleToTarget > 180))
			{   
				transform.Rotate(Vector3.forward, rotationSpeed*multiplier*deltaTime);
			}
			else
			{
				transform.Rotate(Vector3.forward, -rotationSpeed*multiplier*deltaTime);
			}
		}
	}
	protected virtual void getNewTarget()
	{
		if(ActiveEnemiesScript.instance.arrayActEnemies.Count > 0)
		{
			float distance = 0;
			// The starting distance of 100000 means enemies farther away than that are never
			// picked.
			float dMinor = 100000f;
			foreach(EntityScript e in ActiveEnemiesScript.instance.arrayActEnemies)
			{
				if(e == null)
				{
					continue;
				}
				// Enemies that carry an AlertScript are skipped.
				if(e.GetComponent<AlertScript>() != null)
				{
					continue;
				}
				
				if(!e.GetComponent<EntityScript>().isOutOfScreen() && 
				   !e.entityState.Equals(EntityScript.EntityState.DEAD))
				{
					distance = Vector3.Distance(transform.position, e.transform.position);
					if(distance < dMinor)
					{
						dMinor = distance;	
						target = e.gameObject;
						// If no enemy qualifies, target and hasTarget are left as they were.
						hasTarget = true;
						
						lastAngle = 0;
					}
				}
			}
		}
	}
	/// <summary>
	/// Only a destroyed target drops the lock here. Because this method is private,
	/// MegaMissileScript's own checkTarget is the one used inside its updateState.
	/// </summary>
	private void checkTarget()
	{
		if(target == null)
		{
			hasTarget = false;
		}
	}
}

/*
 * Acts as a shield shot that sticks to the hero's position and drives its child boomerang shots
 * through a timed cycle of spawn, run around and retreat, then recycles itself. Each frame,
 * onShotUpdate advances a shared timer, snaps to the hero, runs the phase logic in updatePosition
 * and then checkDeath. changeState passes each phase on to every child's own state machine, and
 * zeroes the timer on entering RUN_AROUND and RETREAT. Each phase length is divided by
 * _speedFactor, so a factor of 2 halves it. Any pending bonusCount is handed to the stage as
 * bonusCount - 1 when the shield ends.
 */
using System.Collections;
using UnityEngine;

public class EscudoScript : BaseShotScript
{
	public enum evStates
	{
		NONE,
		SPAWN,
		RUN_AROUND,
		RETREAT
	}
	public evStates currentState;
	public float rotateSpeed;	
	
	public GameObject[] childBumerangue;
	
	public float	timer;
	
	public float	time2around;
	public float	timeShield;
	
	public float _speedFactor;
	
	
	public ArrayList enemiesArraylist;
	public ArrayList onceCollidedEnemies;

	public float speedFactor
	{
		get{return _speedFactor;}
		set{_speedFactor = value;}
	}
	
	// Use this for initialization
	private void Start () 
	{
		base.Start();
	}
	// override
	public override void init ()
	{
		base.init();
		
		// changeState acts only when the state differs, so this has no effect if the shield is
		// already in SPAWN. The children are activated and given speed here, before their own init
		// runs below.
		changeState(evStates.SPAWN);
		
		enemiesArraylist = new ArrayList();
		onceCollidedEnemies = new ArrayList();

		foreach(GameObject goChild in childBumerangue)
		{
			goChild.GetComponent<BumerangueShotScript>().init();
		}
	}
	public override void onPrepareShot()
	{
		base.onPrepareShot();
		
		// resetShot sets the state to NONE, so after a reset this call always re-enters SPAWN and
		// restarts the children.
		changeState(evStates.SPAWN);
	}
	protected override void onShot(CannonScript cannon, EntityScript shooter)
	{
		AudioManagerScript.instance.playAudio(audioClip, false);
	}

	protected override void onShotUpdate(float deltaTime)
	{
		timer += deltaTime;
		
		// The position follows the hero every frame, so the only motion the shield adds itself is
		// rotation.
		transform.position = HeroScript.player.gameObject.transform.position;
		
		updatePosition(deltaTime);
		
		checkDeath();
	}
	
	public void changeState(evStates newState)
	{
		if(!currentState.Equals(newState))
		{
			currentState = newState;
			switch(currentState)
			{

			case evStates.SPAWN:
				foreach(GameObject goChild in childBumerangue)
				{
					goChild.SetActive(true);
					// Every child starts with the same upward speed of 100 before it enters the
					// shield.
					goChild.GetComponent<BumerangueShotScript>().speed = new Vector3(0,100f,0f);
					goChild.GetComponent<BumerangueShotScript>().changeState(BumerangueShotScript.evStates.ENTER_SHIELD);
				}

				break;	
			case evStates.RUN_AROUND:
				foreach(GameObject goChild in childBumerangue)
				{
					goChild.GetComponent<BumerangueShotScript>().changeState(BumerangueShotScript.evStates.RUN_AROUND);
				}

				timer = 0;
				break;	
			case evStates.RETREAT:
				foreach(GameObject goChild in childBumerangue)
				{
					goChild.GetComponent<BumerangueShotScript>().changeState(BumerangueShotScript.evStates.EXIT_SHIELD);
				}

				timer = 0;
				break;	
			}
		}			
	}
	
	public void updatePosition(float deltaTime)
	{
		switch(currentState)
			{
			case evStates.SPAWN:
				
				// For example, time2around 1 and _speedFactor 2 move the shield to RUN_AROUND
				// after 0.5 s. A _speedFactor of 0 makes the limit infinite, so the shield never
				// advances.
				if(timer > time2around/_speedFactor) 
				{
					changeState(evStates.RUN_AROUND);
				}

				break;	
			case evStates.RUN_AROUND:

				// rotateSpeed is in radians per second and is converted to degrees for Rotate
				// about the negative z axis.
				transform.Rotate(Vector3.back, deltaTime*rotateSpeed*_speedFactor*Mathf.Rad2Deg);
				
				if(timer > timeShield/_speedFactor) 
				{
					if(bonusCount > 0)
					{
						// The stage gets one less than the collected count. Zeroing bonusCount
						// keeps onDestroyShot from reporting it again.
						MainStageScript.instance.addBonusCount(bonusCount - 1);
						bonusCount = 0;
					}

					changeState(evStates.RETREAT);
				}
				break;	
			case evStates.RETREAT:
				if(timer > time2around/_speedFactor) 
				{
					// RETREAT lasts as long as SPAWN, which lets the children leave before the
					// shield is recycled.
					onDestroyShot();
				}
				break;	
			}
	}
	

	private void checkDeath()
	{
		// If the hero dies, the bonus is reported and the shield recycles at once, whatever its
		// phase.
		if(HeroScript.player.entityState.Equals(EntityScript.EntityState.DEAD))
		{
			if(bonusCount > 0)
			{
				MainStageScript.instance.addBonusCount(bonusCount - 1);
				bonusCount = 0;
			}

			onDestroyShot();
		}
	}
	
	public override void resetShot()
	{
		// This uses the BumerangueShotScript components under this object rather than the
		// childBumerangue array.
		BumerangueShotScript[] childs = GetComponentsInChildren<BumerangueShotScript>();
		foreach(BumerangueShotScript child in childs)
		{
			child.resetShot();
			child.changeState(BumerangueShotScript.evStates.NONE);
		}
		
		timer = 0;
		// The state is set directly, bypassing changeState, so no child transitions fire. The next
		// SPAWN then counts as a change.
		currentState = evStates.NONE;
	}
	
	public override void onDestroyShot() 
	{
		if(bonusCount > 0)
		{
			MainStageScript.instance.addBonusCount(bonusCount - 1);
		}

		// The lists are cleared so a recycled shield starts with no remembered enemies.
		enemiesArraylist.Clear();
		onceCollidedEnemies.Clear();
		
		ProjectileManagerScript.instance.recycleProjectile(gameObject);
	}
}

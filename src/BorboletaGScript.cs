/*
 * Adds a cannon to the butterfly. It repeats the target checks, starts firing every delayShot
 * seconds once it passes firstShootingPosition on screen, and then runs the base state machine.
 */
using UnityEngine;

public class BorboletaGScript : BorboletaScript 
{
	public bool shouldShoot;
	public float firstShootingPosition;

	private float timerShot;
	public float delayShot;

	public GameObject canhao;

	protected override void onEnemyInit()
	{
		base.onEnemyInit();
		this.shouldShoot = false;
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		if(hasTarget && marcaAlvo == null)
		{
			changeState(evStates.EXIT);
		}
		if(!hasTarget)
		{
			getPlayer();
		}
		this.timerShot += deltaTime;
		// timerShot keeps counting before shooting starts, so the first shot can fire on the step
		// right after shouldShoot turns on.
		if(shouldShoot)
		{
			if(timerShot > delayShot)
			{
				timerShot = 0;
				canhao.GetComponent<CannonScript>().shot();
			}
		}
		else if(isOnHorizontalPositionOfScreen(this.firstShootingPosition))
		{
			this.shouldShoot = true;
		}
		borboletaUpdate();
	}

	protected override bool onCustomDead(float deltaTime)
	{
		this.spriteEntity.playAnimation("BigButterflyFallAnim");
		this.transform.parent = firstParent;
		this.deadType = DeadType.FALL;
		return false;
	}


}

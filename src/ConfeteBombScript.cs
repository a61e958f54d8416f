/*
 * Confetti bomb that sets off its explosion on the first update, then after timeExplosion tells
 * the explosion child shot to destroy itself and stops its Animator; leaving the screen below or
 * to either side destroys the bomb.
 */
using UnityEngine;
using System.Collections;

public class ConfeteBombScript : BombScript {


	// Methods
	void Start()
	{
		base.Start();
	}

	public override void init()
	{
		base.init();
		dh = new ArrayList();

	}

	protected override void onShotUpdate(float deltaTime)
	{
		if(!exploding)
		{
			activateExplosion();
		}
		else if(exploding)
		{
			timerExplosion += deltaTime;
			if (timerExplosion > timeExplosion)
			{
				(bombExplosionObject.GetComponent<TiroFilhoScript>() as TiroFilhoScript).onDestroyShot();
				bombExplosionObject.GetComponent<Animator>().enabled = false;
			}
		}
		if (isUnderScreen() || isOnTheLeftOfTheScreen() || isOnTheRightOfScreen())
		{
			base.onDestroyShot();
		}
	}

	public override void resetShot()
	{
		base.resetShot();

		dh.Clear();

	}








}

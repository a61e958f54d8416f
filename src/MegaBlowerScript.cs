/*
 * Acts as a blower shot that stays at a fixed offset from the player and steps through the base
 * class's BlowerState phases, ending if the player dies. This subclass positions the spiral sprite
 * on entering ATTACK, shows the spiral only while it rolls, and leaves ATTACK after attackTime
 * seconds.
 */
using UnityEngine;

public class MegaBlowerScript : BlowerScript 
{
	public float timer;
	public float attackTime;


	protected override void onShotUpdate(float deltaTime)
	{
		transform.position = HeroScript.player.transform.position + offsetToPlayer;

		checkPlayer();
		updateState();
	}
	
	protected override void changeState(BlowerState newState)
	{
		if(!newState.Equals(currentState))
		{
			currentState = newState;

			switch(currentState)
			{
			case BlowerState.NONE:
				break;
			case BlowerState.ATTACK:

				// The spiral's centre x is set to the body clipper's x plus its sprite width,
				// minus half the spiral's width. Its y and z stay unchanged.
				spiralSprite.transform.position = new Vector3(bodyClipper.transform.position.x + bodyClipper.spriteRenderer.bounds.size.x - spiralSprite.bounds.size.x/2,
				               											spiralSprite.transform.position.y,
				               											spiralSprite.transform.position.z);

				spiralSprite.gameObject.SetActive(false);
				timer = 0;
				break;
			case BlowerState.ROLL:

				spiralSprite.gameObject.SetActive(true);
				break;
			case BlowerState.UNROLL:
				break;
			}
		}
	}
	
	protected override void updateScale(float i)
	{
		Vector2 v = spiralSprite.transform.localScale;

		// Only the x scale changes, by i per second, clamped to 0..1. It uses Time.deltaTime
		// rather than a passed time step.
		v = new Vector2(Mathf.Clamp(v.x + i*Time.deltaTime, 0, 1), v.y);

		spiralSprite.transform.localScale = v;
	}

	private void checkPlayer()
	{
		if(HeroScript.player.entityState.Equals(EntityScript.EntityState.DEAD))
		{
			onDestroyShot();
		}
	}
	
	protected override void onAttack()
	{
		// timer grows each call until it passes attackTime, which triggers ROLL. Entering ATTACK
		// zeroes it.
		timer += Time.deltaTime;
		
		if(timer > attackTime)
		{
			changeState(BlowerState.ROLL);
		}
	}

	public override bool realizeCollision(Collider collider) 
	{
		return false;
	}
}

/*
 * Drives an enemy that hops along a fixed ground line and leaps at the hero once, in an arc aimed
 * to reach the hero's height as it covers the horizontal gap. updateState, forwarded from
 * onEnemyFixedUpdate, applies gravity and handles landings.
 */
using UnityEngine;

public class VeadoScript : EnemyScript
{
	public enum evStates
	{
		NONE,
		JUMPING,
		ATTACK
	};
	public evStates currentState;

	private float groundPosY;
	public Vector3 impulseSpeed;
	private Vector3 curSpeed;
	public float factorGravity;
	public bool hasAttacked;
	public float distanceToAttack;
	public float escalarAttackSpeed;

	private const string veadoAttackAnimName = "DeerAttackAnim";
	private const string veadoJumpAnimName = "DeerAnimation";

	protected override void onEnemyInit()
	{
		changeState(evStates.JUMPING);
		playAnimation(veadoJumpAnimName);
		// The starting Y becomes the ground line that every landing snaps back to.
		groundPosY = transform.position.y;
		hasAttacked = false;
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updateState();
	}

	private void changeState(evStates newState)
	{
		if(!currentState.Equals(newState)) //mudança de estados, tomar cuidado com as ramificações
		{
			currentState = newState;

			switch(currentState)
			{
				case evStates.JUMPING:
					playAnimation(veadoJumpAnimName);
					curSpeed = impulseSpeed;
				break;

				case evStates.ATTACK:
					hasAttacked = true;
					curSpeed = (HeroScript.player.transform.position - transform.position).normalized*escalarAttackSpeed;
					// Translate is local, so when the object faces Y 180 the world X direction is
					// mirrored.
					if((transform.eulerAngles.y >= 179) && (transform.eulerAngles.y <= 181))
					{
						curSpeed.x = - curSpeed.x;
					}
					// |dx| / |vx| is the flight time t, and vy = (|dy| + g t²/2) / t makes vy t -
					// g t²/2 equal |dy| at that time: with dx 300, vx 150, dy 50 and g 100, t is 2
					// and vy is (50 + 200) / 2 = 125.
					float g0 = Mathf.Abs(HeroScript.player.transform.position.x - transform.position.x)/Mathf.Abs(curSpeed.x);
					curSpeed.y = (Mathf.Abs(HeroScript.player.transform.position.y - transform.position.y) + (factorGravity * Mathf.Pow(g0,2)/2))/ g0;
					playAnimation(veadoAttackAnimName);
				break;
			}
		}
	}

	private void updateState()
	{
		switch(currentState)
		{
			case evStates.JUMPING:
				transform.Translate(curSpeed * Time.deltaTime);
				curSpeed.y -= Time.deltaTime * factorGravity;
				if(transform.position.y < groundPosY) 
				{
					transform.position = new Vector3(transform.position.x,groundPosY,0);
					// In this class hasAttacked is reset only in onEnemyInit, so there is one
					// attack per initialisation.
					if(Vector3.Distance(transform.position, HeroScript.player.transform.position) < distanceToAttack && !hasAttacked) changeState(evStates.ATTACK);
					else
					{
						curSpeed = impulseSpeed;
						playAnimation(veadoJumpAnimName);
					}
				}
			break;

			case evStates.ATTACK:
				transform.Translate(curSpeed * Time.deltaTime);
				curSpeed.y -= Time.deltaTime * factorGravity;
				if(transform.position.y < groundPosY) 
				{
					transform.position = new Vector3(transform.position.x,groundPosY,0);
					// Landing after the attack returns to hopping and stops the AudioSource.
					changeState(evStates.JUMPING);
					GetComponent<AudioSource>().Stop();
				}
			break;
		}
	}
}

/*
 * Crane projectile launched by a DarkTsuruScript: it registers with that shooter, flies to a
 * random siege point and waits there. On attack(), or once the shooter is gone, it heads for the
 * target with rising speed. Without a DarkTsuruScript shooter it stays in evStart and switches to
 * evAttack on the next update. Leaving the screen or reaching 0 hp destroys it.
 */
using UnityEngine;

public class DarkTsuruShotScript : BaseShotScript {

	public enum EStates {
		evStart,
		evSiege,
		evWait,
		evAttack
	}
	public EStates currentState;

	public GameObject target;
	private DarkTsuruScript darkTsuru;

	[Header("Behavior")]
	public float siegeInitialSpeed;
	[HideInInspector]
	private float siegeSpeed;
	public float siegeAcceleration;
	private Vector3 siegePosition;
	private float attackSpeed;
	public float attackAcceleration;
	public float maxAttackSpeed;
	public GameObject spriteObject;
	public float rotationSpeed;

	// Use this for initialization
	void Start () {
		base.Start ();
	}

	override public void init ()
	{
		base.init ();
		// One hp, so the first point of damage destroys it.
		hp = 1;



	}

	public override void onPrepareShot ()
	{
		base.onPrepareShot ();
	}

	protected override void onShotUpdate (float deltaTime)
	{

		switch (currentState) {
		case EStates.evStart:
			if (darkTsuru == null)
				changeState (EStates.evAttack);
			break;
		case EStates.evSiege:
			transform.position = Vector3.MoveTowards (transform.position, siegePosition, siegeSpeed * deltaTime);

			spriteObject.transform.Rotate (Vector3.forward * rotationSpeed * deltaTime);

			// Speed changes only while above a fifth of the initial value: with a negative
			// acceleration and an initial 500 it slows to about 100 and then holds.
			if (siegeSpeed > siegeInitialSpeed / 5f)
				siegeSpeed += siegeAcceleration * deltaTime;

			if (Vector3.Distance (transform.position, siegePosition) < 2f)
				changeState (EStates.evWait);
			
			// A null check here is also true for a destroyed Unity object, so losing the shooter
			// mid-flight starts the attack.
			if (darkTsuru == null)
				changeState (EStates.evAttack);
			break;
		case EStates.evWait:
			if (darkTsuru == null)
				changeState (EStates.evAttack);
			break;
		case EStates.evAttack:
			spriteObject.transform.Rotate (Vector3.forward * rotationSpeed * deltaTime);
			// miraNoPlayer leaves speed as a unit vector; here it is rescaled each frame as
			// attackSpeed climbs from 0 toward maxAttackSpeed.
			if (attackSpeed < maxAttackSpeed) {
				attackSpeed += attackAcceleration * deltaTime;
				speed = speed.normalized * attackSpeed;
			}
			transform.Translate (speed * deltaTime);
			break;
		}
		if (isOutOfScreen () || hp <= 0) {
			onDestroyShot ();
		}
	}

	private void changeState(EStates newState)
	{
		if (currentState.Equals(newState)==false)
		{
			currentState = newState;

			switch (currentState)
			{
			case EStates.evStart:
				break;
			case EStates.evSiege:
				siegePosition = getSiegePosition ();
				siegeSpeed = siegeInitialSpeed;
				break;
			case EStates.evAttack:
				miraNoPlayer ();
				break;
			}
		}
	}



	private Vector3 getSiegePosition () {
		Vector3 min = Camera.main.ViewportToWorldPoint(Vector3.zero) + new Vector3 (50, 50, 0);
		// x ranges from 50 right of the screen's left edge to 200 left of the shot, and y from 50
		// above the bottom to 50 below the top.
		Vector3 max = new Vector3 (transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.one).y, 0) - new Vector3 (200, 50, 0);
		return new Vector3 (Random.Range (min.x, max.x), Random.Range (min.y, max.y), transform.position.z);
	}

	protected override void onShot (CannonScript cannon, EntityScript shooter)
	{
		darkTsuru = shooter.GetComponent<DarkTsuruScript> ();
		if (darkTsuru != null) {
			darkTsuru.addSiegeShotToList (gameObject);
			// getting the target
			target = darkTsuru.enemy;

			changeState(EStates.evSiege);
		}
	}

	public void attack () {
		changeState (EStates.evAttack);
	}

	private void miraNoPlayer()
	{
		Vector3 direcao = target.transform.position;
		speed = direcao - transform.position;
		speed = speed.normalized;
	}

	public override void resetShot ()
	{
		base.resetShot ();
		attackSpeed = 0;
		changeState(EStates.evStart);
	}
}

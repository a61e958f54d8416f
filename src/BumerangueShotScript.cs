/*
 * Drives one boomerang shot through a state machine: it flies forward with speed that decays
 * exponentially, spins in place to turn, then speeds up along its new heading. onShotUpdate calls
 * updatePosition each frame, which moves the shot and calls changeState on transitions.
 * changeState runs entry actions such as resetting timer, and getRealSpeed builds each state's
 * velocity from that same shared timer. Boomerangs flagged isPartofShield skip the free flight and
 * are not destroyed on leaving the screen. They damage each enemy once through the parent shield's
 * list and add their bonus into the parent's count.
 */
using UnityEngine;
using System.Collections;

public class BumerangueShotScript : TiroFilhoScript {

	//Atributos
	public enum evStates
	{
		NONE,
		GO_AHEAD,
		TURN_BACK,
		COME_BACK,
		RUN_AROUND,
		ENTER_SHIELD,
		EXIT_SHIELD,
	}
	public evStates currentState;

	public float timeOnShot;
	public float nextY;
	public int directionBoomerang;
	private Vector3 directionRotation;
	private Vector3 directionRotationChild;
	public Vector3 realSpeed;
	public float rotationComeBack;
	public float speedVariationY;
	public float maxScreenPosition;
	public float speedFactor;
	public EscudoScript escudoScript;


	public float timer;
	public float timer2;
	public GameObject child;

	public bool isPartofShield;

	public Vector3 originalLocalPosition;
	private Quaternion originalRotation;
	private int originalDirectionBoomerang;

	// Methods
	void Start () {
		base.Start();
		escudoScript = parent.GetComponent<EscudoScript>();
	}

	public override void init()
	{
		base.init();
		timeOnShot = 0f;
		// The pose and direction captured here are what resetShot restores when the pooled shot is
		// reused.
		originalLocalPosition = transform.localPosition;
		originalRotation = transform.rotation;
		originalDirectionBoomerang = directionBoomerang;
		if (!isPartofShield)
		{
			changeState(evStates.GO_AHEAD);
		}
		if (isPartofShield)
		{
			dh = new ArrayList();
		}
		if (willInitShadow)
			initShadow();
	}

	public override void resetShot()
	{

		if (dh != null)
			dh.Clear();
		transform.localPosition = originalLocalPosition;
		transform.rotation = originalRotation;
		directionBoomerang = originalDirectionBoomerang;
		bonusCount = 0;
		// Going through NONE first matters because changeState ignores a request for the current
		// state; without it a boomerang still in GO_AHEAD would keep its old timer and realSpeed.
		changeState(evStates.NONE);
		if (!isPartofShield)
		{
			changeState(evStates.GO_AHEAD);
		}
			
		gameObject.SetActive(true);

	}

	protected override void onShotUpdate(float deltaTime)
	{
		// nextY is not assigned in this class, so while it stays 0 the spin direction is re-read
		// from directionBoomerang every frame.
		if (nextY == 0)
		{
			getDirectionBoomerang();
		}
		updatePosition(deltaTime);
		if (isOutOfScreen() || hp <= 0)
		{
			if(!isPartofShield)
				onDestroyShot();
		}
	}

	private void getDirectionBoomerang() {
		if (directionBoomerang == 0) {
			directionRotation = Vector3.back;
		} else {
			directionRotation = Vector3.forward;
		}
		directionRotationChild = directionRotation;
	}

	public void changeState (evStates newState)
	{
		if (currentState.Equals(newState)==false)
		{
			currentState = newState;

			switch (currentState)
			{
			case evStates.ENTER_SHIELD:
				updateSpeed();
				break;
			case evStates.EXIT_SHIELD:
				updateSpeed();
				break;
			case evStates.GO_AHEAD:
				timer = 0f;
				updateSpeed();
				break;
			case evStates.TURN_BACK:
				timer = 0f;
				break;
			case evStates.COME_BACK:
				// Picks timer so that 1-exp(-0.7*timer) equals realSpeed.x/speed.x: with speed.x
				// 300 and realSpeed.x 100, timer = -ln(200/300)/0.7 ≈ 0.58, and with speedFactor 1
				// the first COME_BACK x speed is 2*300*0.333 ≈ 200.
				if (speed.x-realSpeed.x>0)
					timer = Mathf.Log((speed.x-realSpeed.x)/speed.x) * -1/0.7f;
				else
					timer = 1;
				// Random vertical drift of 0 to 50, mirrored for directionBoomerang 1, added to
				// every COME_BACK velocity.
				speedVariationY = Random.Range(0f,50f);
				if (directionBoomerang == 1)
					speedVariationY = -speedVariationY;
				timer2 = 0f;
				break;
			case evStates.RUN_AROUND:
				directionRotation = Vector3.back;
				break;
			default:
				break;
			}
		}
	}

	public void updateSpeed(float deltaTime = 0)
	{
		switch (currentState)
		{
		case evStates.ENTER_SHIELD:
			realSpeed = getRealSpeed(deltaTime);
			break;
		case evStates.EXIT_SHIELD:
			realSpeed = getRealSpeed(deltaTime);
			break;
		case evStates.GO_AHEAD:
			realSpeed = getRealSpeed(deltaTime);
			break;
		default:
			break;
		}
	}

	private void updatePosition (float deltaTime)
	{
		// The child sprite spins at 10 radians per second, converted to degrees for Rotate.
		child.transform.Rotate(directionRotationChild * deltaTime * 10 * Mathf.Rad2Deg);
		switch (currentState)
		{
		case evStates.ENTER_SHIELD:
			transform.Translate(realSpeed*deltaTime);
			break;
		case evStates.EXIT_SHIELD:
			transform.Translate(realSpeed*deltaTime);
			break;
		case evStates.GO_AHEAD:
			timer += deltaTime;
			// Turns once the decayed speed is under 150 after at least half a second: with speed.x
			// 300 and speedFactor 1, 300*exp(-0.3t) < 150 when t > ln2/0.3 ≈ 2.3 s.
			if (realSpeed.x< 150f && timer>0.5f)
			{
				changeState(evStates.TURN_BACK);
			}
			else if (Mathf.Abs(transform.parent.localRotation.eulerAngles.y - 180) > 10 && isOnHorizontalPositionOfScreenReverse(maxScreenPosition))
			{
				changeState(evStates.TURN_BACK);
			}
			else if (Mathf.Abs(transform.parent.localRotation.eulerAngles.y - 180) < 10 && isOnHorizontalPositionOfScreen(0.1f))
			{
				changeState(evStates.TURN_BACK);
			}
			else
			{
				realSpeed = getRealSpeed(0f);
				transform.Translate(realSpeed*deltaTime);
			}
			break;
		case evStates.TURN_BACK:
			// Keeps moving with the realSpeed last set in GO_AHEAD while rotating 11 radians per
			// second around directionRotation.
			transform.Rotate(directionRotation * deltaTime * 11 * Mathf.Rad2Deg);
			transform.Translate(realSpeed*Time.deltaTime);
			// Exit angles depend on spin direction: spinning one way ends once z passes 92°, the
			// other way once z falls below 268°.
			if (directionBoomerang == 1)
			{
				if (transform.rotation.eulerAngles.z > 92)
				{
					changeState(evStates.COME_BACK);
				}
			}
			if (directionBoomerang == 0)
			{
				if (transform.rotation.eulerAngles.z < 268)
				{
					changeState(evStates.COME_BACK);
				}
			}
			break;
		case evStates.COME_BACK:
			rotationComeBack = getSpeedRotation(deltaTime);
			transform.Rotate(directionRotation * rotationComeBack * deltaTime * Mathf.Rad2Deg);
			realSpeed = getRealSpeed(deltaTime);
			transform.Translate(realSpeed*deltaTime);
			break;
		case evStates.RUN_AROUND:
			break;
		default:
			break;
		}
	}

	private Vector3 getRealSpeed (float deltaTime)
	{
		switch (currentState)
		{
		case evStates.GO_AHEAD:
			timer += deltaTime;
			// Starts at speed*speedFactor when timer is 0 and decays from there; this timer is the
			// one changeState reset on entering GO_AHEAD.
			return speed*Mathf.Exp(-0.3f*timer) * speedFactor;
		case evStates.TURN_BACK:
			return Vector3.zero;
		case evStates.COME_BACK:
			timer += deltaTime;
			// Rises from 0 toward 2*speed; a larger speedFactor stretches the timer and makes the
			// rise slower.
			return 2*speed*(1-Mathf.Exp(-0.7f*(timer/speedFactor)))+new Vector3(0.0f, speedVariationY, 0.0f);
		case evStates.RUN_AROUND:
			return speed*speedFactor/8f;
		case evStates.ENTER_SHIELD:
			return speed*speedFactor;
		case evStates.EXIT_SHIELD:
			return -speed*speedFactor;
		default:
			return Vector3.zero;
		}

	}
	private float getSpeedRotation (float deltaTime)
	{
		timer2 += deltaTime;
		// Stays at the cap of 10 until about 0.058 s (where 20*exp(-12t) = 10), then falls, to
		// about 1.8 at 0.2 s, so the return path curves first and then straightens.
		return Mathf.Clamp(20*Mathf.Exp(-12*timer2),0,10);
	}
	public override void addCountToBonus (int bonus, Vector3 position)
	{
		// Shield boomerangs add into the parent's count and mirror it, so all boomerangs of one
		// shield share a single combo total.
		if (isPartofShield)
		{
			parent.bonusCount += bonus;
			bonusCount = parent.bonusCount;
			parent.showBonus(position);
		}
		else
		{
			// Outside a shield, a hit counts when shouldCombo is set or bonus is above 1.
			if (isSolid && shouldCombo || (shouldCombo || bonus>1))
			{
				bonusCount += bonus;
				showBonus(position);
			} 
		}
	}


	public override void onDestroyShot()
	{
		// The last remaining child destroys the parent; the others are only deactivated.
		parent.childCount--;
		if (parent.childCount<=0)
		{

			parent.onDestroyShot();

		}
		else
		{
			gameObject.SetActive(false);
		}
		if (dh != null)
			dh.Clear();
		if (isPartofShield == false)
		{
			// Reports one less than the count, so a count of 3 adds 2 to the stage bonus.
			if (bonusCount > 0)
			{
				MainStageScript.instance.addBonusCount(bonusCount - 1);
			}
		}
	}

	protected override void onShot (CannonScript cannon, EntityScript shooter)
	{
		// Sets the forward turn limit 0.6 of the viewport ahead of the launch point, clamped to
		// [0, 0.9]: launched from x 0.2 it is 0.8, from 0.5 it is 0.9.
		maxScreenPosition = Mathf.Clamp(Camera.main.WorldToViewportPoint(transform.position).x+0.6f,0f,0.9f);
	}

	public override void addEnemyToCollidedEnemies(GameObject enemy)
	{
		// A shield boomerang takes 4 hp from an enemy only the first time any boomerang of that
		// shield touches it, tracked in the shield's shared onceCollidedEnemies list; every enemy
		// still goes into enemiesCollided.
		if (isPartofShield && !(escudoScript.onceCollidedEnemies.Contains(enemy)))
		{
			enemy.GetComponent<EnemyScript>().hp -= 4;
			escudoScript.onceCollidedEnemies.Add(enemy);
		}
		enemiesCollided.Add(enemy);
	}


}

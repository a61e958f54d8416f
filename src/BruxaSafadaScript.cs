/*
 * Runs a witch that charges across the screen, turns around, comes back to 60% of the screen
 * width, and then floats up and down firing magic projectiles as its health drops. NONE moves on
 * to ENTER on its own. changeState sets each state's speed and sound on entry, and updateState
 * moves the witch.
 */
using UnityEngine;

public class BruxaSafadaScript : EnemyScript
{

	public enum evStates
	{
		NONE,
		ENTER,
		REENTER,
		FLOAT
	};

	public evStates currentState;

	public Vector3 enterSpeed;
	public Vector3 reenterSpeed;
	public Vector3 floatSpeed;
	private Vector3 speed;

	public Vector2 xFloatLimit;
	public GameObject[] arrayProjectiles;
	private int curProjectiles;

	public int numProjectiles;
	public float delayProjectiles;

	private float timer;

	public GameObject enemiesGameObject;
	public GameObject scenarioGameObject;

	private float totalHP;

	public AudioClip tackleAudioClip;
	public AudioClip shotAudioClip;
	private bool hasEntered;
	private bool initialized;

	public GameObject cannon;

	//aqui a bruxa safadinha faz todo o necessario pro ataque magico infernal
	protected override void onEnemyInited()
	{
		// totalHP is taken once after init, so the health thresholds scale from the starting hp;
		// projectiles stay hidden until they are fired.
		totalHP = hp;
		foreach(GameObject obj in arrayProjectiles)
		{
			obj.SetActive(false);
		}
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		if(!initialized)
		{
			initialized = true;

		}
		updateState();
	}

	private void changeState(evStates newState)
	{
		if(!currentState.Equals(newState))
		{
			currentState = newState;
			switch(currentState)
			{
				case evStates.ENTER:
					hasEntered = false;
					speed = enterSpeed;
					this.GetComponent<AudioSource>().clip = tackleAudioClip;
					this.GetComponent<AudioSource>().Play();
					break;
				case evStates.REENTER:
					transform.rotation = Quaternion.identity;
					transform.Rotate(Vector3.up, 180);
					speed = reenterSpeed;
					this.GetComponent<AudioSource>().clip = shotAudioClip;
					this.GetComponent<AudioSource>().loop = true;
					this.GetComponent<AudioSource>().Play();
					break;
				case evStates.FLOAT:
					speed = floatSpeed;
					break;
			}
		}
	}

	private void updateState()
	{
		switch(currentState)
		{
			case evStates.NONE:
				changeState(evStates.ENTER);
				break;
			case evStates.ENTER:
				transform.Translate(speed * Time.deltaTime);
				// ENTER first waits to be on screen and then waits to leave it, so starting off
				// screen doesn't cause an immediate turn.
				if(hasEntered)
				{
					if(isOutOfScreen())
						changeState(evStates.REENTER);
				}
				else if(!isOutOfScreen())
					hasEntered = true;
				break;
			case evStates.REENTER:

				transform.Translate(speed * Time.deltaTime);
				if(isOnHorizontalPositionOfScreen(0.6f))
				{
					changeState(evStates.FLOAT);
				}
				break;
			case evStates.FLOAT:

				timer += Time.deltaTime;
				transform.Translate(speed* Time.deltaTime);

				// xFloatLimit bounds y, with x as the lower and y as the upper limit, and crossing
				// either one reverses the vertical speed.
				if(this.transform.position.y > xFloatLimit.y || this.transform.position.y < xFloatLimit.x)
					speed.y *= -1;

				// One projectile per drop of health: with 3 projectiles and 90 hp they fire at 90,
				// 60 and 30 hp. If hp is still under the next threshold, the next step fires again.
				if(hp <= totalHP * (numProjectiles - curProjectiles)/numProjectiles)
				{
					shootMagicShot();
					curProjectiles ++;
					timer = 0;
					playAnimation("WitchAttackAnimation");
				}
				break;
		}

	}

	private void shootMagicShot()
	{
		// The projectile at curProjectiles is detached from the witch, placed at the cannon and
		// handed to its shot script with this witch as the shooter.
		arrayProjectiles[curProjectiles].SetActive(true);
		arrayProjectiles[curProjectiles].transform.parent = null;			//desfaz o parent
		arrayProjectiles[curProjectiles].transform.position = cannon.transform.position;
		arrayProjectiles[curProjectiles].GetComponent<BaseShotScript>().onPrepareShot();
		arrayProjectiles[curProjectiles].GetComponent<BaseShotScript>().setOnShot(cannon.GetComponent<CannonScript>(),this);
	}

	protected override void disablePacifism()
	{
		
	}
}

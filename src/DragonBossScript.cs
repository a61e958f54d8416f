/*
 * Runs a boss enemy through two linked state machines, stepped each physics tick by
 * onEnemyFixedUpdate. updateState moves the boss and decides when to fire. updateAttack then
 * reacts in the same tick to the attack just launched and picks the next one. changeState and
 * changeAttack run their one-time setup only when the value actually changes. They share timer,
 * currentSpeed, nextState and nextAttack with the per-tick code. checkChallenge raises
 * challengeLevel as hp falls, which shortens attack delays and opens the violent and desperate
 * phases, whose bullets come from two CannonScript components, often through coroutines.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonBossScript : EnemyScript {
	public enum DragonBossState {
		NONE, WAITING, START_BATTLE_NOW, ENTERING, FLOATING, PREPARE_UPPERCUT, UPPERCUT, VIOLENT_RETREAT,
		VIOLENT_FLOATING, DESPERATE_FLOATING,
	}
	public enum atStates {
		NONE, SHOTGUN, RAILGUN, DOUBLESHOTGUN, MEGASHOTGUN, RAILGUNFRONT,
	}
	
	
	public 	DragonBossState currentState;
	public	DragonBossState nextState;
	public	atStates currentAttack;
	public	atStates nextAttack;
	public	Vector3 currentSpeed;//Assim como nextState e nextAttack será alterado de acordo com o estado atual.

	//ENTRANDO
	public	Vector3 enteringSpeed;
	/// <summary>
	/// Screen-height factor that ends ENTERING once isOnVerticalPositionOfScreenGoingUp reports it
	/// reached.
	/// </summary>
	public 	float factorLimitEnterPosition;

	//FLUTUANDO
	public	Vector3 floatSpeed;
	/// <summary>
	/// Half-height of the floating band that prepareFloat centres on the boss; it is doubled when
	/// challengeLevel reaches 2.
	/// </summary>
	public	float factorLimits;
			/// <summary>
			/// Both limits are set only by prepareFloat and read by floatMovement.
			/// </summary>
			float factorLimitFloatBottom;
			float factorLimitFloatTop;
			bool isGoingUp;
	public	float timeFloating;	

	//UPPERCUT
	public Vector3 upperCutDownSpeed;
	public Vector3 upperCutUpSpeed;
	/// <summary>
	/// Added to currentSpeed.y every second in both uppercut states; with a positive value the
	/// downward dive slows, turns upward, and then keeps accelerating.
	/// </summary>
	public float gravUpperCutFactor;

	//RETREAT
	public Vector3 retreatSpeed;

	//Parametros gerais para todos os estados
	private float delayAttack;
	/// <summary>
	/// Each challenge step multiplies both delays by 0.9, e.g. 5 becomes 4.5 and then 4.05.
	/// </summary>
	public float delayRailgun, delayShotgun;
	/// <summary>
	/// After each ordinary uppercut this becomes Clamp((n+1)%3,1,2), so 1 turns into 2 and 2 turns
	/// into 1 (0 clamped).
	/// </summary>
	public int numberOfAttacksBeforeUppercut;
	/// <summary>
	/// Incremented by changeAttack for RAILGUN, SHOTGUN and DOUBLESHOTGUN only, and reset when an
	/// uppercut is scheduled.
	/// </summary>
	int countAttBeforeUppercut = 0;

	/// <summary>
	/// timer is shared by the waiting phases, the delay between attacks and the death delay in
	/// onCustomDead.
	/// </summary>
	public float timer, timer2;


	//Boss Inventions
	public GameObject cannonObj;
	private CannonScript		cannon;
	public GameObject			cannonShotGunObj;
	private CannonScript		cannonShotGun;
	/// <summary>
	/// Seconds between railgun bullets; the front sweep waits three times this.
	/// </summary>
	public float				railgunInterval;


	/// <summary>
	/// Runs from 0 to 2 and is raised only by checkChallenge.
	/// </summary>
	public int challengeLevel = 0;


	public GameObject lifebarGameObject;
	private LifeBarScript	 lifeBar;

	//Entities
	public EntityScript headEntity, bodyEntity, tailEntity;

	public SpriteRenderer	eyeSprite;

	public GameObject 		explosionPrefab;

	/// <summary>
	/// The boss starts turned 180 degrees about Y; the white eye is cleared at once by
	/// blinkEyeCoroutine.
	/// </summary>
	protected override void onEnemyInit ()
	{
		//Boss Inventions
		cannon = cannonObj.GetComponent<CannonScript>();
		cannonShotGun = cannonShotGunObj.GetComponent<CannonScript>();

		this.transform.eulerAngles = new Vector3(0f,180f,0f);
		eyeSprite.color = Color.white;

		timer = 0f;
		StartCoroutine(blinkEyeCoroutine());
	}

	protected override void onEnemyUpdate (float deltaTime)
	{

		
	}
		
	/// <summary>
	/// Fires four shots with z angles 0, 90, 180 and 270, the same (0,0,angle) form the railgun
	/// coroutines pass.
	/// </summary>
	public void shotGun(){
		cannonShotGun.ativarProjetil(typeof(DragonShotgunScript));
		cannonShotGun.shot(Vector3.forward * 0f);
		cannonShotGun.shot(Vector3.forward * 90f);
		cannonShotGun.shot(Vector3.forward * 180f);
		cannonShotGun.shot(Vector3.forward * 270f);
	}

	/// <summary>
	/// Runs as a coroutine, so updateAttack moves on in the same tick while the second burst is
	/// still 1.5 s away; StopAllCoroutines in onDefeated cancels it.
	/// </summary>
	IEnumerator doubleShotGun(){
		shotGun();
		yield return new WaitForSeconds(1.5f);
		shotGun();
	}
		

	public void railGun(int revolutions){
		cannon.ativarProjetil(typeof(DragonShotScript));
		StartCoroutine(shotTonsOfBullets(revolutions));
	}

	public void railGunFront(){
		StartCoroutine(shotTonsOfBulletsFront());
	}

	/// <summary>
	/// Aims once, at the start, then fires 20 bullets 18 degrees apart per revolution, e.g. 2
	/// revolutions give 40 shots over 40 railgunInterval seconds.
	/// </summary>
	IEnumerator shotTonsOfBullets(int revolutions){
		int maxBullets = 20;
		float angle = 360f/maxBullets;
		float initialAngle;
		Vector3 diff = cannon.transform.position - HeroScript.player.transform.position;
		diff.Normalize();
		// atan2 of cannon minus player gives the angle of the cannon as seen from the player, e.g.
		// diff (-1,0) gives 180.
		initialAngle = Mathf.Rad2Deg * Mathf.Atan2 (diff.y, diff.x);
		for (int n = 0; n < revolutions; n++) {			
			for (int i = 0; i < maxBullets; i++) {
				cannon.shot (new Vector3 (0,0,initialAngle + i * angle));
				yield return new WaitForSeconds (railgunInterval);
			}
		}
	}

	/// <summary>
	/// Loops with no exit, so it only ends through StopAllCoroutines; each shot steps the angle 9
	/// degrees (360/40).
	/// </summary>
	IEnumerator shotTonsOfBulletsFront(){
		int maxBullets = 20;
		float angle = 360f/(2*maxBullets);
		float initialAngle;
		bool goDown = true;
		Vector3 diff = cannon.transform.position - HeroScript.player.transform.position;
		diff.Normalize();
		initialAngle = Mathf.Rad2Deg * Mathf.Atan2 (diff.y, diff.x);
		float nextAngle = initialAngle;
		while(true){
			for (int i = 0; i < maxBullets; i++) {
				cannon.shot (new Vector3 (0,0,nextAngle));
				yield return new WaitForSeconds (railgunInterval*3);
				// Angles past 180 are wrapped by subtracting 360 before stepping.
				if (nextAngle > 180f) {
					nextAngle -= 360;
				}
				if (goDown) {
					nextAngle += angle;
					// Crossing 45 turns the sweep around and mirrors the overshoot, e.g. 49
					// becomes 41.
					if (nextAngle > 45f) {
						goDown = !goDown;
						nextAngle = 45f - (nextAngle - 45f);
					}
				} else {
					nextAngle -= angle;
					if (nextAngle < -45f) {
						goDown = !goDown;
						nextAngle = -45f + (nextAngle + 45f);
					}
				}
			}
		}
	}





	/// <summary>
	/// State logic runs before attack logic, so an attack started by updateState is handled by
	/// updateAttack in the same tick.
	/// </summary>
	protected override void onEnemyFixedUpdate (float deltaTime) {
		updateState (deltaTime);
		updateAttack (deltaTime);

		// z is forced each tick to -1, 0 and 1 so the parts keep their depth order after
		// translations and the 180-degree Y rotations.
		headEntity.transform.position = new Vector3 (headEntity.transform.position.x, headEntity.transform.position.y, -1);
		bodyEntity.transform.position = new Vector3 (bodyEntity.transform.position.x, bodyEntity.transform.position.y, 0);
		tailEntity.transform.position = new Vector3 (tailEntity.transform.position.x, tailEntity.transform.position.y, 1);
	}

	/// <summary>
	/// After 6 s the eye fades in at 1 alpha per second and out at 2 per second, and only while
	/// WAITING; it is then hidden even if a fade stopped early.
	/// </summary>
	IEnumerator blinkEyeCoroutine () {
		eyeSprite.color = Color.clear;
		yield return new WaitForSeconds (6);
		while (eyeSprite.color.a < 1 && currentState == DragonBossState.WAITING) {
			eyeSprite.color = new Color (1, 1, 1, eyeSprite.color.a + Time.deltaTime);
			yield return null;
		}
		while (eyeSprite.color.a > 0 && currentState == DragonBossState.WAITING) {
			eyeSprite.color = new Color (1, 1, 1, eyeSprite.color.a - Time.deltaTime * 2);
			yield return null;
		}

		eyeSprite.gameObject.SetActive (false);
	}
		


	private void updateState(float deltaTime){
		checkChallenge ();
		switch (currentState) {
			case DragonBossState.WAITING:
				// Uses Time.deltaTime rather than the deltaTime parameter; after 8 s the life bar
				// is spawned at (10000,10000,0) and filled from originalHp.
				if (timer > 8) {
					lifeBar = ((GameObject)
						Instantiate (lifebarGameObject, new Vector3 (10000, 10000, 0),
							Quaternion.identity)).GetComponent<LifeBarScript> ();
					lifeBar.entityOwner = this;
					lifeBar.fillHPBar (originalHp);
					tailEntity.playDefaultAnimation ();
					bodyEntity.playDefaultAnimation ();
					changeState (DragonBossState.ENTERING);
				} else {
					timer += Time.deltaTime;
				}
				break;
			case DragonBossState.START_BATTLE_NOW:
				// Shortcut from startBattleNow: after 0.2 s the bar is filled at once with the
				// current hp and the eye is hidden.
				if (timer > 0.2f) {
					lifeBar = ((GameObject)
						Instantiate (lifebarGameObject, new Vector3 (10000, 10000, 0),
							Quaternion.identity)).GetComponent<LifeBarScript> ();
					lifeBar.entityOwner = this;
					lifeBar.fillHPBarNow (hp);
					tailEntity.playDefaultAnimation ();
					bodyEntity.playDefaultAnimation ();
					changeState (DragonBossState.ENTERING);
					eyeSprite.gameObject.SetActive (false);
				} else {
					timer += Time.deltaTime;
				}
				break;
			case DragonBossState.ENTERING:
				transform.Translate (deltaTime * currentSpeed);
				if (isOnVerticalPositionOfScreenGoingUp (factorLimitEnterPosition))
					changeState (DragonBossState.FLOATING);
				
				break;
			// timer only grows while no attack is flagged; when it reaches delayAttack, a pending
			// nextState wins over an attack, which is how a scheduled PREPARE_UPPERCUT takes over.
			case DragonBossState.FLOATING:
				floatMovement (deltaTime);
				if (lifeBar.currentState == LifeBarScript.LifeBarState.NONE)
					lifeBar.currentState = LifeBarScript.LifeBarState.FILLING;
				if (currentAttack.Equals (atStates.NONE))
					timer += deltaTime;
				if (timer >= delayAttack) {
					if (!nextState.Equals (DragonBossState.NONE)) {
						changeState (nextState);
						timer = 0;
					} else {
						changeAttack (nextAttack);
						timer = 0;
					}
				}
				break;
			case DragonBossState.VIOLENT_FLOATING:
				floatMovement (deltaTime);
				if (currentAttack.Equals (atStates.NONE))
					timer += deltaTime;
				if (timer >= delayAttack) {
					if (!nextState.Equals (DragonBossState.NONE)) {
						changeState (nextState);
						timer = 0;
					} else {
						changeAttack (nextAttack);
						timer = 0;
					}
				}
				break;
			// Fires a shotgun every delayAttack (6 s) alongside the endless front sweep; nextState
			// is never consulted here, so this phase has no exit.
			case DragonBossState.DESPERATE_FLOATING:
				floatMovement (deltaTime);
				if (currentAttack.Equals (atStates.NONE))
					timer += deltaTime;
				if (timer >= delayAttack) {
					shotGun ();
					timer = 0;
				}
				break;
			// The dive ends when gravity turns y speed positive, e.g. y -200 with factor 400 takes
			// 0.5 s.
			case DragonBossState.PREPARE_UPPERCUT:
				transform.Translate (deltaTime * currentSpeed);
				currentSpeed += new Vector3 (0, gravUpperCutFactor, 0) * deltaTime;
				if (currentSpeed.y > 0)
					changeState (DragonBossState.UPPERCUT);
				break;
			case DragonBossState.UPPERCUT:
				transform.Translate (deltaTime * currentSpeed);
				currentSpeed += new Vector3 (0, gravUpperCutFactor, 0) * deltaTime;
				// Above y 30, a boss at challenge 1 or higher with x below 0 retreats; otherwise
				// it turns around and floats again.
				if (transform.position.y > 30f) {
					if (challengeLevel >= 1 && transform.position.x < 0) {
						changeState (DragonBossState.VIOLENT_RETREAT);
					} else {
						transform.Rotate (Vector3.up, 180);
						numberOfAttacksBeforeUppercut = Mathf.Clamp ((numberOfAttacksBeforeUppercut + 1) % 3, 1, 2);
						changeState (DragonBossState.FLOATING);
					}
				}
				break;
			case DragonBossState.VIOLENT_RETREAT:
				transform.Translate (currentSpeed * deltaTime);
				// Leaves the retreat past x 310 and picks violent or desperate floating by
				// challengeLevel.
				if (transform.position.x > 310) {
					if (challengeLevel < 2)
						changeState (DragonBossState.VIOLENT_FLOATING);
					else
						changeState (DragonBossState.DESPERATE_FLOATING);
				} else {
					timer += deltaTime;
				}
				break;
		}
	}

	void changeState(DragonBossState newState){
		// Setting the current state again does nothing, so entry actions run once per change.
		if (!currentState.Equals(newState)) {
			currentState = newState;
			switch (currentState) {
			case DragonBossState.WAITING:
				break;
			case DragonBossState.ENTERING:
			
				// Only the head is registered as an active enemy.
				ActiveEnemiesScript.instance.addActiveEnemy (headEntity);
				nextState = DragonBossState.NONE;
				currentSpeed = enteringSpeed;
				Animator[] anim = GetComponentsInChildren<Animator> ();
				for (int i = 0; i < anim.Length; i++)
					anim [i].enabled = true;
				bodyEntity.playAnimation ("bodyanim");
				tailEntity.playAnimation ("tailanim");
				break;
			case DragonBossState.DESPERATE_FLOATING:
				nextState = DragonBossState.NONE;
				if (Random.Range (0, 1f) > 0.5f)
					nextAttack = atStates.RAILGUNFRONT;
				else
					nextAttack = atStates.MEGASHOTGUN;
				// prepareFloat sets delayAttack to 4, so the 6 s assignment must come after it.
				prepareFloat ();
				railGunFront();
				delayAttack = 6f;
				AudioManagerScript.instance.playAudio (audioClip, false);
				break;
			case DragonBossState.VIOLENT_FLOATING:
				nextState = DragonBossState.NONE;
				if (Random.Range (0, 1f) > 0.5f)
					nextAttack = atStates.RAILGUN;
				else
					nextAttack = atStates.DOUBLESHOTGUN;
				AudioManagerScript.instance.playAudio (audioClip, false);
				prepareFloat ();
				break;
			case DragonBossState.FLOATING:
				nextState = DragonBossState.NONE;
				// This roll and the one in prepareFloat can only set true, so a previous false
				// becomes true 75% of the time.
				if (Random.Range (0, 1f) > 0.5f)
					isGoingUp = true;
				if (Random.Range (0, 1f) > 0.5f)
					nextAttack = atStates.RAILGUN;
				else
					nextAttack = atStates.SHOTGUN;
				AudioManagerScript.instance.playAudio (audioClip, false);
				prepareFloat ();
				break;
			case DragonBossState.PREPARE_UPPERCUT:
				nextAttack = atStates.NONE;
				currentSpeed = upperCutDownSpeed;
				break;
			case DragonBossState.UPPERCUT:
				currentSpeed = upperCutUpSpeed;
				break;
			case DragonBossState.VIOLENT_RETREAT:
				AudioManagerScript.instance.playAudio (audioClip, false);
				currentSpeed = retreatSpeed;
				// Fires two railgun revolutions while retreating.
				railGun (2);
				timer = 0;
				break;
			}
		}


	}

	/// <summary>
	/// Alternates railgun with shotgun, or double shotgun from challenge 1, and sets the wait that
	/// follows each attack. Clearing currentAttack lets the next changeAttack register a change.
	/// With a limit of 2, a railgun then a shotgun schedule PREPARE_UPPERCUT.
	/// </summary>
	void updateAttack(float deltaTime){
		
		switch (currentAttack) {
			case atStates.RAILGUN:
				if (challengeLevel >= 1) {
					nextAttack = atStates.DOUBLESHOTGUN;
				} else {
					nextAttack = atStates.SHOTGUN;
				}
				delayAttack = delayRailgun;
				changeAttack (atStates.NONE);
				if (countAttBeforeUppercut >= numberOfAttacksBeforeUppercut) {
					countAttBeforeUppercut = 0;
					nextState = DragonBossState.PREPARE_UPPERCUT;
				}
				break;
			case atStates.DOUBLESHOTGUN:
			case atStates.SHOTGUN:
				nextAttack = atStates.RAILGUN;
				delayAttack = delayShotgun;
				changeAttack (atStates.NONE);
				if (countAttBeforeUppercut >= numberOfAttacksBeforeUppercut) {
					countAttBeforeUppercut = 0;
					nextState = DragonBossState.PREPARE_UPPERCUT;
				}
				break;
		}
	}

	/// <summary>
	/// NONE and MEGASHOTGUN start nothing; RAILGUNFRONT does not count toward the uppercut.
	/// </summary>
	void changeAttack(atStates newState){
		if (!currentAttack.Equals (newState)) {
			currentAttack = newState;
			switch (currentAttack) {
			case atStates.RAILGUN:
				countAttBeforeUppercut++;
				railGun (2);
				break;
			case atStates.SHOTGUN:
				countAttBeforeUppercut++;
				shotGun ();
				break;

			case atStates.DOUBLESHOTGUN:
				countAttBeforeUppercut++;
				StartCoroutine (doubleShotGun ());
				break;
			case atStates.RAILGUNFRONT:
				railGunFront ();
				break;
			}
		}
	}

	/// <summary>
	/// Moves by currentSpeed upward or by its negation downward, reversing when the matching screen
	/// limit is crossed.
	/// </summary>
	void floatMovement(float deltaTime){
		if (isGoingUp) {
			transform.Translate (deltaTime * currentSpeed);
			if (isOnVerticalPositionOfScreenGoingUp (factorLimitFloatTop))
				isGoingUp = !isGoingUp;
		} else {
			transform.Translate (deltaTime * currentSpeed * -1);
			if (isOnVerticalPositionOfScreenGoingDown (factorLimitFloatBottom))
				isGoingUp = !isGoingUp;
		}
	}

	void prepareFloat(){
		if (Random.Range (0, 1f) > 0.5f)
			isGoingUp = true;
		// The band is centred on the screen height of the boss's bottom edge, e.g. 0.5 with
		// factorLimits 0.1 gives 0.4 to 0.6.
		float newPos = getVerticalPosition (transform.position - Vector3.up * getEntityBounds ().height / 2);
		factorLimitFloatTop = newPos + factorLimits;
		factorLimitFloatBottom = newPos - factorLimits;
		currentSpeed = floatSpeed * 2f;
		delayAttack = 4f;
		timer = 0;
	}

	/// <summary>
	/// Runs every tick and rises at most one level per tick, e.g. originalHp 300 and hp 190 gives
	/// 0.633, below 0.66, so level 1; the float cast avoids integer division.
	/// </summary>
	void checkChallenge(){
		switch (challengeLevel) {
			case 0:
				if (hp / (float)originalHp < .66f) {
					challengeLevel++;
					delayShotgun = delayShotgun * 0.9f;
					delayRailgun = delayRailgun * 0.9f;
				}
				break;
			case 1:
				if (hp / (float)originalHp < .33f) {
					challengeLevel++;
					delayShotgun = delayShotgun * 0.9f;
					delayRailgun = delayRailgun * 0.9f;
					factorLimits = factorLimits * 2;
				}
				break;
			case 2:
				break;
		}
	}

	/// <summary>
	/// Waits 4 s from the timer reset in onDefeated, then falls right and down, e.g. 300 units per
	/// second down, until y is below -440.
	/// </summary>
	protected override bool onCustomDead (float deltaTime)
	{
		if (timer < 4f) {
			timer += deltaTime;
			return false;
		}
		this.transform.Translate (Vector3.right * deltaTime * 100f);
		this.transform.Translate (Vector3.down * deltaTime * 300f);
		return this.transform.position.y < -4.4f * 100;
	}

	/// <summary>
	/// Reuses whatever timer has already built up, so a boss that waited more than 0.2 s moves on
	/// at the next tick.
	/// </summary>
	public void startBattleNow(){
		changeState (DragonBossState.START_BATTLE_NOW);
		tailEntity.playDefaultAnimation ();
		bodyEntity.playDefaultAnimation ();
	}

	protected override void onDefeated ()
	{
		base.onDefeated ();
		// Stops the endless front sweep, the eye fade and any pending second shotgun burst.
		StopAllCoroutines ();

		if (deadType == DeadType.CUSTOM) {
			GameObject bossExplosion = Instantiate (explosionPrefab);
			BossExplosionScript script = bossExplosion.GetComponent<BossExplosionScript> ();
			script.entity = gameObject;
			bossExplosion.transform.parent = transform;
			bossExplosion.transform.localPosition = Vector3.zero;
			// Zeroed so onCustomDead's 4 s delay starts now.
			timer = 0;
		}
	}
}

/*
 * Pickup that cycles through a list of power-up types, showing the matching child sprite, and
 * bounces around the screen. It waits until it first lies fully in view. Then it moves by speed
 * plus the enemy formation's scroll and flips direction at screen edges until its bounce allowance
 * is spent, after which it drifts out and is destroyed. Touching the hero applies the type showing
 * and updates weapon-collection achievements, and subclasses can change that bookkeeping through
 * two virtual hooks. powerupList and powerupSprites are parallel arrays indexed by currentPowerUp.
 */
using UnityEngine;

public class PowerUpRouletteScript : PowerUpScript {
	/// <summary>
	/// Seconds since the last roulette step; Update resets it to zero each time it passes
	/// changeTime.
	/// </summary>
	protected float timer;
	public float changeTime;
	public PowerUpScript.PowerUpType[] powerupList;
	public GameObject[] powerupSprites;
	public GameObject frameObject;
	/// <summary>
	/// Index into both powerupList and powerupSprites; its entry is the type applied on pickup.
	/// </summary>
	public int currentPowerUp;
	/// <summary>
	/// Per-second movement; Start scales and signs it randomly, and each bounce negates one
	/// component.
	/// </summary>
	public Vector3 speed;
	/// <summary>
	/// Reflections continue while currentBounces &lt;= numBounces, so numBounces + 1 of them happen
	/// when they come one per frame.
	/// </summary>
	public int numBounces;

	protected int currentBounces;
	protected bool hasEnteredScreen;

	/// <summary>
	/// Frame renderer used for the edge tests; isOutOfScreen and isOutOfScreen2 fill it lazily.
	/// </summary>
	protected SpriteRenderer sprite;
	/// <summary>
	/// When false, each roulette step skips the entry equal to the hero's lastPowerUp.
	/// </summary>
	public bool includeCurrent = false;

	// Use this for initialization
	void Start () {
		base.Start();
		// Hides every child except the one named "PowerUp Frame", so only the sprite activated
		// below shows.
		for (int i = 0; i < transform.childCount; i++) {
			if(!transform.GetChild(i).name.Equals("PowerUp Frame"))
			transform.GetChild(i).gameObject.SetActive(false);
		}

		// This only logs the mismatch; the indexing below still assumes powerupSprites is at least
		// as long as powerupList.
		if (powerupList.Length != powerupSprites.Length)
			Debug.LogError ("Sprites array is different from powerup array in " + name);

		powerupSprites [0].SetActive (true);
		currentPowerUp = 0;

		hasEnteredScreen = false;

		// A positive inspector x turns leftward at 0.5 to 1 of its size, e.g. 4 gives -4 to -2; y
		// keeps 0.5 to 1 of its size with a random sign.
		speed.x *= UnityEngine.Random.Range (-1.0f, -0.5f);
		speed.y *= (Mathf.Sign (UnityEngine.Random.Range (-1.0f, 1.0f)) * UnityEngine.Random.Range (0.5f, 1.0f));
		
		SpriteRenderer spriteR =  frameObject.GetComponent<SpriteRenderer>(); 
	}
	
	// Update is called once per frame
	void Update () {
		timer += Time.deltaTime;
		// rotateSpeed is treated as radians per second and converted to degrees for Rotate.
		powerUpFrame.transform.Rotate (Vector3.forward * Time.deltaTime * rotateSpeed * Mathf.Rad2Deg);

		if (hasEnteredScreen) {
			transform.Translate(speed*Time.deltaTime);
			// Adding the formation's horizontal speed keeps the pickup moving with the scrolling
			// play area while that manager is active.
			if(EnemiesScript.instance != null && EnemiesScript.instance.isActiveAndEnabled)
				transform.Translate(new Vector3(EnemiesScript.instance.speed, 0f, 0f) * Time.deltaTime);

			if(currentBounces <= numBounces) {
				// Each edge flips a component only while moving toward that edge, so a pickup
				// still inside the margin after a flip is not flipped back next frame.
				if (isOverScreen() && speed.y > 0) {
					speed.y *= -1;
					currentBounces++;
				}
				if (isUnderScreen () && speed.y < 0) {
					speed.y *= -1;
					currentBounces++;
				}
				if (isOnTheLeftOfTheScreen() && speed.x < 0) {
					speed.x *= -1;
					currentBounces++;
				}
				if (isOnTheRightOfScreen() && speed.x > 0) {
					speed.x *= -1;
					currentBounces++;
				}
			}
			else {
				// Unlike isOutOfScreen, this needs the whole sprite past an edge, so the pickup
				// leaves view fully before the exit hook runs and it is destroyed.
				if(isOutOfScreen2()) {
					checkShotAchievementOnExit();
					Destroy(this.gameObject);
				}
			}
		} 
		else {
			// Update does not move it before this; it waits until the whole frame lies within the
			// view, then plays the change clip once.
			if(!isOutOfScreen()) {
				AudioManagerScript.instance.playAudio(changePowerUpClip, false);
				hasEnteredScreen = true;
			}
		}
		if (timer > changeTime) {
			powerupSprites [currentPowerUp].SetActive (false);
			int lastIndex = currentPowerUp; 

			// With three entries index 2 wraps to 0, and if that entry matches the hero's
			// lastPowerUp it moves on to 1; only one entry is skipped per step.
			currentPowerUp = (currentPowerUp + 1) % powerupList.Length;

			if(!includeCurrent && powerupList[currentPowerUp].Equals(HeroScript.player.lastPowerUp)) {
				currentPowerUp = (currentPowerUp + 1) % powerupList.Length;
			}
			powerupSprites [currentPowerUp].SetActive (true);

			// The index can return to where it started, e.g. a two-entry list whose other entry
			// was skipped; then no sound plays.
			if(hasEnteredScreen &&  lastIndex != currentPowerUp) {
				AudioManagerScript.instance.playAudio(changePowerUpClip, false);
			}
			timer = 0;
		}
	}

	void OnTriggerEnter(Collider collider) {
		// Only the hero collects it; other colliders are ignored.
		if (collider.gameObject == HeroScript.player.gameObject) {
			//do recoil animation 
			HeroScript.player.gotPowerUp ();
			
			//play the audio clip
			AudioManagerScript.instance.playAudio(gotPowerUpClip, false);


			switch (powerupList[currentPowerUp]) {
			case PowerUpScript.PowerUpType.NONE:
				break;
			case PowerUpScript.PowerUpType.NORMAL:
				HeroScript.player.setDefaultShot();
				break;
			case PowerUpScript.PowerUpType.BUMERANGUE:
				HeroScript.player.setBumerangueShot ();
				break;
			case PowerUpScript.PowerUpType.SHURIKEN:
				HeroScript.player.setShurikenShot ();
				break;
			case PowerUpScript.PowerUpType.MISSILE:
				HeroScript.player.setMissileShot ();
				break;
			case PowerUpScript.PowerUpType.BOMB:
				HeroScript.player.setBombShot ();
				break;
			case PowerUpScript.PowerUpType.BLOWER:
				HeroScript.player.setBlowerShot ();
				break;
			case PowerUpScript.PowerUpType.LIFE:
				HeroScript.player.hp++;
				break;
			}

			// Runs after the shot is applied and before Destroy, with the type that was showing.
			checkShotAchievement(powerupList[currentPowerUp]);

			//delete this prefab 
			Destroy (this.gameObject);
		} else
			return;
	}

	/// <summary>
	/// Any non-LIFE pickup whose enum value minus one differs from the stored achievement value
	/// marks that achievement invalid. Each weapon type is then recorded, with NONE, NORMAL and
	/// LIFE recording nothing. Once all five weapons are recorded the Steam achievement is
	/// unlocked.
	/// </summary>
	protected virtual void checkShotAchievement(PowerUpType powerup) {
		int currentPower = GamePersistenceScript.getCurrentPowerUpAchievement ();

		if ((int)powerup-1 != currentPower && !powerup.Equals(PowerUpScript.PowerUpType.LIFE)) {
			GamePersistenceScript.setInvalidPowerupAchievement();
		}

		switch (powerup) {
		case PowerUpScript.PowerUpType.BLOWER:
			GamePersistenceScript.setGotBlower();
			break;
		case PowerUpScript.PowerUpType.BOMB:
			GamePersistenceScript.setGotBomb();
			break;
		case PowerUpScript.PowerUpType.BUMERANGUE:
			GamePersistenceScript.setGotBoomerang();
			break;
		case PowerUpScript.PowerUpType.MISSILE:
			GamePersistenceScript.setGotMissile();
			break;
		case PowerUpScript.PowerUpType.SHURIKEN:
			GamePersistenceScript.setGotShuriken();
			break;
		}

		if (GamePersistenceScript.hasGotBlower () &&
		    GamePersistenceScript.hasGotBomb () &&
		    GamePersistenceScript.hasGotBoomerang () &&
		    GamePersistenceScript.hasGotMissile () &&
		    GamePersistenceScript.hasGotShuriken ()) {

			SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_40");
		}
	}

	/// <summary>
	/// Empty by default; Update calls it just before destroying a pickup that has left the screen.
	/// </summary>
	protected virtual void checkShotAchievementOnExit() {

	}

	public bool isOnTheRightOfScreen() {
		// Viewport x 1 gives the camera's right edge in world space; subtracting half the sprite
		// width makes this true once the sprite's right side reaches it.
		if (transform.position.x > (Camera.main.ViewportToWorldPoint (Vector3.right).x - (sprite.bounds.size.x / 2)))
			return true;
		return false;
	}

	public bool isOnTheLeftOfTheScreen() {
		// Mirror of the right test, using the viewport's left edge plus half the width.
		if (transform.position.x < (Camera.main.ViewportToWorldPoint (Vector3.zero).x + (sprite.bounds.size.x / 2)))
			return true;
		return false;
	}

	public bool isOverScreen() {
		// Same test on y against the top edge, minus half the sprite height.
		if (transform.position.y > (Camera.main.ViewportToWorldPoint (Vector3.up).y - (sprite.bounds.size.y / 2)))
			return true;
		return false;
	}

	public bool isUnderScreen() {
		// Same test on y against the bottom edge, plus half the sprite height.
		if (transform.position.y < (Camera.main.ViewportToWorldPoint (Vector3.zero).y + (sprite.bounds.size.y / 2)))
			return true;
		return false;
	}

	/// <summary>
	/// Uses the world point of the viewport's top-right corner for both sides, negating it for left
	/// and bottom, so the view must be centred on world zero; true when any part of the sprite is
	/// past an edge.
	/// </summary>
	public override bool isOutOfScreen() {
		Vector3 o = transform.position;
		Vector3 sp = Camera.main.ViewportToWorldPoint(Vector3.one);

		if(sprite == null)
			sprite = frameObject.GetComponent<SpriteRenderer>();

		if (o.x - sprite.bounds.size.x/2 < -sp.x || o.y - sprite.bounds.size.y/2 < -sp.y || o.x + sprite.bounds.size.x/2 > sp.x || o.y + sprite.bounds.size.y/2 > sp.y) {
			return true; 
		}
		
		return false;
	}

	/// <summary>
	/// Opposite test: true only when the sprite lies wholly past an edge, e.g. a sprite 2 wide with
	/// sp.x 10 counts once o.x exceeds 11.
	/// </summary>
	bool isOutOfScreen2() {
		Vector3 o = transform.position;
		Vector3 sp = Camera.main.ViewportToWorldPoint(Vector3.one);

		if(sprite == null)
			sprite = frameObject.GetComponent<SpriteRenderer>();

		if (o.x + sprite.bounds.size.x/2 < -sp.x || o.y + sprite.bounds.size.y/2 < -sp.y || o.x - sprite.bounds.size.x/2 > sp.x || o.y - sprite.bounds.size.y/2 > sp.y) {
			return true; 
		}
		
		return false;
	}

	/// <summary>
	/// Marks the pickup as on screen so Update starts moving and bouncing it without the entry
	/// check.
	/// </summary>
	public void ForceStart() {
		hasEnteredScreen = true;
	}
}

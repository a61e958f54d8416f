/*
 * Drives the player character. FixedUpdate moves it from keyboard axes or the left touch pad,
 * picks a HeroState for animation and clamps it inside the camera view. Update runs the charge
 * shot: holding fire accumulates timeConcentrado, and a press or touch release fires cannonObj, or
 * cannonBurstedObj once the charge passes MAX_TIME_CONCENTRANDO, with ShotHUDScript mirroring
 * progress. A hit from a living enemy either breaks the combo shield and calls respawn, or calls
 * dieHero. While DEAD, isDead animates the fall until setReenterScreen slides the hero back in and
 * respawningCoroutine blinks it.
 */
using UnityEngine;
using System.Collections;

public class HeroScript : EntityScript
{
	public int continues;
	/// <summary>
	/// When positive, Start uses this as hp in place of the inspector value.
	/// </summary>
	public static int extraLife;
	static HeroScript _playerInstance;

	public enum HeroState
	{
		planando,
		indoSubindo,
		saindoSubindo,
		subindo,
		indoDescendo,
		saindoDescendo,
		descendo,
		voltando,
		morrendo
	}

	public HeroState currentState;
	
	/// <summary>
	/// Finds the first HeroScript in the scene on first use and caches it. A destroyed instance
	/// compares equal to null in Unity, so the next access searches again.
	/// </summary>
	public static HeroScript player
	{
		get 
		{
			if (_playerInstance == null) 
			{
				_playerInstance = GameObject.FindObjectOfType<HeroScript> ();
			}

			return _playerInstance;
		}
	}
	
	public GameObject touchPadPrefab;
	public CustomTouchPadScritpt leftTouchPad;
	public TouchableSpriteScript fireTouchButton;
	public GameObject gotPowerUpObj;
	public HeroShieldScript gotComboShield;
	public TrailRenderer trail;
	public float speed;
	private float uplimit;
	private float downlimit;
	public float leftlimit;
	public float rightlimit;
	public float rightpos;
	public float speedRotation;

	public float currentComboShieldTime;
	public bool isPausedControls;

	public bool isTutorialHero = false;

	/// <summary>
	/// Length of the blinking phase and the number of blink slices in it; see respawningCoroutine.
	/// </summary>
	public float MAX_TIME_RESPAWNING;
	public float FREQUENCY_FOR_RESPAWNING;
	public Color originalColor;
	
	public float MAX_TIME_CONCENTRANDO;
	public float timeConcentrado;
	public AudioSource chargingAudioSound;
	public AudioSource chargedAudioSound;
	
	public CannonScript cannonObj;
	public CannonScript cannonBurstedObj;
	
	public ParticleSystem chargingEffect;
	public ParticleSystem chargedEffect;

	
	public bool isPausedCannon;
	public bool hasResetShot;

	public PowerUpScript.PowerUpType lastPowerUp;
	public bool isOver;
	public bool isGamePause;

	//Audio
	protected AudioSource audioSource;
	public AudioClip deathSound;
	public AudioClip shieldSound;
	public AudioClip brokenShieldSound;
	private bool fireButtonTouched = false;
	private bool fireTouchButtonRelease = false;
	// Use this for initialization
	private void Start () 
	{
		// A zero from the inspector becomes 3 seconds, so the charge ratios never divide by zero.
		MAX_TIME_CONCENTRANDO = (MAX_TIME_CONCENTRANDO==0)?MAX_TIME_CONCENTRANDO=3f:MAX_TIME_CONCENTRANDO;
		currentState = HeroState.planando;
		team = TeamType.ALLIES;
		
		gotPowerUpObj.SetActive(false);
		if(extraLife>0)
			hp = extraLife;

		_childrenSprites = GetComponentsInChildren<exSprite> ();
		
		timeConcentrado = 0;

		if( willInitShadow || willInitDynamicShadow )
		{
			initShadow();
		}
		// Shadow setup depends on the inherited flags, and a dynamic shadow also needs the static
		// shadow initialised first.
		if( willInitDynamicShadow )
		{
			gameObject.AddComponent<EntityShadowScript>();
			_entityShadow = gameObject.GetComponent<EntityShadowScript>();
		}

		audioSource = GetComponent<AudioSource>();
	}
	
	private void FixedUpdate () 
	{
		// isDead runs first and carries the death animation, so it keeps fading and moving the
		// hero every tick even while controls are paused.
		if( isDead() || isOver || isPausedControls ) return;

		//Movimentação pelo teclado
		if (Input.GetAxis("3")>0)
		{

		}

		float horizontal = Input.GetAxis ("Horizontal");
		float vertical = Input.GetAxis ("Vertical");
		// The pad's axis points from the finger back to where it first touched.
		if( leftTouchPad != null && leftTouchPad.onAction )
		{
			// Touch input replaces the keyboard values entirely while the pad is active.
			horizontal = -leftTouchPad.axis.x;
			vertical = -leftTouchPad.axis.y;
		}
		
		// Positive vertical gives subindo and negative gives descendo. At zero, the state moves to
		// saindoSubindo or saindoDescendo only when it was in the matching moving state, so it
		// leaves each move once.
		if( vertical > 0 )
		{
			setState(HeroState.subindo);
		}
		else if( vertical < 0 )
		{
			setState(HeroState.descendo);
		}
		else if( currentState == HeroState.subindo )
		{
			setState(HeroState.saindoSubindo);
		}
		else if( currentState == HeroState.descendo )
		{
			setState(HeroState.saindoDescendo);
		}
		
		//Movimentando player
		if( !System.Object.Equals(horizontal,0f) || !System.Object.Equals(vertical,0f) )
		{

			// When an arrow is held but the axis is still small with the opposite sign, it is
			// pushed to 0.7 in magnitude, keeping its sign. For example, horizontal -0.2 with
			// RightArrow held becomes -0.7.
			if(Input.GetKey(KeyCode.RightArrow) && horizontal>-0.7f && horizontal<0f )horizontal = -0.7f;
			if(Input.GetKey(KeyCode.LeftArrow) && horizontal<0.7f && horizontal>0f )horizontal = 0.7f;
			
			if(Input.GetKey(KeyCode.DownArrow) && vertical>-0.7f && vertical<0f )vertical = -0.7f;
			if(Input.GetKey(KeyCode.UpArrow) && vertical<0.7f && vertical>0f )vertical = 0.7f;


			// Input is not normalised, so a diagonal of (1, 1) moves about 1.41 times speed per
			// second.
			transform.position += new Vector3(horizontal,vertical,0) * speed * Time.deltaTime;
		}
		
		
		Vector3 upRight = Camera.main.ViewportToWorldPoint(Vector3.one);
		Vector3 DownLeft = Camera.main.ViewportToWorldPoint(Vector3.zero);
		// The limits are the camera corners inset by half the sprite size, so the whole sprite
		// stays on screen. They are recomputed every tick to follow the camera.
		uplimit = upRight.y - getSpriteHeight() / 2;
		downlimit = DownLeft.y + getSpriteHeight() / 2;
		leftlimit = DownLeft.x + getSpriteWidth() / 2;
		rightlimit = upRight.x - getSpriteWidth() / 2;

		//Limita dentro do mapa
		transform.position = new Vector3(Mathf.Clamp(transform.position.x, leftlimit, rightlimit), Mathf.Clamp(transform.position.y, downlimit, uplimit), transform.position.z);
	}
	
	
	
	/// <summary>
	/// Detects the edges of the touch. fireTouchButtonRelease is true only for the single Update
	/// after a touch ends. The button shows alpha 0.54 while touched and 0.27 otherwise, and the
	/// color is set only when its alpha differs.
	/// </summary>
	private void handleTouch() {
		bool fireButtonPreviouslyTouched = false;

		if (fireTouchButtonRelease) {
			fireTouchButtonRelease = false;
		}

		if( fireButtonTouched ) {
			fireButtonPreviouslyTouched = true;
		}

		fireButtonTouched = fireTouchButton.hasTouch();

		if( fireButtonPreviouslyTouched && !fireButtonTouched ) {
			fireTouchButtonRelease = true;
		}

		if( fireButtonTouched) {
			if(fireTouchButton.GetComponent<exSprite>().color.a != .54f)
				fireTouchButton.GetComponent<exSprite>().color = new Color(1f,1f,1f,.54f);
		} else {
			if(fireTouchButton.GetComponent<exSprite>().color.a != .27f)
				fireTouchButton.GetComponent<exSprite>().color = new Color(1f,1f,1f,.27f);
		}
	}


	void Update()
	{

		if( isGamePause ) return;

		if( fireTouchButton != null ) handleTouch();
		
		// Paused controls or a paused cannon throw away any charge built so far.
		if( isPausedControls ) {
			timeConcentrado = 0;
			return;
		}
		
		
		//Ativando projeteis
		if( isPausedCannon ) {
			timeConcentrado = 0f;
			return;
		}

		if( InputMenuScript.getShotButton() || fireTouchButtonRelease ) {


			// A full charge fires the bursted cannon only when no projectile of its BaseShotScript
			// class name is active. Otherwise the press falls through to the normal cannon.
			if(timeConcentrado >  MAX_TIME_CONCENTRANDO && !ProjectileManagerScript.instance.isAnyProjectileOfTypeActive(cannonBurstedObj.projetilAtivo.GetComponent<BaseShotScript>().GetType().ToString())) {
				cannonBurstedObj.shot();
				chargedAudioSound.Stop();
			} else if(cannonObj.projetilAtivo.name.Equals("BlowerPrefab")){
				if(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("MegaBlowerScript")) {

				} else if(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive(cannonObj.projetilAtivo.GetComponent<BaseShotScript>().GetType().ToString())) {

				} else {
					cannonObj.shot();
				}
			} else {
				cannonObj.shot();
			}
			
			if(chargingEffect.isPlaying) {
				chargingEffect.Stop();
				chargingAudioSound.Stop();
			}
			if(chargedEffect.GetComponent<ParticleSystem>().isPlaying) {
				chargedEffect.GetComponent<ParticleSystem>().Stop();
			}
			
			// Every press resets the charge and the HUD, whichever cannon fired or none.
			timeConcentrado = 0;
			ShotHUDScript.instance.SetCharged(false);
			ShotHUDScript.instance.SetPercentCharged(0);
		} else if(InputMenuScript.getHoldShotButton()  || fireButtonTouched) {
			if( !entityState.Equals(EntityState.DEAD) && ShotHUDScript.instance != null) {
				ShotHUDScript.instance.SetPercentCharged((float)timeConcentrado/MAX_TIME_CONCENTRANDO);
			}
			
			// The charging effect starts only after 0.4 s of holding and only before full charge.
			if(timeConcentrado > 0.4f && !chargingEffect.isPlaying && timeConcentrado < MAX_TIME_CONCENTRANDO) {
				chargingEffect.Play();
				
				chargingAudioSound.Play();
			}
			
			
			// Time is added before the full-charge test, so the crossing is noticed in this same
			// frame.
			timeConcentrado += Time.deltaTime;
			
			
			if(timeConcentrado > MAX_TIME_CONCENTRANDO&& !chargedEffect.GetComponent<ParticleSystem>().isPlaying
			   && !ProjectileManagerScript.instance.isAnyProjectileOfTypeActive(cannonBurstedObj.projetilAtivo.GetComponent<BaseShotScript>().GetType().ToString())) {
				
				chargedEffect.Play();
				chargingEffect.Stop();
				chargingAudioSound.Stop();
				
				
				if(!chargedAudioSound.isPlaying) {
					chargedAudioSound.Play();
				}
				
				if(!entityState.Equals(EntityState.DEAD)) {
					ShotHUDScript.instance.SetCharged(true);
				}
					
				
			} else if(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive(cannonBurstedObj.projetilAtivo.GetComponent<BaseShotScript>().GetType().ToString())) {
				
				if(!entityState.Equals(EntityState.DEAD)) {
					if(timeConcentrado/MAX_TIME_CONCENTRANDO > 0.7f) {
						ShotHUDScript.instance.SetPercentCharged(Random.Range(0.7f, 0.73f));

						// mantem no minimo do estado de carga quase completa para não se dissipar por completo
						timeConcentrado = 0.7f * MAX_TIME_CONCENTRANDO;
					}
					ShotHUDScript.instance.SetUnfoldBarInMidwayPause(true);
				}
				
			} else if(ShotHUDScript.instance.isInterrupted &&
			          timeConcentrado/MAX_TIME_CONCENTRANDO > 0.7f){
				
				ShotHUDScript.instance.SetUnfoldBarInMidwayPause(false);
				
			}
			
		} else {
			// Uses Unity's object truth test, so the HUD is skipped when it is absent.
			if(ShotHUDScript.instance) {
				ShotHUDScript.instance.SetCharged(false);
				ShotHUDScript.instance.SetPercentCharged(0);
			}
		}
	}
	
	
	/// <summary>
	/// Changes the animation only on a real state change, so holding a direction does not restart
	/// it every tick.
	/// </summary>
	private void setState(HeroState state)
	{
		if( currentState != state )
		{
			currentState = state;
			updateAnimation();
		}
	}
	
	
	/// <summary>
	/// Each indo state shares its animation with the matching moving state; voltando and morrendo
	/// have no case, so the current animation keeps playing.
	/// </summary>
	private void updateAnimation()
	{
		switch(currentState)
		{
		case HeroState.indoSubindo:
			playAnimation("HeroGoingUp");
			break;
		case HeroState.subindo:
			playAnimation("HeroGoingUp");
			break;
		case HeroState.saindoSubindo:
			playAnimation("HeroEndGoingUp");
			break;
		case HeroState.indoDescendo:
			playAnimation("HeroGoingDown");
			break;
		case HeroState.descendo:
			playAnimation("HeroGoingDown");
			break;
		case HeroState.saindoDescendo:
			playAnimation("HeroEndGoingDown");
			break;
		case HeroState.planando:
			playAnimation("HeroIdle");
			break;
		}
	}
	
	
	private void OnTriggerEnter(Collider obj) {
		onCollision (obj);
	}
	
	/// <summary>
	/// Reporting Stay as well as Enter means a contact that began while the hero was protected
	/// still counts once the protection ends.
	/// </summary>
	private void OnTriggerStay(Collider obj) {
		onCollision (obj);
	}
	
	private void onCollision(Collider obj) {
		
		// INVULNERABLE with an active shield is not ignored, so the hit reaches the shield branch
		// below.
		if(entityState == EntityScript.EntityState.DEAD || entityState == EntityScript.EntityState.RESPAWN 
		   || (entityState == EntityScript.EntityState.INVULNERABLE && !gotComboShield.gameObject.activeInHierarchy)) {
			return;
		}
		
		EntityScript entity = obj.gameObject.GetComponent<EntityScript>();
		
		
		
		if(entity != null && !entity.team.Equals(team) && entity.entityState != EntityScript.EntityState.DEAD) {
			
			if(gotComboShield.gameObject.activeInHierarchy) {
				
				audioSource.clip = brokenShieldSound;
				audioSource.loop = false;
				audioSource.Play();
				
				gotComboShield.GetComponent<HeroShieldScript>().fade();
				// A shielded hit costs no hp; it only starts the RESPAWN blinking window.
				respawn();
			} else {
				dieHero();
			}
			
		}
	}
	
	
	public void setDramaticStop()
	{
		Time.timeScale = 0.5f;
		StartCoroutine(dramaticStop());
	}
	
	/// <summary>
	/// At timeScale 0.5 the scaled deltaTime makes the first loop last about 2 real seconds. The
	/// second loop then raises timeScale by each frame's deltaTime until it passes 1, and the last
	/// line pins it to exactly 1.
	/// </summary>
	private IEnumerator dramaticStop()
	{		
		//1seg lento
		float interval = 0;
		while(interval<1f)
		{
			interval += Time.deltaTime;
			yield return null;
		}
		
		while(Time.timeScale<=1)
		{
			Time.timeScale += Time.deltaTime;
			yield return null;
		}
		
		if(Time.timeScale>=1) Time.timeScale = 1;
		Time.timeScale = 1;
	}
	
	
	/// <summary>
	/// Called every FixedUpdate. While dead it fades the sprite and shadow by 0.8 alpha per second,
	/// so full alpha is gone in 1.25 s, and it moves the hero 100 units per second down and left.
	/// </summary>
	private bool isDead()
	{
		if(entityState == EntityState.DEAD) 
		{
			isPausedControls = true;
			trail.time = 0;
			//morre
			Color color = getSpriteColor();


			setSpriteColor( new Color(color.r, color.g, color.b, color.a - Time.deltaTime * 0.8f ) );
			
			if(shadowSprite != null) 
			{
				Color c = shadowSprite.color;
				shadowSprite.color = new Color(c.r, c.g, c.b, c.a- Time.deltaTime * 0.8f );
			}

			transform.position = transform.position  + Vector3.down * Time.deltaTime * 100f;
			transform.position = transform.position  + Vector3.left * Time.deltaTime * 100f;

			// With lives left, the hero comes back once it leaves the screen or becomes invisible.
			// setReenterScreen sets RESPAWN, so this branch stops running. With hp at zero the
			// fall just continues.
			if( hp > 0 ) {
				if(isOutOfScreen() || getSpriteColor().a <= 0) {
					setReenterScreen();
				}
			}
			
			if(chargingEffect.GetComponent<ParticleSystem>().isPlaying) chargingEffect.GetComponent<ParticleSystem>().Stop();
			if(chargedEffect.GetComponent<ParticleSystem>().isPlaying) chargedEffect.GetComponent<ParticleSystem>().Stop();
			
			chargedAudioSound.Stop();
			chargingAudioSound.Stop();
			return true;
		}
		return false;
	}



	public void respawn()
	{
		entityState = EntityState.RESPAWN;
		// Restores the trail that isDead shortened to zero.
		trail.time = 0.3f;

		StartCoroutine(respawningCoroutine());
	}
	
	public void setReenterScreen()
	{
		if(audioSource) audioSource.Stop();

		stopCharge();
		Vector3 upRight = Camera.main.ViewportToWorldPoint(Vector3.one);

		// Places the hero one sprite width beyond the mirror of the right view edge, at y 0.
		transform.position = new Vector3(-upRight.x - getSpriteWidth() , 0,0);
		transform.rotation = Quaternion.identity;
		
		playDefaultAnimation();
		
		reinitShadow();
		
		isPausedControls = true;
		setDefaultShot();
		
		// respawningCoroutine runs to its first yield inside this call, and when
		// MAX_TIME_RESPAWNING is positive it clears isPausedControls. The player can then steer
		// during the slide-in, and any input ends it early.
		respawn();
		StartCoroutine(reenterScreen());
	}
	
	private IEnumerator reenterScreen()
	{
		Vector3 viewportToWorld = Camera.main.ViewportToWorldPoint(Vector3.one);
		bool hasPressedAnyKey = false;
		
		// Slides the hero right at 240 units per second until it passes half the left view
		// distance, or until input is seen while controls are free.
		while(transform.position.x<=-viewportToWorld.x/2f-getSpriteWidth()
		      && !hasPressedAnyKey)
		{
			transform.position += Vector3.right * Time.deltaTime * 4f * 60f;
			
			if(!hasPressedAnyKey && !isPausedControls) {
				
				hasPressedAnyKey |= Input.anyKey;
				hasPressedAnyKey |= Input.GetAxisRaw("Vertical")!=0f;
				hasPressedAnyKey |= Input.GetAxisRaw("Horizontal")!=0f;

			}
			
			yield return null;
		}
		
		if(isPausedControls) isPausedControls = false;
	}

	private IEnumerator respawningCoroutine() {
		float timeRespawning = 0;
		bool freeControls = false;
		Color spriteColor = Color.white;

		while(timeRespawning < MAX_TIME_RESPAWNING) {
			// Splits the window into FREQUENCY_FOR_RESPAWNING slices, hidden on even slices and
			// shown on odd ones. For example, with MAX_TIME_RESPAWNING 2 and
			// FREQUENCY_FOR_RESPAWNING 10 each slice is 0.2 s, so t 0.1 is hidden and t 0.3 is
			// shown.
			int indexRespawing = (int) Mathf.Floor(timeRespawning/(MAX_TIME_RESPAWNING/FREQUENCY_FOR_RESPAWNING));
			if(indexRespawing%2==0) {
				setSpriteColor( new Color(spriteColor.r, spriteColor.g, spriteColor.b, 0) );
			} else {
				setSpriteColor( new Color(spriteColor.r, spriteColor.g, spriteColor.b, 1) ); 
			}

			if(!freeControls) {
				freeControls = true;
				isPausedControls = false;
			}

			yield return null;
			timeRespawning += Time.deltaTime;
		}

		setSpriteColor( new Color(spriteColor.r, spriteColor.g, spriteColor.b, 1) );

		// Leaving RESPAWN ends the window in which onCollision ignores hits.
		entityState = EntityState.NONE;
	}
	
	public void dieHero()
	{
		ShotHUDScript.instance.SetCharged(false);
		ShotHUDScript.instance.SetPercentCharged(0);
		
		// The death sound loops until setReenterScreen stops the audio source.
		audioSource.loop = true;
		audioSource.clip = deathSound;
		audioSource.Play();

		entityState = EntityState.DEAD;

		// hp is decremented before MainStageScript is notified, and isDead takes over the fall
		// from the next tick.
		hp--;

		originalColor = getSpriteColor();

		MainStageScript.instance.heroHasDead();
		hasResetShot = false;

		playAnimation("HeroDeadFall");

	}
	
	/// <summary>
	/// pauseCharge clears the charge and stops the effects as well; stopCharge below only silences
	/// the two charge sounds.
	/// </summary>
	public void pauseCharge()
	{
		timeConcentrado = 0;
		chargingAudioSound.Stop();
		chargedAudioSound.Stop();
		
		chargingEffect.GetComponent<ParticleSystem>().Stop();
		chargedEffect.GetComponent<ParticleSystem>().Stop();
	}
	
	public void stopCharge()
	{
		chargingAudioSound.Stop();
		chargedAudioSound.Stop();
	}
	
	
	
	public void gotPowerUp()
	{
		gotPowerUpObj.GetComponent<GotPowerUpScript>().initAnimation();
		gotPowerUpObj.SetActive(true);
	}
	
	
	
	public override void playDefaultAnimation ()
	{
		playAnimation("HeroIdle");
	}
	
	/// <summary>
	/// Each set method pairs a normal projectile type with a bursted one and updates the HUD icon;
	/// only setDefaultShot also sets the cannon delay.
	/// </summary>
	public void setShurikenShot()
	{
		cannonObj.ativarProjetil(typeof(TripleHeroShuriken));
		cannonBurstedObj.ativarProjetil(typeof(TripleMasterShurikenScript));
		
		lastPowerUp = PowerUpScript.PowerUpType.SHURIKEN;

		ShotHUDScript.instance.SetCurrentShot(lastPowerUp);

	}
	
	public void setDefaultShot()
	{
		cannonObj.ativarProjetil(typeof(SimpleShotScript));
		cannonBurstedObj.ativarProjetil(typeof(BolotaShotScript));
		cannonObj.delay = 0.2f;
		
		lastPowerUp = PowerUpScript.PowerUpType.NORMAL;

		if(ShotHUDScript.instance != null) {
			ShotHUDScript.instance.SetCurrentShot(lastPowerUp);
		}
	}
	
	public void setMissileShot()
	{
		cannonObj.ativarProjetil(typeof(MissileScript));
		cannonBurstedObj.ativarProjetil(typeof(MegaMissileScript));

		lastPowerUp = PowerUpScript.PowerUpType.MISSILE;

		ShotHUDScript.instance.SetCurrentShot(lastPowerUp);

	}
	public void setBlowerShot()
	{
		cannonObj.ativarProjetil(typeof(BlowerScript));
		cannonBurstedObj.ativarProjetil(typeof(MegaBlowerScript));
		
		lastPowerUp = PowerUpScript.PowerUpType.BLOWER;
		
		ShotHUDScript.instance.SetCurrentShot(lastPowerUp);
		
	}
	public void setBombShot()
	{
		cannonObj.ativarProjetil(typeof(BombScript));
		cannonBurstedObj.ativarProjetil(typeof(ConfeteBombScript));
		
		lastPowerUp = PowerUpScript.PowerUpType.BOMB;
		
		ShotHUDScript.instance.SetCurrentShot(lastPowerUp);
		
	}
	public void setBumerangueShot()
	{
		cannonObj.ativarProjetil(typeof(DoubleBumerangueShotScript));
		cannonBurstedObj.ativarProjetil(typeof(EscudoScript));

		lastPowerUp = PowerUpScript.PowerUpType.BUMERANGUE;

		ShotHUDScript.instance.SetCurrentShot(lastPowerUp);
	}
	
	/// <summary>
	/// Only two bursted prefabs report their cannon's cooldown; every other shot returns false.
	/// </summary>
	public bool isHeroCoolingDown()
	{
		if(cannonBurstedObj.projetilAtivo.name.Equals("EscudoPrefab") ||cannonBurstedObj.projetilAtivo.name.Equals("TripleMasterShurikenPrefab") )
			return cannonBurstedObj.isCollingDown();
		
		
		return false;
	}

	/// <summary>
	/// Repeated calls restart currentComboShieldTime and straighten the shield, while the sound and
	/// show run only when the shield was inactive.
	/// </summary>
	public void activateComboShield() {
		if(entityState != EntityState.DEAD) {
			if(!gotComboShield.gameObject.activeInHierarchy) {
				gotComboShield.gameObject.SetActive(true);
				
				audioSource.clip = shieldSound;
				audioSource.loop = false;
				audioSource.Play();

				gotComboShield.GetComponent<HeroShieldScript>().show();
			}
			entityState = EntityState.INVULNERABLE;
			currentComboShieldTime = 0;
			gotComboShield.transform.rotation = Quaternion.identity;
		}
	}

	/// <summary>
	/// The two charge effects are skipped, so the Update charge logic keeps sole control of them.
	/// </summary>
	public void setVisible(bool b) {
		foreach( SpriteRenderer renderer in GetComponentsInChildren<SpriteRenderer>()) {
			renderer.enabled = b;
		}

		foreach( TrailRenderer renderer in GetComponentsInChildren<TrailRenderer>()) {
			renderer.enabled = b;
		}

		foreach( ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
			if(ps == chargedEffect || ps == chargingEffect) continue;

			if(b) {
				if(!ps.isPlaying) {
					ps.Play();
				}
			} else if(ps.isPlaying) {
				ps.Stop();
			}
		}
	}
}

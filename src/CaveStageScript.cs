/*
 * Drives the cave stage's lighting and boss sequence through the StageScript hooks. A shared
 * currentDarknessFactor is stepped toward targets by coroutines and per-frame hooks and pushed to
 * the light manager, along with its extraEntityFactor and staticShadowFactor. After the last
 * enemies, a boss background is instantiated. onBeforeBoss then darkens the scene and walks the
 * hero into place before swapping backgrounds. onBossCreated either raises magma and walls over
 * timed waits or, for a boss-checkpoint start, shows them at once. Checkpoint hooks skip scenery,
 * darkness and enemies ahead to the restart point.
 */
using UnityEngine;
using System.Collections;

public class CaveStageScript : StageScript
{
	#region Public Fields
	public LightManagerScript lightManager;
	public float darknessSpeedPropagation;
	public float lightSpeedOn;
	public float maxDarknessFactor;
	/// <summary>
	/// Darkness last pushed to the light manager. The darkening coroutines and boss hooks step it
	/// from wherever it is, so it is their shared progress.
	/// </summary>
	public float currentDarknessFactor;

	public GameObject outerLightBGTile;
	public GameObject enteringGameobject;

	public HeroLightsScript heroLights;
	/// <summary>
	/// Set once the hero lights are attached, so onStageUpdate reparents them only once.
	/// </summary>
	public bool lightsInitialized;

	public GameObject stageBackground;
	public GameObject bossBackgroundPrefab;
	public exSprite greenBoardLayer;
	/// <summary>
	/// Seconds counted by onBeforeBoss after its transition completes. It holds the boss back until
	/// it reaches 3.
	/// </summary>
	public float timer;
	public WidescreenBordersScript widescreenPrefab;
	public CaveBossBackgroundScript bossBackgroundDelegate;
	public TilesSpritesMoverScript[] backgrounds;
	public GameObject trexLightCaster;
	#endregion

	#region Overrides
	protected override void onStageStart ()
	{
		// From the beginning, darkness fades in after 4 seconds and static shadows switch to 0.25
		// after 30. Other start types set the shadow value at once and turn off trexLightCaster.
		if (startType == StageStartType.BEGINNING) {
			StartCoroutine (setDarknessCoroutine (maxDarknessFactor, darknessSpeedPropagation, 4));

			// The outer light tile is placed at the world x of 10% across the viewport, keeping
			// its own y and z.
			Vector3 coord = Camera.main.ViewportToWorldPoint (Vector3.one * 0.1f);
			outerLightBGTile.transform.position = new Vector3 (coord.x, outerLightBGTile.transform.position.y, outerLightBGTile.transform.position.z);
			lightManager.staticShadowFactor = 0;
			StartCoroutine (setStaticShadowFactorCoroutine (0.25f, 30));
		} else {
			lightManager.staticShadowFactor = 0.25f;
			trexLightCaster.SetActive (false);
		}

		// For every start type the hero's shadow object is hidden and willInitShadow is cleared.
		HeroScript.player.shadowObject.SetActive (false);
		HeroScript.player.willInitShadow = false;
	}

	/// <summary>
	/// Each medal hook unlocks one fixed achievement ID for this stage.
	/// </summary>
	public override void unlockScoreMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_09");
	}

	public override void unlockComboMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_10");
	}

	public override void unlockMasterMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_11");
	}

	public override void unlockPacifistAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_24");
	}

	protected override void onStageUpdate (float time)
	{
		// Waits until a player exists, then parents the hero lights to it at its origin and
		// enables them. lightsInitialized stops this from repeating every frame.
		if (HeroScript.player != null && !lightsInitialized) {
			heroLights.transform.parent = HeroScript.player.transform;
			heroLights.transform.localPosition = Vector3.zero;
			if (!lightsInitialized) {
				heroLights.gameObject.SetActive (true);
				lightsInitialized = true;
			}
		}
	}
	#endregion

	#region Methods
	public void setDarknessFactor (float factor)
	{
		lightManager.factor = factor;
	}

	public IEnumerator setStaticShadowFactorCoroutine (float factor, float delay)
	{
		yield return new WaitForSeconds (delay);
		lightManager.staticShadowFactor = factor;
	}

	/// <summary>
	/// MoveTowards steps by deltaTime * speed and returns the target exactly once it is within one
	/// step, so the exact Equals test ends the loop. For example, speed 0.5 at 0.02 s frames moves
	/// 0.01 per frame, going from 0 to 1 in 100 frames.
	/// </summary>
	public IEnumerator setDarknessCoroutine (float factor, float speed, float delay)
	{
		yield return new WaitForSeconds (delay);
		while (!factor.Equals (currentDarknessFactor)) {
			currentDarknessFactor = Mathf.MoveTowards (currentDarknessFactor, factor, Time.deltaTime * speed);
			setDarknessFactor (currentDarknessFactor);
			yield return null;
		}
	}

	/// <summary>
	/// Starts from the current darkness, not from the sprites' colours.
	/// </summary>
	public IEnumerator setHeroAlbedoCoroutine (float factor, float speed, float delay)
	{
		yield return new WaitForSeconds (delay);
		float heroFactor = currentDarknessFactor;
		// The first pass counts hero sprites that are neither tagged NoDarkCaster nor named
		// _shadow. The second pass fills an array of exactly that size.
		exSprite[] aux = HeroScript.player.GetComponentsInChildren<exSprite> (true);
		int count = 0;
		for (int i = 0; i < aux.Length; i++) {
			if (aux [i].gameObject.tag != "NoDarkCaster" && aux[i].gameObject.name != "_shadow") {
				count++;
			}
		}
		exSprite[] heroSprites = new exSprite[count];
		count = 0;
		for (int i = 0; i < aux.Length; i++) {
			if (aux [i].gameObject.tag != "NoDarkCaster" && aux[i].gameObject.name != "_shadow") {
				heroSprites [count] = aux [i];
				count++;
			}
		}

		// Each frame tints the kept sprites and both cannon sprites grey by 1 - heroFactor,
		// keeping sprite alpha. For example, heroFactor 0.75 gives RGB 0.25.
		while (!factor.Equals (heroFactor)) {
			heroFactor = Mathf.MoveTowards (heroFactor, factor, Time.deltaTime * speed);
			for (int i = 0; i < count; i++) {
				heroSprites [i].color = new Color (1 - heroFactor, 1 - heroFactor, 1 - heroFactor, heroSprites [i].color.a);
			}
			HeroScript.player.cannonObj.color = new Color (1 - heroFactor, 1 - heroFactor, 1 - heroFactor, 1);
			HeroScript.player.cannonBurstedObj.color = new Color (1 - heroFactor, 1 - heroFactor, 1 - heroFactor, 1);
			yield return null;
		}
	}

	private IEnumerator riseBossCoroutine ()
	{
		// Boss sprites other than its shadow start black.
		SpriteRenderer[] bossSprites = bossEnemy.GetComponentsInChildren<SpriteRenderer> ();
		for (int i = 0; i < bossSprites.Length; i++) {
			if (bossSprites [i].name != EntityScript.SHADOW_NAME_STRING) {
				bossSprites [i].color = Color.black;
			}
		}

		float targeExtraFactor = 0;
		float extraEntityFactor = LightManagerScript.instance.extraEntityFactor;
		float targetDarkness = 0.85f;
		// Darkness goes to 0.85 and extraEntityFactor to 0, each at 0.1 per second, and the loop
		// runs until both arrive. For example, darkness 1 with extra -0.2 takes 2 seconds.
		while (!currentDarknessFactor.Equals (targetDarkness) || !extraEntityFactor.Equals (targeExtraFactor)) {
			currentDarknessFactor = Mathf.MoveTowards (currentDarknessFactor, targetDarkness, Time.deltaTime * 0.1f);
			setDarknessFactor (currentDarknessFactor);
			extraEntityFactor = Mathf.MoveTowards (extraEntityFactor, targeExtraFactor, Time.deltaTime * 0.1f);
			LightManagerScript.instance.extraEntityFactor = extraEntityFactor;
			yield return null;
		}

		// After 6.5 s the dark casters are reinitialised and magma rises; the walls follow 4 s
		// later.
		yield return new WaitForSeconds (6.5f);
		FindObjectOfType<EntitiesDarkCasterScript> ().reinit ();
		bossBackgroundDelegate.riseMagma ();

		yield return new WaitForSeconds (4f);
		bossBackgroundDelegate.riseWalls ();
	}

	protected override void onEnemiesEnd ()
	{
		// The boss background is created here and kept in bossBackgroundDelegate for onBeforeBoss,
		// onBossCreated and onBoss.
		bossBackgroundDelegate = Instantiate (bossBackgroundPrefab, Vector3.zero, Quaternion.identity).GetComponent<CaveBossBackgroundScript> ();
		bossBackgroundDelegate.setInitialPosition ();

		widescreenPrefab.gameObject.SetActive (true);
	}

	protected override bool onBeforeBoss (float deltaTime)
	{
		// Each call steps darkness to 1 and extraEntityFactor to -0.2 at 0.2 per second, and moves
		// the hero to (-300, 0) at half speed with controls paused. It returns false until all
		// three arrive.
		Vector3 targetHero = new Vector3 (-300, 0, HeroScript.player.transform.position.z);
		float targeExtraFactor = -0.2f;
		float extraEntityFactor = LightManagerScript.instance.extraEntityFactor;
		if (!currentDarknessFactor.Equals (1) || targetHero != HeroScript.player.transform.position || !extraEntityFactor.Equals (targeExtraFactor)) {
			currentDarknessFactor = Mathf.MoveTowards (currentDarknessFactor, 1, Time.deltaTime * 0.2f);
			setDarknessFactor (currentDarknessFactor);
			extraEntityFactor = Mathf.MoveTowards (extraEntityFactor, targeExtraFactor, Time.deltaTime * 0.2f);
			LightManagerScript.instance.extraEntityFactor = extraEntityFactor;
			HeroScript.player.isPausedControls = true;
			HeroScript.player.playDefaultAnimation ();
			HeroScript.player.transform.position = Vector3.MoveTowards (HeroScript.player.transform.position, targetHero, Time.deltaTime * HeroScript.player.speed * 0.5f);
			return false;
		} else {
			// The activeInHierarchy test makes the background swap happen on the first completed
			// call only.
			if (stageBackground.activeInHierarchy) {
				stageBackground.SetActive (false);
				bossBackgroundDelegate.gameObject.SetActive (true);
			}
			// Then timer adds 3 more seconds of false results before returning true. timer is not
			// reset here.
			if (timer < 3) {
				timer += Time.deltaTime;
				return false;
			}
		}

		return true;
	}

	protected override void onBossCreated ()
	{
		// The boss object is activated before the light manager reinitialises.
		bossEnemy.gameObject.SetActive (true);
		LightManagerScript.instance.reinit ();

		// A boss-checkpoint start uses the bossBackgroundDelegate created by onBossCheckpoint and
		// shows magma and walls at once. Otherwise riseBossCoroutine plays them.
		if (startType == StageStartType.BOSS_CHECKPOINT) {
			bossBackgroundDelegate.riseMagmaNow ();
			bossBackgroundDelegate.riseWalls ();
			(bossEnemy as DragonBossScript).startBattleNow ();
		} else {
			StartCoroutine (riseBossCoroutine ());
		}
	}

	protected override bool onBossPresentation (float deltaTime, EnemyScript enemy)
	{
		// Presentation is done once the dragon is in none of the ENTERING, WAITING and NONE
		// states.
		return (enemy as DragonBossScript).currentState != DragonBossScript.DragonBossState.ENTERING
		&& (enemy as DragonBossScript).currentState != DragonBossScript.DragonBossState.WAITING
		&& (enemy as DragonBossScript).currentState != DragonBossScript.DragonBossState.NONE;
	}

	protected override void onBoss (float deltaTime)
	{
		// Cannons are reset to white each frame, overriding any albedo tint.
		HeroScript.player.cannonObj.color = Color.white;
		HeroScript.player.cannonBurstedObj.color = Color.white;
		// Below 70 hp the eruption is requested whenever the background is not already shaking.
		if (bossEnemy.hp < 70) {
			if (!bossBackgroundDelegate.isShaking) {
				bossBackgroundDelegate.setImminentEruption ();
			}
		}
	}

	protected override void onCheckpoint ()
	{
		// Offset from the checkpoint to the screen's right edge. For example, a checkpoint at x
		// 2000 with the right edge at 320 gives -1680.
		float currentPlayerX = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint (Vector3.right).x;

		for (int i = 0; i < backgrounds.Length; i++) {
			// Each background is advanced by a fixed 20 times its speed.
			backgrounds [i].postOffset (backgrounds [i].speed * 20);
		}

		enteringGameobject.SetActive (false);

		// Darkness jumps straight to its maximum. The shared value is kept in step, so later fades
		// start from there.
		setDarknessFactor (maxDarknessFactor);
		currentDarknessFactor = maxDarknessFactor;

		// Enemies, triggers and power-ups before the checkpoint x are removed before the enemies
		// are moved.
		EnemiesScript.instance.destroyEnemiesBefore (checkpoint.transform.position.x);
		TriggerBaseScript.destroyTriggerBefore (checkpoint.transform.position.x);
		PowerUpScript.destroyPowerUpsBefore (checkpoint.transform.position.x);

		EnemiesScript.instance.gotoPosition (currentPlayerX);
	}

	protected override void onBossCheckpoint ()
	{
		HeroScript.player.isPausedControls = true;
		for (int i = 0; i < backgrounds.Length; i++) {
			backgrounds [i].gameObject.SetActive (false);
		}

		enteringGameobject.SetActive (false);

		// Created without setInitialPosition, unlike in onEnemiesEnd. onBossCreated uses it right
		// away.
		bossBackgroundDelegate = Instantiate (bossBackgroundPrefab, Vector3.zero, Quaternion.identity).GetComponent<CaveBossBackgroundScript> ();
	}
	#endregion
}

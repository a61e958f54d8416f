/*
 * Runs a scripted cave mini-boss sequence as a trigger: firing it pauses regular enemies, starts
 * an intro laser and enters a small state machine that is polled on every trigger update.
 * STARTBATTLE waits until the intro laser object is destroyed. BATTLE ends when maxTimeBattle runs
 * out or the robot dies. FINALSCENE coordinates the robot and Moises until the robot object is
 * gone, and MOISESTALKS hands control back. changeMiniBossFightState runs one-off setup on
 * entering a state, while updateMiniBossFightState checks the exit conditions, and a coroutine
 * meanwhile raises the flame lighting and dims the hero's lights.
 */
using System.Collections;
using UnityEngine;

public class TRex2DelegateScript : TriggerBaseScript
{
	public CaveStageScript caveScript;
	public bool willLoadTRex;

	public enum eStatesTRexFight
	{
		NONE,
		STARTBATTLE,
		BATTLE,
		FINALSCENE,
		MOISESTALKS
	}

	/// <summary>
	/// NONE until the trigger fires; updates are skipped while it stays NONE.
	/// </summary>
	public eStatesTRexFight miniBossFightState;

	public GameObject roboTRex;
	private RoboTRexScript roboTRexScript;
	public IntroLaserScript introLaserScript;
	public GameObject laserAnchor;
	public float timerBattle;
	public float maxTimeBattle;

	public GameObject trexFlamesObject;
	public LightCasterScript trexLightCaster;

	public MoisesBarbudoScript moisesScript;

	public TriggerAlertaScript trigger;

	void Start()
	{
		// Re-anchors the first alert to the camera's left edge plus 34.5, stored relative to the
		// trigger; e.g. left edge -480 and trigger x 100 give (-480 - 100) + 34.5 = -545.5.
		if (trigger.pos_alertas.Length > 0) {
			Vector3 leftLimit = Camera.main.ViewportToWorldPoint (Vector3.zero);
			trigger.pos_alertas [0] = new Vector3 ((leftLimit.x - trigger.transform.position.x) + 34.5f, trigger.pos_alertas [0].y, trigger.pos_alertas [0].z);
		}
		// Kept hidden until entering STARTBATTLE switches it on.
		trexLightCaster.gameObject.SetActive(false);
	}

	IEnumerator riseFlamesCoroutine ()
	{
		float targetExtra = -0.25f;
		// The inspector intensity becomes the target, and the caster is zeroed so it can ramp up
		// from 0.
		float targetShadeIntensity = trexLightCaster.shadeIntesity;
		trexLightCaster.shadeIntesity = 0f;
		float speed = 2f;
		yield return new WaitForSeconds (1f);
		trexFlamesObject.SetActive (true);
		// Exact comparison ends the loop because MoveTowards lands exactly on the target; at speed
		// 2 a target of 1 takes 0.5 s.
		while (trexLightCaster.shadeIntesity != targetShadeIntensity) {
			trexLightCaster.shadeIntesity = Mathf.MoveTowards (trexLightCaster.shadeIntesity, targetShadeIntensity, Time.deltaTime * speed);
			yield return null;
		}
		// The hero's lights are switched off only after the flames are fully lit.
		HeroLightsScript heroLights = HeroScript.player.GetComponentInChildren<HeroLightsScript> ();
		if (heroLights != null) {
			heroLights.setLightFactor(0f);
			heroLights.gameObject.SetActive (false);
		}
		// Ramps the extra entity factor to -0.25 at 2 per second, e.g. from 0 in 0.125 s.
		while (LightManagerScript.instance.extraEntityFactor != targetExtra) {
			LightManagerScript.instance.extraEntityFactor = Mathf.MoveTowards (LightManagerScript.instance.extraEntityFactor, targetExtra, Time.deltaTime * 2);
			yield return null;
		}
	}

	protected override void onTriggered()
	{
		EnemiesScript.instance.isPaused = true;
		// Cached here because the BATTLE and FINALSCENE steps use it.
		roboTRexScript = roboTRex.GetComponent<RoboTRexScript> ();
		introLaserScript.gameObject.SetActive (true);
		// Moves the laser anchor to the camera's left edge, keeping its y and z.
		laserAnchor.transform.position = new Vector3 (Camera.main.ViewportToWorldPoint (Vector3.zero).x, laserAnchor.transform.position.y, laserAnchor.transform.position.z);
		changeMiniBossFightState (eStatesTRexFight.STARTBATTLE);
	}

	protected override void onTriggerUpdate()
	{
		if (!miniBossFightState.Equals (eStatesTRexFight.NONE)) {
			updateMiniBossFightState ();
		}
	}

	private void updateMiniBossFightState()
	{
		switch (miniBossFightState) {
			case eStatesTRexFight.STARTBATTLE: 
				// Unity's null check is true once the intro laser object is destroyed, which ends
				// the intro.
				if (introLaserScript == null) {
					changeMiniBossFightState (eStatesTRexFight.BATTLE);
				}
				break;
			case eStatesTRexFight.BATTLE:
				timerBattle += Time.deltaTime;
				// Either ending leads to FINALSCENE, but the achievement needs the robot dead
				// within the limit; e.g. with maxTimeBattle 60, a kill at 45 s unlocks it, while
				// reaching 60.01 s does not.
				if (timerBattle > maxTimeBattle || roboTRexScript.entityState.Equals(EntityScript.EntityState.DEAD)) {
					if (timerBattle <= maxTimeBattle) 
						SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_20");
					changeMiniBossFightState (eStatesTRexFight.FINALSCENE);
				}
				break;
			case eStatesTRexFight.FINALSCENE: 
				// The robot attacks only when it waits for Moises, Moises waits for it, and Moises
				// is at 0.8 of the screen width.
				if (roboTRexScript.currentDeadState.Equals(RoboTRexScript.deadStates.WAIT_FOR_MOSES) && moisesScript.currentState.Equals(MoisesBarbudoScript.evStates.WAIT_TREX) && moisesScript.isOnHorizontalPositionOfScreen(0.8f)) {
					roboTRexScript.changeDeadState (RoboTRexScript.deadStates.ATTACK);
					moisesScript.changeState (MoisesBarbudoScript.evStates.ATTACK);
				}
				if (moisesScript.currentState.Equals (MoisesBarbudoScript.evStates.WAITING)) {
					// The first pass after Moises starts WAITING restores darkness, entity
					// lighting and the hero's lights, then puts the robot into REPULSION; later
					// passes only wait for the robot object to be destroyed.
					if (!roboTRexScript.currentDeadState.Equals (RoboTRexScript.deadStates.REPULSION)) {
						caveScript.StartCoroutine (caveScript.setDarknessCoroutine (caveScript.maxDarknessFactor, 1f, 0f));
						LightManagerScript.instance.extraEntityFactor = 0f;
						// The true argument finds the hero lights even though the flame coroutine
						// deactivated them.
						HeroLightsScript heroLights = HeroScript.player.GetComponentInChildren<HeroLightsScript> (true);
						if (heroLights != null) {
							heroLights.gameObject.SetActive (true);
						}
						roboTRexScript.changeDeadState (RoboTRexScript.deadStates.REPULSION);
						Animator trexFlamesAnimator = trexFlamesObject.GetComponent<Animator> ();
						trexFlamesAnimator.Play ("TRexFadingFlamesAnim");
					} else {
						if (roboTRex == null) {
							changeMiniBossFightState (eStatesTRexFight.MOISESTALKS);
						}
					}
				}
				break;
			case eStatesTRexFight.MOISESTALKS:
				moisesScript.changeState (MoisesBarbudoScript.evStates.EXIT);
				// Gives control back to the player and unpauses the enemies that were paused when
				// the trigger fired.
				HeroScript.player.isPausedControls = false;
				EnemiesScript.instance.isPaused = false;
				trexLightCaster.gameObject.SetActive(false);
				break;
		}

	}

	private void changeMiniBossFightState(eStatesTRexFight newstate)
	{
		// Re-entering the current state does nothing, so each setup block runs once per change.
		if (!newstate.Equals (miniBossFightState)) {
			miniBossFightState = newstate;
			switch (miniBossFightState) {
				case eStatesTRexFight.STARTBATTLE: 
					introLaserScript.init ();
					trexLightCaster.gameObject.SetActive (true);
					StartCoroutine (riseFlamesCoroutine());
					caveScript.StartCoroutine(caveScript.setDarknessCoroutine(0.4f, 1f, 1f));
					break;
				case eStatesTRexFight.BATTLE:
					roboTRexScript.setEnemyActive ();
					// Starts the BATTLE timer from zero.
					timerBattle = 0;
					break;
				case eStatesTRexFight.FINALSCENE:
					// Kills the robot and activates Moises for the final scene.
					roboTRexScript.killIt ();
					moisesScript.gameObject.SetActive (true);
					break;
			}
		}
	}
}

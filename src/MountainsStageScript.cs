/*
 * Handles the mountain stage's start, checkpoint and eagle boss transitions through the
 * StageScript hooks. After the last enemies, the sun and clouds sink and fade over five seconds
 * before the background is destroyed. Meanwhile a boss background plays its presentation and
 * widescreen borders appear. Checkpoint starts advance the scrolling layers and sun by the time
 * the skipped distance would take. A boss-checkpoint start removes the scenery, shows the boss
 * background at once and lets onBossCreated start the eagle's battle directly.
 */
using UnityEngine;
using System.Collections;

public class MountainsStageScript: StageScript
{
	#region Public Fields
	public GameObject sun;
	public GameObject farCloud;
	public GameObject bottomCloud;
	public GameObject floatingClouds;

	public GameObject bossBackground;
	public GameObject background;
	public TilesSpritesMoverScript mountains;
	public TilesSpritesMoverScript rainbow;
	public GameObject wideScreenPrefab;
	#endregion

	#region Overrides
	protected override void onStageStart ()
	{
		// Two stored flags are set to 1 and lost credit is set to 0 at each stage start.
		PlayerPrefs.SetInt ("EntryHeroi", 1);
		PlayerPrefs.SetInt ("EntryTsuru", 1);
		GamePersistenceScript.setLostCredit (0);
	}

	protected override void onEnemiesEnd ()
	{
		fadeOutClouds ();

		GameObject bossBackgroundObj = Instantiate (bossBackground, Vector3.zero, Quaternion.identity);
		bossBackgroundObj.GetComponent<BossOneBgScript> ().presentation ();

		GameObject wideScreenObj = Instantiate (wideScreenPrefab, Vector3.zero, Quaternion.identity);
		WidescreenBordersScript wideScreen = wideScreenObj.GetComponent<WidescreenBordersScript> ();
		wideScreen.willHideAutomatic = true;
		// The borders are set to hide themselves, with timeToHide 12.
		wideScreen.timeToHide = 12;
	}

	private void fadeOutClouds ()
	{
		StartCoroutine (_fadedoutClouds ());
	}

	private IEnumerator _fadedoutClouds ()
	{
		float timeToEnd = 0;
		SpriteRenderer[] farCloudSprites = farCloud.GetComponentsInChildren<SpriteRenderer> (true);
		SpriteRenderer[] bottomCloudsSprites = bottomCloud.GetComponentsInChildren<SpriteRenderer> (true);
		SpriteRenderer[] floatingCloudsSprites = floatingClouds.GetComponentsInChildren<SpriteRenderer> (true);
		SpriteRenderer sunSprite = sun.GetComponent<SpriteRenderer> ();
		// Runs for 5 seconds. Alpha drops by deltaTime per frame, so sprites at alpha 1 are
		// transparent after about one second, and RGB is reset to white. The sun sinks at 100 and
		// the far and bottom clouds at 250 units per second, while the floating clouds only fade.
		while (timeToEnd < 5) {
			sun.transform.Translate (Vector3.down * Time.deltaTime * 100);
			sunSprite.color = new Color (1, 1, 1, sunSprite.color.a - Time.deltaTime);

			farCloud.transform.Translate (Vector3.down * Time.deltaTime * 250);
			foreach (SpriteRenderer sprite in farCloudSprites) {
				sprite.color = new Color (1, 1, 1, sprite.color.a - Time.deltaTime);
			}

			bottomCloud.transform.Translate (Vector3.down * Time.deltaTime * 250);
			foreach (SpriteRenderer sprite in bottomCloudsSprites) {
				sprite.color = new Color (1, 1, 1, sprite.color.a - Time.deltaTime);
			}

			foreach (SpriteRenderer sprite in floatingCloudsSprites) {
				sprite.color = new Color (1, 1, 1, sprite.color.a - Time.deltaTime);
			}

			timeToEnd += Time.deltaTime;
			yield return null;
		}
		// After the five seconds the background object is destroyed.
		Destroy (background);
	}

	protected override bool onBossPresentation (float deltaTime, EnemyScript enemy)
	{
		// The hero walks to (-250, 0, 0) at 200 per second, and this returns false while the eagle
		// is still presenting.
		HeroScript.player.transform.position = Vector3.MoveTowards (HeroScript.player.transform.position, new Vector3 (-250, 0, 0), deltaTime * 200);
		AguiaBossScript eagle = enemy as AguiaBossScript;
		if (eagle.isOnPresentation ()) {
			return false;
		}

		return true;
	}

	protected override void onCheckpoint ()
	{
		float xToMove = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint (Vector3.right).x;
		// timeVar is how long the enemies take to scroll xToMove. For example, -1680 at speed 60
		// gives 28, so each layer and the sun move by their own speed times 28.
		float timeVar = Mathf.Abs (xToMove / EnemiesScript.instance.speed);
		mountains.postOffset (mountains.speed * timeVar);
		rainbow.postOffset (rainbow.speed * timeVar);
		sun.transform.position += sun.GetComponent<StageOneSunScript> ().speed * timeVar * Vector3.down;

		EnemiesScript.instance.destroyEnemiesBefore (checkpoint.transform.position.x);
		TriggerBaseScript.destroyTriggerBefore (checkpoint.transform.position.x);
		PowerUpScript.destroyPowerUpsBefore (checkpoint.transform.position.x);

		EnemiesScript.instance.gotoPosition (xToMove);
	}

	protected override void onBossCreated ()
	{
		// Only a boss-checkpoint start skips the eagle's presentation; other starts change nothing
		// here.
		if (startType == StageStartType.BOSS_CHECKPOINT) {
			AguiaBossScript aguiaScript = bossEnemy as AguiaBossScript;
			aguiaScript.startBattleNow ();
		}
	}

	protected override void onBossCheckpoint ()
	{
		// The scenery is destroyed instead of faded, and the boss background is shown at once with
		// controls paused.
		Destroy (sun);
		Destroy (farCloud);
		Destroy (bottomCloud);
		Destroy (floatingClouds);

		Destroy (mountains.gameObject);
		Destroy (rainbow.gameObject);

		HeroScript.player.isPausedControls = true;

		GameObject bossBackgroundObj = Instantiate (bossBackground, Vector3.zero, Quaternion.identity);
		bossBackgroundObj.GetComponent<BossOneBgScript> ().showNow ();
	}
	#endregion

	/// <summary>
	/// Each medal hook unlocks one fixed achievement ID for this stage.
	/// </summary>
	public override void unlockScoreMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_00");
	}

	public override void unlockComboMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_01");
	}

	public override void unlockMasterMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_02");
	}

	public override void unlockPacifistAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_21");
	}
}

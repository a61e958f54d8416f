/*
 * Runs the forest stage's scenery and spider boss setup through the StageScript hooks. A beginning
 * start lowers the background and raises the branches, so goDown can later slide both back to zero
 * and hide the sky. Mist fading and scroll stopping run as coroutines started by public setters.
 * After the last enemies, widescreen borders appear and the scrolling layers slow to a halt and
 * are marked static. The startOnBoss flag, set by onBossCheckpoint, decides in onBossCreated
 * whether the spider presents itself or fights at once.
 */
using UnityEngine;
using System.Collections;

public class ForestStageScript: StageScript
{
	#region Public Fields
	public GameObject webLine;
	public GameObject web;
	public GameObject wideScreen;
	public GameObject background;
	public GameObject mist;

	public TileMoverBaseScript backgroundBranches;
	public TileMoverBaseScript backgroundStalk;
	public TileMoverBaseScript frontTrees;
	public TileMoverBaseScript smallTrees;
	public GameObject sky;

	public bool startOnBoss;
	#endregion

	#region Overrides
	protected override void onStageInited ()
	{
		// Beginning starts move the background to y -550 and the branches to local y 400.
		// Checkpoint starts hide the sky.
		if (startType == StageStartType.BEGINNING) {
			background.transform.position = new Vector3 (background.transform.position.x, -550, background.transform.position.z);
			backgroundBranches.transform.localPosition = new Vector3 (backgroundBranches.transform.position.x, 400, backgroundBranches.transform.position.z);
		} else if (startType == StageStartType.CHECKPOINT) {
			sky.SetActive (false);
		}
	}

	protected override void onEnemiesEnd ()
	{
		GameObject wideScreenObj = Instantiate (wideScreen, Vector3.zero, Quaternion.identity);
		// The borders are set to hide themselves, with timeToHide 10.
		wideScreenObj.GetComponent<WidescreenBordersScript> ().willHideAutomatic = true;
		wideScreenObj.GetComponent<WidescreenBordersScript> ().timeToHide = 10;
		setToStop ();
	}

	protected override void onBossCreated ()
	{
		SpiderBossScript spider = bossEnemy as SpiderBossScript;
		// The web line is placed at the top edge of the viewport at z 1 and the web at z 50. The
		// line object is the clipper's own GameObject.
		spider.webLineClipper = (GameObject)Instantiate (webLine, (Vector3.zero + Vector3.up * Camera.main.ViewportToWorldPoint (Vector3.one).y + Vector3.forward), Quaternion.identity);
		spider.webLine = spider.webLineClipper.gameObject;
		spider.webSprite = (GameObject)Instantiate (web, Vector3.forward * 50, Quaternion.identity);
		// Without a boss checkpoint, both web objects start hidden and the presentation runs.
		// Otherwise the web shows and the battle starts.
		if (!startOnBoss) {
			spider.webSprite.SetActive (false);
			spider.webLine.SetActive (false);
			spider.beginPresentation ();
		} else {
			spider.webSprite.SetActive (true);
			spider.startBattleNow ();
		}
	}

	protected override bool onBossPresentation (float deltaTime, EnemyScript enemy)
	{
		SpiderBossScript spider = bossEnemy as SpiderBossScript;
		// The hero is walked to (-250, 0, 0) at 200 units per second, and this returns false for
		// the rest of the spider's presentation.
		HeroScript.player.transform.position = Vector3.MoveTowards (HeroScript.player.transform.position, new Vector3 (-250, 0, 0), deltaTime * 200);
		if (spider.isOnPresentation) {
			return false;
		}

		return true;
	}

	private IEnumerator goDown ()
	{
		Vector3 bgTreesTarget = new Vector3 (0, 0, backgroundBranches.transform.localPosition.z);
		Vector3 transformTarget = new Vector3 (0, 0, background.transform.position.z);

		float bgTreesSpeed = 20;
		float bgSpeed = 100;
		// The loop ends when the background arrives, so the branches stop wherever they are then.
		// From y -550 at 100 per second that takes 5.5 s, in which the branches move 110 units.
		while (background.transform.position != transformTarget) {
			backgroundBranches.transform.localPosition = Vector3.MoveTowards (backgroundBranches.transform.localPosition, bgTreesTarget, Time.deltaTime * bgTreesSpeed);
			background.transform.position = Vector3.MoveTowards (background.transform.position, transformTarget, Time.deltaTime * bgSpeed);
			yield return null;
		}

		sky.SetActive (false);
	}

	public void setGoDown ()
	{
		StartCoroutine (goDown ());
	}

	private IEnumerator fadeoutMistCoroutine ()
	{
		SpriteRenderer[] sprites = mist.GetComponentsInChildren<SpriteRenderer> (true);
		// Alpha is read from the first sprite only and then applied to all. For example, a
		// starting alpha of 1 fades out in 10 seconds.
		float alpha = sprites [0].color.a;
		while (!alpha.Equals (0)) {
			alpha = Mathf.MoveTowards (alpha, 0, Time.deltaTime * 0.1f);
			for (int i = 0; i < sprites.Length; i++) {
				sprites [i].color = new Color (sprites [i].color.r, sprites [i].color.g, sprites [i].color.b, alpha);
			}
			yield return null;
		}
		mist.SetActive (false);
	}

	private IEnumerator stopCoroutine ()
	{
		// Speeds are cast back to int, so while the step is under 1, frontTrees' speed drops at
		// least 1 per frame. For example, 5 moved by 0.17 becomes 4.83 and truncates to 4.
		while (frontTrees.speed != 0 || smallTrees.speed != 0 || backgroundStalk.speed != 0) {
			frontTrees.speed = (int)Mathf.MoveTowards (frontTrees.speed, 0, Time.deltaTime * 10);
			smallTrees.speed = (int)Mathf.MoveTowards (frontTrees.speed, 0, Time.deltaTime * 5);
			backgroundStalk.speed = (int)Mathf.MoveTowards (frontTrees.speed, 0, Time.deltaTime * 2.5f);
			backgroundBranches.speed = (int)Mathf.MoveTowards (frontTrees.speed, 0, Time.deltaTime * 2.5f);
			yield return null;
		}
		// Once stopped, all four movers are disabled, and they and their sprite objects are
		// flagged static.
		frontTrees.enabled = false;
		smallTrees.enabled = false;
		backgroundStalk.enabled = false;
		backgroundBranches.enabled = false;

		frontTrees.gameObject.isStatic = true;
		SpriteRenderer[] sprites = frontTrees.GetComponentsInChildren<SpriteRenderer> (true);
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].gameObject.isStatic = true;
		}

		smallTrees.gameObject.isStatic = true;
		sprites = smallTrees.GetComponentsInChildren<SpriteRenderer> (true);
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].gameObject.isStatic = true;
		}

		sprites = backgroundStalk.GetComponentsInChildren<SpriteRenderer> (true);
		backgroundStalk.gameObject.isStatic = true;
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].gameObject.isStatic = true;
		}

		sprites = backgroundBranches.GetComponentsInChildren<SpriteRenderer> (true);
		backgroundBranches.gameObject.isStatic = true;
		for (int i = 0; i < sprites.Length; i++) {
			sprites [i].gameObject.isStatic = true;
		}
	}

	public void setFadeoutMist ()
	{
		StartCoroutine (fadeoutMistCoroutine ());
	}

	public void setToStop ()
	{
		StartCoroutine (stopCoroutine ());
	}

	public enum StageTwoState
	{
		NONE,
		FADE_OUT_MIST,
		ON_END,
		WAIT_BATTLE,
	}

	protected override void onCheckpoint ()
	{
		// Offset from the checkpoint to the screen's right edge. It is passed to the enemies after
		// everything before the checkpoint is removed.
		float currentPlayerX = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint (Vector3.right).x;

		EnemiesScript.instance.destroyEnemiesBefore (checkpoint.transform.position.x);
		TriggerBaseScript.destroyTriggerBefore (checkpoint.transform.position.x);
		PowerUpScript.destroyPowerUpsBefore (checkpoint.transform.position.x);

		EnemiesScript.instance.gotoPosition (currentPlayerX);
	}

	protected override void onBossCheckpoint ()
	{
		// startOnBoss is read by onBossCreated. The mist is destroyed and the scrolling layers are
		// paused.
		startOnBoss = true;
		Destroy (mist);
		backgroundBranches.isPaused = true;
		backgroundStalk.isPaused = true;
		frontTrees.isPaused = true;
		smallTrees.isPaused = true;
	}

	/// <summary>
	/// Each medal hook unlocks one fixed achievement ID for this stage.
	/// </summary>
	public override void unlockScoreMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_03");
	}

	public override void unlockComboMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_04");
	}

	public override void unlockMasterMedalAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_05");
	}

	public override void unlockPacifistAchievement ()
	{
		SteamAchievementsScript.instance.UnlockSteamAchievement ("achievement_22");
	}
	#endregion
}

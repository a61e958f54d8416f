/*
 * Runs enemies and bosses through whole stage scenes on the headless engine and checks what they
 * do. Each test builds a scene with StageScene and wires the enemy's fields and child objects by
 * hand before any frame runs. It then advances time with RunUntil, RunFrame or RunSeconds and
 * asserts on states, positions and the active-enemy list. Shared builders put together the boss
 * prefabs and stage parts, ShootUntil steers the hero while pulsing the fire button, and the boss
 * tests that end a stage reuse one defeat check. Removal is detected by comparing with null, which
 * Object equality makes true once a Destroy has taken effect at the end of a frame.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>Enemies and the first four bosses in a stage scene (see StageScene).</summary>
public class EnemyBossTests : EngineTest
{
	/// <summary>An enemy cannon shooting the given shot to the left.</summary>
	static CannonScript LeftCannon(Transform owner, params GameObject[] shots)
	{
		CannonScript cannon = StageScene.EnemyCannon(owner, shots);
		// A half turn about y reverses the cannon's facing, so the enemy's shots head left toward
		// the hero's side.
		cannon.transform.Rotate(Vector3.up, 180);
		return cannon;
	}

	/// <summary>
	/// A ship that shoots through its cannon dies to the hero's shots, a meteor that only
	/// moves leaves the screen and is removed, a grave (lined up under the meteor by the group)
	/// spawns enemies from its spawn point, and a mimic the hero comes near opens to spawn from its own.
	/// </summary>
	[Fact]
	public void EnemiesEnterActAndDieToTheHeroOrLeaveTheScreen()
	{
		// The same shot prefab goes both to Build and to the ship's cannon below; the later
		// EnemyShots count shows those shots reaching the scene.
		GameObject enemyShot = StageScene.Shot<AguiaSimpleShotScript>("EnemyShotPrefab", new Vector3(400, 0, 0), 1, 0.1f);
		StageScene s = StageScene.Build<StageScript>(null, enemyShot);
		s.enemy.transform.position = new Vector3(720, 300, 0);
		// The ship, meteor, grave and mimic all share this one group, and RunUntil below waits for
		// the ship's activation before checking the others.
		Transform group = s.Group(900);

		NaveBurterScript ship = StageScene.Entity<NaveBurterScript>("Ship", 64, group);
		// Two hits are needed: the hero fires twice, 0.3 s apart, before the ship is expected
		// dead.
		ship.hp = 2;
		ship.team = EntityScript.TeamType.ENEMIES;
		// One shot every 0.3 s, so the first enemy shot should show well within the one-second
		// wait further down.
		ship.delayShot = 0.3f;
		ship.speedShot = 400;
		ship.cannon = new[] { LeftCannon(ship.transform, enemyShot).gameObject };

		MeteorScript meteor = StageScene.Entity<MeteorScript>("Meteor", 48, group);
		meteor.transform.localPosition = new Vector3(0, 250, 0);
		// The Direction child at x -100 points the meteor to the left; for that heading the first
		// assertion expects OUT_X_RIGHT as its dead condition.
		meteor.direction = Child("Direction", meteor.transform, new Vector3(-100, 0, 0));
		meteor.spriteObject = Child("Sprite", meteor.transform);
		// With no sub-meteors, this meteor only moves.
		meteor.subMeteorsObjects = new GameObject[0];
		meteor.speedMultiplier = 2;
		meteor.rotationMultiplier = 0.01f;

		GraveScript grave = StageScene.Entity<GraveScript>("Grave", 48, group);
		// The GroupScript on the group itself lines its members up: with distanceY -500 and the
		// meteor at local y 250, the grave is expected at y -250.
		GroupScript line = group.gameObject.AddComponent<GroupScript>();
		line.isAtive = true;
		line.distanceY = -500;
		meteor.gameObject.AddComponent<GroupScript>();
		grave.gameObject.AddComponent<GroupScript>();
		grave.hp = 100;
		grave.delay = 0.5f;
		// The enemy type is named by string and must match the spawn point's prefab type; a type
		// with no matching prefab gets null, as the spawn-point test shows.
		grave.enemyToSpawn = "WaveEnemyScript";
		GameObject wave = StageScene.EnginePrefab<WaveEnemyScript>("Wave", 32);
		wave.GetComponent<WaveEnemyScript>().speed = 600;
		wave.GetComponent<WaveEnemyScript>().upperHeight = 250;
		// AFTER_CAMERA lets the flyer cross the screen before removal, and the test later waits
		// for it to be gone.
		wave.GetComponent<WaveEnemyScript>().deadCondition = EnemyScript.DeadCondition.AFTER_CAMERA;
		grave.enemySpawnPointScript = Child("SpawnPoint", grave.transform).AddComponent<EnemySpawnPointScript>();
		grave.enemySpawnPointScript.availableGameObjects = new[] { wave };
		// One wave enemy in this pool, so the grave can hand out a single flyer.
		grave.enemySpawnPointScript.count = new[] { 1 };

		MimicScript mimic = StageScene.Entity<MimicScript>("Mimic", 48, group);
		mimic.transform.localPosition = new Vector3(200, -150, 0);
		mimic.hp = 100;
		mimic.gameObject.AddComponent<Animator>();
		// 1400 units is wide enough for the mimic, placed 200 right and 150 down in the group, to
		// count as near once it is on screen.
		mimic.distanceToAttack = 1400;
		mimic.spawnPointPrefab = Child("MimicSpawnPoint", mimic.transform);
		EnemySpawnPointScript mimicPoint = mimic.spawnPointPrefab.AddComponent<EnemySpawnPointScript>();
		mimicPoint.availableGameObjects = new[] { wave };
		mimicPoint.count = new[] { 1 };
		// spawnedEnemies and orderOfSpawn pick the wave prefab, index 0, as the enemy the mimic
		// releases.
		mimic.spawnedEnemies = new[] { wave };
		mimic.orderOfSpawn = new[] { 0 };

		// At this moment the meteor must already be in the active list with its dead condition
		// set, while the grave is not in the list.
		RunUntil(() => ship.isActive);
		Assert.Equal(EnemyScript.DeadCondition.OUT_X_RIGHT, meteor.deadCondition);
		Assert.Contains(meteor, s.activeEnemies.arrayActEnemies);
		Assert.DoesNotContain(grave, s.activeEnemies.arrayActEnemies);

		// the ship fires from the pool, the grave spawns a flyer
		RunUntil(() => StageScene.EnemyShots<BaseShotScript>() > 0, 1);
		// Read after activation: 500 below the meteor's local 250, the position the group line
		// produces.
		Assert.Equal(-250, grave.transform.position.y);
		WaveEnemyScript flyer = null;
		// The assignment inside the lambda keeps the enemy it finds for the checks that follow.
		RunUntil(() => (flyer = UnityEngine.Object.FindObjectOfType<WaveEnemyScript>()) != null, 1);
		Assert.True(flyer.isActive);
		// A spawned enemy sits at the scene root, not under the grave or its spawn point.
		Assert.Null(flyer.transform.parent);
		Assert.Contains(flyer, s.activeEnemies.arrayActEnemies);

		// the mimic on screen opens; its animation's event spawns
		RunUntil(() => mimic.currentState == MimicScript.evStates.SPAWN, 2);
		// The mimic's opening shows in its Animator flag.
		Assert.True(mimic.GetComponent<Animator>().GetBool("mimic-attack"));
		// spawnEnemy is called directly, in place of the animation event that would call it.
		mimic.spawnEnemy();
		// The mimic's enemy is the WaveEnemyScript that is not the grave's flyer.
		WaveEnemyScript opened = Array.Find(UnityEngine.Object.FindObjectsOfType<WaveEnemyScript>(), w => w != flyer);
		Assert.True(opened.isActive);
		// Spawned by the mimic, the condition is OUT_CAMERA, not the prefab's AFTER_CAMERA.
		Assert.Equal(EnemyScript.DeadCondition.OUT_CAMERA, opened.deadCondition);

		// two of the hero's shots kill the ship
		s.Fire();
		// Spacing the two presses by 0.3 s gives two separate shots against the ship's hp of 2.
		EngineHost.RunSeconds(0.3f);
		s.Fire();
		RunUntil(() => ship.entityState == EntityScript.EntityState.DEAD, 2);
		Assert.DoesNotContain(ship, s.activeEnemies.arrayActEnemies);
		// A destroyed object compares equal to null once its Destroy is applied at the end of a
		// frame, so this waits for the actual removal.
		RunUntil(() => ship == null, 5);

		// the flyer and the meteor leave on the left and are removed
		RunUntil(() => flyer == null, 5);
		RunUntil(() => meteor == null, 5);
		Assert.DoesNotContain(meteor, s.activeEnemies.arrayActEnemies);
		// Only the ship counts: the meteor and the flyer leave without being killed, so the total
		// score is 1.
		Assert.Equal(1, s.main.getTotalScore());
	}

	/// <summary>
	/// Alerts: a trigger on the track hands out the pooled alerts when it comes on screen,
	/// logs when the pool runs dry, and the alerts go back to the pool after their lifetime.
	/// </summary>
	[Fact]
	public void AnAlertTriggerShowsPooledAlertsThatReturnAfterTheirLifetime()
	{
		StageScene s = StageScene.Build();
		// A pool of two alerts against three positions on the trigger, so the third request finds
		// the pool empty.
		AlertManagerScript manager = StageScene.Alerts(2);
		// Placed at x 700 on the track, the trigger comes on screen as the track moves, and the
		// first wait expects it to be gone afterwards.
		TriggerAlertaScript trigger = Child("AlertTrigger", s.track.transform, new Vector3(700, 0, 0)).AddComponent<TriggerAlertaScript>();
		trigger.pos_alertas = new[] { new Vector3(-100, 100, 0), new Vector3(-100, -100, 0), new Vector3(-100, 0, 0) };

		RunUntil(() => trigger == null, 2);
		// The third position finds no alert left; this logged error is expected and is not a
		// failure.
		ExpectError("No alerts!");
		// Inactive children are included (true) and then filtered, so only the alerts handed out
		// are counted.
		AlertScript[] shown = Array.FindAll(manager.GetComponentsInChildren<AlertScript>(true), a => a.gameObject.activeSelf);
		Assert.Equal(2, shown.Length);
		// At least one AudioSource must be on the scene's audio object once the alerts show.
		Assert.True(s.audio.GetComponents<AudioSource>().Length > 0);
		EngineHost.RunSeconds(0.3f);
		// After 0.3 s the first alert has grown past half its size.
		Assert.True(shown[0].transform.localScale.x > 0.5f);

		EngineHost.RunSeconds(1);
		// 1.3 s after showing, each handed-out alert is inactive and back in the pool.
		Assert.DoesNotContain(shown, a => a.gameObject.activeSelf);
		AlertScript again = manager.provideAlert();
		Assert.Contains(again, shown);
		// A reused alert comes back with its x and y scale at 0 and z at 1, ready to grow again.
		Assert.Equal(new Vector3(0, 0, 1), again.transform.localScale);
	}

	/// <summary>
	/// Path movers: a crab steps along the points of its transporter's text asset, one a
	/// fixed step, and shoots from the pool on the way. Repeating, it starts again before the last
	/// point; in ping-pong it reaches the last point and walks back to the first.
	/// </summary>
	[Theory]
	[InlineData(BezierTransporterScript.EModes.evRepeat)]
	[InlineData(BezierTransporterScript.EModes.evPingPong)]
	public void ACrabWalksThePointsOfItsTextAssetAndShoots(BezierTransporterScript.EModes mode)
	{
		GameObject enemyShot = StageScene.Shot<AguiaSimpleShotScript>("EnemyShotPrefab", new Vector3(400, 0, 0), 1, 0.1f);
		StageScene s = StageScene.Build<StageScript>(null, enemyShot);
		// With the track at speed 0 the group stays put, so the crab's motion comes only from its
		// path.
		s.track.speed = 0;
		Transform group = s.Group(200);
		// The crab is parented to the curve and the samples read its local x, so they compare
		// directly with the x values of the text points.
		BezierMultiCurveScript curve = StageScene.Curve(Child("Curve", group), new Vector3(0, 0, 0), new Vector3(0, 200, 0));
		CrabScript crab = StageScene.Entity<CrabScript>("Crab", 32, curve.transform);
		crab.team = EntityScript.TeamType.ENEMIES;
		crab.hp = 5;
		// A 0.05 s delay between shots makes at least one enemy shot certain during the eight
		// samples.
		crab.delay = 0.05f;
		crab.cannonsObjects = new[] { LeftCannon(crab.transform, enemyShot).gameObject };
		crab.lineTransp = crab.gameObject.AddComponent<BezierTransporterScript>();
		crab.lineTransp.lineObject = curve.gameObject;
		// Four points, one per line, with x at 10, 20, 30 and 40.
		crab.lineTransp.discretePointsSource = new TextAsset("10 0 0\n20 5 0\n30 10 0\n40 15 0\n");
		crab.lineTransp.mode = mode;

		RunUntil(() => crab.isActive, 1);
		EngineHost.RunFrame();
		// Four lines of text give four points; the trailing newline adds none.
		Assert.Equal(4, crab.lineTransp.discretePoints.Count);
		// Eight samples, one fixed step each, cover a full pass over the four points and part of
		// the next.
		float[] xs = new float[8];
		for (int i = 0; i < xs.Length; i++)
		{
			float fixedTime = Time.fixedTime;
			while (Time.fixedTime == fixedTime) EngineHost.RunFrame();
			xs[i] = crab.transform.localPosition.x;
		}
		Assert.Contains(20f, xs);
		Assert.Contains(30f, xs);
		Assert.Contains(10f, xs);
		// Only ping-pong is expected to reach x 40; in repeat mode 40 must not appear in any of
		// the eight samples.
		Assert.Equal(mode == BezierTransporterScript.EModes.evPingPong, xs.Contains(40f));
		Assert.True(StageScene.EnemyShots<BaseShotScript>() > 0);
	}

	/// <summary>
	/// Checks the defeat: the explosion goes off over the dying boss and the stage loads its next
	/// scene; a hero never hit has won the master medal.
	/// </summary>
	static void AssertDefeatExplodesAndEndsTheStage(StageScene s, EnemyScript boss, string masterMedalAchievement, int fullHp = 3)
	{
		// Called right after the boss is dead and before more time passes, so the stage must
		// already be ending.
		Assert.Equal(StageScript.StageState.ON_ENDING, s.stage.state);
		bool unlocked;
		Steamworks.SteamUserStats.GetAchievement(masterMedalAchievement, out unlocked);
		// The achievement must be unlocked exactly when the hero still has fullHp (3 unless
		// given); a hero who was hit must not have it.
		Assert.Equal(s.hero.hp == fullHp, unlocked);
		BossExplosionScript boom = UnityEngine.Object.FindObjectOfType<BossExplosionScript>();
		// The explosion found by type must be the one made for this boss.
		Assert.Same(boss.gameObject, boom.entity);
		EngineHost.RunSeconds(0.5f);
		// After 0.5 s the explosion hangs under the boss, and at least one active burst sits away
		// from its centre.
		Assert.Same(boss.transform, boom.transform.parent);
		Assert.Contains(boom.GetComponentsInChildren<MegaExplosion>(), m => m.gameObject.activeSelf && m.transform.position != boom.transform.position);
		// By then the boss's sprite is tinted away from white.
		Assert.NotEqual(Color.white, boss.getSpriteColor());
		// No scene has loaded yet; the next load is awaited for up to 20 s, and the first scene
		// loaded must be StageSelection.
		Assert.Empty(EngineHost.LoadedScenes);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 20);
		Assert.Equal("StageSelection", EngineHost.LoadedScenes[0]);
		// A new persistence object must report the saved stage index as 1.
		Assert.Equal(1, new GamePersistenceScript().getLastStageIndex());
	}

	internal static GameObject EaglePrefab(GameObject shot, GameObject triple)
	{
		// The eagle's cannon gets both the single shot and the triple shuriken prefabs, and faces
		// left like the other enemy cannons.
		GameObject eagle = StageScene.BossPrefab<AguiaBossScript>("Aguia", 96, 2);
		AguiaBossScript script = eagle.GetComponent<AguiaBossScript>();
		script.cannon = LeftCannon(eagle.transform, shot, triple);
		script.trail = Child("Trail", eagle.transform);
		script.trail.SetActive(false);
		script.deadType = EnemyScript.DeadType.CUSTOM;
		// With FALLSHOT alone in the strategy, the fight sticks to the one attack the test waits
		// for.
		script.strategy = new[] { AguiaBossScript.evAttacks.FALLSHOT };
		script.speedEnterScene = new Vector3(800, 0, 0);
		script.speedEnterBattle = new Vector3(-400, 0, 0);
		script.speedFallShotUp = new Vector3(0, 300, 0);
		// Rising at 300 and falling at only 5 a second, the eagle stays long in the dive, where
		// the test fires at it.
		script.speedFallShotDown = new Vector3(0, -5, 0);
		script.fatorFallShot = 1;
		script.timeOfDirectShotinFallShot = 5;
		// Three separate AudioSources, one for each sound field.
		script.aguiaGritoSound = eagle.AddComponent<AudioSource>();
		script.aguiaAsasSound = eagle.AddComponent<AudioSource>();
		script.aguiaTackleSound = eagle.AddComponent<AudioSource>();
		script.lifeBar = StageScene.LifeBar();
		script.explosionPrefab = StageScene.BossExplosion();
		return eagle;
	}

	internal static GameObject BossOneBackground()
	{
		GameObject bg = EngineHost.NewPrefab("BossOneBg");
		GameObject[] parts = new GameObject[5];
		string[] names = { "TopNear", "TopFar", "BottomNear", "BottomFar", "Lightning" };
		// Children are made in the order of names, so parts[i] matches the field it is assigned to
		// below.
		for (int i = 0; i < 5; i++) parts[i] = Child(names[i], bg.transform);
		BossOneBgScript script = bg.AddComponent<BossOneBgScript>();
		script.topNearCloud = parts[0];
		script.topFarCloud = parts[1];
		script.bottomNearCloud = parts[2];
		script.bottomFarCloud = parts[3];
		script.lightning = parts[4];
		script.speed = 200;
		return bg;
	}

	/// <summary>
	/// At the end of the mountains track the eagle comes in, fills its life bar, dives
	/// shooting from the pool, falls to the hero's shots and explodes, and the stage ends.
	/// </summary>
	[Fact]
	public void TheEagleAttacksFromThePoolAndItsDefeatExplodesAndEndsTheStage()
	{
		GameObject eagleShot = StageScene.Shot<AguiaSimpleShotScript>("SimpleShotAguiaPrefab", new Vector3(550, 0, 0), 1, 0.1f);
		GameObject triple = StageScene.Shot<AguiaSimpleShotScript>("TripleAguiaShurikenPrefab", new Vector3(550, 0, 0), 1, 0.1f);
		// The callback fills the stage's parts before the scene starts; the eagle prefab becomes
		// the boss the stage brings on at the end of its track.
		StageScene s = StageScene.Build<MountainsStageScript>((m, sc) =>
		{
			m.sun = StageScene.SpriteObject("Sun", 64);
			m.farCloud = StageScene.SpriteObject("FarCloud", 64);
			m.bottomCloud = StageScene.SpriteObject("BottomCloud", 64);
			m.floatingClouds = StageScene.SpriteObject("FloatingClouds", 64);
			m.background = new GameObject("Background");
			m.bossBackground = BossOneBackground();
			m.wideScreenPrefab = StageScene.BordersPrefab();
			m.bossGameObject = EaglePrefab(eagleShot, triple);
		}, eagleShot);
		MountainsStageScript stage = (MountainsStageScript)s.stage;
		// The defeat check reads a Steam achievement, so an achievements object is put in the
		// scene first.
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();
		s.enemy.transform.position = new Vector3(720, 300, 0);

		// Up to 8 s of track before the presentation, then up to 15 s of presentation, during
		// which the life bar fills.
		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS_PRESENTATION, 8);
		AguiaBossScript eagle = (AguiaBossScript)s.stage.bossEnemy;
		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS, 15);
		Assert.True(eagle.aguiaLifeBar.isFilled());
		// By the fight the hero has been set at x -250, within 1 unit.
		Assert.Equal(-250, s.hero.transform.position.x, 1);
		Assert.True(UnityEngine.Object.FindObjectOfType<BossOneBgScript>().lightning.activeSelf);

		RunUntil(() => eagle.currentState == AguiaBossScript.evStates.FALLSHOT_DOWN, 5);
		// Once the dive starts the stage's background object has been destroyed, hence the null
		// comparison.
		Assert.True(stage.background == null);
		RunUntil(() => StageScene.EnemyShots<BaseShotScript>() > 0, 1);

		// The hero is moved to the eagle's height so that both shots, 0.3 s apart, can hit.
		s.hero.transform.position = new Vector3(-250, eagle.transform.position.y, 0);
		s.Fire();
		EngineHost.RunSeconds(0.3f);
		s.Fire();
		RunUntil(() => eagle.entityState == EntityScript.EntityState.DEAD, 2);
		AssertDefeatExplodesAndEndsTheStage(s, eagle, "achievement_02");
	}

	/// <summary>
	/// Keeps the hero at the boss's height and heroX (200 units left of the boss when NaN),
	/// firing, until done.
	/// </summary>
	static void ShootUntil(StageScene s, EnemyScript boss, Func<bool> done, float seconds, float heroX = float.NaN)
	{
		// At most seconds × 60 frames, each 1/60 s; done is tested before every frame, so a goal
		// already reached stops the loop at once.
		for (int i = 0; i < seconds * 60 && !done(); i++)
		{
			// E.g. with the boss at x 300 and heroX NaN the hero goes to 100; a given heroX such
			// as -560 is used as it is.
			float x = float.IsNaN(heroX) ? boss.transform.position.x - 200 : heroX;
			// Only x and y follow the boss each frame; the hero's z is kept.
			s.hero.transform.position = new Vector3(x, boss.transform.position.y, s.hero.transform.position.z);
			// Pressed on even frames and released on odd ones, so the button goes down again every
			// other frame.
			EngineHost.SetButton("Atirar", i % 2 == 0);
			EngineHost.RunFrame();
		}
		// Released before the assertion so that no later frame keeps firing.
		EngineHost.SetButton("Atirar", false);
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	static void ShootUntilDead(StageScene s, EnemyScript boss, float seconds, float heroX = float.NaN)
	{
		// Dead means entityState DEAD; the boss object can still be in the scene.
		ShootUntil(s, boss, () => boss.entityState == EntityScript.EntityState.DEAD, seconds, heroX);
	}

	static GameObject SeaHorsePrefab()
	{
		GameObject horse = StageScene.EnginePrefab<SeaHorseScript>("SeaHorse", 96);
		SeaHorseScript script = horse.GetComponent<SeaHorseScript>();
		GameObject bubble = EngineHost.NewPrefab("Bubble");
		bubble.AddComponent<SpriteRenderer>().sprite = StageScene.Square(8);
		// Nine spawners share one bubble prefab; its clones are named Bubble(Clone) and carry a
		// SpriteRenderer, which is what the test counts.
		script.bubbleSpawners = new GameObject[9];
		for (int i = 0; i < 9; i++)
		{
			script.bubbleSpawners[i] = Child("Bubbles" + i, horse.transform);
			BubbleSpawnerScript spawner = script.bubbleSpawners[i].AddComponent<BubbleSpawnerScript>();
			spawner.bubblePrefab = bubble;
			spawner.spawnRate = 0.1f;
		}
		GameObject fish = StageScene.EnginePrefab<PeixeNervosoScript>("Peixe", 32);
		fish.GetComponent<PeixeNervosoScript>().team = EntityScript.TeamType.ENEMIES;
		// Each fish moves on a BezierLineTransporter of its own, along the line prefab the horse
		// is given below.
		fish.GetComponent<PeixeNervosoScript>().lineTransp = fish.AddComponent<BezierLineTransporter>();
		script.spawnedEnemy = fish;
		script.spawner = Child("FishSpawner", horse.transform).AddComponent<EnemySpawnPointScript>();
		script.spawner.availableGameObjects = new[] { fish };
		// Nine fish in the spawner's pool, released one per wave.
		script.spawner.count = new[] { 9 };
		script.bezierLinePrefab = StageScene.Curve(EngineHost.NewPrefab("FishLine"), Vector3.zero, new Vector3(-300, 0, 0)).gameObject;
		script.enemiesPerWave = 1;
		script.timeBetweenSpawn = 0.1f;
		script.timeBetweenWaves = 0.1f;
		script.peixeSpeed = 0.5f;
		script.hp = 3;
		script.team = EntityScript.TeamType.ENEMIES;
		script.deadType = EnemyScript.DeadType.CUSTOM;
		script.gridOffset = 20;
		script.enterSpeed = 600;
		script.enterDelayTimer = 0.2f;
		script.numberMovements = 1;
		script.delayBetweenMovements = 0.2f;
		script.pathDuration = 0.3f;
		script.lifebarPrefab = StageScene.LifeBar();
		script.explosionPrefab = StageScene.BossExplosion();
		return horse;
	}

	/// <summary>
	/// At the end of the ocean track the sea horse comes in through its bubbles and an
	/// alert, hops the grid opening bubble spawners, sends fish from its spawner along the lines,
	/// falls to the hero's shots and explodes, and the stage ends.
	/// </summary>
	[Fact]
	public void TheSeaHorseHopsSendsItsFishAndItsDefeatExplodesAndEndsTheStage()
	{
		StageScene s = StageScene.Build<OceanStageScript>((ocean, sc) =>
		{
			StageScene.OceanParts(ocean);
			ocean.wideScreen = StageScene.BordersPrefab();
			ocean.bossGameObject = SeaHorsePrefab();
		});
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();
		AlertManagerScript alerts = StageScene.Alerts(3);
		s.enemy.transform.position = new Vector3(720, 300, 0);

		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS_PRESENTATION, 8);
		SeaHorseScript horse = (SeaHorseScript)s.stage.bossEnemy;
		// By the presentation the ocean stage has switched on its boss background.
		Assert.True(((OceanStageScript)s.stage).bossBg.activeSelf);
		RunUntil(() => Array.Exists(alerts.GetComponentsInChildren<AlertScript>(), a => a.gameObject.activeSelf), 5);
		// While the alert shows, the horse's collider is off and the hero's controls are paused.
		Assert.False(horse.GetComponent<BoxCollider>().enabled);
		Assert.True(s.hero.isPausedControls);
		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS, 10);
		Assert.True(horse.GetComponent<BoxCollider>().enabled);
		// When the fight starts the horse is at grid index 5, so a later change of index shows a
		// hop.
		Assert.Equal(5, horse.currentIndex);
		int bubbles = Array.FindAll(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("Bubble")).Length;
		Assert.True(bubbles > 0);

		RunUntil(() => horse.currentState == SeaHorseScript.EStates.evPath, 3);
		RunUntil(() => horse.currentIndex != 5, 3);
		// More bubbles after the hop than before it, so a further spawner has opened.
		Assert.True(Array.FindAll(UnityEngine.Object.FindObjectsOfType<SpriteRenderer>(), r => r.name.StartsWith("Bubble")).Length > bubbles);
		RunUntil(() => horse.currentState == SeaHorseScript.EStates.evSing, 5);
		PeixeNervosoScript fish = null;
		RunUntil(() => (fish = UnityEngine.Object.FindObjectOfType<PeixeNervosoScript>()) != null, 1);
		Assert.True(fish.isActive);
		Assert.Contains(fish, s.activeEnemies.arrayActEnemies);

		// Up to 10 s of steered fire to bring the horse down.
		ShootUntilDead(s, horse, 10);
		AssertDefeatExplodesAndEndsTheStage(s, horse, "achievement_08");
	}

	static TileMoverBaseScript Layer(string name)
	{
		TileMoverBaseScript layer = new GameObject(name).AddComponent<TileMoverBaseScript>();
		// The spider test expects the front trees' layer to end at speed 0 and disabled once the
		// fight starts.
		layer.speed = 20;
		return layer;
	}

	static void ForestParts(ForestStageScript forest)
	{
		forest.background = new GameObject("Background");
		forest.mist = StageScene.SpriteObject("Mist", 64);
		forest.sky = new GameObject("Sky");
		forest.backgroundBranches = Layer("Branches");
		forest.backgroundStalk = Layer("Stalk");
		forest.frontTrees = Layer("FrontTrees");
		forest.smallTrees = Layer("SmallTrees");
		forest.wideScreen = StageScene.BordersPrefab();
		GameObject line = EngineHost.NewPrefab("WebLine");
		line.AddComponent<SpriteRenderer>().sprite = StageScene.Square(16);
		// The web line is clipped to a 16 × 720 rect.
		line.AddComponent<SpriteClipperScript>().rectBounds = new Rect(0, 0, 16, 720);
		forest.webLine = line;
		GameObject web = EngineHost.NewPrefab("Web");
		GameObject[] parts = { StageScene.SpriteObject("Clip1", 16, web.transform), StageScene.SpriteObject("Clip2", 16, web.transform), Child("Final", web.transform) };
		// The final web sprite starts hidden.
		parts[2].SetActive(false);
		WebClipperScript clipper = web.AddComponent<WebClipperScript>();
		clipper.spriteClipper1 = parts[0].AddComponent<SpriteClipperScript>();
		clipper.spriteClipper2 = parts[1].AddComponent<SpriteClipperScript>();
		clipper.finalSprite = parts[2];
		clipper.speed = 2000;
		forest.web = web;
	}

	static GameObject SpiderPrefab()
	{
		GameObject spider = StageScene.BossPrefab<SpiderBossScript>("Spider", 96, 4);
		spider.AddComponent<AudioSource>();
		SpiderBossScript script = spider.GetComponent<SpiderBossScript>();
		script.deadType = EnemyScript.DeadType.CUSTOM;
		script.speed = 300;
		script.RINGS = 3;
		script.POLYGON_SIZE = 6;
		script.WEB_OFFSET = 60;
		// Four troop slots, filled by the spider; the test later reads slot 0.
		script.spiderTroops = new GameObject[4];
		script.spiderTroopsPrefab = StageScene.EnginePrefab<SpiderTroopScript>("SpiderTroop", 32);
		script.spiderTroopsPrefab.GetComponent<SpiderTroopScript>().speed = 200;
		script.spiderTroopsPrefab.GetComponent<SpiderTroopScript>().hp = 1;
		// The troop prefab is marked active, so each copy of it starts active.
		script.spiderTroopsPrefab.GetComponent<SpiderTroopScript>().isActive = true;
		script.lifebarPrefab = StageScene.LifeBar();
		script.bossExplosionPrefab = StageScene.BossExplosion();
		// the web is laid out in the editor and kept in the prefab
		script.initializeWebPath();
		return spider;
	}

	/// <summary>
	/// At the end of the forest track the spider lets itself down on its thread, spins its
	/// web, runs it after the hero on the al/ graph, sends its troops at the health thresholds,
	/// falls to the hero's shots and explodes, and the stage ends.
	/// </summary>
	[Fact]
	public void TheSpiderHuntsOnItsWebSendsTroopsAndItsDefeatExplodesAndEndsTheStage()
	{
		GamePersistenceScript save = new GamePersistenceScript();
		// 30 extra hearts are saved before the scene is built, and the defeat check is later given
		// 30 as the full health the medal depends on.
		save.extraHearts = 30;
		save.saveAll();
		StageScene s = StageScene.Build<ForestStageScript>((forest, sc) =>
		{
			ForestParts(forest);
			forest.bossGameObject = SpiderPrefab();
		});
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();
		ForestStageScript stage = (ForestStageScript)s.stage;
		s.enemy.transform.position = new Vector3(720, 300, 0);

		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS_PRESENTATION, 8);
		// By the presentation the forest background has gone down to y -550.
		Assert.Equal(-550, stage.background.transform.position.y);
		SpiderBossScript spider = (SpiderBossScript)s.stage.bossEnemy;
		Assert.False(spider.webSprite.activeSelf);
		RunUntil(() => spider.webSprite.activeSelf, 10);
		// Once the web shows, the spider stands at the origin in x and y; z is left out of the
		// comparison.
		Assert.Equal(Vector3.zero, new Vector3(spider.transform.position.x, spider.transform.position.y, 0));
		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS, 5);
		Assert.Equal(0, stage.frontTrees.speed);
		Assert.False(stage.frontTrees.enabled);
		RunUntil(() => spider.state == SpiderBossScript.SpiderBossState.PURSUING_HERO, 5);
		RunUntil(() => !spider.isOutOfScreen(), 5);

		SpiderTroopScript troop = null;
		// The condition keeps the first troop as it checks it; the hero holds x -560 while firing,
		// for up to 30 s.
		ShootUntil(s, spider, () => spider.hasSentTroops && (troop = spider.spiderTroops[0].GetComponent<SpiderTroopScript>()).gameObject.activeSelf, 30, -560);
		Assert.True(spider.level1);
		Assert.Same(spider, troop.bossSpider);
		Assert.Contains(troop, s.activeEnemies.arrayActEnemies);
		Vector3 troopAt = troop.transform.position;
		EngineHost.RunSeconds(0.2f);
		// 0.2 s later the troop has moved.
		Assert.NotEqual(troopAt, troop.transform.position);
		ShootUntilDead(s, spider, 60, -560);
		Assert.True(spider.level2);
		AssertDefeatExplodesAndEndsTheStage(s, spider, "achievement_05", 30);
	}

	static BruxaSafadaScript Witch(Transform group)
	{
		BruxaSafadaScript witch = StageScene.Entity<BruxaSafadaScript>("Bruxa", 80, group);
		witch.gameObject.AddComponent<AudioSource>();
		witch.team = EntityScript.TeamType.ENEMIES;
		witch.hp = 3;
		witch.enterSpeed = new Vector3(-900, 0, 0);
		witch.reenterSpeed = new Vector3(-300, 0, 0);
		witch.floatSpeed = new Vector3(-50, 100, 0);
		witch.xFloatLimit = new Vector2(-100, 100);
		witch.numProjectiles = 3;
		witch.tackleAudioClip = StageScene.Clip(1);
		witch.shotAudioClip = StageScene.Clip(1);
		// The cannon gets an empty projectile array; the witch's three magic shots are set up
		// separately below.
		witch.cannon = Child("Cannon", witch.transform, new Vector3(40, 0, 0));
		witch.cannon.AddComponent<CannonScript>().projeteis = new GameObject[0];
		witch.arrayProjectiles = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			BruxaShotScript shot = StageScene.Entity<BruxaShotScript>("MagicShot" + i, 32, witch.transform);
			// Each magic shot is a trigger collider and starts as a child of the witch; the test
			// later expects it at the scene root once released.
			shot.GetComponent<BoxCollider>().isTrigger = true;
			shot.team = EntityScript.TeamType.ENEMIES;
			shot.bruxa = witch.gameObject;
			shot.spriteObject = Child("Sprite", shot.transform);
			shot.factorGrowth = 3;
			shot.rotationGrowth = 10;
			shot.waveSpeed = new Vector3(1, 1, 0);
			shot.escalarFollowSpeed = 150;
			shot.waveDeaccel = 300;
			shot.distance2Follow = 150;
			shot.followOffsetDelay = 1;
			witch.arrayProjectiles[i] = shot.gameObject;
		}
		return witch;
	}

	/// <summary>
	/// The witch: her delegate stops the forest track while she flies through, turns back
	/// and floats firing her magic shots as her health drops; her defeat starts the track again,
	/// her shots shrink away and the forest goes down.
	/// </summary>
	[Fact]
	public void TheWitchHoldsTheTrackAndHerDefeatStartsItAndTheForestGoingDown()
	{
		StageScene s = StageScene.Build<ForestStageScript>((forest, sc) => ForestParts(forest));
		ForestStageScript stage = (ForestStageScript)s.stage;
		s.track.limit = 5000;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		BruxaSafadaScript witch = Witch(s.Group(900));
		// The delegate links the witch to the track and the stage, and the test expects the track
		// to be paused while she is active.
		BruxaDelegateScript witchDelegate = new GameObject("BruxaDelegate").AddComponent<BruxaDelegateScript>();
		witchDelegate.enemies = s.track;
		witchDelegate.stage = stage;
		witch.enemyDelegate = witchDelegate;

		RunUntil(() => witch.isActive, 2);
		Assert.True(s.track.isPaused);
		float trackX = s.track.transform.position.x;
		RunUntil(() => witch.currentState == BruxaSafadaScript.evStates.FLOAT, 5);
		// 0.05 s into the float the first magic shot is out in the scene root while the second
		// still waits.
		EngineHost.RunSeconds(0.05f);
		BruxaShotScript magic = witch.arrayProjectiles[0].GetComponent<BruxaShotScript>();
		Assert.True(magic.gameObject.activeSelf);
		Assert.Null(magic.transform.parent);
		Assert.False(witch.arrayProjectiles[1].activeSelf);
		RunUntil(() => magic.currentState == BruxaShotScript.evStates.WAVE_UP || magic.currentState == BruxaShotScript.evStates.WAVE_DOWN, 3);
		Assert.Equal(Vector3.one, magic.transform.localScale);
		Assert.True(magic.GetComponent<Collider>().enabled);
		// The track has not moved while she is active.
		Assert.Equal(trackX, s.track.transform.position.x);

		// Firing from x -600, first until her second shot is out, then until she dies, 5 s for
		// each.
		ShootUntil(s, witch, () => witch.arrayProjectiles[1].activeSelf, 5, -600);
		ShootUntilDead(s, witch, 5, -600);
		Assert.False(s.track.isPaused);
		EngineHost.RunSeconds(1);
		Assert.True(s.track.transform.position.x < trackX);
		// By now the shot is either gone or vanishing.
		Assert.True(magic == null || magic.currentState == BruxaShotScript.evStates.VANISHING);
		Assert.True(stage.background.transform.position.y > -550);
		RunUntil(() => !stage.sky.activeSelf, 8);
		// The forest background is back at y 0 once the sky is switched off.
		Assert.Equal(0, stage.background.transform.position.y);
	}

	static GameObject CrabPrefab(GameObject shot)
	{
		GameObject crab = StageScene.EnginePrefab<CrabScript>("Crab", 32);
		GameObject cannon = StageScene.EnemyCannon(crab.transform, shot).gameObject;
		// A quarter turn about z turns this cannon's x axis onto y.
		cannon.transform.Rotate(Vector3.forward, 90);
		CrabScript script = crab.GetComponent<CrabScript>();
		script.team = EntityScript.TeamType.ENEMIES;
		script.hp = 2;
		script.delay = 0.5f;
		script.cannonsObjects = new[] { cannon };
		script.lineTransp = crab.AddComponent<BezierTransporterScript>();
		script.lineTransp.initialStep = 0.01f;
		return crab;
	}

	/// <summary>
	/// The whale on the ocean track holds it through its delegate, swims in, feeds crabs
	/// from its spawner along its curve (they shoot from the pool), dives with three alerts, falls
	/// to the hero's shots taking its crabs with it, and once gone lets the track move on.
	/// </summary>
	[Fact]
	public void TheWhaleFeedsCrabsDivesWithAlertsAndItsDefeatFreesTheTrack()
	{
		GameObject crabShot = StageScene.Shot<AguiaSimpleShotScript>("CrabShotPrefab", new Vector3(300, 0, 0), 1, 0.1f);
		StageScene s = StageScene.Build<StageScript>(null, crabShot);
		s.track.limit = 5000;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		AlertManagerScript alerts = StageScene.Alerts(3);
		// The second argument sets the group's height; the whale is later expected at y -100.
		Transform group = s.Group(900, -100);

		WhaleBossScript whale = StageScene.Entity<WhaleBossScript>("Whale", 160, group);
		whale.team = EntityScript.TeamType.ENEMIES;
		whale.hp = 3;
		whale.audioClip = StageScene.Clip(1);
		whale.swimSpeed = 150;
		whale.diveSpeed = 300;
		whale.diveRotationSpeed = 90;
		whale.swallowSpeed = 300;
		whale.fallBackSpeed = new Vector3(0, -200, 0);
		whale.delaySpawn = 0.3f;
		// At most two crabs at once, from a spawner holding three.
		whale.maxCrabs = 2;
		whale.gotinha = Child("Gotinha", whale.transform);
		whale.spawnedEnemy = CrabPrefab(crabShot);
		whale.crabSpawner = Child("CrabSpawner", whale.transform).AddComponent<EnemySpawnPointScript>();
		whale.crabSpawner.availableGameObjects = new[] { whale.spawnedEnemy };
		whale.crabSpawner.count = new[] { 3 };
		whale.startCrabPosition = Child("CrabStart", whale.transform);
		// A straight curve 600 wide at y -250 for the crabs, which are parented to it.
		whale.bezierCurveObject = StageScene.Curve(new GameObject("Curve"), new Vector3(300, -250, 0), new Vector3(-300, -250, 0)).gameObject;
		WhaleBossDelegateScript whaleDelegate = new GameObject("WhaleDelegate").AddComponent<WhaleBossDelegateScript>();
		whaleDelegate.enemies = s.track;
		whale.enemyDelegate = whaleDelegate;

		RunUntil(() => whale.isActive, 2);
		Assert.True(s.track.isPaused);
		float trackX = s.track.transform.position.x;
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(WhaleBossScript.EStates.evSwim, whale.currentState);
		// Within 1 unit of y -100, the height its group was given.
		Assert.Equal(-100, whale.transform.position.y, 1);

		CrabScript crab = null;
		RunUntil(() => (crab = UnityEngine.Object.FindObjectOfType<CrabScript>()) != null, 2);
		Assert.Same(whale.bezierCurveObject.transform, crab.transform.parent);
		Assert.Contains(crab, s.activeEnemies.arrayActEnemies);
		EngineHost.RunSeconds(0.1f);
		Vector3 crabAt = crab.transform.localPosition;
		EngineHost.RunSeconds(0.2f);
		// The crab's local position changes over 0.2 s as it moves along the curve.
		Assert.NotEqual(crabAt, crab.transform.localPosition);
		RunUntil(() => StageScene.EnemyShots<BaseShotScript>() > 0, 2);

		RunUntil(() => whale.currentState == WhaleBossScript.EStates.evWait, 10);
		// The dive shows all three alerts at once.
		Assert.Equal(3, Array.FindAll(alerts.GetComponentsInChildren<AlertScript>(), a => a.gameObject.activeSelf).Length);
		RunUntil(() => whale.currentState == WhaleBossScript.EStates.evSwim, 15);

		ShootUntilDead(s, whale, 15);
		// The whale's defeat kills the crab it sent out too.
		Assert.Equal(EntityScript.EntityState.DEAD, crab.entityState);
		// The track stays paused while the dead whale is still in the scene.
		Assert.Equal(trackX, s.track.transform.position.x);
		RunUntil(() => whale == null, 10);
		Assert.False(s.track.isPaused);
		EngineHost.RunSeconds(0.2f);
		// Once the whale is removed the track moves again and its x drops.
		Assert.True(s.track.transform.position.x < trackX);
	}

	/// <summary>A hen dying while her chicks wait lined up launches every one of them, not the first alone.</summary>
	[Fact]
	public void AHenDyingBeforeTheLaunchLaunchesAllHerLinedUpChicks()
	{
		StageScene s = StageScene.Build();
		s.track.speed = 0;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		Galinha02Script hen = StageScene.Entity<Galinha02Script>("Galinha", 64, s.Group(400));
		hen.team = EntityScript.TeamType.ENEMIES;
		hen.hp = 1;
		hen.deadType = EnemyScript.DeadType.CUSTOM;
		hen.speedPintinhoPrepare = new Vector3(-300, 0, 0);
		// A 10 s delay keeps the chicks waiting, so the hen dies before they launch.
		hen.delayPintinhos = 10;
		PintinhoScript[] chicks = new PintinhoScript[3];
		for (int i = 0; i < 3; i++)
		{
			chicks[i] = StageScene.Entity<PintinhoScript>("Pintinho" + i, 24, hen.transform);
			// All three chicks sit 60 above the hen.
			chicks[i].transform.localPosition = new Vector3(0, 60, 0);
			chicks[i].pintinhoSprite = Child("Sprite", chicks[i].transform);
		}

		RunUntil(() => hen.currentState == Galinha02Script.evStates.SHOOT, 3);
		Assert.All(chicks, c => Assert.Equal(PintinhoScript.evStates.NONE, c.currentState));
		s.Fire();
		RunUntil(() => hen.entityState == EntityScript.EntityState.DEAD, 2);
		EngineHost.RunSeconds(0.1f);
		Assert.All(chicks, c => Assert.Equal(PintinhoScript.evStates.JUMPING, c.currentState));
		// Each launched chick has an upward impulse of at least 200.
		Assert.All(chicks, c => Assert.True(c.impulseSpeed.y >= 200));
	}

	/// <summary>
	/// A bat spins until it faces the hero, fires once from the pool, then turns upright facing
	/// the way out and stays so.
	/// </summary>
	[Fact]
	public void ABatFiresWhenItFacesTheHeroThenStaysUprightAsItLeaves()
	{
		GameObject batShot = StageScene.Shot<AguiaSimpleShotScript>("BatShotPrefab", new Vector3(450, 0, 0), 1, 0.1f);
		StageScene s = StageScene.Build<StageScript>(null, batShot);
		s.track.speed = 0;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		MorcegoScript bat = StageScene.Entity<MorcegoScript>("Morcego", 48, s.Group(400));
		bat.team = EntityScript.TeamType.ENEMIES;
		bat.hp = 5;
		bat.audioClip = StageScene.Clip(1);
		bat.screenPointToStart = 1;
		// eight degrees a step, from 140 degrees: the fifth step faces the hero straight on
		bat.speedRotation = 400;
		bat.transform.Rotate(Vector3.forward, 140);
		bat.cannon = StageScene.EnemyCannon(bat.transform, batShot);

		RunUntil(() => bat.currentState == MorcegoScript.evStates.EXIT, 2);
		// Exactly one shot while facing the hero.
		Assert.Equal(1, StageScene.EnemyShots<BaseShotScript>());
		RunUntil(() => Mathf.Abs(bat.transform.eulerAngles.y - 180) < 1, 2);
		for (int i = 0; i < 30; i++)
		{
			EngineHost.RunFrame();
			Assert.Equal(180, bat.transform.eulerAngles.y, 1);
			// Checked on 30 frames in a row: y stays at 180 and z stays near zero, which reads as
			// under 1 or over 359.
			Assert.True(bat.transform.eulerAngles.z < 1 || bat.transform.eulerAngles.z > 359);
		}
	}

	/// <summary>An owl ahead of the hero throws its rat in an arc that comes down on the hero.</summary>
	[Fact]
	public void AnOwlThrowsItsRatAtTheHero()
	{
		StageScene s = StageScene.Build();
		s.track.speed = 0;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		// The second argument puts the owl's group at height 200.
		CorujaScript owl = StageScene.Entity<CorujaScript>("Coruja", 48, s.Group(400, 200));
		owl.team = EntityScript.TeamType.ENEMIES;
		owl.audioClip = StageScene.Clip(1);
		owl.impulseRato = 600;
		owl.factorGravity = 400;
		owl.distance2Attack = 1000;
		RatoScript rat = StageScene.Entity<RatoScript>("Rato", 24, owl.transform);
		rat.team = EntityScript.TeamType.ENEMIES;
		// The rat's gravity factor is negative, the same size as the owl's factorGravity.
		rat.gravityFactor = -400;
		owl.rato = rat.gameObject;

		RunUntil(() => rat.currentState == RatoScript.evStates.ATTACKING, 2);
		RunUntil(() => rat.transform.position.x <= s.hero.transform.position.x, 3);

		// When the rat reaches the hero's x, it is within 30 units of the hero's height.
		Assert.Equal(s.hero.transform.position.y, rat.transform.position.y, tolerance: 30);
	}

	/// <summary>A barrier part hurt by touch of shot or hero loses the shot's damage.</summary>
	[Fact]
	public void ABarrierPartHurtByShotOrHeroLosesTheShotsDamage()
	{
		StageScene s = StageScene.Build();
		s.track.speed = 0;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		EvilBarrierPartScript part = StageScene.Entity<EvilBarrierPartScript>("Part", 64, s.Group(300));
		part.team = EntityScript.TeamType.ENEMIES;
		part.hp = 2;
		part.damageType = EnemyScript.DamageType.ON_TOUCH_SHOT_AND_HERO;
		part.spriteColor = Color.white;

		RunUntil(() => part.isActive, 1);
		s.Fire();
		// The first touch costs one hp.
		RunUntil(() => part.hp < 2, 2);
		Assert.Equal(1, part.hp);
		EngineHost.RunSeconds(0.3f);
		s.Fire();
		RunUntil(() => part.entityState == EntityScript.EntityState.DEAD, 2);
		// One kill gives a total score of 1.
		Assert.Equal(1, s.main.getTotalScore());
	}

	/// <summary>A meteor heading right is removed once it has left on the right, not before.</summary>
	[Fact]
	public void AMeteorHeadingRightIsRemovedOnceOutOnTheRight()
	{
		StageScene s = StageScene.Build();
		s.track.speed = 0;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		MeteorScript meteor = StageScene.Entity<MeteorScript>("Meteor", 48, s.Group(300));
		meteor.transform.localPosition = new Vector3(0, 250, 0);
		// Direction at x +100 heads right, and the condition expected for this heading is
		// OUT_X_LEFT, the reverse of the left-heading meteor in the first test.
		meteor.direction = Child("Direction", meteor.transform, new Vector3(100, 0, 0));
		meteor.spriteObject = Child("Sprite", meteor.transform);
		meteor.subMeteorsObjects = new GameObject[0];
		meteor.speedMultiplier = 4;

		RunUntil(() => meteor.isActive, 1);
		EngineHost.RunFrame();
		Assert.Equal(EnemyScript.DeadCondition.OUT_X_LEFT, meteor.deadCondition);
		// Stops on either removal or x past 640, and the next line requires the second to come
		// first.
		RunUntil(() => meteor == null || meteor.transform.position.x > 640, 3);
		Assert.True(meteor != null);
		RunUntil(() => meteor == null, 1);
		Assert.Empty(s.activeEnemies.arrayActEnemies.FindAll(e => e is MeteorScript));
	}

	/// <summary>
	/// A spawn point hands out only enemies of the asked type that are not in play, and a call that
	/// meets a destroyed one refills its slot for the next call, keeping the one still in play.
	/// </summary>
	[Fact]
	public void ASpawnPointHandsOutFreeEnemiesAndRebuildsAfterALoss()
	{
		StageScene s = StageScene.Build();
		GameObject wave = StageScene.EnginePrefab<WaveEnemyScript>("Wave", 32);
		EnemySpawnPointScript point = new GameObject("SpawnPoint").AddComponent<EnemySpawnPointScript>();
		point.transform.position = new Vector3(300, 100, 0);
		point.availableGameObjects = new[] { wave };
		point.count = new[] { 2 };
		// A frame runs before the first request.
		EngineHost.RunFrame();

		// Given a position, the enemy is placed there; the second call gives none and so gets the
		// point's own position.
		GameObject first = point.provideEnemy(typeof(WaveEnemyScript), new Vector3(200, 0, 0));
		Assert.NotNull(point.provideEnemy(typeof(WaveEnemyScript)));
		Assert.Equal(new Vector3(200, 0, 0), first.transform.position);
		Assert.True(first.GetComponent<WaveEnemyScript>().isActive);
		Assert.Contains(first.GetComponent<WaveEnemyScript>(), s.activeEnemies.arrayActEnemies);
		// The pool held two, so a third request gets null, as does a type with no prefab.
		Assert.Null(point.provideEnemy(typeof(WaveEnemyScript)));
		Assert.Null(point.provideEnemy(typeof(MeteorScript)));

		UnityEngine.Object.Destroy(first);
		EngineHost.RunFrame();
		// The first call after the loss meets the destroyed enemy and returns null; the next one
		// gets the rebuilt enemy at the point's (300, 100).
		Assert.Null(point.provideEnemy("WaveEnemyScript"));
		GameObject second = point.provideEnemy("WaveEnemyScript");
		Assert.NotNull(second);
		Assert.Equal(new Vector3(300, 100, 0), second.transform.position);
		// The other enemy is still in play, so the pool is empty again.
		Assert.Null(point.provideEnemy("WaveEnemyScript"));
	}

	/// <summary>Once told to end, a boss explosion stops following and colouring its entity and its bursts go out.</summary>
	[Fact]
	public void EndedBossExplosionsStopLoopingAndGoOut()
	{
		MainCamera();
		EnemyScript boss = StageScene.Entity<EnemyScript>("Boss", 96);
		// Instantiate copies the whole prefab hierarchy and puts it in play.
		GameObject boom = UnityEngine.Object.Instantiate(StageScene.BossExplosion());
		boom.GetComponent<BossExplosionScript>().entity = boss.gameObject;
		EngineHost.RunSeconds(1);
		MegaExplosion[] bursts = boom.GetComponentsInChildren<MegaExplosion>(true);
		// After a second of running there are three bursts, all active, each with limit 100.
		Assert.Equal(3, bursts.Length);
		Assert.All(bursts, b => Assert.True(b.gameObject.activeSelf));
		Assert.All(bursts, b => Assert.Equal(100f, b.limit));

		boom.GetComponent<BossExplosionScript>().SetEndExplosions();
		// The colour read just after ending must be unchanged 0.6 s later, so the explosion has
		// stopped tinting the boss.
		Color color = boss.getSpriteColor();
		EngineHost.RunSeconds(0.6f);
		Assert.All(bursts, b => Assert.False(b.gameObject.activeSelf));
		Assert.Equal(color, boss.getSpriteColor());
	}
}

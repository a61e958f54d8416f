using System;
using UnityEngine;
using Xunit;

/// <summary>
/// Jobs 10, 17, 34 to 38 and 40: the prologue, the ending, the later bosses in their stage scenes
/// (see StageScene), and the cave's lights and shadows.
/// </summary>
public class LaterBossTests : EngineTest
{
	static void RunUntil(Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.RunFrame();
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	static GameObject Child(string name, Transform parent, Vector3 localPosition)
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	static int ActiveShots<T>() where T : BaseShotScript
	{
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<T>(), b => b.gameObject.activeInHierarchy && b.team == EntityScript.TeamType.ENEMIES).Length;
	}

	/// <summary>A cannon of a boss prefab holding the given shots, the first one loaded.</summary>
	static CannonScript BossCannon(Transform boss, params GameObject[] shots)
	{
		CannonScript cannon = Child("Cannon", boss, Vector3.zero).AddComponent<CannonScript>();
		cannon.projeteis = shots;
		cannon.projetilAtivo = shots[0];
		cannon.color = Color.red;
		return cannon;
	}

	/// <summary>A boss life bar prefab: its bar sprite clipped to the hp left.</summary>
	static GameObject LifeBar()
	{
		GameObject bar = EngineHost.NewPrefab("LifeBar");
		GameObject hpBar = Child("HpBar", bar.transform, Vector3.zero);
		hpBar.AddComponent<SpriteRenderer>().sprite = StageScene.Square(100);
		LifeBarScript script = bar.AddComponent<LifeBarScript>();
		script.hpBar = hpBar;
		script.clipper = hpBar.AddComponent<SpriteClipperScript>();
		script.fillRate = 5;
		return bar;
	}

	static GameObject BossExplosion()
	{
		GameObject explosion = EngineHost.NewPrefab("BossExplosion");
		explosion.AddComponent<BossExplosionScript>().frequency = 0.2f;
		return explosion;
	}

	static GameObject BossPrefab<T>(string name, float size, int hp) where T : EnemyScript
	{
		GameObject boss = StageScene.EnginePrefab<T>(name, size);
		T script = boss.GetComponent<T>();
		script.hp = hp;
		script.isActive = true;
		script.team = EntityScript.TeamType.ENEMIES;
		return boss;
	}

	/// <summary>Fires the hero's shots until the boss is dead.</summary>
	static void ShootUntilDead(StageScene s, EnemyScript boss, float seconds = 10)
	{
		for (int i = 0; i < seconds * 6 && boss.entityState != EntityScript.EntityState.DEAD; i++)
		{
			s.Fire();
			EngineHost.RunSeconds(0.15f);
		}
		Assert.Equal(EntityScript.EntityState.DEAD, boss.entityState);
	}

	/// <summary>A light caster with no flares, the hero's light in the cave.</summary>
	static LightCasterScript Light(Transform parent, bool castShadows)
	{
		LightCasterScript light = Child("Light", parent, Vector3.zero).AddComponent<LightCasterScript>();
		light.flareSprites = new SpriteRenderer[0];
		light.lightRadius = 200;
		light.lightIntensity = 1;
		light.shadeIntesity = 0.5f;
		light.castShadows = castShadows;
		light.planePosition = new Vector3(0, 0, 50);
		return light;
	}

	static void CaveParts(CaveStageScript cave, StageScene s)
	{
		cave.lightManager = new GameObject("LightManager").AddComponent<LightManagerScript>();
		new GameObject("DarkCaster").AddComponent<EntitiesDarkCasterScript>();
		cave.darknessSpeedPropagation = 0.5f;
		cave.maxDarknessFactor = 0.75f;
		cave.outerLightBGTile = new GameObject("OuterLight");
		cave.enteringGameobject = new GameObject("Entering");
		GameObject lights = new GameObject("HeroLights");
		cave.heroLights = lights.AddComponent<HeroLightsScript>();
		Light(lights.transform, true);
		lights.SetActive(false);
		cave.stageBackground = new GameObject("StageBackground");
		cave.backgrounds = new TilesSpritesMoverScript[0];
		cave.trexLightCaster = new GameObject("TRexLight");
		GameObject wide = new GameObject("Widescreen");
		cave.widescreenPrefab = wide.AddComponent<WidescreenBordersScript>();
		cave.widescreenPrefab.upperBorder = Child("Up", wide.transform, Vector3.zero);
		cave.widescreenPrefab.bottomBorder = Child("Down", wide.transform, Vector3.zero);
		wide.SetActive(false);

		GameObject bg = EngineHost.NewPrefab("CaveBossBackground");
		CaveBossBackgroundScript bgScript = bg.AddComponent<CaveBossBackgroundScript>();
		bgScript.magma = Child("Magma", bg.transform, Vector3.zero);
		bgScript.wallLeft = Child("WallLeft", bg.transform, Vector3.zero);
		bgScript.wallRight = Child("WallRight", bg.transform, Vector3.zero);
		bgScript.speedMagma = 100;
		bgScript.speedWalls = 200;
		bg.SetActive(false);
		cave.bossBackgroundPrefab = bg;
		s.track.limit = 200;
	}

	/// <summary>
	/// Job 34: at the cave track's end the screen goes dark and the boss background takes the
	/// stage's place; the dragon wakes, enters, fires its rail gun and shotguns from the pool while
	/// the magma and the walls rise, shakes the cave below 70 hp, falls to the hero's shots and
	/// its fall ends the stage.
	/// </summary>
	[Fact]
	public void TheDragonRisesInTheDarkCaveFightsAndItsFallEndsTheStage()
	{
		GameObject dragonShot = StageScene.Shot<DragonShotScript>("DragonShot", new Vector3(500, 0, 0), 1, 0);
		Child("Light", dragonShot.transform, Vector3.zero);
		dragonShot.AddComponent<ParticleSystem>();
		dragonShot.GetComponent<DragonShotScript>().particles = dragonShot.GetComponent<ParticleSystem>();
		dragonShot.GetComponent<DragonShotScript>().light = dragonShot.transform.GetChild(0).gameObject;
		GameObject shotgun = StageScene.Shot<DragonShotgunScript>("DragonShotgun", Vector3.zero, 1, 0);
		shotgun.GetComponent<DragonShotgunScript>().linearSpeed = 600;
		shotgun.GetComponent<DragonShotgunScript>().angularSpeed = 90;
		shotgun.GetComponent<DragonShotgunScript>().centripetForce = 100;

		GameObject dragonPrefab = BossPrefab<DragonBossScript>("Dragon", 400, 75);
		DragonBossScript dragon = dragonPrefab.GetComponent<DragonBossScript>();
		dragon.currentState = DragonBossScript.DragonBossState.WAITING;
		dragon.deadType = EnemyScript.DeadType.CUSTOM;
		dragon.enteringSpeed = new Vector3(0, 300, 0);
		dragon.factorLimitEnterPosition = 0.3f;
		dragon.floatSpeed = new Vector3(0, 20, 0);
		dragon.factorLimits = 0.1f;
		dragon.delayRailgun = 1;
		dragon.delayShotgun = 1;
		dragon.numberOfAttacksBeforeUppercut = 100;
		dragon.railgunInterval = 0.02f;
		dragon.cannonObj = BossCannon(dragonPrefab.transform, dragonShot, shotgun).gameObject;
		dragon.cannonShotGunObj = BossCannon(dragonPrefab.transform, shotgun, dragonShot).gameObject;
		dragon.lifebarGameObject = LifeBar();
		dragon.explosionPrefab = BossExplosion();
		dragon.headEntity = Child("Head", dragonPrefab.transform, Vector3.zero).AddComponent<EntityScript>();
		dragon.bodyEntity = Child("Body", dragonPrefab.transform, Vector3.zero).AddComponent<EntityScript>();
		dragon.tailEntity = Child("Tail", dragonPrefab.transform, Vector3.zero).AddComponent<EntityScript>();
		dragon.eyeSprite = Child("Eye", dragonPrefab.transform, Vector3.zero).AddComponent<SpriteRenderer>();

		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) =>
		{
			CaveParts(cave, scene);
			cave.bossGameObject = dragonPrefab;
			cave.bossSpawnPosition = new Vector3(300, -700, 0);
		}, dragonShot, shotgun);
		CaveStageScript stage = (CaveStageScript)s.stage;
		s.hero.shadowObject = new GameObject("HeroShadow");
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;

		EngineHost.RunFrames(2);
		Assert.Same(s.hero.transform, stage.heroLights.transform.parent);
		Assert.True(stage.heroLights.gameObject.activeSelf);
		RunUntil(() => stage.state == StageScript.StageState.ON_BEFORE_BOSS);
		Assert.NotNull(stage.bossBackgroundDelegate);
		RunUntil(() => stage.bossEnemy != null);
		Assert.False(stage.stageBackground.activeSelf);
		Assert.True(stage.bossBackgroundDelegate.gameObject.activeSelf);
		Assert.Equal(new Vector3(-300, 0, 0), s.hero.transform.position);

		DragonBossScript boss = (DragonBossScript)stage.bossEnemy;
		RunUntil(() => stage.state == StageScript.StageState.ON_BOSS, 15);
		Assert.Equal(DragonBossScript.DragonBossState.FLOATING, boss.currentState);
		Assert.False(s.hero.isPausedControls);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		RunUntil(() => ActiveShots<DragonShotScript>() + ActiveShots<DragonShotgunScript>() > 0, 6);

		RunUntil(() => stage.bossBackgroundDelegate.magma.transform.localPosition == stage.bossBackgroundDelegate.magmaUpPosition, 15);
		Assert.Equal(stage.bossBackgroundDelegate.wallLeftPosition, stage.bossBackgroundDelegate.wallLeft.transform.localPosition);
		Assert.False(stage.bossBackgroundDelegate.isShaking);

		s.Fire();
		RunUntil(() => stage.bossBackgroundDelegate.isShaking, 1);
		Assert.Equal(65, boss.hp);

		ShootUntilDead(s, boss);
		Assert.Equal(StageScript.StageState.ON_ENDING, stage.state);
		Assert.Empty(EngineHost.LoadedScenes);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 10);
		Assert.Equal(new[] { "StageSelection" }, EngineHost.LoadedScenes);
		Assert.Equal(1, new GamePersistenceScript().getLastStageIndex());
	}

	/// <summary>
	/// A beam as the T-rex's head holds it: the laser, its hurting body (a child shot with a clipped
	/// sprite) and its edge.
	/// </summary>
	static TRexLaserScript Laser(Transform parent)
	{
		GameObject laser = Child("Laser", parent, Vector3.zero);
		GameObject body = Child("Body", laser.transform, Vector3.zero);
		GameObject edge = Child("Edge", laser.transform, Vector3.zero);
		body.AddComponent<SpriteRenderer>().sprite = StageScene.Square(16);
		BoxCollider collider = body.AddComponent<BoxCollider>();
		collider.size = new Vector3(0, 40, 100);
		collider.isTrigger = true;
		TRexLaserScript script = laser.AddComponent<TRexLaserScript>();
		TiroFilhoScript child = body.AddComponent<TiroFilhoScript>();
		child.parent = script;
		child.team = EntityScript.TeamType.ENEMIES;
		script.team = EntityScript.TeamType.ENEMIES;
		script.isSolid = true;
		script.audioClip = StageScene.Clip(1);
		script.unfoldingSpeed = 1200;
		script.maxLength = 900;
		script.bodyCollider = collider;
		script.bodyClipper = body.AddComponent<SpriteClipperScript>();
		script.edgeObject = edge;
		return script;
	}

	static EntityScript Part(string name, Transform parent, float size)
	{
		EntityScript part = Child(name, parent, Vector3.zero).AddComponent<EntityScript>();
		part.gameObject.AddComponent<SpriteRenderer>().sprite = StageScene.Square(size);
		return part;
	}

	/// <summary>
	/// Job 35: the robot T-rex's trigger on the cave track stops the track and fires the intro
	/// laser, which rolls back and goes; the robot enters, sweeps its laser, dies to the hero's
	/// shots and retreats; Moises enters, his shield (as his animation calls it) throws the robot
	/// off the screen and he leaves, giving the hero and the track back.
	/// </summary>
	[Fact]
	public void TheRobotTRexSweepsItsLaserFallsAndMoisesThrowsItOff()
	{
		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) => CaveParts(cave, scene));
		CaveStageScript cave = (CaveStageScript)s.stage;
		s.track.limit = 100000;
		s.hero.shadowObject = new GameObject("HeroShadow");
		s.hero.transform.position = new Vector3(-600, 0, 0);
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		GameObject robotObj = new GameObject("RoboTRex");
		robotObj.SetActive(false);
		robotObj.transform.position = new Vector3(-900, -50, 0);
		robotObj.AddComponent<SpriteRenderer>().sprite = StageScene.Square(64);
		robotObj.AddComponent<BoxCollider>().size = new Vector3(200, 400, 100);
		RoboTRexScript robot = robotObj.AddComponent<RoboTRexScript>();
		robot.entryName = string.Empty;
		robot.hp = 30;
		robot.deadType = EnemyScript.DeadType.CUSTOM;
		robot.head = Part("Head", robotObj.transform, 64).gameObject;
		robot.arms = Part("Arms", robotObj.transform, 64).gameObject;
		robot.legs = Part("Legs", robotObj.transform, 64).gameObject;
		robot.body = robotObj;
		robot.laser = Laser(robot.head.transform).gameObject;
		robot.rocketAnim = new[] { Child("Rocket", robotObj.transform, Vector3.zero).AddComponent<Animator>() };
		robot.enterSpeed = new Vector3(300, 0, 0);
		robot.factorEnterScreen = 0.35f;
		robot.rotationSpeed = 90;
		robot.rotationLaserSpeed = 60;
		robot.minAngle = -30;
		robot.maxAngle = 30;
		robot.speedLaserRecoil = new Vector3(-10, 0, 0);
		robot.slamEscalarSpeed = 1000;
		robot.maxPositionX = 300;
		robot.minPositionX = -300;
		robot.maxPositionY = 200;
		robot.minPositionY = -200;

		GameObject moisesObj = new GameObject("Moises");
		moisesObj.AddComponent<SpriteRenderer>().sprite = StageScene.Square(128);
		moisesObj.AddComponent<Animator>();
		moisesObj.AddComponent<AudioSource>();
		MoisesBarbudoScript moises = moisesObj.AddComponent<MoisesBarbudoScript>();
		moises.message = Child("Message", moisesObj.transform, Vector3.zero);
		moises.message.AddComponent<exSpriteFont>();
		moises.message.SetActive(false);
		moises.enteringSpeed = new Vector3(400, 0, 0);
		moises.factorPositionX = 0.7f;
		moises.giantShieldObject = Child("GiantShield", moisesObj.transform, Vector3.zero);
		GiantShieldScript shield = moises.giantShieldObject.AddComponent<GiantShieldScript>();
		shield.spriteObjects = new[] { Child("ShieldSprite", shield.transform, Vector3.zero) };
		shield.rotateSpeed = 1;
		shield.scaleSpeed = 2;
		shield.maxScale = 1;
		moises.giantShieldObject.SetActive(false);

		GameObject introObj = new GameObject("IntroLaser");
		IntroLaserScript intro = introObj.AddComponent<IntroLaserScript>();
		intro.shootingTime = 1;
		intro.laserScript = Laser(introObj.transform);
		introObj.SetActive(false);

		GameObject triggerObj = new GameObject("TRexTrigger");
		triggerObj.transform.parent = s.track.transform;
		triggerObj.transform.position = new Vector3(700, 0, 0);
		TRex2DelegateScript fight = triggerObj.AddComponent<TRex2DelegateScript>();
		fight.caveScript = cave;
		fight.roboTRex = robotObj;
		fight.introLaserScript = intro;
		fight.laserAnchor = introObj;
		fight.maxTimeBattle = 60;
		fight.trexFlamesObject = new GameObject("Flames");
		fight.trexFlamesObject.AddComponent<Animator>();
		fight.trexFlamesObject.SetActive(false);
		fight.trexLightCaster = Light(null, false);
		fight.trexLightCaster.shadeIntesity = 1;
		fight.moisesScript = moises;
		fight.trigger = new GameObject("Alerts").AddComponent<TriggerAlertaScript>();
		fight.trigger.pos_alertas = new Vector3[0];
		fight.trigger.gameObject.SetActive(false);

		RunUntil(() => fight.isTrigged, 2);
		Assert.True(s.track.isPaused);
		Assert.Equal(TRexLaserScript.TRexLaserState.UNROLL, intro.laserScript.currentState);
		RunUntil(() => intro.laserScript.currentState == TRexLaserScript.TRexLaserState.ATTACK, 1);
		Assert.True(intro.laserScript.bodyCollider.enabled);
		Assert.Equal(900, intro.laserScript.bodyCollider.size.x);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.BATTLE, 3);
		Assert.True(intro == null);
		Assert.False(cave.heroLights.gameObject.activeSelf);

		RunUntil(() => robot.laser.GetComponent<TRexLaserScript>().isBeingShot, 5);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		ShootUntilDead(s, robot);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.FINALSCENE, 1);
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_20"));
		Steamworks.SteamUserStats.ClearAchievement("achievement_20");
		Assert.False(robot.laser.GetComponent<TRexLaserScript>().isBeingShot);

		RunUntil(() => moises.currentState == MoisesBarbudoScript.evStates.ATTACK, 10);
		Assert.Equal(RoboTRexScript.deadStates.ATTACK, robot.currentDeadState);
		// the frames of his animation open the shield and end the attack
		moises.initShield();
		EngineHost.RunSeconds(0.5f);
		Assert.True(shield.transform.localScale.x > 0.5f);
		moises.changeState(MoisesBarbudoScript.evStates.WAITING);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.MOISESTALKS, 10);
		Assert.True(robotObj == null);
		Assert.True(cave.heroLights.gameObject.activeSelf);
		Assert.Equal(1, cave.heroLights.GetComponentInChildren<LightCasterScript>().lightIntensity);
		EngineHost.RunFrame();
		Assert.Equal(MoisesBarbudoScript.evStates.EXIT, moises.currentState);
		Assert.False(s.track.isPaused);
		Assert.False(s.hero.isPausedControls);
		RunUntil(() => moisesObj == null, 10);
	}

	static TilesSpritesMoverScript Mover(string name)
	{
		TilesSpritesMoverScript mover = new GameObject(name).AddComponent<TilesSpritesMoverScript>();
		mover.willAutoAdjust = true;
		mover.speed = 50;
		return mover;
	}

	static GameObject Widescreen()
	{
		GameObject wide = EngineHost.NewPrefab("Widescreen");
		WidescreenBordersScript borders = wide.AddComponent<WidescreenBordersScript>();
		borders.upperBorder = Child("Up", wide.transform, Vector3.zero);
		borders.bottomBorder = Child("Down", wide.transform, Vector3.zero);
		return wide;
	}

	/// <summary>
	/// Job 36: on the space track the alien's group wakes it, which stops the track and the planets;
	/// it fires from the pool and its death to the hero's shot lets them go on. At the track's end
	/// the dark hero comes in behind his life bar while the hero is led to his place, shoots the
	/// pool's shots at the hero, and his fall to the hero's shots ends the stage.
	/// </summary>
	[Fact]
	public void TheAlienHoldsTheSpaceTrackAndTheDarkHerosFallEndsTheStage()
	{
		GameObject darkPrefab = BossPrefab<DarkHeroScript>("DarkHero", 128, 20);
		darkPrefab.GetComponent<BoxCollider>().size = new Vector3(128, 500, 100);
		darkPrefab.AddComponent<Animator>();
		DarkHeroScript dark = darkPrefab.GetComponent<DarkHeroScript>();
		dark.darkHeroAnimator = darkPrefab.GetComponent<Animator>();
		dark.charging = Child("Charging", darkPrefab.transform, Vector3.zero).AddComponent<ParticleSystem>();
		dark.charged = Child("Charged", darkPrefab.transform, Vector3.zero).AddComponent<ParticleSystem>();
		dark.chargingAudioSource = Child("ChargingSound", darkPrefab.transform, Vector3.zero).AddComponent<AudioSource>();
		dark.chargedAudioSource = Child("ChargedSound", darkPrefab.transform, Vector3.zero).AddComponent<AudioSource>();
		dark.lifeBar = LifeBar();
		dark.roulette = EngineHost.NewPrefab("Roulette");
		dark.damageToSpawn = 1000;
		dark.escalarSpeed = 200;
		dark.minYDistance = 100;
		dark.delaySimpleShot = 0.3f;
		dark.delayConcentrandoBolota = 100;

		StageScene s = StageScene.Build<SpaceStageScript>((space, scene) =>
		{
			space.wideScreenPrefab = Widescreen();
			space.megaPlanets = Mover("MegaPlanets");
			space.deathStar = Mover("DeathStar");
			space.cabulosa = Mover("Cabulosa");
			space.estrelas = Mover("Estrelas");
			space.spaceBossBackgroundPrefab = new GameObject("SpaceBossBackground");
			space.spaceBossBackgroundPrefab.SetActive(false);
			space.bossGameObject = darkPrefab;
			space.bossSpawnPosition = new Vector3(800, 0, 0);
		});
		SpaceStageScript stage = (SpaceStageScript)s.stage;
		dark.canhao = BossCannon(darkPrefab.transform, s.simpleShot, s.bolotaShot);
		dark.canhaoCarregado = BossCannon(darkPrefab.transform, s.bolotaShot, s.simpleShot);
		s.pool.counts[0] = 10;
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		GameObject group = new GameObject("AlienGroup");
		group.tag = "EnemyTrigger";
		group.transform.parent = s.track.transform;
		group.transform.position = new Vector3(900, 0, 0);
		AlienScript alien = StageScene.Entity<AlienScript>("Alien", 96, group.transform);
		alien.transform.Rotate(Vector3.up, 180);
		alien.hp = 10;
		alien.delayStates = new[] { 0.3f, 0.2f, 0.1f };
		alien.cannonScript = BossCannon(alien.transform, s.simpleShot);
		alien.calmTransporter = Child("Calm", alien.transform, Vector3.zero).AddComponent<BezierTransporterScript>();
		alien.calmTransporter.gameObject.SetActive(false);
		AlienDelegateScript alienDelegate = new GameObject("AlienDelegate").AddComponent<AlienDelegateScript>();
		alienDelegate.enemies = s.track;
		alienDelegate.stage = stage;
		alien.enemyDelegate = alienDelegate;

		RunUntil(() => alien.currentState == AlienScript.EStates.evCalm, 5);
		Assert.True(s.track.isPaused);
		Assert.True(stage.megaPlanets.isPaused && stage.estrelas.isPaused);
		Assert.True(ActiveShots<SimpleShotScript>() > 0);
		ShootUntilDead(s, alien, 3);
		Assert.False(s.track.isPaused);
		Assert.False(stage.deathStar.isPaused);

		RunUntil(() => stage.bossEnemy != null, 10);
		DarkHeroScript boss = (DarkHeroScript)stage.bossEnemy;
		Assert.True(boss.isOnPresentation());
		RunUntil(() => stage.state == StageScript.StageState.ON_BOSS, 10);
		Assert.True(stage.spaceBossBackgroundPrefab.activeSelf);
		Assert.True(stage.megaPlanets.isPaused);
		Assert.True(s.hero.transform.position.x > -400);
		RunUntil(() => ActiveShots<SimpleShotScript>() > 0, 3);

		ShootUntilDead(s, boss, 5);
		Assert.Equal(StageScript.StageState.ON_ENDING, stage.state);
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_14"));
		foreach (string id in new[] { "achievement_12", "achievement_13", "achievement_14" }) Steamworks.SteamUserStats.ClearAchievement(id);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 10);
		Assert.Equal(new[] { "StageSelection" }, EngineHost.LoadedScenes);
	}
}

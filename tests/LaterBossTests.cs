/*
 * Drives the later game's scripted scenes through the simulated engine and checks their outcome.
 * Each fact builds a stage with StageScene.Build, wires hand-made objects for a boss or set piece
 * onto the stage script's fields, then advances game time with RunUntil, RunSeconds or the
 * shooting helpers and asserts on states, positions, achievements and saved progress. The static
 * builders (CaveParts, Dragon, Moises, Laser, DarkHero, SpaceScene, DarkTsuru, Fox, FoxStage,
 * Prologue and smaller ones) only create objects and set fields; when and in what order things
 * happen is left to the facts. Some builders return extra objects through out parameters, because
 * shot prefabs must reach Build alongside the stage configuration.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// The prologue, the ending, the later bosses in their stage scenes
/// (see StageScene), and the cave's lights and shadows.
/// </summary>
public class LaterBossTests : EngineTest
{
	/// <summary>Fires the hero's shots until the boss is dead.</summary>
	static void ShootUntilDead(StageScene s, EnemyScript boss, float seconds = 10)
	{
		// Death is read from entityState reaching DEAD rather than from hp. The bosses here use a
		// CUSTOM dead type, and the facts go on to check what their own death handling does
		// afterwards.
		ShootUntil(s, () => boss.entityState == EntityScript.EntityState.DEAD, seconds);
	}

	/// <summary>
	/// Fires one volley, then gives it 0.15 s of game time, and repeats until done holds. The loop
	/// allows seconds * 6 volleys, so the default 10 gives 60 volleys over 9 s of simulated time.
	/// That is a little under the nominal seconds. The closing assert fails the test if the
	/// condition still does not hold.
	/// </summary>
	static void ShootUntil(StageScene s, Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 6 && !done(); i++)
		{
			s.Fire();
			// The game-time gap lets each volley fly and land before the next is fired, so hp
			// checks between volleys see settled damage.
			EngineHost.RunSeconds(0.15f);
		}
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	/// <summary>A light caster with no flares, the hero's light in the cave.</summary>
	static LightCasterScript Light(Transform parent, bool castShadows)
	{
		// The parent may be null, as the T-rex fight and the light-manager facts pass it, which
		// leaves the light at the scene root. The empty flareSprites array gives the caster no
		// flares unless a fact sets flarePrefab and numFlares.
		LightCasterScript light = Child("Light", parent).AddComponent<LightCasterScript>();
		light.flareSprites = new SpriteRenderer[0];
		light.lightRadius = 200;
		light.lightIntensity = 1;
		light.shadeIntesity = 0.5f;
		light.castShadows = castShadows;
		// Shadows fall on a plane at z 50. With a light at z -50 and entities at z 0, the plane is
		// twice as far from the light as the entity. The light fact's doubled position and scale
		// come from that ratio.
		light.planePosition = new Vector3(0, 0, 50);
		return light;
	}

	/// <summary>
	/// Fills the CaveStageScript fields the cave facts rely on with plain objects. These are the
	/// light manager, the dark caster, the hero lights with one shadow-casting light, the
	/// background hooks, the widescreen borders and the boss background prefab.
	/// </summary>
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
		// The hero lights start inactive. Two frames into the dragon fact, the stage is expected
		// to have moved them under the hero and switched them on.
		lights.SetActive(false);
		cave.stageBackground = new GameObject("StageBackground");
		// No tile movers, so the stage has no scrolling backgrounds to drive or pause.
		cave.backgrounds = new TilesSpritesMoverScript[0];
		cave.trexLightCaster = new GameObject("TRexLight");
		// StageScene.Borders wraps a new object as the widescreen prefab, which is kept inactive
		// until the stage shows it.
		cave.widescreenPrefab = StageScene.Borders(new GameObject("Widescreen"));
		cave.widescreenPrefab.gameObject.SetActive(false);

		// Built as a prefab and left inactive. Once the dragon is out, the dragon fact expects the
		// stage's bossBackgroundDelegate active in the stage background's place. Its magma then
		// rises at speedMagma 100 and its walls move at speedWalls 200.
		GameObject bg = EngineHost.NewPrefab("CaveBossBackground");
		CaveBossBackgroundScript bgScript = bg.AddComponent<CaveBossBackgroundScript>();
		bgScript.magma = Child("Magma", bg.transform);
		bgScript.wallLeft = Child("WallLeft", bg.transform);
		bgScript.wallRight = Child("WallRight", bg.transform);
		bgScript.speedMagma = 100;
		bgScript.speedWalls = 200;
		bg.SetActive(false);
		cave.bossBackgroundPrefab = bg;
		// A limit of 200 keeps the cave track short, so the dragon fact reaches ON_BEFORE_BOSS
		// within RunUntil's default 10 s, which is 600 frames at 60 a second. Facts that must not
		// meet the boss raise the limit again.
		s.track.limit = 200;
	}

	/// <summary>The dragon prefab, waiting in the dark, with its rail gun and shotgun cannons.</summary>
	static GameObject Dragon(out GameObject[] shots)
	{
		// The rail-gun shot gets a Light child and a particle system, and DragonShotScript's
		// particles and light fields point at them. The shotgun shot is given movement values
		// instead.
		GameObject dragonShot = StageScene.Shot<DragonShotScript>("DragonShot", new Vector3(500, 0, 0), 1, 0);
		Child("Light", dragonShot.transform);
		dragonShot.AddComponent<ParticleSystem>();
		dragonShot.GetComponent<DragonShotScript>().particles = dragonShot.GetComponent<ParticleSystem>();
		dragonShot.GetComponent<DragonShotScript>().light = dragonShot.transform.GetChild(0).gameObject;
		GameObject shotgun = StageScene.Shot<DragonShotgunScript>("DragonShotgun", Vector3.zero, 1, 0);
		shotgun.GetComponent<DragonShotgunScript>().linearSpeed = 600;
		shotgun.GetComponent<DragonShotgunScript>().angularSpeed = 90;
		shotgun.GetComponent<DragonShotgunScript>().centripetForce = 100;

		// The dragon prefab, with a life bar, a boss explosion, head, body and tail entities and
		// an eye sprite as plain children.
		GameObject dragonPrefab = StageScene.BossPrefab<DragonBossScript>("Dragon", 400, 75);
		DragonBossScript dragon = dragonPrefab.GetComponent<DragonBossScript>();
		// Starts WAITING. The fight fact waits until the stage is ON_BOSS and then expects the
		// dragon to be FLOATING.
		dragon.currentState = DragonBossScript.DragonBossState.WAITING;
		dragon.deadType = EnemyScript.DeadType.CUSTOM;
		dragon.enteringSpeed = new Vector3(0, 300, 0);
		dragon.factorLimitEnterPosition = 0.3f;
		dragon.floatSpeed = new Vector3(0, 20, 0);
		dragon.factorLimits = 0.1f;
		// One-second delays for both weapons let the fight fact see the first dragon shots within
		// its 6 s wait.
		dragon.delayRailgun = 1;
		dragon.delayShotgun = 1;
		dragon.numberOfAttacksBeforeUppercut = 100;
		dragon.railgunInterval = 0.02f;
		// Each cannon gets both shots, in opposite order: the rail-gun shot first on cannonObj and
		// the shotgun shot first on cannonShotGunObj.
		dragon.cannonObj = StageScene.EnemyCannon(dragonPrefab.transform, dragonShot, shotgun).gameObject;
		dragon.cannonShotGunObj = StageScene.EnemyCannon(dragonPrefab.transform, shotgun, dragonShot).gameObject;
		dragon.lifebarGameObject = StageScene.LifeBar();
		dragon.explosionPrefab = StageScene.BossExplosion();
		dragon.headEntity = Child("Head", dragonPrefab.transform).AddComponent<EntityScript>();
		dragon.bodyEntity = Child("Body", dragonPrefab.transform).AddComponent<EntityScript>();
		dragon.tailEntity = Child("Tail", dragonPrefab.transform).AddComponent<EntityScript>();
		dragon.eyeSprite = Child("Eye", dragonPrefab.transform).AddComponent<SpriteRenderer>();

		// Returned through the out parameter so the fact can pass both shot prefabs to
		// StageScene.Build with the cave configuration.
		shots = new[] { dragonShot, shotgun };
		return dragonPrefab;
	}

	/// <summary>
	/// At the cave track's end the screen goes dark and the boss background takes the
	/// stage's place; the dragon wakes, enters, fires its rail gun and shotguns from the pool while
	/// the magma and the walls rise, shakes the cave below 70 hp, falls to the hero's shots and
	/// its fall ends the stage.
	/// </summary>
	[Fact]
	public void TheDragonRisesInTheDarkCaveFightsAndItsFallEndsTheStage()
	{
		GameObject[] shots;
		GameObject dragonPrefab = Dragon(out shots);
		// The configure lambda runs inside Build, so the cave parts and the boss prefab are on the
		// stage script before the scene starts.
		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) =>
		{
			CaveParts(cave, scene);
			cave.bossGameObject = dragonPrefab;
			// At y -700 the dragon starts below the 720-unit-high view around the origin. Its
			// enteringSpeed of 300 a second upward brings it in.
			cave.bossSpawnPosition = new Vector3(300, -700, 0);
		}, shots);
		CaveStageScript stage = (CaveStageScript)s.stage;
		s.hero.shadowObject = new GameObject("HeroShadow");
		// Each hero shot does 10 damage, the unit the hp assert below counts in.
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;

		// Two frames let the stage take the hero lights before the parent and active checks.
		EngineHost.RunFrames(2);
		Assert.Same(s.hero.transform, stage.heroLights.transform.parent);
		Assert.True(stage.heroLights.gameObject.activeSelf);
		RunUntil(() => stage.state == StageScript.StageState.ON_BEFORE_BOSS);
		Assert.NotNull(stage.bossBackgroundDelegate);
		RunUntil(() => stage.bossEnemy != null);
		Assert.False(stage.stageBackground.activeSelf);
		Assert.True(stage.bossBackgroundDelegate.gameObject.activeSelf);
		// Once the boss exists the hero has been placed at (-300, 0, 0) and the stage background
		// is off.
		Assert.Equal(new Vector3(-300, 0, 0), s.hero.transform.position);

		DragonBossScript boss = (DragonBossScript)stage.bossEnemy;
		// 15 s covers the dragon's climb from far below the screen before the stage turns ON_BOSS.
		RunUntil(() => stage.state == StageScript.StageState.ON_BOSS, 15);
		Assert.Equal(DragonBossScript.DragonBossState.FLOATING, boss.currentState);
		Assert.False(s.hero.isPausedControls);
		// Made invulnerable only after the check that controls are back, so the dragon's fire
		// cannot end the run during the long waits below.
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		// Either weapon's shot counts, since the dragon may open with the rail gun or the shotgun.
		RunUntil(() => StageScene.EnemyShots<DragonShotScript>() + StageScene.EnemyShots<DragonShotgunScript>() > 0, 6);

		// The magma is given 15 s to reach magmaUpPosition. The walls are then expected in place
		// and the cave not yet shaking.
		RunUntil(() => stage.bossBackgroundDelegate.magma.transform.localPosition == stage.bossBackgroundDelegate.magmaUpPosition, 15);
		Assert.Equal(stage.bossBackgroundDelegate.wallLeftPosition, stage.bossBackgroundDelegate.wallLeft.transform.localPosition);
		Assert.False(stage.bossBackgroundDelegate.isShaking);

		s.Fire();
		RunUntil(() => stage.bossBackgroundDelegate.isShaking, 1);
		// The assert expects 65 after one shot of 10 damage. The fact's summary puts the shaking
		// below 70 hp, which this single hit crosses.
		Assert.Equal(65, boss.hp);

		ShootUntilDead(s, boss);
		Assert.Equal(StageScript.StageState.ON_ENDING, stage.state);
		// ShootUntilDead returns as soon as the dragon is DEAD. No scene is loaded at that moment,
		// and the next scene comes only after the ending runs.
		Assert.Empty(EngineHost.LoadedScenes);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 10);
		Assert.Equal("StageSelection", EngineHost.LoadedScenes[0]);
		// Finishing the cave saves progress, read back through a new GamePersistenceScript from
		// the prefs file EngineTest points at.
		Assert.Equal(1, new GamePersistenceScript().getLastStageIndex());
	}

	/// <summary>Moises with his message and his giant shield, hidden and folded (one sprite, hidden).</summary>
	static MoisesBarbudoScript Moises()
	{
		// A 128-unit sprite with an Animator and an AudioSource holding a clip. The shield's start
		// plays that clip, as the Moises shield fact checks.
		GameObject moisesObj = StageScene.SpriteObject("Moises", 128);
		moisesObj.AddComponent<Animator>();
		moisesObj.AddComponent<AudioSource>().clip = StageScene.Clip(1);
		MoisesBarbudoScript moises = moisesObj.AddComponent<MoisesBarbudoScript>();
		moises.message = Child("Message", moisesObj.transform);
		moises.message.AddComponent<exSpriteFont>();
		moises.giantShieldObject = Child("GiantShield", moisesObj.transform);
		GiantShieldScript shield = moises.giantShieldObject.AddComponent<GiantShieldScript>();
		// One sprite object per shield, hidden, so the shield's own code decides when it is shown.
		shield.spriteObjects = new[] { Child("ShieldSprite", shield.transform) };
		shield.spriteObjects[0].SetActive(false);
		shield.rotateSpeed = 1;
		shield.scaleSpeed = 2;
		shield.maxScale = 1;
		// The whole shield starts inactive. initShield turns it on and retreatShield folds it away
		// until it is inactive again.
		moises.giantShieldObject.SetActive(false);
		return moises;
	}

	/// <summary>
	/// A beam as the T-rex's head holds it: the laser, its hurting body (a child shot with a clipped
	/// sprite) and its edge.
	/// </summary>
	static TRexLaserScript Laser(Transform parent)
	{
		// Laser, Body and Edge are siblings under the parent given, so a beam follows whatever
		// head holds it.
		GameObject laser = Child("Laser", parent);
		GameObject body = Child("Body", laser.transform);
		GameObject edge = Child("Edge", laser.transform);
		body.AddComponent<SpriteRenderer>().sprite = StageScene.Square(16);
		BoxCollider collider = body.AddComponent<BoxCollider>();
		// The collider starts with zero length along x. At unfoldingSpeed 1200 toward maxLength
		// 900, a beam needs 900 / 1200 = 0.75 s to reach full length. The facts then read size.x
		// as 900.
		collider.size = new Vector3(0, 40, 100);
		collider.isTrigger = true;
		TRexLaserScript script = laser.AddComponent<TRexLaserScript>();
		// TiroFilhoScript links the hurting body back to the laser through parent, and both are on
		// the ENEMIES team.
		TiroFilhoScript child = body.AddComponent<TiroFilhoScript>();
		child.parent = script;
		child.team = EntityScript.TeamType.ENEMIES;
		script.team = EntityScript.TeamType.ENEMIES;
		script.isSolid = true;
		script.audioClip = StageScene.Clip(1);
		script.unfoldingSpeed = 1200;
		script.maxLength = 900;
		script.bodyCollider = collider;
		// The clipper on the body sprite is the part whose rectBounds width the laser fact checks
		// against the full 900.
		script.bodyClipper = body.AddComponent<SpriteClipperScript>();
		script.edgeObject = edge;
		return script;
	}

	/// <summary>
	/// A sized sprite carrying an EntityScript, used for heads, limbs and drips.
	/// </summary>
	static EntityScript Part(string name, Transform parent, float size)
	{
		return StageScene.SpriteObject(name, size, parent).AddComponent<EntityScript>();
	}

	/// <summary>
	/// The robot T-rex's trigger on the cave track stops the track and fires the intro
	/// laser, which rolls back and goes; the robot enters, sweeps its laser, dies to the hero's
	/// shots and retreats; Moises enters, his shield (as his animation calls it) throws the robot
	/// off the screen and he leaves, giving the hero and the track back.
	/// </summary>
	[Fact]
	public void TheRobotTRexSweepsItsLaserFallsAndMoisesThrowsItOff()
	{
		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) => CaveParts(cave, scene));
		CaveStageScript cave = (CaveStageScript)s.stage;
		// A far track limit keeps the cave from reaching its boss part while the T-rex fight plays
		// out.
		s.track.limit = 100000;
		s.hero.shadowObject = new GameObject("HeroShadow");
		s.hero.transform.position = new Vector3(-600, 0, 0);
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		// A SteamAchievementsScript in the scene gives SteamAchievementsScript.instance, which the
		// fact reads for achievement_20 after the robot falls.
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		GameObject robotObj = new GameObject("RoboTRex");
		// The robot starts inactive at x -900, off the left of the screen. The trigger's fight is
		// what brings it in.
		robotObj.SetActive(false);
		robotObj.transform.position = new Vector3(-900, -50, 0);
		robotObj.AddComponent<SpriteRenderer>().sprite = StageScene.Square(64);
		robotObj.AddComponent<BoxCollider>().size = new Vector3(200, 400, 100);
		RoboTRexScript robot = robotObj.AddComponent<RoboTRexScript>();
		// The robot has an empty entryName, as the other hand-built enemies here do.
		robot.entryName = string.Empty;
		robot.hp = 30;
		robot.deadType = EnemyScript.DeadType.CUSTOM;
		robot.head = Part("Head", robotObj.transform, 64).gameObject;
		robot.arms = Part("Arms", robotObj.transform, 64).gameObject;
		robot.legs = Part("Legs", robotObj.transform, 64).gameObject;
		robot.body = robotObj;
		// The robot's beam hangs under its head, so the head's turn between minAngle -30 and
		// maxAngle 30 sweeps it.
		robot.laser = Laser(robot.head.transform).gameObject;
		robot.rocketAnim = new[] { Child("Rocket", robotObj.transform).AddComponent<Animator>() };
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

		MoisesBarbudoScript moises = Moises();
		GameObject moisesObj = moises.gameObject;
		GiantShieldScript shield = moises.giantShieldObject.GetComponent<GiantShieldScript>();
		// The message starts hidden, and Moises is set to enter at 400 a second.
		moises.message.SetActive(false);
		moises.enteringSpeed = new Vector3(400, 0, 0);
		moises.factorPositionX = 0.7f;

		GameObject introObj = new GameObject("IntroLaser");
		IntroLaserScript intro = introObj.AddComponent<IntroLaserScript>();
		intro.shootingTime = 1;
		intro.laserScript = Laser(introObj.transform);
		// The intro laser's holder starts inactive with a shooting time of one second. The fight
		// fact expects it destroyed by the time BATTLE begins.
		introObj.SetActive(false);

		// A child of the track at x 700, so the track's movement carries the trigger toward the
		// hero until it fires.
		TRex2DelegateScript fight = Child("TRexTrigger", s.track.transform, new Vector3(700, 0, 0)).AddComponent<TRex2DelegateScript>();
		fight.caveScript = cave;
		fight.roboTRex = robotObj;
		fight.introLaserScript = intro;
		fight.laserAnchor = introObj;
		fight.maxTimeBattle = 60;
		fight.trexFlamesObject = new GameObject("Flames");
		fight.trexFlamesObject.AddComponent<Animator>();
		fight.trexFlamesObject.SetActive(false);
		// A separate light without shadows, created at the scene root with shadeIntesity 1, serves
		// as the T-rex's light caster.
		fight.trexLightCaster = Light(null, false);
		fight.trexLightCaster.shadeIntesity = 1;
		fight.moisesScript = moises;
		fight.trigger = new GameObject("Alerts").AddComponent<TriggerAlertaScript>();
		// No alert positions, so the alert trigger has nothing to place.
		fight.trigger.pos_alertas = new Vector3[0];
		fight.trigger.gameObject.SetActive(false);

		// Triggering is expected within 2 s, which is 120 frames. The track is paused and the
		// intro laser starts unrolling at that point.
		RunUntil(() => fight.isTrigged, 2);
		Assert.True(s.track.isPaused);
		Assert.Equal(TRexLaserScript.TRexLaserState.UNROLL, intro.laserScript.currentState);
		RunUntil(() => intro.laserScript.currentState == TRexLaserScript.TRexLaserState.ATTACK, 1);
		Assert.True(intro.laserScript.bodyCollider.enabled);
		// Full length is maxLength, 900, reached within the 1 s wait at 1200 a second.
		Assert.Equal(900, intro.laserScript.bodyCollider.size.x);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.BATTLE, 3);
		// Unity's overloaded == reports a destroyed object as null. This is how the intro laser's
		// removal is seen.
		Assert.True(intro == null);
		// The hero lights are off during the battle. They come back on after MOISESTALKS.
		Assert.False(cave.heroLights.gameObject.activeSelf);

		// The hero turns invulnerable only once the robot's beam is firing, so the sweep is seen
		// starting first.
		RunUntil(() => robot.laser.GetComponent<TRexLaserScript>().isBeingShot, 5);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		// 30 hp at 10 a shot needs three hits within the default 60 volleys.
		ShootUntilDead(s, robot);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.FINALSCENE, 1);
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_20"));
		Assert.False(robot.laser.GetComponent<TRexLaserScript>().isBeingShot);

		RunUntil(() => moises.currentState == MoisesBarbudoScript.evStates.ATTACK, 10);
		// By the time Moises attacks, the robot's dead state has moved on to ATTACK as well.
		Assert.Equal(RoboTRexScript.deadStates.ATTACK, robot.currentDeadState);
		// the frames of his animation open the shield and end the attack
		moises.initShield();
		// With scaleSpeed 2, half a second is expected to take the shield's scale past 0.5.
		EngineHost.RunSeconds(0.5f);
		Assert.True(shield.transform.localScale.x > 0.5f);
		moises.changeState(MoisesBarbudoScript.evStates.WAITING);
		RunUntil(() => fight.miniBossFightState == TRex2DelegateScript.eStatesTRexFight.MOISESTALKS, 10);
		// The shield's throw ends with the robot object destroyed. The hero lights then return at
		// intensity 1.
		Assert.True(robotObj == null);
		Assert.True(cave.heroLights.gameObject.activeSelf);
		Assert.Equal(1, cave.heroLights.GetComponentInChildren<LightCasterScript>().lightIntensity);
		EngineHost.RunFrame();
		// A single frame after MOISESTALKS, Moises is exiting and the track and hero controls are
		// released.
		Assert.Equal(MoisesBarbudoScript.evStates.EXIT, moises.currentState);
		Assert.False(s.track.isPaused);
		Assert.False(s.hero.isPausedControls);
		RunUntil(() => moisesObj == null, 10);
	}

	/// <summary>A collider of the T-rex's body that hands its hits to the T-rex.</summary>
	static ChildCollider TRexCollider(string name, Transform trex)
	{
		// A 100-unit box on a named child. ChildCollider is the component the T-rex's collider
		// groups are made of.
		ChildCollider collider = Child(name, trex).AddComponent<ChildCollider>();
		collider.gameObject.AddComponent<BoxCollider>().size = new Vector3(100, 100, 100);
		return collider;
	}

	/// <summary>
	/// The T-rex: woken on the cave track it comes in and leaps at the hero, its bite
	/// colliders taking over when its mouth is near him; shot dead on this first pass it gives its
	/// achievement and drips, and once the drip's animation ends it sinks off the screen and is gone.
	/// A scenery T-rex woken further on flies through, its drip hidden.
	/// </summary>
	[Fact]
	public void TheTRexLeapsAndBitesAndShotOnItsFirstPassSinksAway()
	{
		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) => CaveParts(cave, scene));
		s.track.limit = 100000;
		s.hero.shadowObject = new GameObject("HeroShadow");
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		// The T-rex sits in a track group at 900, so the track's run brings it in.
		TRex trex = StageScene.Entity<TRex>("TRex", 300, s.Group(900));
		trex.GetComponent<BoxCollider>().size = new Vector3(300, 600, 100);
		trex.hp = 30;
		trex.deadType = EnemyScript.DeadType.CUSTOM;
		// It enters at 200 a second to the left. The attack adds 500 a second upward, shaped by
		// factorParabola 0.5.
		trex.speedEnter = new Vector3(-200, 0, 0);
		trex.speedAttack = new Vector3(-200, 500, 0);
		trex.factorParabola = 0.5f;
		trex.trexAudioSound = trex.gameObject.AddComponent<AudioSource>();
		trex.THead = Part("T-Head", trex.transform, 100).gameObject;
		trex.THead.AddComponent<Animator>();
		trex.TBody = Part("T-Body", trex.transform, 300).gameObject;
		trex.TBracos = Child("T-Bracos", trex.transform);
		trex.Gotinha = Part("Gotinha", trex.transform, 32).gameObject;
		// The T-rex's Gotinha has an exSpriteAnimation, an Animator and a TRexGotinha pointing
		// back at the T-rex. Once the Gotinha's animation is finished, the T-rex sinks away.
		trex.Gotinha.AddComponent<exSpriteAnimation>();
		trex.Gotinha.AddComponent<Animator>();
		trex.Gotinha.AddComponent<TRexGotinha>().trex = trex;
		// Trigger1 and Boca are empty named children placed to the left of the T-rex's centre,
		// Boca 150 higher.
		Child("Trigger1", trex.transform, new Vector3(-150, 0, 0));
		Child("Boca", trex.transform, new Vector3(-150, 150, 0));
		// One collider per group. ColisoresA is the body, ColisoresB the claws and ColisoresC the
		// jaws, and the bite check expects C on and A off.
		trex.ColisoresA = new[] { TRexCollider("Body", trex.transform) };
		trex.ColisoresB = new[] { TRexCollider("Claws", trex.transform) };
		trex.ColisoresC = new[] { TRexCollider("Jaws", trex.transform) };
		// The hero at x -100 is within reach of the T-rex's leap.
		s.hero.transform.position = new Vector3(-100, 0, 0);

		// A second, scenery T-rex in a later group, flying left at 300 a second. Its Gotinha has
		// no T-rex set and is expected hidden.
		TRexScenario scenery = Child("TRexScenario", s.Group(1000, 300)).AddComponent<TRexScenario>();
		scenery.entryName = string.Empty;
		scenery.flySpeed = new Vector3(-300, 0, 0);
		Part("T-Head", scenery.transform, 64);
		GameObject drip = Child("Gotinha", scenery.transform);
		drip.AddComponent<exSpriteAnimation>();
		drip.AddComponent<TRexGotinha>();

		RunUntil(() => trex.currentState == TRex.evStates.BITE_FRONT, 5);
		Assert.True(trex.ColisoresC[0].GetComponent<BoxCollider>().enabled);
		Assert.False(trex.ColisoresA[0].GetComponent<BoxCollider>().enabled);
		Assert.True(scenery.transform.localPosition.x < -100 && !drip.activeSelf);
		// 30 hp at 10 a shot needs three hits, within the 12 volleys that 2 s allows.
		ShootUntilDead(s, trex, 2);
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_19"));
		Assert.True(trex.Gotinha.activeSelf && trex.THead.GetComponent<Animator>().GetBool("morre"));

		// The T-rex's height is recorded first, to show that it holds still for a second while the
		// Gotinha plays.
		float y = trex.transform.position.y;
		EngineHost.RunSeconds(1);
		Assert.Equal(y, trex.transform.position.y);
		// Calls directly what the end of the Gotinha's animation calls. Within 2 s the T-rex is
		// then expected destroyed.
		trex.Gotinha.GetComponent<TRexGotinha>().finishTRexDeadAnimation();
		RunUntil(() => trex == null, 2);
	}

	/// <summary>
	/// A tile mover that adjusts itself and scrolls at 50.
	/// </summary>
	static TilesSpritesMoverScript Mover(string name)
	{
		TilesSpritesMoverScript mover = new GameObject(name).AddComponent<TilesSpritesMoverScript>();
		mover.willAutoAdjust = true;
		mover.speed = 50;
		return mover;
	}

	/// <summary>The dark hero prefab, flipped to face the hero, with his charge effects and life bar.</summary>
	static GameObject DarkHero()
	{
		// The dark hero prefab, with a 128 by 500 box collider, its Animator, charge particles and
		// sounds, and a life bar. Its cannons are added by SpaceScene once the shots exist.
		GameObject darkPrefab = StageScene.BossPrefab<DarkHeroScript>("DarkHero", 128, 20);
		darkPrefab.GetComponent<BoxCollider>().size = new Vector3(128, 500, 100);
		darkPrefab.AddComponent<Animator>();
		DarkHeroScript dark = darkPrefab.GetComponent<DarkHeroScript>();
		dark.darkHeroAnimator = darkPrefab.GetComponent<Animator>();
		dark.charging = Child("Charging", darkPrefab.transform).AddComponent<ParticleSystem>();
		dark.charged = Child("Charged", darkPrefab.transform).AddComponent<ParticleSystem>();
		dark.chargingAudioSource = Child("ChargingSound", darkPrefab.transform).AddComponent<AudioSource>();
		dark.chargedAudioSource = Child("ChargedSound", darkPrefab.transform).AddComponent<AudioSource>();
		dark.lifeBar = StageScene.LifeBar();
		dark.roulette = EngineHost.NewPrefab("Roulette");
		dark.damageToSpawn = 1000;
		dark.escalarSpeed = 200;
		dark.minYDistance = 100;
		dark.delaySimpleShot = 0.3f;
		dark.delayConcentrandoBolota = 100;
		return darkPrefab;
	}

	/// <summary>The space stage's planet layers, widescreen borders, boss background (its three layers) and the dark hero.</summary>
	static StageScene SpaceScene()
	{
		// The dark hero prefab is built first, so the configure lambda can hand it to the space
		// stage as bossGameObject.
		GameObject darkPrefab = DarkHero();
		StageScene s = StageScene.Build<SpaceStageScript>((space, scene) =>
		{
			space.wideScreenPrefab = StageScene.BordersPrefab();
			space.megaPlanets = Mover("MegaPlanets");
			space.deathStar = Mover("DeathStar");
			space.cabulosa = Mover("Cabulosa");
			space.estrelas = Mover("Estrelas");
			space.spaceBossBackgroundPrefab = new GameObject("SpaceBossBackground");
			SpaceBossBackgroundScript layers = space.spaceBossBackgroundPrefab.AddComponent<SpaceBossBackgroundScript>();
			layers.nevoaEspacial = Child("Nevoa", layers.transform);
			layers.buracoNegro = Child("BuracoNegro", layers.transform);
			layers.galaxia = Child("Galaxia", layers.transform);
			layers.speed = 600;
			space.spaceBossBackgroundPrefab.SetActive(false);
			space.bossGameObject = darkPrefab;
			space.bossSpawnPosition = new Vector3(800, 0, 0);
		});
		DarkHeroScript dark = darkPrefab.GetComponent<DarkHeroScript>();
		// The cannons are added after Build, because s.simpleShot and s.bolotaShot belong to the
		// built scene. The normal cannon loads the simple shot first and the charged cannon the
		// bolota shot first.
		dark.canhao = StageScene.EnemyCannon(darkPrefab.transform, s.simpleShot, s.bolotaShot);
		dark.canhaoCarregado = StageScene.EnemyCannon(darkPrefab.transform, s.bolotaShot, s.simpleShot);
		return s;
	}

	/// <summary>
	/// The three layers in a fixed order, nevoaEspacial, buracoNegro, galaxia, matching
	/// layersAtRest.
	/// </summary>
	static Vector3[] Layers(SpaceBossBackgroundScript bg)
	{
		return new[] { bg.nevoaEspacial.transform.localPosition, bg.buracoNegro.transform.localPosition, bg.galaxia.transform.localPosition };
	}

	/// <summary>
	/// Resting local positions of the three layers. Both space facts compare against them: the full
	/// run waits for them, and the checkpoint expects them at once.
	/// </summary>
	static readonly Vector3[] layersAtRest = { new Vector3(0, 77, 0), new Vector3(0, -70, 0), new Vector3(376, 0, 0) };

	/// <summary>
	/// On the space track the alien's group wakes it, which stops the track and the planets;
	/// it fires from the pool and its death to the hero's shot lets them go on. At the track's end
	/// the dark hero comes in behind his life bar while the hero is led to his place and the boss
	/// background's layers come to rest, shoots the pool's shots at the hero, and his fall to the
	/// hero's shots ends the stage.
	/// </summary>
	[Fact]
	public void TheAlienHoldsTheSpaceTrackAndTheDarkHerosFallEndsTheStage()
	{
		StageScene s = SpaceScene();
		SpaceStageScript stage = (SpaceStageScript)s.stage;
		// Sets the pool's first count to 10 before the stage runs.
		s.pool.counts[0] = 10;
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		// Puts the scene's enemy at (720, 300), past the right edge at x 640.
		s.enemy.transform.position = new Vector3(720, 300, 0);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		// The alien waits in a track group at 900 with 10 hp, so one 10-damage shot kills it.
		AlienScript alien = StageScene.Entity<AlienScript>("Alien", 96, s.Group(900));
		alien.transform.Rotate(Vector3.up, 180);
		alien.hp = 10;
		alien.delayStates = new[] { 0.3f, 0.2f, 0.1f };
		alien.cannonScript = StageScene.EnemyCannon(alien.transform, s.simpleShot);
		alien.calmTransporter = Child("Calm", alien.transform).AddComponent<BezierTransporterScript>();
		alien.calmTransporter.gameObject.SetActive(false);
		// The delegate holds the track and the stage. The alien's calm state pausing them, and its
		// death releasing them, is what the asserts below check.
		AlienDelegateScript alienDelegate = new GameObject("AlienDelegate").AddComponent<AlienDelegateScript>();
		alienDelegate.enemies = s.track;
		alienDelegate.stage = stage;
		alien.enemyDelegate = alienDelegate;

		RunUntil(() => alien.currentState == AlienScript.EStates.evCalm, 5);
		Assert.True(s.track.isPaused);
		// Besides the track, the planets and stars stop while the alien holds the screen.
		Assert.True(stage.megaPlanets.isPaused && stage.estrelas.isPaused);
		Assert.True(StageScene.EnemyShots<SimpleShotScript>() > 0);
		ShootUntilDead(s, alien, 3);
		Assert.False(s.track.isPaused);
		Assert.False(stage.deathStar.isPaused);

		RunUntil(() => stage.bossEnemy != null, 10);
		DarkHeroScript boss = (DarkHeroScript)stage.bossEnemy;
		Assert.True(boss.isOnPresentation());
		// the layers slide in from their start spots and come to rest
		SpaceBossBackgroundScript background = stage.spaceBossBackgroundPrefab.GetComponent<SpaceBossBackgroundScript>();
		// Just after the dark hero appears, the first layer is still above its resting y of 77, on
		// its way in.
		Assert.True(Layers(background)[0].y > 77);
		RunUntil(() => stage.state == StageScript.StageState.ON_BOSS, 10);
		Assert.True(stage.spaceBossBackgroundPrefab.activeSelf);
		Assert.True(stage.megaPlanets.isPaused);
		// The hero is led in past x -400 while the dark hero presents himself.
		Assert.True(s.hero.transform.position.x > -400);
		RunUntil(() => StageScene.EnemyShots<SimpleShotScript>() > 0, 3);
		// The layers come to rest at layersAtRest's values within 2 s of the fight starting.
		RunUntil(() => Layers(background)[0].y == 77 && Layers(background)[1].y == -70 && Layers(background)[2].x == 376, 2);

		ShootUntilDead(s, boss, 5);
		Assert.Equal(StageScript.StageState.ON_ENDING, stage.state);
		// The dark hero's fall sets achievement_14. The stage then loads StageSelection within 10
		// s.
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_14"));
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 10);
		Assert.Equal("StageSelection", EngineHost.LoadedScenes[0]);
	}

	/// <summary>
	/// Fills the NightmareStageScript fields the nightmare facts use: an empty list of movers and
	/// sprites, and the background prefab. The prefab's middleClouds carries a self-adjusting mover
	/// and a Mountains sprite. A greenboard sprite and widescreen borders complete it.
	/// </summary>
	static void NightmareParts(NightmareStageScript nightmare)
	{
		nightmare.tilesSpritesMoverScripts = new TilesSpritesMoverScript[0];
		nightmare.backgroundSpriteRenderers = new SpriteRenderer[0];
		nightmare.nightmareBackgroundPrefab = new GameObject("NightmareBackground");
		nightmare.middleClouds = Child("MiddleClouds", nightmare.nightmareBackgroundPrefab.transform);
		nightmare.middleClouds.AddComponent<TilesSpritesMoverScript>().willAutoAdjust = true;
		StageScene.SpriteObject("Mountains", 64, nightmare.middleClouds.transform);
		nightmare.greenboard = new GameObject("Greenboard");
		nightmare.greenboard.AddComponent<SpriteRenderer>();
		nightmare.wideScreenPrefab = StageScene.BordersPrefab();
	}

	/// <summary>A dark tsuru woken on the nightmare track, its shots, shield and wipe.</summary>
	static DarkTsuruScript DarkTsuru(StageScene s, GameObject tsuruShot)
	{
		// A 96-unit entity in the track group at 900, turned 180 degrees about y, with 30 hp that
		// facts may override.
		DarkTsuruScript tsuru = StageScene.Entity<DarkTsuruScript>("DarkTsuru", 96, s.Group(900));
		tsuru.GetComponent<BoxCollider>().size = new Vector3(96, 300, 100);
		tsuru.transform.Rotate(Vector3.up, 180);
		tsuru.hp = 30;
		// Three shots a round. The nightmare fact expects this to grow by two with each challenge
		// level.
		tsuru.numShots = 3;
		tsuru.delayShots = 0.1f;
		tsuru.delayAttacks = 0.1f;
		tsuru.initialFloatingSpeed = 40;
		tsuru.gravity = 20;
		tsuru.maxDeltaY = 30;
		// The shots come from one cannon loaded with the tsuru shot, and the cannon names the
		// tsuru as the shooter.
		tsuru.cannonScript = StageScene.EnemyCannon(tsuru.transform, tsuruShot);
		tsuru.cannonScript.shooterObj = tsuru.gameObject;
		tsuru.missileCannonScript = new CannonScript[0];
		tsuru.lineTransporter = tsuru.gameObject.AddComponent<BezierTransporterScript>();
		// The tsuru's line: a curve from its group's origin up 100, four discrete points 10 apart,
		// followed on repeat at speed 100.
		tsuru.lineTransporter.lineObject = StageScene.Curve(Child("Line", tsuru.transform.parent), Vector3.zero, new Vector3(0, 100, 0)).gameObject;
		tsuru.lineTransporter.discretePointsSource = new TextAsset("0 0 0\n0 10 0\n0 20 0\n0 30 0\n");
		tsuru.lineTransporter.mode = BezierTransporterScript.EModes.evRepeat;
		tsuru.lineTransporter.speed = 100;

		// The shield prefab: one 32-unit destroyable segment 150 to the tsuru's left, on the
		// ENEMIES team with 1 hp.
		GameObject shield = EngineHost.NewPrefab("DarkTsuruShield");
		GameObject segment = Child("Segment", shield.transform, new Vector3(-150, 0, 0));
		segment.AddComponent<SpriteRenderer>().sprite = StageScene.Square(32);
		segment.AddComponent<BoxCollider>().size = new Vector3(32, 32, 100);
		segment.AddComponent<DarkTsuruShieldDestroyableScript>().hp = 1;
		segment.GetComponent<DarkTsuruShieldDestroyableScript>().entryName = string.Empty;
		segment.GetComponent<DarkTsuruShieldDestroyableScript>().team = EntityScript.TeamType.ENEMIES;
		DarkTsuruShieldScript shieldScript = shield.AddComponent<DarkTsuruShieldScript>();
		shieldScript.spriteObjects = new[] { segment };
		shieldScript.rotateSpeed = 1;
		shieldScript.scaleSpeed = 2;
		shieldScript.maxScale = 1;
		tsuru.darkTsuruShieldPrefab = shield;

		GameObject wipe = StageScene.SpriteObject("Wipe", 100);
		// The wipe's 720-high trigger spans the screen's height.
		wipe.AddComponent<BoxCollider>().size = new Vector3(100, 720, 100);
		wipe.GetComponent<BoxCollider>().isTrigger = true;
		WipeAttackScript wipeScript = wipe.AddComponent<WipeAttackScript>();
		wipeScript.team = EntityScript.TeamType.ENEMIES;
		wipeScript.isSolid = true;
		// The wipe sweeps left at 1500 a second after a 0.5 s warning, crossing the 1280-wide view
		// in about 0.85 s.
		wipeScript.speed = new Vector3(-1500, 0, 0);
		wipeScript.warningTime = 0.5f;
		wipeScript.audioClip = StageScene.Clip(1);
		wipe.SetActive(false);
		tsuru.wipeAttackPrefab = wipe;
		return tsuru;
	}

	static GameObject TsuruShot()
	{
		// The tsuru's shot: a sprite child to turn at 90 degrees a second, besieging at 600 and
		// accelerating by 3000 up to 1200 in attack.
		GameObject shot = StageScene.Shot<DarkTsuruShotScript>("DarkTsuruShot", Vector3.zero, 1, 0);
		DarkTsuruShotScript script = shot.GetComponent<DarkTsuruShotScript>();
		script.spriteObject = Child("Sprite", shot.transform);
		script.siegeInitialSpeed = 600;
		script.attackAcceleration = 3000;
		script.maxAttackSpeed = 1200;
		script.rotationSpeed = 90;
		return shot;
	}

	/// <summary>
	/// The nightmare stage turns its background grey; the dark tsuru woken on its track stops it
	/// and the scenery, lays siege with its pool shots and sends them at the hero, raises its shield
	/// and sweeps the screen with its wipe, raises its challenge under fire, dies to the hero's shots,
	/// and its fall lets the track and the scenery go on.
	/// </summary>
	[Fact]
	public void TheDarkTsuruBesiegesShieldsAndWipesThenItsFallLetsTheTrackGoOn()
	{
		GameObject tsuruShot = TsuruShot();
		StageScene s = StageScene.Build<NightmareStageScript>((nightmare, scene) => NightmareParts(nightmare), tsuruShot);
		NightmareStageScript stage = (NightmareStageScript)s.stage;
		s.track.limit = 100000;
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 10;
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		DarkTsuruScript tsuru = DarkTsuru(s, tsuruShot);
		// 100 hp in place of the builder's 30 gives room for the two challenge steps before death.
		tsuru.hp = 100;
		DarkTsuruDelegateScript tsuruDelegate = new GameObject("DarkTsuruDelegate").AddComponent<DarkTsuruDelegateScript>();
		tsuruDelegate.enemies = s.track;
		tsuruDelegate.stageScript = stage;
		tsuru.enemyDelegate = tsuruDelegate;
		TilesSpritesMoverScript clouds = stage.middleClouds.GetComponent<TilesSpritesMoverScript>();

		// the stage turns every sprite of its background, and the greenboard, grey
		SpriteRenderer[] greyed = stage.nightmareBackgroundPrefab.GetComponentsInChildren<SpriteRenderer>(true);
		EngineHost.RunFrame();
		// One frame is enough for the background's sprites and the greenboard to use the
		// Sprites/GrayScale shader.
		Assert.All(greyed, r => Assert.Equal("Sprites/GrayScale", r.material.shader.name));
		Assert.Equal("Sprites/GrayScale", stage.greenboard.GetComponent<SpriteRenderer>().material.shader.name);
		RunUntil(() => tsuru.currentState == DarkTsuruScript.EStates.evShotSiege, 5);
		Assert.True(s.track.isPaused);
		// While the tsuru holds the track, the clouds' speed is expected at 60. The fact later
		// expects 120 once it falls.
		Assert.Equal(60, clouds.speed);
		RunUntil(() => tsuru.currentState == DarkTsuruScript.EStates.evShotAttack, 3);
		// Three shots in siege, matching numShots.
		Assert.Equal(3, StageScene.EnemyShots<DarkTsuruShotScript>());
		// Every tsuru shot is expected to switch to its attack state within a second of the
		// tsuru's.
		RunUntil(() => Array.TrueForAll(UnityEngine.Object.FindObjectsOfType<DarkTsuruShotScript>(), t => t.currentState == DarkTsuruShotScript.EStates.evAttack), 1);

		RunUntil(() => tsuru.darkTsuruShieldScript != null, 5);
		Assert.True(tsuru.darkTsuruShieldScript.spriteObjects[0].GetComponent<EnemyScript>().isActive);
		RunUntil(() => tsuru.wipeAttackScript.currentState == WipeAttackScript.EStates.evWiping, 3);
		// The wipe starts past the right edge at x 640 and is expected to end past the left edge
		// at -640, inactive.
		Assert.True(tsuru.wipeAttackScript.transform.position.x > 640);
		RunUntil(() => tsuru.currentState == DarkTsuruScript.EStates.evShield, 3);
		Assert.False(tsuru.wipeAttackScript.gameObject.activeSelf);
		Assert.True(tsuru.wipeAttackScript.transform.position.x < -640);

		// under fire its challenge rises at two thirds and at one third of its hp, as its float passes where its entry ended
		ShootUntil(s, () => tsuru.hp <= 60);
		// With 100 hp, the first step comes at or below 60, after four hits of 10. numShots then
		// rises from 3 to 5.
		RunUntil(() => tsuru.challengeLevel == 1, 5);
		Assert.Equal(5, tsuru.numShots);
		ShootUntil(s, () => tsuru.hp <= 30);
		// The second step comes at or below 30, after three more hits, with numShots at 7.
		RunUntil(() => tsuru.challengeLevel == 2, 5);
		Assert.Equal(7, tsuru.numShots);
		ShootUntilDead(s, tsuru);
		RunUntil(() => tsuru == null, 10);
		Assert.False(s.track.isPaused);
		Assert.Equal(120, clouds.speed);
		Assert.False(clouds.isPaused);
	}

	/// <summary>
	/// Gives a fox form a sprite under the fox, a 300 by 1000 box, an Animator and the given form
	/// script. The script points at the fox's RaposaScript and fights on the ENEMIES team.
	/// </summary>
	static T Form<T>(string name, GameObject fox) where T : RaposaFormScript
	{
		GameObject form = StageScene.SpriteObject(name, 128, fox.transform);
		form.AddComponent<BoxCollider>().size = new Vector3(300, 1000, 100);
		form.AddComponent<Animator>();
		T script = form.AddComponent<T>();
		script.raposa = fox.GetComponent<RaposaScript>();
		script.entryName = string.Empty;
		script.team = EntityScript.TeamType.ENEMIES;
		return script;
	}

	/// <summary>
	/// The fox as the nightmare stage's boss: its roulette, its five forms and the final one, each
	/// with the cannons or lasers it attacks with (loaded with foxShot), and its life bar.
	/// </summary>
	static GameObject Fox(GameObject foxShot)
	{
		GameObject fox = EngineHost.NewPrefab("Raposa");
		RaposaScript raposa = fox.AddComponent<RaposaScript>();
		raposa.entryName = string.Empty;
		raposa.hp = 100;
		// Starts active with 100 hp and a CUSTOM dead type. Its defeat is then handled by the
		// ending rather than by a plain explosion.
		raposa.isActive = true;
		raposa.deadType = EnemyScript.DeadType.CUSTOM;
		raposa.enterSpeed = 400;
		raposa.timeBetweenForms = 0.3f;
		raposa.lifeBar = StageScene.LifeBar();
		raposa.explosionPrefab = StageScene.BossExplosion();
		raposa.explosionForm = EngineHost.NewPrefab("FormExplosion");
		raposa.explosionForm.AddComponent<ShotExplosionScript>().duration = 0.5f;

		// The roulette is a child of the fox and gives LIFE. TakeTheRoulette sends the hero onto
		// it before the forms begin.
		raposa.roulette = StageScene.Roulette<PowerUpRouletteScript>("Roulette", PowerUpScript.PowerUpType.LIFE, fox.transform).gameObject;
		raposa.roulette_finished = Child("RouletteFinished", fox.transform);

		RaposaFirstFormScript first = Form<RaposaFirstFormScript>("First", fox);
		first.cannons = new[] { StageScene.EnemyCannon(first.transform, foxShot) };
		first.delayShot = new[] { 0.2f };
		RaposaSecondFormScript second = Form<RaposaSecondFormScript>("Second", fox);
		second.cannons = new CannonScript[0];
		// The second form runs on three lanes, 200, 0 and -200.
		second.lanes = new[] { 200f, 0f, -200f };
		second.minPosX = 400;
		second.maxPosX = -400;
		second.walkSpeed = 100;
		second.runSpeed = 300;
		RaposaThirdFormScript third = Form<RaposaThirdFormScript>("Third", fox);
		third.bouncingLasers = new BouncingLaserScript[0];
		third.fakeCannon1 = Child("FakeCannon1", third.transform);
		third.fakeCannon2 = Child("FakeCannon2", third.transform);
		third.enterTime = 100;
		third.startAttackPosition = new Vector3(0, 5000, 0);
		RaposaFourthFormScript fourth = Form<RaposaFourthFormScript>("Fourth", fox);
		fourth.lasers = new MegaLaserScript[0];
		fourth.retreatSpeed = 100;
		fourth.flySpeed = 100;
		fourth.delayBetweenLasers = 1;
		RaposaFifthFormScript fifth = Form<RaposaFifthFormScript>("Fifth", fox);
		fifth.head = Child("Head", fifth.transform);
		fifth.head.AddComponent<SpriteRenderer>().sprite = StageScene.Square(32);
		fifth.head.AddComponent<ChildCollider>();
		fifth.laserScript = Laser(fifth.head.transform);
		fifth.trail = Child("Trail", fifth.transform).AddComponent<TrailRenderer>();
		fifth.blinkPositions = new Vector3[6];
		// Six blink spots at x 100, 140, 180, 220, 260 and 300, visited in index order.
		for (int i = 0; i < 6; i++) fifth.blinkPositions[i] = new Vector3(100 + 40 * i, 0, 0);
		fifth.visitOrder = new[] { 0, 1, 2, 3, 4, 5 };
		fifth.preparingTime = 0.1f;
		fifth.rotationPrepareSpeed = 360;
		fifth.rotationAttackSpeed = 180;
		fifth.retreatTime = 0.1f;
		fifth.maxAttacks = 1;
		fifth.focusTime = 0.1f;
		fifth.bodySlamSpeed = 600;
		// The five forms in the order the fox fact expects them shown. The final form is kept
		// apart in finalForm.
		raposa.raposaForms = new EnemyScript[] { first, second, third, fourth, fifth };

		RaposaFinalFormScript final = Form<RaposaFinalFormScript>("Final", fox);
		final.waveCannonGroup = Child("WaveCannons", final.transform);
		final.waveCannonGroup.AddComponent<EntityScript>().team = EntityScript.TeamType.ENEMIES;
		// The final form's wave cannons sit under a group entity on the ENEMIES team.
		final.waveCannons = new[] { StageScene.EnemyCannon(final.waveCannonGroup.transform, foxShot) };
		final.delayWave = 0.1f;
		final.minWaves = 1;
		final.maxWaves = 2;
		final.bulletWaveSpeed = 400;
		final.rotationCaroussel = new[] { 0f, 20f };
		final.machineGunCannon = StageScene.EnemyCannon(final.transform, foxShot);
		final.speedMachineGunShot = 400;
		final.slugCannons = new CannonScript[0];
		raposa.finalForm = final;
		return fox;
	}

	/// <summary>A nightmare stage whose boss is the fox, with the ending scene its defeat starts.</summary>
	static StageScene FoxStage(out EndingSceneScript ending)
	{
		// The fox shot is passed both to Fox and to Build, so the forms' cannons and the scene
		// share one prefab.
		GameObject foxShot = StageScene.Shot<AguiaSimpleShotScript>("FoxShot", new Vector3(400, 0, 0), 1, 0);
		GameObject fox = Fox(foxShot);
		StageScene s = StageScene.Build<NightmareStageScript>((nightmare, scene) =>
		{
			NightmareParts(nightmare);
			nightmare.bossGameObject = fox;
			nightmare.bossSpawnPosition = new Vector3(700, 0, 0);
			GameObject bg = new GameObject("FinalBossBackground");
			FinalBossBackgroundScript bgScript = bg.AddComponent<FinalBossBackgroundScript>();
			bgScript.magmaDown = Child("MagmaDown", bg.transform);
			bgScript.magmaUp = Child("MagmaUp", bg.transform);
			bgScript.magmaLeft = Child("MagmaLeft", bg.transform);
			bgScript.magmaRight = Child("MagmaRight", bg.transform);
			bgScript.particles = new ParticleSystem[0];
			bgScript.speedLava = 600;
			bg.SetActive(false);
			nightmare.finalBossBackgroundPrefab = bg;
			// A track limit of 200 brings the fox's roulette out soon after the stage starts.
			scene.track.limit = 200;
		}, foxShot);
		// Sets the pool's third count to 10.
		s.pool.counts[2] = 10;
		// At 8 a shot, 100 hp takes 13 hits. The fox fact counts in these steps as it drives the
		// forms.
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 8;
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		s.enemy.transform.position = new Vector3(720, 300, 0);
		new GameObject("Steam").AddComponent<SteamAchievementsScript>();

		GameObject endingObj = new GameObject("Ending");
		ending = endingObj.AddComponent<EndingSceneScript>();
		// The ending is given the stage's final boss background, borders of its own, the shot HUD
		// to hide and the crane pool.
		ending.foxBackground = ((NightmareStageScript)s.stage).finalBossBackgroundPrefab.GetComponent<FinalBossBackgroundScript>();
		ending.wideScreenBorderPrefab = StageScene.Borders(Child("EndingBorders", endingObj.transform)).gameObject;
		ending.wideScreenBorderPrefab.SetActive(false);
		ending.ShotHUDGameObject = s.shotHud.gameObject;
		ending.freeTsuruPool = Child("FreeTsurus", endingObj.transform).AddComponent<FreeTsuruPoolScript>();
		// Five crane sprites under the FreeTsuruPoolScript, each flying at 600 once freed.
		for (int i = 0; i < 5; i++)
		{
			GameObject crane = StageScene.SpriteObject("Tsuru" + i, 32, ending.freeTsuruPool.transform);
			crane.AddComponent<FreeTsuruScript>().speed = 600;
		}
		return s;
	}

	/// <summary>Until the fox's roulette is out, then the hero takes it as a player would.</summary>
	static RaposaScript TakeTheRoulette(StageScene s)
	{
		// The boss must be active, not just spawned. Otherwise ON_BOSS could be awaited before the
		// roulette exists.
		RunUntil(() => s.stage.bossEnemy != null && s.stage.bossEnemy.gameObject.activeSelf, 5);
		RaposaScript raposa = (RaposaScript)s.stage.bossEnemy;
		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS, 2);
		Assert.Equal(RaposaScript.EStates.evRoulette, raposa.currentState);
		// Putting the hero on the roulette is how it is taken. Within a second the roulette is
		// destroyed.
		s.hero.transform.position = raposa.roulette.transform.position;
		RunUntil(() => raposa.roulette == null, 1);
		return raposa;
	}

	/// <summary>
	/// At the nightmare track's end the fox's roulette comes out; once the hero has taken
	/// it the fox comes in behind its life bar, and every few points of damage from the hero's
	/// shots show the next of its forms, which attack with the pool's shots and the laser, then
	/// forms picked at random, then the final form; its defeat starts the ending.
	/// </summary>
	[Fact]
	public void TheFoxGoesThroughItsFormsUnderTheHerosShotsAndItsDefeatStartsTheEnding()
	{
		EndingSceneScript ending;
		StageScene s = FoxStage(out ending);
		RaposaScript raposa = TakeTheRoulette(s);
		// The LIFE roulette leaves the hero with 4 hp.
		Assert.Equal(4, s.hero.hp);
		RunUntil(() => raposa.currentState == RaposaScript.EStates.evFirstForm, 5);
		Assert.True(raposa.raposaForms[0].isActive);
		Assert.False(s.hero.isPausedControls);
		RunUntil(() => StageScene.EnemyShots<AguiaSimpleShotScript>() > 0, 2);
		// Moves the hero to x 100.
		s.hero.transform.position = new Vector3(100, 0, 0);

		RaposaScript.EStates[] forms = { RaposaScript.EStates.evSecondForm, RaposaScript.EStates.evThirdForm, RaposaScript.EStates.evFourthForm, RaposaScript.EStates.evFifthForm };
		foreach (RaposaScript.EStates form in forms)
		{
			// Up to 20 volleys 0.25 s apart, 5 s in all, for each form to give way to the next.
			// The assert names the form that failed to come.
			for (int i = 0; i < 20 && raposa.currentState != form; i++)
			{
				s.Fire();
				EngineHost.RunSeconds(0.25f);
			}
			Assert.Equal(form, raposa.currentState);
		}
		// The fifth form's head collider is among the active enemies, so the hero's shots can
		// strike it.
		Assert.Contains(raposa.raposaForms[4].GetComponent<RaposaFifthFormScript>().head.GetComponent<ChildCollider>(), s.activeEnemies.arrayActEnemies);
		RunUntil(() => raposa.raposaForms[4].GetComponent<RaposaFifthFormScript>().laserScript.isBeingShot, 5);

		// Up to 40 volleys 0.2 s apart, 8 s in all, to reach the final form. After that the final
		// form is the only active enemy.
		for (int i = 0; i < 40 && raposa.currentState != RaposaScript.EStates.evFinalForm; i++)
		{
			s.Fire();
			EngineHost.RunSeconds(0.2f);
		}
		Assert.Equal(RaposaScript.EStates.evFinalForm, raposa.currentState);
		Assert.Equal(new EntityScript[] { raposa.finalForm }, s.activeEnemies.arrayActEnemies);

		ShootUntilDead(s, raposa);
		Assert.Equal(EndingSceneScript.EStates.evUnbuildBackground, ending.currentState);
		Assert.Same(raposa, ending.raposa);
		Assert.True(s.hero.isPausedControls);
		Assert.Equal(StageScript.StageState.ON_ENDING, s.stage.state);
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_18"));
		// The fox's defeat sets achievement_18 and marks the game finished in persistence.
		Assert.True(GamePersistenceScript.hasFinishedGame());
	}

	/// <summary>
	/// The fox's defeat takes the boss background apart, the hero goes to the centre, the
	/// widescreen borders close in, a hundred cranes fly free from the fox while it fades, and the
	/// end of the ending lets the fox go and the stage load the next scene.
	/// </summary>
	[Fact]
	public void TheEndingFreesTheCranesWhileTheFoxFadesAndThenTheStageEnds()
	{
		EndingSceneScript ending;
		StageScene s = FoxStage(out ending);
		RaposaScript raposa = TakeTheRoulette(s);
		RunUntil(() => raposa.currentState == RaposaScript.EStates.evFirstForm, 5);
		// One hp left, so the first volley in the first form defeats the fox and the ending starts
		// at once.
		raposa.hp = 1;
		ShootUntilDead(s, raposa);
		FinalBossBackgroundScript background = ending.foxBackground;

		RunUntil(() => ending.currentState == EndingSceneScript.EStates.evWait, 3);
		// Taking the background apart ends with magmaDown at (0, -260, 0) and the shot HUD hidden.
		Assert.Equal(new Vector3(0, -260, 0), background.magmaDown.transform.localPosition);
		Assert.False(s.shotHud.gameObject.activeSelf);
		RunUntil(() => ending.currentState == EndingSceneScript.EStates.evReleaseTsurus, 3);
		// Before releasing the cranes, the ending has placed the hero at (-250, 0, 0).
		Assert.Equal(new Vector3(-250, 0, 0), s.hero.transform.position);
		RunUntil(() => Array.Exists(ending.freeTsuruPool.freeTsuruPool, t => t.activeSelf), 1);
		FreeTsuruScript crane = Array.Find(ending.freeTsuruPool.freeTsuruPool, t => t.activeSelf).GetComponent<FreeTsuruScript>();
		Assert.True(crane.isFree);
		// A freed crane leaves the pool: it is unparented and marked free.
		Assert.Null(crane.transform.parent);
		// The explosion's fade is given up to 20 s. The borders are shown by then and no scene has
		// loaded yet.
		RunUntil(() => raposa.bossExplosion.alpha < 0.5f, 20);
		Assert.True(ending.wideScreenBorderPrefab.activeSelf);
		Assert.Empty(EngineHost.LoadedScenes);

		RunUntil(() => ending.hasFinished, 20);
		Assert.False(raposa.finalForm.gameObject.activeSelf);
		// Once the ending has finished, the final form is hidden and the explosions are marked
		// finished.
		Assert.True(raposa.bossExplosion.finishExplosions);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 1);
		Assert.Equal("StageSelection", EngineHost.LoadedScenes[0]);
	}

	/// <summary>
	/// A shadow-casting light gathered by the light manager gives a dynamic-shadow entity a
	/// shadow projected away from it, twice as big on a plane twice as far, fading with distance,
	/// and hides the entity's plain shadow; the scene's darkness tints the entities; the hero's
	/// lights turned off take the light's shadow away, and a light left behind the screen goes off.
	/// A shadow caster projects an ex2D sprite's quad the same way.
	/// </summary>
	[Fact]
	public void LightsCastProjectedShadowsTheDarknessTintsTheEntitiesAndTheHeroLightsTurnThemOff()
	{
		MainCamera();

		GameObject flare = EngineHost.NewPrefab("Flare");
		flare.AddComponent<SpriteRenderer>().sprite = StageScene.Square(50);
		GameObject lightsObj = new GameObject("HeroLights");
		HeroLightsScript heroLights = lightsObj.AddComponent<HeroLightsScript>();
		LightCasterScript light = Light(lightsObj.transform, true);
		// The light is at z -50 and the plane at z 50. The bat below is at x 100 and z 0.
		light.transform.position = new Vector3(0, 0, -50);
		light.lightRadius = 300;
		light.useAttenuation = true;
		light.flarePrefab = flare;
		light.numFlares = 1;
		light.flareColor = Color.white;
		new GameObject("LightManager").AddComponent<LightManagerScript>();
		new GameObject("DarkCaster").AddComponent<EntitiesDarkCasterScript>();

		EntityScript bat = StageScene.Entity<EntityScript>("Bat", 64);
		bat.transform.position = new Vector3(100, 0, 0);
		// Asks for both a plain shadow and a dynamic one, so the fact can see the dynamic shadow
		// hide the plain one.
		bat.willInitShadow = true;
		bat.willInitDynamicShadow = true;
		// Two frames let the manager gather the light and the bat build its shadows.
		EngineHost.RunFrames(2);

		Assert.Equal(new[] { light }, LightManagerScript.instance.lightCasters);
		EntityShadowScript shadows = bat.GetComponent<EntityShadowScript>();
		SpriteRenderer shadow = Assert.Single(shadows.shadowSprites);
		Assert.Equal(EntityScript.SHADOW_NAME_STRING, shadow.name);
		// Projection: the plane is twice as far from the light as the bat, so x 100 maps to x 200
		// and the scale becomes 2.
		Assert.Equal(200, shadow.transform.position.x, 2);
		Assert.Equal(2, shadow.transform.localScale.x, 2);
		// The light has useAttenuation on, so the shadow's alpha is expected at 1/3, under the
		// shadeIntesity of 0.5.
		Assert.Equal(1 / 3f, shadow.color.a, 2);
		Assert.False(bat.shadowObject.activeSelf);
		// The flare made from flarePrefab takes flareColor, white.
		Assert.Equal(Color.white, light.flareSprites[0].color);

		LightManagerScript.instance.factor = 0.5f;
		LightManagerScript.instance.extraEntityFactor = 0.25f;
		EngineHost.RunFrame();
		Assert.Equal(0.25f, bat.spriteRenderer.color.r, 3);
		// The darkness tints the bat's colour to 0.25 red but leaves alpha at 1.
		Assert.Equal(1, bat.spriteRenderer.color.a);

		// A light factor of 0 on the hero lights clears the shadow's alpha and the flare. The
		// plain shadow then comes back.
		heroLights.setLightFactor(0);
		EngineHost.RunFrames(2);
		Assert.Equal(0, shadow.color.a);
		Assert.Equal(0, light.flareSprites[0].color.r);
		Assert.True(bat.shadowObject.activeSelf);

		// At x -1200 the light is far left of the 1280-wide view. It is expected to switch off,
		// taking the shadow with it.
		lightsObj.transform.position = new Vector3(-1200, 0, 0);
		EngineHost.RunFrames(2);
		Assert.False(light.gameObject.activeSelf);
		Assert.False(shadow.gameObject.activeSelf);

		// The ex2D path: ShadowCasterScript builds a shadow from an exSprite prefab and projects
		// it for a 64-unit exSprite.
		GameObject exShadow = EngineHost.NewPrefab("ExShadow");
		exShadow.AddComponent<exSprite>();
		ShadowCasterScript caster = new GameObject("ShadowCaster").AddComponent<ShadowCasterScript>();
		caster.transform.position = new Vector3(0, 0, -50);
		caster.planePosition = new Vector3(0, 0, 50);
		caster.lightRadius = 300;
		caster.shadeIntesity = 0.5f;
		caster.shadowPrefab = exShadow;
		GameObject crow = new GameObject("Crow");
		crow.transform.position = new Vector3(100, 0, 0);
		exSprite crowSprite = crow.AddComponent<exSprite>();
		crowSprite.width = 64;
		crowSprite.height = 64;
		EntityScript crowEntity = crow.AddComponent<EntityScript>();
		// initilizeShadow parents the shadow to the crow. updateEntity then places it, with the
		// same doubled x, scale and 1/3 alpha as the sprite path.
		exSprite crowShadow = caster.initilizeShadow(crowEntity).GetComponent<exSprite>();
		caster.updateEntity(crowSprite, crowShadow);
		Assert.Same(crow.transform, crowShadow.transform.parent);
		Assert.Equal(200, crowShadow.transform.position.x, 2);
		Assert.Equal(2, crowShadow.scale.x, 2);
		Assert.Equal(1 / 3f, crowShadow.color.a, 2);
	}

	/// <summary>The light manager gathers the shadow casting lights first, so an entity's dynamic shadow is made for them.</summary>
	[Fact]
	public void TheLightManagerPutsTheShadowCastingLightsFirst()
	{
		MainCamera();
		LightCasterScript dim = Light(null, false);
		LightCasterScript caster = Light(null, true);
		// Both lights share one spot at z -50, so only their shadow setting tells them apart.
		dim.transform.position = caster.transform.position = new Vector3(0, 0, -50);
		LightManagerScript lights = new GameObject("Lights").AddComponent<LightManagerScript>();
		EntityScript thing = StageScene.Entity<EntityScript>("Thing", 32);
		thing.transform.position = new Vector3(200, 0, 0);
		thing.willInitDynamicShadow = true;
		EngineHost.RunFrames(2);
		// The shadow caster comes first even though it was created second.
		Assert.Equal(new[] { caster, dim }, lights.lightCasters);
		EntityShadowScript shadow = thing.GetComponent<EntityShadowScript>();
		Assert.Single(shadow.shadowSprites);
		Assert.NotNull(shadow.shadowSprites[0]);
		// Without useAttenuation set here, the one shadow is expected at the full shadeIntesity,
		// 0.5.
		Assert.Equal(0.5f, shadow.shadowSprites[0].color.a, 3);
	}

	/// <summary>
	/// A 64-unit barrier sprite at a world position with parts of 3 hp each. The first part sits
	/// 200 above, any others 200 below. It turns at 90 degrees a second.
	/// </summary>
	static GreatEvilBarrierScript Barrier(string name, Transform parent, Vector3 position, int parts)
	{
		GameObject barrier = StageScene.SpriteObject(name, 64, parent);
		barrier.transform.position = position;
		for (int i = 0; i < parts; i++)
		{
			EvilBarrierPartScript part = StageScene.Entity<EvilBarrierPartScript>("Part" + i, 48, barrier.transform);
			part.transform.localPosition = new Vector3(0, i == 0 ? 200 : -200, 0);
			part.hp = 3;
			part.spriteColor = Color.white;
		}
		GreatEvilBarrierScript script = barrier.AddComponent<GreatEvilBarrierScript>();
		script.rotateSpeed = 90;
		return script;
	}

	/// <summary>
	/// A crane companion whose box starts disabled and as a trigger. shouldSurvive picks which
	/// crane lives through the prologue.
	/// </summary>
	static TsuruCompanionScript Companion(string name, Vector3 position, bool survive)
	{
		TsuruCompanionScript tsuru = StageScene.Entity<TsuruCompanionScript>(name, 32);
		tsuru.transform.position = position;
		tsuru.GetComponent<BoxCollider>().enabled = false;
		tsuru.GetComponent<BoxCollider>().isTrigger = true;
		tsuru.shouldSurvive = survive;
		tsuru.minDistanceToPlayer = 100;
		tsuru.maxDistanceToPlayer = 200;
		tsuru.floatSpeed = 20;
		tsuru.floatRange = 10;
		tsuru.escalarSpeed = 600;
		tsuru.distanceToBarrier = 100;
		tsuru.deathSound = StageScene.Clip(1);
		return tsuru;
	}

	/// <summary>
	/// An inactive LIFE roulette for the prologue to show when it needs it.
	/// </summary>
	static GameObject Roulette(string name)
	{
		GameObject roulette = StageScene.Roulette<HeroUpPowerUpScript>(name, PowerUpScript.PowerUpType.LIFE).gameObject;
		roulette.SetActive(false);
		return roulette;
	}

	static HeroFriendScript Friend()
	{
		HeroFriendScript friend = StageScene.Entity<HeroFriendScript>("HeroFriend", 64);
		friend.GetComponent<BoxCollider>().isTrigger = true;
		friend.speed = 800;
		friend.gotPowerUpObj = Child("GotPowerUp", friend.transform);
		friend.gotPowerUpObj.AddComponent<GotPowerUpScript>();
		friend.chargingAudioSound = Child("Charging", friend.transform).AddComponent<AudioSource>();
		friend.chargedAudioSound = Child("Charged", friend.transform).AddComponent<AudioSource>();
		friend.chargingEffect = friend.chargingAudioSound.gameObject.AddComponent<ParticleSystem>();
		friend.chargedEffect = friend.chargedAudioSound.gameObject.AddComponent<ParticleSystem>();
		// The trail sits two levels down, under a TrailHolder child.
		friend.trail = Child("Trail", Child("TrailHolder", friend.transform).transform).AddComponent<TrailRenderer>();
		GameObject shield = StageScene.SpriteObject("Shield", 80, friend.transform);
		friend.gotComboShield = shield.AddComponent<HeroShieldScript>();
		shield.SetActive(false);
		return friend;
	}

	/// <summary>The prologue's scene: the hero unseen among the cranes, the barriers, Moises, the friend and the fox's dummy.</summary>
	static StageScene Prologue()
	{
		GameObject foxShot = StageScene.Shot<AguiaSimpleShotScript>("FoxShot", new Vector3(400, 0, 0), 1, 0);
		// No configure action: every prologue field is set after Build on the
		// IntroTutorialStageScript.
		StageScene s = StageScene.Build<IntroTutorialStageScript>(null, foxShot);
		IntroTutorialStageScript intro = (IntroTutorialStageScript)s.stage;
		intro.notAnActualStage = true;
		// Speed 0 holds the track still. The prologue moves by its own runs.
		s.track.speed = 0;
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		s.hero.gameObject.AddComponent<Animator>();
		// The hero's trail goes under a TrailHolder child, as the friend's does.
		s.hero.trail.transform.parent = Child("TrailHolder", s.hero.transform).transform;

		// Five alerts, the count the prologue fact waits to see active when the fox attacks.
		StageScene.Alerts(5);

		TsuruCompanionScript champion = Companion("Champion", new Vector3(0, 0, 0), true);
		// The first crane survives and is the one the prologue turns into the friend.
		intro.TsuruCompanions = new[] { champion, Companion("Companion", new Vector3(100, 250, 0), false) };
		intro.wideScreenBorders = StageScene.Borders(new GameObject("Widescreen"));
		intro.cameraRunSpeed = 400;
		intro.barrierSpeed = 400;
		TilesSpritesMoverScript clouds = Mover("Clouds");
		clouds.enabled = false;
		intro.cloudTilesMover = new[] { clouds };
		intro.evilBarrier = Barrier("GreatBarrier", null, new Vector3(1000, 0, 0), 2);
		intro.tripleEvilBarrier = new GameObject("TripleBarrier");
		intro.tripleEvilBarrier.transform.position = new Vector3(1000, 0, 0);
		// Three single-part barriers under the triple barrier, at y -250, 0 and 250, all at x
		// 1000.
		for (int i = -1; i <= 1; i++) Barrier("Barrier" + i, intro.tripleEvilBarrier.transform, new Vector3(1000, 250 * i, 0), 1);

		MoisesBarbudoScript moises = Moises();
		moises.isOnTutorialStage = true;
		moises.transform.position = new Vector3(-350, -450, 0);
		intro.moisesBarbudo = moises.gameObject;
		intro.normalRoulette = Roulette("Roulette");
		intro.normalRouletteToHero = Roulette("RouletteToHero");

		HeroFriendScript friend = Friend();
		friend.cannon = StageScene.EnemyCannon(friend.transform, s.simpleShot);
		friend.chargedCannon = StageScene.EnemyCannon(friend.transform, s.bolotaShot);
		friend.gameObject.SetActive(false);
		intro.heroFriend = friend;
		GameObject heroTsuru = new GameObject("HeroTsuru");
		heroTsuru.AddComponent<HeroTsuruScript>();
		Child("Sprite", heroTsuru.transform).AddComponent<SpriteRenderer>();
		intro.heroTsuruPrefab = heroTsuru;

		intro.raposaDummyPrefab = new GameObject("RaposaDummy");
		intro.raposaDummyPrefab.transform.position = new Vector3(1000, 0, 0);
		intro.raposaDummyPrefab.AddComponent<EntityScript>().team = EntityScript.TeamType.ENEMIES;
		// The fox's dummy carries a cannon loaded with the fox shot. The end of the prologue fires
		// it at the hero.
		StageScene.EnemyCannon(intro.raposaDummyPrefab.transform, foxShot);
		intro.evilFlare = new GameObject("EvilFlare");
		intro.evilFlare.transform.position = new Vector3(800, 0, 0);
		// Six x limits for the evil flare, stepping from 600 down to 100.
		intro.minXPositionFlare = new[] { 600f, 500, 400, 300, 200, 100 };
		intro.flareSpeed = 100;
		intro.scoreHUD = s.hud.gameObject;
		intro.shotHUD = s.shotHud.gameObject;

		return s;
	}

	/// <summary>
	/// In the prologue the hero flies on unseen past the cranes; the run brings the great
	/// barrier, Moises' roulette gives the surviving crane its power and the friend it becomes
	/// shoots through the turning barrier; the hero gets his own roulette and passes the barrier,
	/// then the friend breaks the triple barrier, the fox's alerts come, the friend is caught, the
	/// hero falls under the fox's fire and the fox flies off, which loads the route map.
	/// </summary>
	[Fact]
	public void ThePrologueRunsFromTheCranesThroughTheBarriersToTheFoxAndTheRouteMap()
	{
		StageScene s = Prologue();
		IntroTutorialStageScript intro = (IntroTutorialStageScript)s.stage;
		TsuruCompanionScript champion = intro.TsuruCompanions[0];
		TilesSpritesMoverScript clouds = intro.cloudTilesMover[0];
		HeroFriendScript friend = intro.heroFriend;
		GameObject heroTsuru = intro.heroTsuruPrefab;
		AlertManagerScript alerts = UnityEngine.Object.FindObjectOfType<AlertManagerScript>();
		EngineHost.RunFrame();
		Assert.False(s.hero.spriteRenderer.enabled);
		// The first frame stores EntryTsuru as 1 in PlayerPrefs. The end of the prologue stores
		// EntryHeroi as 1 as well.
		Assert.Equal(1, PlayerPrefs.GetInt("EntryTsuru"));
		Assert.Equal(3, intro.tripleEvilBarriers.Length);
		// Holding the Horizontal axis right moves the hero along to start each run. The fact lets
		// go once the next state is reached.
		EngineHost.SetAxis("Horizontal", 1);
		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evRunBarrier, 5);
		EngineHost.SetAxis("Horizontal", 0);
		Assert.True(s.hero.isPausedControls);
		Assert.True(clouds.enabled);

		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evShowBarrier, 5);
		Assert.Equal(TsuruCompanionScript.EStates.evRunning, champion.currentState);
		RunUntil(() => friend.gameObject.activeSelf, 10);
		Assert.False(champion.gameObject.activeSelf);
		// The friend appearing and the crane vanishing come after the roulette is gone.
		Assert.True(intro.normalRoulette == null);
		RunUntil(() => friend.isOnTheRightOfScreen(), 5);
		RunUntil(() => intro.normalRouletteToHero == null, 10);
		Assert.Equal(4, s.hero.hp);
		RunUntil(() => !s.hero.isPausedControls, 5);
		// The hero tsuru object is gone by the time the hero gets his controls back, sprite
		// showing and shot HUD on.
		Assert.True(heroTsuru == null);
		Assert.True(s.shotHud.gameObject.activeSelf);
		Assert.True(s.hero.spriteRenderer.enabled);

		EngineHost.SetAxis("Horizontal", 1);
		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evRunTripleBarrier, 5);
		EngineHost.SetAxis("Horizontal", 0);
		// Once the hero passes the great barrier, its parts are set to be destroyed on leaving the
		// screen.
		Assert.True(intro.evilBarrier.parts[0].shouldDestroyOnOut);
		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evTripleBarrier, 10);
		RunUntil(() => friend.chargedEffect.isPlaying, 10);
		RunUntil(() => !s.hero.isPausedControls, 10);
		EngineHost.SetAxis("Horizontal", 1);
		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evRunFoxAttack, 5);
		EngineHost.SetAxis("Horizontal", 0);

		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evFoxAttack, 10);
		RunUntil(() => Array.FindAll(alerts.GetComponentsInChildren<AlertScript>(), a => a.gameObject.activeSelf).Length == 5, 3);
		RunUntil(() => friend.currentState == HeroFriendScript.EStates.evCaptured, 15);
		// The friend is caught by being moved under the fox's dummy.
		Assert.Same(intro.raposaDummyPrefab.transform, friend.transform.parent);
		RunUntil(() => !s.hero.gameObject.activeSelf, 10);
		// The hero drops out under the fox's shots. The route map then loads within 15 s.
		Assert.True(StageScene.EnemyShots<AguiaSimpleShotScript>() > 0);
		Assert.Empty(EngineHost.LoadedScenes);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 15);
		Assert.Equal("StageSelection", EngineHost.LoadedScenes[0]);
		Assert.Equal(1, PlayerPrefs.GetInt("EntryHeroi"));
	}

	/// <summary>
	/// The prologue's runs give up after a thousand frames when the hero cannot reach the left
	/// edge, and the scene goes on to the next barrier.
	/// </summary>
	[Fact]
	public void ThePrologueRunToTheTripleBarrierGivesUpAfterAThousandFrames()
	{
		StageScene s = Prologue();
		IntroTutorialStageScript intro = (IntroTutorialStageScript)s.stage;
		// Jumps straight to evShowBarrier. With the camera run at speed 0 and the hero at x 600,
		// he cannot reach the left edge.
		intro.currentState = IntroTutorialStageScript.EStates.evShowBarrier;
		intro.cameraRunSpeed = 0;
		s.hero.transform.position = new Vector3(600, 0, 0);
		EngineHost.RunFrame();
		Assert.Equal(IntroTutorialStageScript.EStates.evRunTripleBarrier, intro.currentState);
		// After 991 frames in all the run still waits. The next 300 frames, RunUntil's 5 s, are
		// allowed for it to give up.
		EngineHost.RunFrames(990);
		Assert.Equal(IntroTutorialStageScript.EStates.evRunTripleBarrier, intro.currentState);
		RunUntil(() => intro.currentState == IntroTutorialStageScript.EStates.evTripleBarrier, 5);
		Assert.False(s.hero.isOnTheLeftOfTheScreen());
	}

	/// <summary>
	/// Riding its line at its last challenge level the dark tsuru still reads its hp: below 15% it
	/// halves its attack delay and speeds its line up.
	/// </summary>
	[Fact]
	public void TheDarkTsuruOnItsLineSpeedsUpBelowFifteenPercent()
	{
		GameObject tsuruShot = TsuruShot();
		// A plain StageScript is enough here, as the line and the hp reading need no stage of
		// their own.
		StageScene s = StageScene.Build<StageScript>(null, tsuruShot);
		s.track.speed = 0;
		// One 90-damage shot takes 100 hp to 10, below 15%.
		s.simpleShot.GetComponent<SimpleShotScript>().dano = 90;
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		DarkTsuruScript tsuru = DarkTsuru(s, tsuruShot);
		// The tsuru's group is moved to x 600, inside the right edge.
		tsuru.transform.parent.position = new Vector3(600, 0, 0);
		tsuru.hp = 100;
		tsuru.challengeLevel = 2;

		RunUntil(() => tsuru.isActive, 1);
		s.Fire();
		RunUntil(() => tsuru.hp == 10, 2);
		// Three frames for the tsuru to read its hp. It goes to level 3, halves delayAttacks from
		// 0.1 to 0.05, and raises the line's speed from 100 to 150.
		EngineHost.RunFrames(3);
		Assert.Equal(3, tsuru.challengeLevel);
		Assert.Equal(0.05f, tsuru.delayAttacks, 3);
		Assert.Equal(150, tsuru.lineTransporter.speed, 3);
	}

	/// <summary>
	/// A beam rolled back part way and unrolled again goes on from its length with its sound still
	/// on; rolled all the way in it lets its sound go, and cut by its owner's death it is gone at
	/// once.
	/// </summary>
	[Fact]
	public void ALaserUnrolledAgainWhileRollingGoesOnFromItsLengthAndLetsItsSoundGoOnceIn()
	{
		// The laser's looping sound is expected as an AudioSource on this manager. Counting those
		// sources shows whether the sound is kept or let go.
		AudioManagerScript audio = new GameObject("AudioManager").AddComponent<AudioManagerScript>();
		TRexLaserScript laser = Laser(null);
		// init leaves the collider off. The beam only hurts once unrolled.
		laser.init();
		Assert.False(laser.bodyCollider.enabled);
		laser.unrollLaser();
		RunUntil(() => laser.currentState == TRexLaserScript.TRexLaserState.ATTACK, 2);
		Assert.Equal(900, laser.bodyClipper.rectBounds.width);
		Assert.Equal(900, laser.edgeObject.transform.localPosition.x);
		AudioSource sound = Assert.Single(audio.GetComponents<AudioSource>());
		Assert.True(sound.isPlaying && sound.loop);

		laser.rollLaser();
		Assert.False(laser.isBeingShot);
		EngineHost.RunSeconds(0.3f);
		float length = laser.currentLength;
		// A partial roll-back within 0.3 s is expected to leave between 100 and 800 of the 900.
		Assert.InRange(length, 100, 800);
		laser.unrollLaser();
		EngineHost.RunFrame();
		// Unrolled again, the beam grows from where it stopped instead of starting over. It keeps
		// the same single sound source.
		Assert.True(laser.currentLength > length);
		Assert.Same(sound, Assert.Single(audio.GetComponents<AudioSource>()));

		laser.rollLaser();
		RunUntil(() => laser.currentState == TRexLaserScript.TRexLaserState.NONE, 2);
		EngineHost.RunFrame();
		// A frame after the beam is fully in, the manager holds no source.
		Assert.Empty(audio.GetComponents<AudioSource>());
		Assert.False(laser.bodyCollider.enabled);

		laser.unrollLaser();
		EngineHost.RunSeconds(0.2f);
		laser.dieLaser();
		// dieLaser drops the length to 0 and the collider at once, without a roll-back, and the
		// sound goes on the next frame.
		Assert.Equal(0, laser.currentLength);
		Assert.False(laser.bodyCollider.enabled);
		EngineHost.RunFrame();
		Assert.Empty(audio.GetComponents<AudioSource>());
	}

	/// <summary>
	/// Moises' shield opens once however often his animation asks for it, and his retreat folds it
	/// back until it is hidden.
	/// </summary>
	[Fact]
	public void MoisesShieldOpensOnceAndHisRetreatFoldsItAway()
	{
		MoisesBarbudoScript moises = Moises();
		moises.isOnTutorialStage = true;
		GameObject moisesObj = moises.gameObject;
		GiantShieldScript shield = moises.giantShieldObject.GetComponent<GiantShieldScript>();
		EngineHost.RunFrame();
		// On the tutorial stage Moises deactivates himself in his first frame. The fact
		// reactivates him by hand.
		Assert.False(moisesObj.activeSelf);
		moisesObj.SetActive(true);

		moises.initShield();
		Assert.True(moisesObj.GetComponent<AudioSource>().isPlaying);
		Assert.True(shield.gameObject.activeSelf && shield.spriteObjects[0].activeSelf);
		EngineHost.RunSeconds(0.3f);
		// A second initShield while the shield is growing does not restart it. The shield is
		// expected past scale 1 and turned once growing ends.
		moises.initShield();
		RunUntil(() => !shield.isGrowing, 1);
		Assert.True(shield.transform.localScale.x > 1);
		Assert.NotEqual(0, shield.transform.eulerAngles.z);

		moises.retreatShield();
		EngineHost.RunSeconds(0.2f);
		Assert.True(shield.transform.localScale.x < 1);
		// The retreat shrinks the scale below 1 within 0.2 s, then hides the shield within a
		// second.
		RunUntil(() => !shield.gameObject.activeSelf, 1);
	}

	/// <summary>
	/// A restart at the cave's boss checkpoint puts the magma and the walls up at once and the
	/// dragon fights at once, its life bar full.
	/// </summary>
	[Fact]
	public void ACaveBossCheckpointPutsTheMagmaAndWallsUpAndTheDragonFightsAtOnce()
	{
		// The boss checkpoint is saved before Build, so the cave stage finds it as it starts.
		new GamePersistenceScript().saveBossCheckpoint(1, 2);
		GameObject[] shots;
		GameObject dragonPrefab = Dragon(out shots);
		StageScene s = StageScene.Build<CaveStageScript>((cave, scene) =>
		{
			CaveParts(cave, scene);
			// The boss background prefab is active from the start.
			cave.bossBackgroundPrefab.SetActive(true);
			cave.bossGameObject = dragonPrefab;
			cave.bossCheckpointSpawnPosition = new Vector3(300, -300, 0);
		}, shots);
		CaveStageScript stage = (CaveStageScript)s.stage;
		s.hero.shadowObject = new GameObject("HeroShadow");
		EngineHost.RunFrame();

		Assert.Equal(StageScript.StageState.ON_BOSS, stage.state);
		// No EnemiesScript instance exists, and the T-rex light is off in the boss fight.
		Assert.True(EnemiesScript.instance == null);
		Assert.False(stage.trexLightCaster.activeSelf);
		// The checkpoint sets the light manager's static shadow factor to 0.25.
		Assert.Equal(0.25f, stage.lightManager.staticShadowFactor);
		CaveBossBackgroundScript background = stage.bossBackgroundDelegate;
		Assert.Equal(background.magmaUpPosition, background.magma.transform.localPosition);
		DragonBossScript dragon = (DragonBossScript)stage.bossEnemy;
		Assert.Equal(DragonBossScript.DragonBossState.START_BATTLE_NOW, dragon.currentState);
		// START_BATTLE_NOW moves on to ENTERING within a second, with the life bar already full.
		RunUntil(() => dragon.currentState == DragonBossScript.DragonBossState.ENTERING, 1);
		LifeBarScript bar = UnityEngine.Object.FindObjectOfType<LifeBarScript>();
		Assert.True(bar.isFilled());
		RunUntil(() => background.wallRight.transform.localPosition == background.wallRightPosition, 5);
	}

	/// <summary>
	/// A restart at the space boss checkpoint shows the boss background's layers at rest at once,
	/// the planets stopped, and the dark hero skips his presentation.
	/// </summary>
	[Fact]
	public void ASpaceBossCheckpointShowsTheBossBackgroundAtRestAndTheDarkHeroFightsAtOnce()
	{
		// The same checkpoint call as the cave's, saved before SpaceScene builds the stage.
		new GamePersistenceScript().saveBossCheckpoint(1, 2);
		SpaceStageScript stage = (SpaceStageScript)SpaceScene().stage;
		EngineHost.RunFrame();

		Assert.Equal(StageScript.StageState.ON_BOSS, stage.state);
		Assert.Equal(layersAtRest, Layers(stage.spaceBossBackgroundPrefab.GetComponent<SpaceBossBackgroundScript>()));
		Assert.True(stage.megaPlanets.isPaused && stage.estrelas.isPaused);
		// The dark hero is expected out of his presentation within a second, rather than waiting
		// for the hero to be led in.
		RunUntil(() => !((DarkHeroScript)stage.bossEnemy).isOnPresentation(), 1);
	}

	/// <summary>
	/// The fox's fifth form, put away while it blinked and shown again, blinks anew and goes on to
	/// aim its laser.
	/// </summary>
	[Fact]
	public void TheFoxsFifthFormShownAgainAfterBeingPutAwayMidBlinkBlinksAnew()
	{
		MainCamera();
		new GameObject("AudioManager").AddComponent<AudioManagerScript>();
		GameObject fox = new GameObject("Raposa");
		fox.AddComponent<RaposaScript>();
		RaposaFifthFormScript fifth = Form<RaposaFifthFormScript>("Fifth", fox);
		fifth.head = Child("Head", fifth.transform);
		fifth.laserScript = Laser(fifth.head.transform);
		fifth.trail = Child("Trail", fifth.transform).AddComponent<TrailRenderer>();
		fifth.blinkPositions = new Vector3[6];
		fifth.visitOrder = new[] { 0, 1, 2, 3, 4, 5 };
		fifth.preparingTime = 0.1f;
		fifth.rotationPrepareSpeed = 360;
		// The fox script is disabled so the fifth form runs by itself, with six blink spots all at
		// the origin.
		fox.GetComponent<RaposaScript>().enabled = false;

		fifth.setEnemyActive();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal(RaposaFifthFormScript.EStates.evBlinking, fifth.currentState);
		// The form is put away mid-blink and its object deactivated for a frame before it is shown
		// again.
		fifth.deactivateForm();
		fifth.gameObject.SetActive(false);
		EngineHost.RunFrame();
		fifth.setEnemyActive();
		// Shown again, it is expected to blink anew and reach evPreparing within 3 s.
		RunUntil(() => fifth.currentState == RaposaFifthFormScript.EStates.evPreparing, 3);
	}
}

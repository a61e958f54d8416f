using System;
using UnityEngine;

/// <summary>
/// A small stage scene as a stage's scene holds it, for the stage, enemy and boss tests: a camera
/// tagged MainCamera (1280x720 world units, origin at the centre), the pools and managers, a stage
/// (StageScript or a subclass) with its boss prefab, the enemy track with one MainTriggerScript
/// group holding one enemy, the hero with its cannons, the HUDs and the MainStageScript.
/// Build it, then run frames. World units are pixels; the hero starts at (-400, 0) and the group
/// comes on screen (x 640) at about 0.4 s.
/// </summary>
public class StageScene
{
	public Camera camera;
	public MainStageScript main;
	public StageScript stage;
	public EnemiesScript track;
	public GameObject group;
	public EnemyScript enemy;
	public CheckPointScript checkpoint;
	public MainTriggerScript trigger;
	public HeroScript hero;
	public ProjectileManagerScript pool;
	public AudioManagerScript audio;
	public ActiveEnemiesScript activeEnemies;
	public HUDScript hud;
	public ShotHUDScript shotHud;
	public GameObject bossPrefab;
	public GameObject simpleShot, bolotaShot;
	public AudioClip intro, theme, bossIntro, bossTheme;

	/// <summary>
	/// setup runs on the stage before the MainStageScript wakes (set its fields, the boss prefab,
	/// the checkpoint there); extraShots are more shot prefabs for the pool and the hero's cannons.
	/// </summary>
	public static StageScene Build<T>(Action<T, StageScene> setup = null, params GameObject[] extraShots) where T : StageScript
	{
		StageScene s = new StageScene();

		s.camera = EngineTest.MainCamera();

		s.activeEnemies = new GameObject("ActiveEnemies").AddComponent<ActiveEnemiesScript>();
		s.audio = new GameObject("AudioManager").AddComponent<AudioManagerScript>();

		s.simpleShot = Shot<SimpleShotScript>("SimpleShotPrefab", new Vector3(900, 0, 0), 1, 0.2f);
		s.bolotaShot = Shot<BolotaShotScript>("BolotaPrefab", new Vector3(700, 0, 0), 3, 0.5f);
		s.bolotaShot.AddComponent<ParticleSystem>();
		s.bolotaShot.GetComponent<BolotaShotScript>().particles = s.bolotaShot.GetComponent<ParticleSystem>();
		GameObject[] shots = new GameObject[2 + extraShots.Length];
		shots[0] = s.simpleShot;
		shots[1] = s.bolotaShot;
		extraShots.CopyTo(shots, 2);

		s.pool = new GameObject("ProjectileManager").AddComponent<ProjectileManagerScript>();
		s.pool.prefabs = shots;
		s.pool.counts = new int[shots.Length];
		for (int i = 0; i < shots.Length; i++) s.pool.counts[i] = 3;

		// the track with a group of one enemy and a checkpoint further on
		GameObject trackObj = new GameObject("Enemies");
		s.track = trackObj.AddComponent<EnemiesScript>();
		s.track.speed = 200;
		s.track.limit = 1000;
		s.group = s.Group(720).gameObject;
		s.enemy = Entity<EnemyScript>("Enemy", 48, s.group.transform);
		s.enemy.hp = 1;
		GameObject cp = EngineTest.Child("CheckPoint", trackObj.transform, new Vector3(1200, 0, 0));
		s.checkpoint = cp.AddComponent<CheckPointScript>();
		s.trigger = new GameObject("MainTrigger").AddComponent<MainTriggerScript>();

		s.intro = Clip(2);
		s.theme = Clip(4);
		s.bossIntro = Clip(2);
		s.bossTheme = Clip(4);
		s.bossPrefab = EnginePrefab<EnemyScript>("Boss", 96);
		s.bossPrefab.GetComponent<EnemyScript>().hp = 1;
		s.bossPrefab.GetComponent<EnemyScript>().isActive = true;

		s.stage = new GameObject("Stage").AddComponent<T>();
		s.stage.stageIndex = 1;
		s.stage.nextScene = "StageSelection";
		s.stage.nextStage = StageSelectionScript.Stage.FOREST_STAGE;
		s.stage.medalScore = 10;
		s.stage.medalCombo = 3;
		s.stage.introMusic = s.intro;
		s.stage.loopMusic = s.theme;
		s.stage.bossIntroSong = s.bossIntro;
		s.stage.bossLoopSong = s.bossTheme;
		s.stage.bossGameObject = s.bossPrefab;
		s.stage.bossSpawnPosition = new Vector3(400, 0, 0);
		s.stage.bossCheckpointSpawnPosition = new Vector3(300, 0, 0);
		s.stage.delayToInstatiateBoss = 0.5f;
		s.stage.checkpoint = cp;
		if (setup != null) setup((T)s.stage, s);

		s.hero = Hero(shots);
		s.hud = Hud();
		s.shotHud = ShotHud();

		GameObject defeat = EngineHost.NewPrefab("DefeatTransition");
		defeat.AddComponent<exSpriteFont>();
		defeat.AddComponent<DefeatTransitionScript>().spriteFont = defeat.GetComponent<exSpriteFont>();
		GameObject mainObj = new GameObject("MainStage");
		mainObj.AddComponent<AudioSource>();
		s.main = mainObj.AddComponent<MainStageScript>();
		s.main.defeatTransition = defeat;
		return s;
	}

	public static StageScene Build()
	{
		return Build<StageScript>();
	}

	/// <summary>Holds the shot button for a frame and lets it go: the hero fires on the release.</summary>
	public void Fire()
	{
		EngineHost.SetButton("Atirar", true);
		EngineHost.RunFrame();
		EngineHost.SetButton("Atirar", false);
		EngineHost.RunFrame();
	}

	public static AudioClip Clip(float length)
	{
		AudioClip clip = new AudioClip();
		clip.length = length;
		return clip;
	}

	public static Sprite Rectangle(float width, float height)
	{
		return Sprite.Create(new Texture2D((int)width, (int)height, TextureFormat.RGBA32, false, false), new Rect(0, 0, width, height), new Vector2(0.5f, 0.5f), 1);
	}

	public static Sprite Square(float size)
	{
		return Rectangle(size, size);
	}

	/// <summary>An object under the parent (if any) with a square sprite.</summary>
	public static GameObject SpriteObject(string name, float size, Transform parent = null)
	{
		GameObject go = parent == null ? new GameObject(name) : EngineTest.Child(name, parent);
		go.AddComponent<SpriteRenderer>().sprite = Square(size);
		return go;
	}

	/// <summary>An entity with a sprite and a box collider (solid until it is woken, as the game sets it).</summary>
	public static T Entity<T>(string name, float size, Transform parent = null) where T : EntityScript
	{
		return AddColliderAndEntity<T>(SpriteObject(name, size, parent), size);
	}

	/// <summary>The same as Entity, kept out of the scene as a prefab.</summary>
	public static GameObject EnginePrefab<T>(string name, float size) where T : EntityScript
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.AddComponent<SpriteRenderer>().sprite = Square(size);
		return AddColliderAndEntity<T>(go, size).gameObject;
	}

	/// <summary>Gives the object the entity's box collider and the entity.</summary>
	static T AddColliderAndEntity<T>(GameObject go, float size) where T : EntityScript
	{
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 100);
		T entity = go.AddComponent<T>();
		EnemyScript enemy = entity as EnemyScript;
		if (enemy != null) enemy.entryName = string.Empty;
		return entity;
	}

	/// <summary>A boss prefab of the enemies' team, awake, with its hp.</summary>
	public static GameObject BossPrefab<T>(string name, float size, int hp) where T : EnemyScript
	{
		GameObject boss = EnginePrefab<T>(name, size);
		T script = boss.GetComponent<T>();
		script.hp = hp;
		script.isActive = true;
		script.team = EntityScript.TeamType.ENEMIES;
		return boss;
	}

	/// <summary>A group on the track at (x, y) that the MainTriggerScript wakes.</summary>
	public Transform Group(float x, float y = 0)
	{
		GameObject group = new GameObject("Group");
		group.tag = "EnemyTrigger";
		group.transform.parent = track.transform;
		group.transform.position = new Vector3(x, y, 0);
		return group.transform;
	}

	/// <summary>How many shots of T the enemies have in play.</summary>
	public static int EnemyShots<T>() where T : BaseShotScript
	{
		return Array.FindAll(UnityEngine.Object.FindObjectsOfType<T>(), b => b.gameObject.activeInHierarchy && b.team == EntityScript.TeamType.ENEMIES).Length;
	}

	/// <summary>An enemy's cannon under the owner holding the shots, the first one loaded.</summary>
	public static CannonScript EnemyCannon(Transform owner, params GameObject[] shots)
	{
		CannonScript cannon = EngineTest.Child("Cannon", owner).AddComponent<CannonScript>();
		cannon.projeteis = shots;
		cannon.projetilAtivo = shots[0];
		cannon.color = Color.red;
		return cannon;
	}

	/// <summary>A boss life bar prefab: its bar sprite clipped to the hp left.</summary>
	public static GameObject LifeBar()
	{
		GameObject bar = EngineHost.NewPrefab("LifeBar");
		GameObject hpBar = SpriteObject("HpBar", 100, bar.transform);
		LifeBarScript script = bar.AddComponent<LifeBarScript>();
		script.hpBar = hpBar;
		script.clipper = hpBar.AddComponent<SpriteClipperScript>();
		script.fillRate = 5;
		return bar;
	}

	/// <summary>A boss explosion prefab that sets off three looping bursts.</summary>
	public static GameObject BossExplosion()
	{
		GameObject mega = EngineHost.NewPrefab("MegaExplosion");
		mega.AddComponent<SpriteRenderer>().sprite = Square(32);
		MegaExplosion burst = mega.AddComponent<MegaExplosion>();
		burst.shouldLoop = true;
		burst.speed = 80;
		burst.duration = 0.5f;
		burst.gravity = 200;
		GameObject boom = EngineHost.NewPrefab("BossExplosion");
		BossExplosionScript script = boom.AddComponent<BossExplosionScript>();
		script.explosionPrefab = mega;
		script.numberOfExplosion = 3;
		script.frequency = 0.2f;
		return boom;
	}

	/// <summary>Widescreen borders on the object, the two borders its children.</summary>
	public static WidescreenBordersScript Borders(GameObject go)
	{
		GameObject up = EngineTest.Child("Up", go.transform);
		GameObject down = EngineTest.Child("Down", go.transform);
		WidescreenBordersScript borders = go.AddComponent<WidescreenBordersScript>();
		borders.upperBorder = up;
		borders.bottomBorder = down;
		return borders;
	}

	/// <summary>Widescreen borders kept out of the scene as a prefab.</summary>
	public static GameObject BordersPrefab()
	{
		return Borders(EngineHost.NewPrefab("Widescreen")).gameObject;
	}

	/// <summary>A two-point bezier curve on the object (kept inactive while it is made: its start reads the points).</summary>
	public static BezierMultiCurveScript Curve(GameObject curve, Vector3 from, Vector3 to)
	{
		curve.SetActive(false);
		BezierMultiCurveScript bezier = curve.AddComponent<BezierMultiCurveScript>();
		bezier.points = new[] { EngineTest.Child("P0", curve.transform, from), EngineTest.Child("P1", curve.transform, to) };
		bezier.handles = new[] { EngineTest.Child("H0", curve.transform, from), EngineTest.Child("H1", curve.transform, to) };
		curve.SetActive(true);
		return bezier;
	}

	/// <summary>An alert manager with a pool of count alerts that sound, grow and last a second.</summary>
	public static AlertManagerScript Alerts(int count)
	{
		GameObject alert = EngineHost.NewPrefab("Alert");
		alert.AddComponent<SpriteRenderer>().sprite = Square(64);
		AlertScript script = alert.AddComponent<AlertScript>();
		script.alertSound = Clip(1);
		script.lifeTime = 1;
		script.speedGrowth = 3;
		AlertManagerScript manager = new GameObject("AlertManager").AddComponent<AlertManagerScript>();
		manager.alertPrefab = alert;
		manager.maxAlerts = count;
		return manager;
	}

	/// <summary>A power-up of the type, a trigger the hero takes, with its frame.</summary>
	public static T PowerUp<T>(string name, PowerUpScript.PowerUpType type, Transform parent = null) where T : PowerUpScript
	{
		T powerUp = Entity<T>(name, 32, parent);
		powerUp.GetComponent<BoxCollider>().isTrigger = true;
		powerUp.powerUpFrame = EngineTest.Child("PowerUp Frame", powerUp.transform);
		powerUp.powerUpType = type;
		return powerUp;
	}

	/// <summary>A roulette power-up that offers only the type (its frame is the roulette's frame).</summary>
	public static T Roulette<T>(string name, PowerUpScript.PowerUpType type, Transform parent = null) where T : PowerUpRouletteScript
	{
		T roulette = PowerUp<T>(name, type, parent);
		roulette.frameObject = roulette.powerUpFrame;
		roulette.frameObject.AddComponent<SpriteRenderer>();
		roulette.powerupList = new[] { type };
		roulette.powerupSprites = new[] { EngineTest.Child(type.ToString(), roulette.transform) };
		roulette.changeTime = 100;
		return roulette;
	}

	/// <summary>A shot prefab for the pool: a trigger collider, its speed, damage and delay.</summary>
	public static GameObject Shot<T>(string name, Vector3 speed, float damage, float delay) where T : BaseShotScript
	{
		GameObject go = EnginePrefab<T>(name, 16);
		go.GetComponent<BoxCollider>().isTrigger = true;
		T shot = go.GetComponent<T>();
		shot.speed = speed;
		shot.dano = damage;
		shot.delay = delay;
		shot.hp = 1;
		return go;
	}

	/// <summary>
	/// A shot prefab holding three child shots of TChild (trigger colliders, a child sprite), turned
	/// 15 degrees up, straight and 15 degrees down, as the triple shuriken prefabs are made.
	/// </summary>
	public static GameObject TripleShot<TParent, TChild>(string name, Vector3 speed, float damage, float delay) where TParent : BaseShotScript where TChild : BaseShotScript
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.AddComponent<TParent>().delay = delay;
		for (int i = 1; i >= -1; i--)
		{
			GameObject child = EngineTest.Child(name + "Child" + i, go.transform);
			child.transform.rotation = Quaternion.Euler(0, 0, 15 * i);
			SpriteObject("Sprite", 16, child.transform);
			child.AddComponent<BoxCollider>().size = new Vector3(16, 16, 100);
			child.GetComponent<BoxCollider>().isTrigger = true;
			TChild shot = child.AddComponent<TChild>();
			shot.speed = speed;
			shot.dano = damage;
			shot.hp = 1;
		}
		return go;
	}

	static HeroScript Hero(GameObject[] shots)
	{
		GameObject go = SpriteObject("Hero", 64);
		go.transform.position = new Vector3(-400, 0, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(64, 64, 100);
		go.GetComponent<BoxCollider>().isTrigger = true;
		go.AddComponent<AudioSource>();
		HeroScript hero = go.AddComponent<HeroScript>();
		hero.hp = 3;
		hero.speed = 300;
		hero.MAX_TIME_RESPAWNING = 1;
		hero.FREQUENCY_FOR_RESPAWNING = 10;
		hero.MAX_TIME_CONCENTRANDO = 1;
		hero.cannonObj = Cannon("Cannon", go.transform, shots, shots[0]);
		hero.cannonBurstedObj = Cannon("BurstCannon", go.transform, shots, shots[1]);
		hero.trail = EngineTest.Child("Trail", go.transform).AddComponent<TrailRenderer>();
		hero.chargingEffect = EngineTest.Child("Charging", go.transform).AddComponent<ParticleSystem>();
		hero.chargedEffect = EngineTest.Child("Charged", go.transform).AddComponent<ParticleSystem>();
		hero.chargingAudioSound = EngineTest.Child("ChargingSound", go.transform).AddComponent<AudioSource>();
		hero.chargedAudioSound = EngineTest.Child("ChargedSound", go.transform).AddComponent<AudioSource>();
		hero.gotPowerUpObj = EngineTest.Child("GotPowerUp", go.transform);
		hero.gotPowerUpObj.AddComponent<GotPowerUpScript>();
		GameObject shield = SpriteObject("Shield", 80, go.transform);
		hero.gotComboShield = shield.AddComponent<HeroShieldScript>();
		shield.SetActive(false);
		return hero;
	}

	static CannonScript Cannon(string name, Transform hero, GameObject[] shots, GameObject active)
	{
		CannonScript cannon = EngineTest.Child(name, hero).AddComponent<CannonScript>();
		cannon.projeteis = shots;
		cannon.projetilAtivo = active;
		cannon.color = Color.white;
		return cannon;
	}

	static HUDScript Hud()
	{
		GameObject go = new GameObject("HUD");
		HUDScript hud = go.AddComponent<HUDScript>();
		hud.hearts = new GameObject[8];
		for (int i = 0; i < 8; i++) hud.hearts[i] = EngineTest.Child("Heart" + i, go.transform);
		GameObject score = EngineTest.Child("Score", go.transform);
		score.AddComponent<exSpriteFont>();
		hud.score = score.AddComponent<NumberSpriteScript>();
		hud.score.speed = 100;
		return hud;
	}

	static ShotHUDScript ShotHud()
	{
		GameObject go = new GameObject("ShotHUD");
		ShotHUDScript hud = go.AddComponent<ShotHUDScript>();
		hud.shotBase = HudSprite(go, "ShotBase");
		hud.simpleShotBase = HudSprite(go, "SimpleShotBase");
		hud.chargedShotBase = new GameObject[] { HudSprite(go, "ChargedShotBase") };
		hud.chargingBar = HudSprite(go, "ChargingBar");
		hud.unfoldingBar = EngineTest.Child("UnfoldingBar", go.transform);
		hud.unfoldingBar.AddComponent<Animator>();
		hud.unfoldingBar.AddComponent<UnfoldPowerUpBarScript>();
		hud.listShots = (PowerUpScript.PowerUpType[])Enum.GetValues(typeof(PowerUpScript.PowerUpType));
		hud.listShots = Array.FindAll(hud.listShots, t => t != PowerUpScript.PowerUpType.NONE);
		hud.simpleShotsIcons = new GameObject[hud.listShots.Length];
		hud.chargedShotsIcons = new GameObject[hud.listShots.Length];
		for (int i = 0; i < hud.listShots.Length; i++)
		{
			hud.simpleShotsIcons[i] = HudSprite(go, "Icon" + hud.listShots[i]);
			hud.chargedShotsIcons[i] = HudSprite(go, "ChargedIcon" + hud.listShots[i]);
		}
		hud.alphaSpeed = 1.4f;
		return hud;
	}

	static GameObject HudSprite(GameObject parent, string name)
	{
		GameObject go = EngineTest.Child(name, parent.transform);
		go.AddComponent<exSprite>();
		return go;
	}

	/// <summary>The ocean stage's scenery objects.</summary>
	public static OceanStageScript OceanParts(OceanStageScript ocean)
	{
		ocean.ground = new GameObject("Ground");
		ocean.surface = new GameObject("Surface");
		ocean.bg = new GameObject("Bg");
		ocean.seaweeds = new GameObject("Seaweeds");
		ocean.lights = new GameObject("Lights");
		ocean.chalkWaves = new GameObject("ChalkWaves");
		ocean.bossBg = new GameObject("BossBg");
		ocean.bossBg.SetActive(false);
		ocean.backgroundAnimator = new GameObject("Background").AddComponent<Animator>();
		return ocean;
	}
}

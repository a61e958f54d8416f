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

		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -100);
		s.camera = cam.AddComponent<Camera>();
		s.camera.orthographicSize = 360;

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
		s.group = new GameObject("Group");
		s.group.tag = "EnemyTrigger";
		s.group.transform.parent = trackObj.transform;
		s.group.transform.position = new Vector3(720, 0, 0);
		s.enemy = Entity<EnemyScript>("Enemy", 48, s.group.transform);
		s.enemy.hp = 1;
		GameObject cp = new GameObject("CheckPoint");
		cp.transform.parent = trackObj.transform;
		cp.transform.position = new Vector3(1200, 0, 0);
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

	public static Sprite Square(float size)
	{
		return Sprite.Create(new Texture2D((int)size, (int)size, TextureFormat.RGBA32, false, false), new Rect(0, 0, size, size), new Vector2(0.5f, 0.5f), 1);
	}

	/// <summary>An entity with a sprite and a box collider (solid until it is woken, as the game sets it).</summary>
	public static T Entity<T>(string name, float size, Transform parent = null) where T : EntityScript
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			go.transform.parent = parent;
			go.transform.localPosition = Vector3.zero;
		}
		go.AddComponent<SpriteRenderer>().sprite = Square(size);
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 100);
		T entity = go.AddComponent<T>();
		EnemyScript enemy = entity as EnemyScript;
		if (enemy != null) enemy.entryName = string.Empty;
		return entity;
	}

	/// <summary>The same as Entity, kept out of the scene as a prefab.</summary>
	public static GameObject EnginePrefab<T>(string name, float size) where T : EntityScript
	{
		GameObject go = EngineHost.NewPrefab(name);
		go.AddComponent<SpriteRenderer>().sprite = Square(size);
		go.AddComponent<BoxCollider>().size = new Vector3(size, size, 100);
		T entity = go.AddComponent<T>();
		EnemyScript enemy = entity as EnemyScript;
		if (enemy != null) enemy.entryName = string.Empty;
		return go;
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
			GameObject child = new GameObject(name + "Child" + i);
			child.transform.parent = go.transform;
			child.transform.rotation = Quaternion.Euler(0, 0, 15 * i);
			GameObject sprite = new GameObject("Sprite");
			sprite.transform.parent = child.transform;
			sprite.AddComponent<SpriteRenderer>().sprite = Square(16);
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
		GameObject go = new GameObject("Hero");
		go.transform.position = new Vector3(-400, 0, 0);
		go.AddComponent<SpriteRenderer>().sprite = Square(64);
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
		GameObject shield = EngineTest.Child("Shield", go.transform);
		shield.AddComponent<SpriteRenderer>().sprite = Square(80);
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

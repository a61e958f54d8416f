using System;
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

/// <summary>Steam achievements, the cheat, survival, the spider test panel, touch controls, the planet.</summary>
public class OtherJobsTests : EngineTest
{
	/// <summary>
	/// Each size setter rebuilds the quad, so the sprite's MeshFilter ends up holding a size x size
	/// square centred on world (x, y). MainCamera maps that point to screen (x + 640, y + 360).
	/// </summary>
	static T Sprite<T>(string name, float x, float y, float size) where T : exSpriteBase
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		T sprite = go.AddComponent<T>();
		sprite.width = size;
		sprite.height = size;
		return sprite;
	}

	/// <summary>
	/// Replaces every touch with only this one before the frame, so one finger at a time is on the
	/// screen.
	/// </summary>
	static void Touch(int finger, TouchPhase phase, Vector3 world)
	{
		EngineHost.Touches.Clear();
		EngineHost.Touches.Add(new Touch { fingerId = finger, phase = phase, position = ScreenPoint(world) });
		EngineHost.RunFrame();
	}

	// ---- Steam achievements ----

	/// <summary>
	/// The boss's defeat unlocks the achievements of the medals earned by a hero never hit who killed nothing: master
	/// and pacifist, not score or combo; an unlocked achievement stays unlocked, and stats add up.
	/// </summary>
	[Fact]
	public void TheBossDefeatUnlocksTheAchievementsOfTheMedalsEarnedOnceAndStatsAddUp()
	{
		StageScene s = StageScene.Build<MountainsStageScript>();
		SteamAchievementsScript steam = new GameObject("SteamAchievements").AddComponent<SteamAchievementsScript>();
		EngineHost.RunFrame();
		Assert.False(steam.GetSteamAchievementStatus("achievement_21"));

		// the boss's defeat, as the boss tells its stage
		s.stage.onEnemyDefeated(s.stage.bossEnemy);
		Assert.Equal(StageScript.StageState.ON_ENDING, s.stage.state);
		Assert.True(steam.GetSteamAchievementStatus("achievement_02") && steam.GetSteamAchievementStatus("achievement_21"));
		Assert.False(steam.GetSteamAchievementStatus("achievement_00") || steam.GetSteamAchievementStatus("achievement_01"));
		// Unlocking an achievement that is already unlocked leaves it unlocked. Here it is read
		// through the static instance rather than the local reference.
		steam.UnlockSteamAchievement("achievement_21");
		Assert.True(SteamAchievementsScript.instance.GetSteamAchievementStatus("achievement_21"));

		// Each call adds to the stored stat: 0 (set by EngineTest) + 40 + 10 = 50.
		steam.updateStatistics("stat_0", 40);
		steam.updateStatistics("stat_0", 10);
		int points;
		SteamUserStats.GetStat("stat_0", out points);
		Assert.Equal(50, points);
	}

	// ---- cheat ----

	static CheatScript Cheat()
	{
		// The cheat sits on the main camera beside an AudioSource, which the tests then read for
		// the 8-bit music.
		GameObject camera = MainCamera().gameObject;
		camera.AddComponent<AudioSource>();
		CheatScript cheat = camera.AddComponent<CheatScript>();
		cheat.music8bits = new AudioClip();
		return cheat;
	}

	[Fact]
	public void HoldingWForMoreThanThreeSecondsGivesAHundredLivesAndThe8BitMusic()
	{
		CheatScript cheat = Cheat();
		AudioClip music8bits = cheat.music8bits;
		AudioSource music = cheat.GetComponent<AudioSource>();
		EngineHost.SetKey(KeyCode.W, true);
		// The cheat fires within 3.1 s of holding W. Afterwards the comparison with null is true,
		// because the script is gone once it has acted.
		EngineHost.RunSeconds(3.1f);

		Assert.Equal(100, HeroScript.extraLife);
		Assert.Same(music8bits, music.clip);
		Assert.True(music.isPlaying);
		Assert.True(cheat == null);
	}

	[Fact]
	public void AShorterHoldDoesNothingUntilTheLandscapeRightOrientationAddsTheRest()
	{
		CheatScript cheat = Cheat();
		AudioSource music = cheat.GetComponent<AudioSource>();
		EngineHost.SetKey(KeyCode.W, true);
		// At 2.5 s the hold is under 3 s. The extra second after the release shows that letting go
		// does not trigger the cheat on its own.
		EngineHost.RunSeconds(2.5f);
		EngineHost.SetKey(KeyCode.W, false);
		EngineHost.RunSeconds(1);
		Assert.Equal(0, HeroScript.extraLife);
		Assert.Null(music.clip);
		Assert.True(cheat != null);

		// the held time is kept, so 0.6 s more in landscape-right passes 3 s
		EngineHost.Orientation = DeviceOrientation.LandscapeRight;
		// This is 2.5 + 0.6 = 3.1 s of held time in all.
		EngineHost.RunSeconds(0.6f);
		Assert.Equal(100, HeroScript.extraLife);
		Assert.True(cheat == null);
	}

	// ---- survival mode ----

	[Fact]
	public void SurvivalSendsOneRandomGroupFromTheRightEachInterval()
	{
		MainCamera();
		GameObject[] groups = new GameObject[10];
		for (int i = 0; i < groups.Length; i++) groups[i] = EngineHost.NewPrefab("Group" + i);
		GameObject enemies = new GameObject("Enemies");
		SurvivalScript survival = new GameObject("Survival").AddComponent<SurvivalScript>();
		survival.enemies = groups;
		survival.enemiesGameObject = enemies;
		// The spawn point at x 700 is 60 units past the right edge of the screen, which sits at
		// 640 under MainCamera.
		survival.origin = new Vector3(700, 0, 0);
		survival.speed = 100;
		survival.TIME_INTERVAL = 1;

		// With TIME_INTERVAL 1 there is nothing at 0.9 s and one group by 1.1 s.
		EngineHost.RunSeconds(0.9f);
		Assert.Equal(0, enemies.transform.childCount);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(1, enemies.transform.childCount);
		Transform first = enemies.transform.GetChild(0);
		// The group spawned at about 1 s has since moved left with its parent. The range allows up
		// to 20 units of that travel.
		Assert.InRange(first.position.x, 680, 700);
		Assert.InRange(first.position.y, -360, 360);

		// Adding 9.2 s reaches 10.3 s, so ten intervals have passed and there are ten groups.
		EngineHost.RunSeconds(9.2f);
		Assert.Equal(10, enemies.transform.childCount);
		string[] names = Enumerable.Range(0, 10).Select(i => enemies.transform.GetChild(i).name).ToArray();
		Assert.All(names, n => Assert.Contains(n, groups.Select(g => g.name + "(Clone)")));
		// More than one distinct name shows that the choice of group varies.
		Assert.True(names.Distinct().Count() > 1);
		// the groups go left with their parent
		Assert.InRange(enemies.transform.position.x, -1031, -1029);
	}

	// ---- spider boss test panel ----

	static BossSpiderTestScript Panel()
	{
		GameObject spider = EngineHost.NewPrefab("SpiderBoss");
		spider.AddComponent<SpiderBossScript>();
		BossSpiderTestScript panel = new GameObject("SpiderTest").AddComponent<BossSpiderTestScript>();
		panel.spiderPrefab = spider;
		return panel;
	}

	[Fact]
	public void TheTestPanelSpawnsASpiderBossWithTheTypedSettings()
	{
		BossSpiderTestScript panel = Panel();
		string[] typed = { "4", "6", "30", "5", "250" }; // rings, polygon size, offset, noise factor, speed
		// SetTextField fills the panel's GUI text fields in the order listed above.
		for (int i = 0; i < typed.Length; i++) EngineHost.SetTextField(i, typed[i]);
		EngineHost.RunFrame();
		// After a frame, the typed offset is held on the panel as text. No boss exists until Start
		// is pressed.
		Assert.Equal("30", panel.offset);
		Assert.Null(UnityEngine.Object.FindObjectOfType<SpiderBossScript>());

		EngineHost.PressGuiButton("Start");
		EngineHost.RunFrame();
		SpiderBossScript spider = UnityEngine.Object.FindObjectOfType<SpiderBossScript>();
		Assert.Equal(4, spider.RINGS);
		Assert.Equal(6, spider.POLYGON_SIZE);
		Assert.Equal(30, spider.WEB_OFFSET);
		// The typed noise factor 5 arrives as 0.05, so the panel divides it by 100. The comparison
		// uses 5 decimals.
		Assert.Equal(0.05f, spider.NOISE_FACTOR, 5);
		Assert.Equal(250f, spider.speed);
		Assert.True(panel.started);
	}

	[Fact]
	public void AFieldThatIsNoNumberStopsTheStartAndThePanelStaysOpen()
	{
		BossSpiderTestScript panel = Panel();
		string[] typed = { "4", "", "30", "5", "250" };
		for (int i = 0; i < typed.Length; i++) EngineHost.SetTextField(i, typed[i]);
		EngineHost.PressGuiButton("Start");
		EngineHost.RunFrame();

		// The empty polygon size does not parse. ExpectError takes the logged FormatException off
		// the list that Dispose would fail on.
		ExpectError("FormatException");
		Assert.False(panel.started);
		// A boss still exists, with POLYGON_SIZE left at 0: the clone is made before the failing
		// parse, and the typed settings never reach it.
		Assert.Equal(0, UnityEngine.Object.FindObjectOfType<SpiderBossScript>().POLYGON_SIZE);
	}

	// ---- touch controls ----

	static CustomTouchPadScritpt Pad<T>(string name, float x, float y) where T : CustomTouchPadScritpt
	{
		// The viewport point is worked out from the world position. For the pads below that gives
		// x = (-448 + 640) / 1280 = 0.15 and y = (-180 + 360) / 720 = 0.25.
		exSprite sprite = Sprite<exSprite>(name, x, y, 100);
		exViewportPosition viewport = sprite.gameObject.AddComponent<exViewportPosition>();
		viewport.x = (x + 640) / 1280;
		viewport.y = (y + 360) / 720;
		T pad = sprite.gameObject.AddComponent<T>();
		// The pad follows a dragged finger by at most 0.1 of the screen width.
		pad.maxOffset = 0.1f;
		return pad;
	}

	// In a stage: MainStageScript gives the screen's aspect, so the pads are 0.9 of their width wide. The hero holds
	// the pad and the fire button, as the stage's scene links them.
	[Fact]
	public void TheMobilePadMovesTheHeroAndItsFireButtonChargesAndFires()
	{
		StageScene s = StageScene.Build();
		MobilePadScript mobile = new GameObject("MobilePad").AddComponent<MobilePadScript>();
		mobile.circlePad = Pad<CustomTouchPadScritpt>("CirclePad", -448, -180);
		mobile.noTouchPad = Pad<NoTouchPadScript>("NoTouchPad", -448, -180);
		mobile.fireButton = Sprite<exSprite>("FireButton", 500, -200, 80).gameObject.AddComponent<TouchableSpriteScript>();
		s.hero.leftTouchPad = mobile.circlePad;
		s.hero.fireTouchButton = mobile.fireButton;
		CustomTouchPadScritpt pad = mobile.circlePad;
		exViewportPosition viewport = pad.GetComponent<exViewportPosition>();
		EngineHost.RunFrame();
		Assert.True(mobile.noTouchPad == null);

		// The finger lands 30 units right of the pad's centre. An alpha of 0.54 marks the pad as
		// held.
		Touch(3, TouchPhase.Began, new Vector3(-418, -180, 0));
		Assert.True(pad.onAction);
		Assert.Equal(0.54f, pad.GetComponent<exSprite>().color.a);
		// dragged far to the right: the pad follows 0.1 of the screen and points back to the start
		Touch(3, TouchPhase.Moved, new Vector3(-118, -180, 0));
		// 222 is the screen x of the first touch (-418 + 640). The pad stops 0.1 of the screen
		// past it, toward the finger.
		Assert.Equal(222f / 1280 + 0.1f, viewport.x, 4);
		Assert.Equal(-1f, pad.axis.x, 4);
		Assert.Equal(0f, pad.axis.y);
		// dragged up, the pad points down and the hero goes up
		Vector3 hero = s.hero.transform.position;
		Touch(3, TouchPhase.Moved, new Vector3(-418, 100, 0));
		EngineHost.RunSeconds(0.3f);
		Assert.Equal(-1f, pad.axis.y, 4);
		Assert.True(s.hero.transform.position.y > hero.y + 50);
		Touch(3, TouchPhase.Ended, new Vector3(-118, -180, 0));
		// Lifting the finger zeroes the axis and puts the pad back at the viewport x of 0.15 that
		// Pad set.
		Assert.Equal(Vector2.zero, pad.axis);
		Assert.Equal(0.15f, viewport.x, 4);
		Assert.False(pad.onAction);

		EngineHost.Touches.Clear();
		// The mouse at (530, -180) is 30 right of and 20 above the fire button at (500, -200).
		// That is inside its 80-unit square, which reaches ±40.
		EngineHost.SetMouse(ScreenPoint(new Vector3(530, -180, 0)));
		EngineHost.SetMouseButton(0, true);
		// Half a second of holding charges the shot, but no shot is fired yet.
		EngineHost.RunSeconds(0.5f);
		Assert.True(mobile.fireButton.hasTouch());
		Assert.False(mobile.fireButton.isTouched);
		Assert.Equal(0.54f, mobile.fireButton.GetComponent<exSprite>().color.a);
		Assert.True(s.hero.chargingEffect.isPlaying);
		Assert.False(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
		// isTouched turns true on the frame of the release. The shot appears one frame later, and
		// the button's alpha drops to 0.27.
		Assert.True(mobile.fireButton.isTouched);
		Assert.False(mobile.fireButton.hasTouch());
		EngineHost.RunFrame();
		Assert.True(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));
		Assert.Equal(0.27f, mobile.fireButton.GetComponent<exSprite>().color.a);
	}

	[Fact]
	public void OnlyAFingerWithinHalfAPadAroundItTakesThePad()
	{
		StageScene.Build();
		CustomTouchPadScritpt pad = Pad<CustomTouchPadScritpt>("CirclePad", -448, -180);
		EngineHost.RunFrame();

		// A finger 110 units to the right does not take the pad. One at 80 right and 80 down does,
		// though it is about 113 from the centre, so the reach is not a circle around the pad's
		// centre.
		Touch(1, TouchPhase.Began, new Vector3(-448 + 110, -180, 0));
		Assert.False(pad.onAction);
		Touch(2, TouchPhase.Began, new Vector3(-448 + 80, -180 - 80, 0));
		Assert.True(pad.onAction);
		// another finger neither moves nor lets go of it
		Touch(1, TouchPhase.Moved, new Vector3(-448, 0, 0));
		Assert.Equal(Vector2.zero, pad.axis);
		Touch(1, TouchPhase.Ended, new Vector3(-448, 0, 0));
		Assert.True(pad.onAction);
	}

	[Fact]
	public void TheExitDialogsSpritesTakeTheMouseWithinTheirBounds()
	{
		MainCamera();
		ExitScreenScript exit = new GameObject("ExitScreen").AddComponent<ExitScreenScript>();
		exit.seletor = new GameObject("Seletor");
		exit.menuAudioSource = exit.gameObject.AddComponent<AudioSource>();
		exit.yes = Sprite<exSpriteFont>("Yes", -100, 0, 40);
		exit.no = Sprite<exSpriteFont>("No", 100, 0, 40);
		foreach (exSpriteFont option in new[] { exit.yes, exit.no })
		{
			// A plain Renderer takes its bounds from the MeshFilter that the sprite's size setters
			// made. Yes therefore covers x -120..-80 and No covers x 80..120, both over y -20..20.
			option.gameObject.AddComponent<Renderer>();
			option.gameObject.AddComponent<ClicklableSpriteScript>().clicklableDelegate = exit.gameObject;
		}

		// The point (110, 10) is inside No's box. Hovering it turns No yellow and moves the
		// selector to No's x and y at z 1.
		Point(new Vector3(110, 10, 0));
		Assert.Equal(Color.yellow, exit.no.topColor);
		Assert.Equal(new Vector3(100, 0, 1), exit.seletor.transform.position);

		// x -79 is just outside Yes's box, so nothing happens. x -80 lies on its edge and counts,
		// so that click asks to quit.
		Click(new Vector3(-79, 0, 0));
		Assert.False(EngineHost.QuitRequested);
		Click(new Vector3(-80, 0, 0));
		Assert.True(EngineHost.QuitRequested);
	}

	// ---- procedural planet ----

	[Fact]
	public void ThePlanetPaintsItsTextureFromNoiseWithinItsRadius()
	{
		ProceduralPlanetScript planet = new GameObject("Planet").AddComponent<ProceduralPlanetScript>();
		planet.planetRadius = 32;
		planet.noiseScaleX = 0.05f;
		planet.noiseScaleY = 0.05f;
		planet.detailColor = Color.red;
		planet.bgColor = Color.blue;
		EngineHost.RunFrame();

		Sprite sprite = planet.GetComponent<SpriteRenderer>().sprite;
		Texture2D texture = sprite.texture;
		// A radius of 32 gives a 64 x 64 texture, twice the radius, and a sprite of the same size.
		Assert.Equal(64, texture.width);
		Assert.Equal(new Vector3(64, 64, 0), sprite.bounds.size);
		int detail = 0, background = 0;
		for (int i = 0; i < 64; i++)
			for (int j = 0; j < 64; j++)
			{
				Color c = texture.GetPixel(i, j);
				// Clear pixels are skipped. Every painted pixel lies within 32 of the centre (32,
				// 32).
				if (c == Color.clear) continue;
				Assert.True(Vector2.Distance(new Vector2(i, j), new Vector2(32, 32)) <= 32);
				Assert.Equal(1f, c.a);
				// Painted pixels are opaque, have no green, and have red plus blue between 0.5 and
				// 1, which fits a mix of the red detail colour and the blue background. Both
				// colours must appear somewhere.
				Assert.InRange(c.r + c.b, 0.5f, 1f);
				Assert.Equal(0f, c.g);
				if (c.r > 0) detail++;
				if (c.b > 0) background++;
			}
		Assert.True(detail > 0 && background > 0);
	}
}

using System;
using UnityEngine;
using Xunit;

/// <summary>A stage scene as the game joins it (see StageScene).</summary>
public class StageTests : EngineTest
{
	/// <summary>The title card shows the credits; the track scrolls, wakes the group, its end brings the boss, the boss's defeat saves the stage and loads the next scene.</summary>
	[Fact]
	public void TheTrackEndBringsTheBossWhoseDefeatSavesAndLoadsTheNextScene()
	{
		GamePersistenceScript saved = new GamePersistenceScript();
		saved.currentCreditsCount = 2;
		saved.saveAll();
		StageScene s = StageScene.Build();
		IntroStageScript intro = new GameObject("StageIntro").AddComponent<IntroStageScript>();
		intro.stageTitleText = "Montanhas";
		intro.titleSpriteFont = Child("Title", intro.transform).AddComponent<exSpriteFont>();
		intro.subTitleSpriteFont = Child("Subtitle", intro.transform).AddComponent<exSpriteFont>();
		intro.creditsCountSpriteFont = Child("Credits", intro.transform).AddComponent<exSpriteFont>();
		RunUntil(() => s.enemy.isActive);
		Assert.Equal("Montanhas", intro.titleSpriteFont.text);
		Assert.Equal("02", intro.creditsCountSpriteFont.text);
		Assert.Equal(StageScript.StageState.ON_STAGE, s.stage.state);
		Assert.Equal(1280f / 720f, MainStageScript.OLD_ASPECT, 3);
		s.Fire();

		RunUntil(() => s.stage.state == StageScript.StageState.ON_BOSS);
		Assert.True(s.track.transform.position.x <= -s.track.limit);
		Assert.False(s.hero.isPausedControls);
		EngineHost.RunSeconds(0.6f);
		Assert.True(s.stage.bossEnemy.gameObject.activeSelf);

		s.Fire();
		RunUntil(() => EngineHost.LoadedScenes.Count > 0);
		Assert.Equal(new[] { "StageSelection" }, EngineHost.LoadedScenes);
		Assert.Equal(StageSelectionScript.Stage.FOREST_STAGE, StageSelectionScript.nextStage);
		GamePersistenceScript save = new GamePersistenceScript();
		Assert.True(save.isOnStage());
		Assert.Equal(1, save.getLastStageIndex());
		Assert.Equal(2, save.restoreGameSession().enemyCounts);
	}

	/// <summary>The title card: the stage title (sprite font or GUI text with its shadow) waits, fades in, holds and fades out, then removes itself.</summary>
	[Fact]
	public void TheStageTitleCardFadesInHoldsAndFadesOut()
	{
		StageTitleSpriteScript card = new GameObject("Title").AddComponent<StageTitleSpriteScript>();
		exSpriteFont font = card.gameObject.AddComponent<exSpriteFont>();
		card.title = "Montanhas";
		card.timeToStart = 1;
		card.timeShowing = 1;
		StageTitleScript guiCard = new GameObject("GuiTitle").AddComponent<StageTitleScript>();
		guiCard.titleText = Child("Text", guiCard.transform);
		guiCard.titleShadowText = Child("Shadow", guiCard.transform);
		GUIText guiText = guiCard.titleText.AddComponent<GUIText>();
		GUIText guiShadow = guiCard.titleShadowText.AddComponent<GUIText>();
		guiCard.title = "Montanhas";
		guiCard.timeToStart = 1;
		guiCard.timeShowing = 1;
		EngineHost.RunSeconds(1);
		Assert.Equal("Montanhas", font.text);
		Assert.Equal("Montanhas", guiShadow.text);
		Assert.Equal(0, font.topColor.a, 2);
		Assert.Equal(0, guiText.material.color.a, 2);
		EngineHost.RunSeconds(2.1f);
		Assert.True(font.topColor.a >= 1);
		Assert.True(guiShadow.material.color.a >= 1);
		EngineHost.RunSeconds(0.8f);
		Assert.True(font.topColor.a >= 1);
		EngineHost.RunSeconds(0.5f);
		Assert.True(font.topColor.a < 1);
		Assert.True(guiText.material.color.a < 1);
		RunUntil(() => card == null && guiCard == null, 2.5f);
	}

	/// <summary>
	/// The generic path: MainTriggerScript wakes the group's enemy into the active list; the hero's shot
	/// reaches it through the trigger overlap and flashes it, the next kills it: it leaves the list and the scene, and the
	/// kill counts and reaches the HUD.
	/// </summary>
	[Fact]
	public void AnEnemyWokenByTheTriggerIsHitThenKilledAndTheKillReachesTheHud()
	{
		StageScene s = StageScene.Build();
		s.enemy.hp = 2;
		EngineHost.RunFrame();
		Assert.False(s.group.activeSelf);
		RunUntil(() => s.enemy.isActive);
		Assert.Contains(s.enemy, s.activeEnemies.arrayActEnemies);
		EngineHost.RunFrame();
		Assert.True(s.enemy.GetComponent<Collider>().isTrigger);

		s.Fire();
		RunUntil(() => s.enemy.hp == 1, 1);
		Assert.Equal(EntityScript.EntityState.NONE, s.enemy.entityState);
		EngineHost.RunSeconds(0.3f);
		s.Fire();
		RunUntil(() => s.enemy.entityState == EntityScript.EntityState.DEAD, 1);
		Assert.DoesNotContain(s.enemy, s.activeEnemies.arrayActEnemies);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(1, s.main.getTotalScore());
		Assert.Equal("001", s.hud.score.GetComponent<exSpriteFont>().text);
		Assert.Equal(3, Array.FindAll(s.hud.hearts, h => h.activeSelf).Length);
		Assert.Equal(0, s.main.pacifism);
		RunUntil(() => s.enemy == null, 3);
	}

	/// <summary>
	/// Lines the group up to count one-hp enemies, 60 apart, and makes the simple shot solid, counting a combo shown
	/// with the bonus.
	/// </summary>
	static void SolidShotThrough(StageScene s, int count, GameObject bonus)
	{
		for (int i = 1; i < count; i++)
		{
			EnemyScript more = StageScene.Entity<EnemyScript>("Enemy" + i, 48, s.group.transform);
			more.transform.localPosition = new Vector3(60 * i, 0, 0);
			more.hp = 1;
		}
		SimpleShotScript shot = s.simpleShot.GetComponent<SimpleShotScript>();
		shot.isSolid = true;
		shot.shouldCombo = true;
		shot.bonusEffect = bonus;
	}

	/// <summary>The combo: a solid shot through four enemies shows the bonus, raises the combo shield, and its bonus counts as one combo.</summary>
	[Fact]
	public void ASolidShotThroughFourEnemiesShowsTheBonusRaisesTheShieldAndCountsTheCombo()
	{
		StageScene s = StageScene.Build();
		GameObject bonus = EngineHost.NewPrefab("Bonus");
		bonus.AddComponent<GUIText>();
		GameObject shadow = Child("BonusShadow", bonus.transform);
		shadow.AddComponent<GUIText>();
		BonusScript bonusScript = bonus.AddComponent<BonusScript>();
		bonusScript.shadowGuiText = shadow;
		bonusScript.speed = 2;
		SolidShotThrough(s, 4, bonus);

		RunUntil(() => s.enemy.isActive);
		s.Fire();
		RunUntil(() => s.hero.gotComboShield.gameObject.activeSelf, 2);
		Assert.Equal(EntityScript.EntityState.INVULNERABLE, s.hero.entityState);
		Assert.Equal("+3", UnityEngine.Object.FindObjectOfType<BonusScript>().text);
		RunUntil(() => !ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"), 2);
		Assert.Equal(4 + 3, s.main.getTotalScore());
		s.main.setCheckPoint();
		Assert.Equal(3, new GamePersistenceScript().restoreGameSession().maxCombo);
	}

	/// <summary>The sprite bonus: a solid shot through two enemies shows "+1" in a sprite font that rises from below the hit as it fades in, holds, fades out and removes itself.</summary>
	[Fact]
	public void TheSpriteBonusRisesAsItFadesInThenFadesOutAndRemovesItself()
	{
		StageScene s = StageScene.Build();
		GameObject bonus = EngineHost.NewPrefab("BonusSprite");
		bonus.AddComponent<exSpriteFont>();
		bonus.AddComponent<exViewportPosition>();
		bonus.AddComponent<BonusSpriteScript>().speed = 2;
		SolidShotThrough(s, 2, bonus);

		RunUntil(() => s.enemy.isActive);
		s.Fire();
		BonusSpriteScript shown = null;
		RunUntil(() => (shown = UnityEngine.Object.FindObjectOfType<BonusSpriteScript>()) != null, 2);
		Assert.Equal("+1", shown.text);
		RunUntil(() => shown.state == BonusScript.BonusState.APPEARED, 1);
		Assert.True(shown.spriteFont.topColor.a >= 1);
		Assert.Equal(0.5f - 0.06f + 0.25f, shown.viewPortPosition.y, 1);
		RunUntil(() => shown == null, 3);
	}

	/// <summary>CheckPointScript saves the checkpoint with the session; the stage started again resumes there.</summary>
	[Fact]
	public void TheCheckpointIsSavedAndTheStageStartedAgainResumesThere()
	{
		StageScene s = StageScene.Build<OceanStageScript>((ocean, sc) => StageScene.OceanParts(ocean), Shurikens());
		RunUntil(() => s.enemy.isActive);
		s.Fire();
		EngineHost.RunFrame();
		s.hero.setShurikenShot();
		RunUntil(() => s.checkpoint.isTrigged);
		GamePersistenceScript save = new GamePersistenceScript();
		Assert.True(save.isOnCheckpoint());
		Assert.Equal(1, save.getCheckPointStage());
		Assert.Equal(1, save.restoreGameSession().enemyCounts);

		EngineHost.Reset();
		s = StageScene.Build<OceanStageScript>((ocean, sc) => StageScene.OceanParts(ocean), Shurikens());
		EngineHost.RunFrame();
		Assert.Equal(StageScript.StageStartType.CHECKPOINT, s.stage.startType);
		Assert.Equal(StageScript.StageState.ON_STAGE, s.stage.state);
		Assert.True(s.enemy == null);
		Assert.InRange(s.track.transform.position.x, 640 - 1200 - 5, 640 - 1200);
		Assert.False(((OceanStageScript)s.stage).backgroundAnimator.enabled);
		Assert.Equal(1, s.main.getTotalScore());
		EngineHost.RunFrame();
		Assert.Equal(PowerUpScript.PowerUpType.SHURIKEN, s.hero.lastPowerUp);
		Assert.Equal("TripleHeroShurikenPrefab", s.hero.cannonObj.projetilAtivo.name);
	}

	/// <summary>
	/// A save at the boss checkpoint starts the mountains stage at the eagle: the track is gone, the boss song plays, and
	/// the hero, whose controls the stage paused, moves and fires.
	/// </summary>
	[Fact]
	public void ABossCheckpointStartsAtTheBossWithTheHeroInControl()
	{
		new GamePersistenceScript().saveBossCheckpoint(1, 2);
		GameObject eagleShot = StageScene.Shot<AguiaSimpleShotScript>("SimpleShotAguiaPrefab", new Vector3(550, 0, 0), 1, 0.1f);
		StageScene s = StageScene.Build<MountainsStageScript>((m, sc) =>
		{
			m.mountains = Tiles<TilesSpritesMoverScript>("Mountains");
			m.rainbow = Tiles<TilesSpritesMoverScript>("Rainbow");
			m.bossBackground = EnemyBossTests.BossOneBackground();
			m.bossGameObject = EnemyBossTests.EaglePrefab(eagleShot, eagleShot);
		}, eagleShot);
		s.hero.entityState = EntityScript.EntityState.INVULNERABLE;
		EngineHost.RunFrame();
		Assert.Equal(StageScript.StageState.ON_BOSS, s.stage.state);
		Assert.True(s.track == null);
		Assert.Equal(new Vector3(300, 0, 0), s.stage.bossEnemy.transform.position);
		Assert.Equal(2, s.main.getHeroCredits());
		Assert.Same(s.bossTheme, s.main.GetComponent<AudioSource>().clip);

		float y = s.hero.transform.position.y;
		EngineHost.SetAxis("Vertical", 1);
		EngineHost.RunSeconds(0.5f);
		EngineHost.SetAxis("Vertical", 0);
		Assert.True(s.hero.transform.position.y > y + 50);
		s.Fire();
		Assert.True(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));
	}

	/// <summary>The last heart lost takes a credit; with credits left the stage restarts at the checkpoint, with none the game ends.</summary>
	[Fact]
	public void ALastHeartLostRestartsWhileCreditsRemainAndEndsTheGameWhenNoneRemain()
	{
		EngineHost.Reset("Stage_01");
		GamePersistenceScript save = new GamePersistenceScript();
		save.extraHearts = 1;
		save.currentCreditsCount = 2;
		save.saveAll();
		StageScene s = StageScene.Build();
		RunUntil(() => s.checkpoint.isTrigged);
		// the enemy flies on into the hero
		RunUntil(() => s.hero.entityState == EntityScript.EntityState.DEAD);
		Assert.Equal(0, s.hero.hp);
		Assert.Equal(1, s.main.getHeroCredits());
		DefeatTransitionScript transition = UnityEngine.Object.FindObjectOfType<DefeatTransitionScript>();
		Assert.Equal("02", transition.spriteFont.text);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 4);
		Assert.Equal("01", transition.spriteFont.text);
		Assert.Equal(new[] { "Stage_01" }, EngineHost.LoadedScenes);
		Assert.True(GamePersistenceScript.hasLostCredit());

		s = StageScene.Build();
		EngineHost.RunFrame();
		Assert.Equal(StageScript.StageStartType.CHECKPOINT, s.stage.startType);
		Assert.Equal(1, s.main.getHeroCredits());
		RunUntil(() => s.hero.entityState == EntityScript.EntityState.DEAD);
		RunUntil(() => EngineHost.LoadedScenes.Count > 1, 4);
		Assert.Equal("GameOver", EngineHost.LoadedScenes[1]);
		Assert.False(new GamePersistenceScript().hasSavedGame());
	}

	/// <summary>The hero moves within the screen, a tap fires the cannon, a held button charges the burst cannon that the release fires; the shot HUD follows.</summary>
	[Fact]
	public void TheHeroMovesWithinTheScreenTapsToFireAndHoldsToCharge()
	{
		StageScene s = StageScene.Build();
		EngineHost.SetAxis("Horizontal", -1);
		EngineHost.RunSeconds(1);
		EngineHost.SetAxis("Horizontal", 0);
		Assert.Equal(-640 + 32, s.hero.transform.position.x, 3);

		s.Fire();
		Assert.True(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));

		EngineHost.SetButton("Atirar", true);
		EngineHost.RunSeconds(1.2f);
		Assert.True(s.shotHud.isCharged);
		Assert.True(s.hero.chargedEffect.isPlaying);
		EngineHost.SetButton("Atirar", false);
		EngineHost.RunFrame();
		Assert.True(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("BolotaShotScript"));
		Assert.False(s.shotHud.isCharged);
		Assert.Equal(0, s.hero.timeConcentrado);
	}

	static GameObject[] Shurikens()
	{
		GameObject triple = StageScene.TripleShot<TripleHeroShuriken, HeroShurikenScript>("TripleHeroShurikenPrefab", new Vector3(900, 0, 0), 1, 0.2f);
		foreach (HeroShurikenScript shuriken in triple.GetComponentsInChildren<HeroShurikenScript>())
		{
			shuriken.child = shuriken.transform.GetChild(0).gameObject;
			shuriken.rotationSpeed = 10;
		}
		GameObject master = StageScene.TripleShot<TripleMasterShurikenScript, MasterShurikenScript>("TripleMasterShurikenPrefab", new Vector3(600, 0, 0), 1, 2f);
		foreach (MasterShurikenScript shuriken in master.GetComponentsInChildren<MasterShurikenScript>())
		{
			shuriken.speed = shuriken.transform.rotation * shuriken.speed;
			shuriken.isSolid = true;
			shuriken.rotationSpeed = 10;
			shuriken.ultraRotationSpeed = 40;
			shuriken.timeSpin = 0.5f;
			shuriken.ftRotateDesacel = 1;
			shuriken.ftFallAcel = 0.2f;
			shuriken.maxFallSpeed = 20;
		}
		return new GameObject[] { triple, master };
	}

	/// <summary>The triple shuriken fires its three shurikens apart, the middle one kills the enemy, and the shot goes back to the pool once the last one ends.</summary>
	[Fact]
	public void TheTripleShurikenFiresThreeShurikensThatHitAndThenReturnToThePool()
	{
		StageScene s = StageScene.Build<StageScript>(null, Shurikens());
		EngineHost.RunFrame();
		s.hero.setShurikenShot();
		RunUntil(() => s.enemy.isActive);
		s.Fire();
		TripleHeroShuriken triple = UnityEngine.Object.FindObjectOfType<TripleHeroShuriken>();
		EngineHost.RunSeconds(0.2f);
		Assert.True(triple.filhos[0].transform.position.y > 10 && triple.filhos[2].transform.position.y < -10);
		RunUntil(() => s.enemy.entityState == EntityScript.EntityState.DEAD, 2);
		RunUntil(() => !triple.gameObject.activeSelf, 2);
		Assert.True(ProjectileManagerScript.instance.isProjectilAvailable[triple.gameObject]);
		Assert.Equal(1, s.main.getTotalScore());
	}

	/// <summary>The charged triple master shuriken stops and spins on the enemy it hits, falls away, and the hero's burst cannon cools down meanwhile.</summary>
	[Fact]
	public void TheChargedMasterShurikenStopsOnItsHitAndFallsAway()
	{
		StageScene s = StageScene.Build<StageScript>(null, Shurikens());
		EngineHost.RunFrame();
		s.hero.setShurikenShot();
		s.enemy.hp = 20;
		RunUntil(() => s.enemy.isActive);
		EngineHost.SetButton("Atirar", true);
		EngineHost.RunSeconds(1.2f);
		EngineHost.SetButton("Atirar", false);
		EngineHost.RunFrame();
		Assert.True(s.hero.isHeroCoolingDown());
		MasterShurikenScript middle = (MasterShurikenScript)UnityEngine.Object.FindObjectOfType<TripleMasterShurikenScript>().filhos[1];
		RunUntil(() => middle.currentState == MasterShurikenScript.ShurikenState.STOP, 2);
		Assert.True(s.enemy.hp < 20);
		RunUntil(() => middle.currentState == MasterShurikenScript.ShurikenState.DIE, 1);
	}

	/// <summary>
	/// Power-ups the hero flies into give a weapon set and a life (the shuriken pickup spins as it waits); once the
	/// game is finished, the achievement roulette taken makes its power-up the achievement's target.
	/// </summary>
	[Fact]
	public void PowerUpsGiveTheHeroAWeaponAndALife()
	{
		GamePersistenceScript.setHasFinishedGame();
		StageScene s = StageScene.Build<StageScript>(null, Shurikens());
		PowerUpScript weapon = StageScene.PowerUp<ShurikenPowerUpScript>("ShurikenPowerUp", PowerUpScript.PowerUpType.SHURIKEN);
		weapon.transform.position = new Vector3(-250, 0, 0);
		PowerUpScript life = StageScene.PowerUp<PowerUpScript>("LifePowerUp", PowerUpScript.PowerUpType.LIFE);
		life.transform.position = new Vector3(-150, 0, 0);

		EngineHost.SetAxis("Horizontal", 1);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(0.2f * Mathf.Rad2Deg, weapon.transform.eulerAngles.y, 1);
		RunUntil(() => weapon == null, 1);
		Assert.Equal(PowerUpScript.PowerUpType.SHURIKEN, s.hero.lastPowerUp);
		Assert.Equal("TripleHeroShurikenPrefab", s.hero.cannonObj.projetilAtivo.name);
		Assert.Equal(PowerUpScript.PowerUpType.SHURIKEN, s.shotHud.currentShot);
		Assert.True(s.hero.gotPowerUpObj.activeSelf);
		RunUntil(() => life == null, 1);
		EngineHost.RunSeconds(0.1f);
		Assert.Equal(4, s.hero.hp);
		Assert.Equal(4, Array.FindAll(s.hud.hearts, h => h.activeSelf).Length);

		PowerUpAchievementScript roulette = StageScene.Roulette<PowerUpAchievementScript>("AchievementPowerUp", PowerUpScript.PowerUpType.SHURIKEN);
		roulette.transform.position = new Vector3(200, 0, 0);
		roulette.speed = new Vector3(800, 0, 0);
		RunUntil(() => roulette == null, 1);
		Assert.Equal((int)PowerUpScript.PowerUpType.SHURIKEN - 1, GamePersistenceScript.getCurrentPowerUpAchievement());
	}

	static ClicklableSpriteScript Button(string name, GameObject menu)
	{
		GameObject go = StageScene.SpriteObject(name, 32);
		go.transform.position = new Vector3(5000, 5000, 0);
		go.AddComponent<Animator>();
		go.AddComponent<exSpriteFont>();
		ClicklableSpriteScript button = go.AddComponent<ClicklableSpriteScript>();
		button.clicklableDelegate = menu;
		return button;
	}

	static PauseScript Pause()
	{
		GameObject go = new GameObject("Pause");
		go.AddComponent<AudioSource>();
		PauseScript pause = go.AddComponent<PauseScript>();
		pause.pauseButton = Button("Pause", go);
		pause.resumeButton = Button("Resume", go);
		pause.restartButton = Button("Restart", go);
		pause.configButton = Button("Config", go);
		pause.quitButton = Button("Quit", go);
		pause.okRestartButton = Button("OkRestart", go);
		pause.cancelRestartButton = Button("CancelRestart", go);
		pause.okQuitButton = Button("OkQuit", go);
		pause.cancelQuitButton = Button("CancelQuit", go);
		pause.resumeLabel = pause.resumeButton.GetComponent<exSpriteFont>();
		pause.restartLabel = pause.restartButton.GetComponent<exSpriteFont>();
		pause.configLabel = pause.configButton.GetComponent<exSpriteFont>();
		pause.quitLabel = pause.quitButton.GetComponent<exSpriteFont>();
		pause.restartDialog = new GameObject("RestartDialog");
		pause.configDialog = new GameObject("ConfigDialog");
		pause.quitDialog = new GameObject("QuitDialog");
		pause.creditsNumber = new GameObject("Credits").AddComponent<exSpriteFont>();
		pause.minorBar = new GameObject("MinorBar");
		pause.minorBar.AddComponent<Animator>();
		pause.majorBar = new GameObject("MajorBar");
		pause.majorBar.AddComponent<Animator>();
		pause.pauseGui = new GameObject("PauseGui");
		pause.seletorViewport = new GameObject("Selector").AddComponent<exViewportPosition>();
		pause.cursorAudio = StageScene.Clip(0.2f);
		pause.confirmAudio = StageScene.Clip(0.2f);
		return pause;
	}

	/// <summary>Start pauses the stage (time and sounds stop), Start again resumes it, and the menu's restart reloads the stage.</summary>
	[Fact]
	public void StartPausesAndResumesTheStageAndTheMenuRestartsIt()
	{
		EngineHost.Reset("Stage_01");
		new GamePersistenceScript().saveCheckpoint(1, 4);
		StageScene s = StageScene.Build();
		PauseScript pause = Pause();
		EngineHost.RunSeconds(0.5f);
		Assert.Equal("04", pause.creditsNumber.text);
		AudioSource music = s.main.GetComponent<AudioSource>();

		EngineHost.SetButton("Start", true);
		EngineHost.RunFrame();
		EngineHost.SetButton("Start", false);
		EngineHost.RunFrame();
		Assert.Equal(0, Time.timeScale);
		Assert.True(s.hero.isGamePause);
		Assert.False(music.isPlaying);
		float x = s.track.transform.position.x;
		EngineHost.RunSeconds(1);
		Assert.Equal(x, s.track.transform.position.x);
		// a menu item scales up under the mouse and back down when it leaves
		ClicklableSpriteScript item = Button("Item", new GameObject("PauseMenu").AddComponent<PauseMenuScript>().gameObject);
		item.transform.position = new Vector3(0, 300, 0);
		Point(item.transform.position);
		Assert.True(item.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ScaleUp"));
		Point(new Vector3(-640, -360, 0));
		Assert.True(item.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("ScaleDown"));

		EngineHost.SetButton("Start", true);
		EngineHost.RunFrame();
		EngineHost.SetButton("Start", false);
		EngineHost.RunFrame();
		Assert.Equal(1, Time.timeScale);
		Assert.True(music.isPlaying);
		Assert.False(s.hero.isGamePause);

		pause.showPause();
		// going back from the quit dialog closes it and selects quit again
		Tap(KeyCode.UpArrow);
		Tap(KeyCode.Z);
		Assert.True(pause.quitDialog.activeSelf);
		Tap(KeyCode.Escape);
		Assert.False(pause.quitDialog.activeSelf);
		Assert.Equal(PauseScript.PauseState.QUIT_SELECTED, pause.state);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.DownArrow);
		Tap(KeyCode.Z);
		Assert.Equal(PauseScript.PauseState.CANCEL_RESTART_SELECTED, pause.state);
		Tap(KeyCode.LeftArrow);
		Tap(KeyCode.Z);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 1);
		Assert.Equal(new[] { "Stage_01" }, EngineHost.LoadedScenes);
		Assert.Equal(1, Time.timeScale);
	}

	/// <summary>The stage music plays its intro and then loops the theme; the boss song fades the theme out first. Effects play on their own sources.</summary>
	[Fact]
	public void TheMusicPlaysIntroThenThemeAndTheEffectsPlayRepeatAndStop()
	{
		StageScene s = StageScene.Build();
		AudioSource music = s.main.GetComponent<AudioSource>();
		EngineHost.RunFrame();
		Assert.Same(s.intro, music.clip);
		Assert.False(music.loop);
		EngineHost.RunSeconds(2.1f);
		Assert.Same(s.theme, music.clip);
		Assert.True(music.loop && music.isPlaying);

		s.main.fadeCurrentAndPlayNewSong(s.bossIntro, s.bossTheme);
		EngineHost.RunSeconds(0.5f);
		Assert.Same(s.theme, music.clip);
		Assert.InRange(music.volume, 0.4f, 0.6f);
		EngineHost.RunSeconds(0.6f);
		Assert.Same(s.bossIntro, music.clip);
		Assert.Equal(1, music.volume);

		AudioClip buzz = StageScene.Clip(1);
		s.audio.playAudio(buzz, true);
		s.audio.playAudioReplicate1(buzz);
		AudioSource[] sources = s.audio.GetComponents<AudioSource>();
		Assert.Equal(2, Array.FindAll(sources, a => a.clip == buzz && a.isPlaying).Length);
		Assert.True(Array.Exists(sources, a => a.clip == buzz && a.loop));
		s.audio.unregisterSound(buzz);
		EngineHost.RunFrame();
		Assert.Empty(Array.FindAll(s.audio.GetComponents<AudioSource>(), a => a.clip == buzz));
	}

	/// <summary>A looping strip of four tiles 400 wide from x -600 to 600 (at height -200), scrolling left at 300.</summary>
	static T Tiles<T>(string name) where T : TilesSpritesMoverScript
	{
		GameObject strip = new GameObject(name);
		for (int i = 0; i < 4; i++)
		{
			StageScene.SpriteObject(name + i, 400, strip.transform).transform.localPosition = new Vector3(-600 + 400 * i, -200, 0);
		}
		T mover = strip.AddComponent<T>();
		mover.isLoop = true;
		mover.speed = 300;
		return mover;
	}

	/// <summary>The wave tiles scroll left and wrap round, and an enemy group riding them keeps to the wave's height.</summary>
	[Fact]
	public void TheWaveTilesScrollAndWrapAndTheEnemiesRideTheWave()
	{
		StageScene s = StageScene.Build();
		WaveSpritesMover mover = Tiles<WaveSpritesMover>("Waves");
		mover.maxAmplitude = 40;
		mover.waveLength = 100;
		EnemiesWaveMoverScript riders = s.track.gameObject.AddComponent<EnemiesWaveMoverScript>();
		riders.spriteMove = mover;

		s.track.isPaused = true;
		EngineHost.RunSeconds(1);
		Assert.Equal(1600, mover.totalWidth);
		Assert.Equal(-500, mover.transform.GetChild(1).position.x, 2);
		Assert.Equal(700, mover.transform.GetChild(0).position.x, 2);
		float height = riders.getHeightInWaveInterpolated(s.enemy.transform.position, false);
		// the riders read the tiles before the tiles' own move in the frame
		Assert.InRange(s.enemy.transform.position.y, height - 3, height + 3);
		EngineHost.RunSeconds(0.5f);
		Assert.NotEqual(height, s.enemy.transform.position.y);
	}

	/// <summary>
	/// The rest of the scenery: the mountains stage started again at its checkpoint brings its tiles and sun as far
	/// on as the track; then the tiles scroll and wrap, the sun sinks, the sky's texture and the background's UVs scroll
	/// (wrapping round) and the widescreen borders open, then close by themselves.
	/// </summary>
	[Fact]
	public void TheSceneryScrollsWrapsAndCatchesUpWithTheCheckpoint()
	{
		new GamePersistenceScript().saveCheckpoint(1, 2);
		StageScene s = StageScene.Build<MountainsStageScript>((m, sc) =>
		{
			sc.track.limit = 3000;
			m.mountains = Tiles<TilesSpritesMoverScript>("Mountains");
			m.rainbow = Tiles<TilesSpritesMoverScript>("Rainbow");
			m.rainbow.willAutoAdjust = true;
			m.sun = new GameObject("Sun");
			StageOneSunScript sun = m.sun.AddComponent<StageOneSunScript>();
			sun.speed = 10;
			sun.move = true;
		});
		MountainsStageScript stage = (MountainsStageScript)s.stage;
		SpriteMoveTexByOffsetScript sky = StageScene.SpriteObject("Sky", 400).AddComponent<SpriteMoveTexByOffsetScript>();
		sky.textureSpeed = new Vector2(100, 0);
		GameObject background = new GameObject("Background");
		background.AddComponent<exSprite>().width = 400;
		background.AddComponent<BackgroundBaseScript>().speed = 100;
		WidescreenBordersScript borders = StageScene.Borders(new GameObject("Widescreen"));
		borders.willHideAutomatic = true;
		borders.timeToHide = 3;

		// the checkpoint is 2.8 s of track on: 840 of the tiles' scroll and 28 of the sun's
		EngineHost.RunSeconds(1);
		Assert.Equal(-600 - 840 - 300 + 1600, stage.mountains.transform.GetChild(0).position.x, 1);
		Assert.Equal(-1 - 840 - 300 + 1600, stage.rainbow.transform.GetChild(0).position.x, 1);
		Assert.Equal(-28 - 10, stage.sun.transform.position.y, 1);
		Assert.Equal(0.25f, sky.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
		Assert.Equal(0.25f, background.GetComponent<MeshFilter>().mesh.uv[0].x, 3);
		Assert.Equal(0.2f, borders.bottomBorder.transform.localScale.y);

		EngineHost.RunSeconds(3.5f);
		Assert.Equal(1.125f, sky.GetComponent<Renderer>().material.mainTextureOffset.x, 3);
		Assert.Equal(0.125f, background.GetComponent<MeshFilter>().mesh.uv[0].x, 3);
		Assert.Equal(0, borders.upperBorder.transform.localScale.y);
	}

	/// <summary>A heart lost while others remain costs no credit: the hero re-enters, and the session keeps the death (no master medal).</summary>
	[Fact]
	public void AHeartLostWithHeartsLeftCostsNoCreditAndTheHeroReenters()
	{
		new GamePersistenceScript().saveStageProgress(1, 2);
		StageScene s = StageScene.Build();
		RunUntil(() => s.hero.entityState == EntityScript.EntityState.DEAD);
		Assert.Equal(2, s.hero.hp);
		Assert.Equal(2, s.main.getHeroCredits());
		RunUntil(() => s.hero.entityState == EntityScript.EntityState.RESPAWN, 3);
		RunUntil(() => s.hero.entityState == EntityScript.EntityState.NONE, 3);
		Assert.Null(UnityEngine.Object.FindObjectOfType<DefeatTransitionScript>());
		Assert.Empty(EngineHost.LoadedScenes);
		s.main.setCheckPoint();
		Assert.False(new GamePersistenceScript().restoreGameSession().hasMasterMedal);
	}

	/// <summary>A checkpoint reached once the enemies are over is saved as the boss checkpoint.</summary>
	[Fact]
	public void ACheckpointReachedAfterTheEnemiesAreOverIsTheBossCheckpoint()
	{
		StageScene s = StageScene.Build<StageScript>((stage, sc) => sc.track.limit = 300);
		s.Fire();
		RunUntil(() => s.checkpoint.isTrigged);
		Assert.NotEqual(StageScript.StageState.ON_STAGE, s.stage.state);
		GamePersistenceScript save = new GamePersistenceScript();
		Assert.True(save.isOnBossCheckpoint());
		Assert.False(save.isOnCheckpoint());
		Assert.Equal(1, save.getLastStageIndex());
	}

	/// <summary>A stage with no boss prefab goes straight to its ending when its enemies are over.</summary>
	[Fact]
	public void AStageWithNoBossEndsWhenItsEnemiesAreOver()
	{
		StageSelectionScript.nextStage = StageSelectionScript.Stage.MOUNTAINS_STAGE;
		StageScene s = StageScene.Build<StageScript>((stage, sc) =>
		{
			stage.bossGameObject = null;
			sc.track.limit = 100;
		});
		EngineHost.RunSeconds(1);
		Assert.Equal(StageScript.StageState.ON_ENDING, s.stage.state);
		Assert.Equal(StageSelectionScript.Stage.FOREST_STAGE, StageSelectionScript.nextStage);
		Assert.False(s.hero.isPausedControls);
	}

	/// <summary>A paused track holds its enemies back and never ends.</summary>
	[Fact]
	public void APausedTrackHoldsItsEnemiesBack()
	{
		StageScene s = StageScene.Build<StageScript>((stage, sc) => sc.track.limit = 0);
		s.track.isPaused = true;
		EngineHost.RunSeconds(1);
		Assert.Equal(0, s.track.transform.position.x);
		Assert.False(s.enemy.isActive);
		Assert.Equal(StageScript.StageState.ON_STAGE, s.stage.state);
		s.track.isPaused = false;
		EngineHost.RunFrame();
		Assert.Equal(StageScript.StageState.ON_BEFORE_BOSS, s.stage.state);
	}

	/// <summary>A shot that dies on an invulnerable enemy shows its explosion, which removes itself, and goes back to the pool.</summary>
	[Fact]
	public void AShotThatDiesOnAnInvulnerableEnemyShowsItsExplosion()
	{
		StageScene s = StageScene.Build();
		GameObject explosion = EngineHost.NewPrefab("Explosion");
		explosion.AddComponent<ParticleSystem>();
		explosion.AddComponent<ShotExplosionScript>().duration = 0.5f;
		s.simpleShot.GetComponent<SimpleShotScript>().deathExplosion = true;
		s.simpleShot.GetComponent<SimpleShotScript>().explosionPrefab = explosion;
		RunUntil(() => s.enemy.isActive);
		s.enemy.entityState = EntityScript.EntityState.INVULNERABLE;
		s.Fire();
		RunUntil(() => UnityEngine.Object.FindObjectOfType<ShotExplosionScript>() != null, 1);
		ShotExplosionScript shown = UnityEngine.Object.FindObjectOfType<ShotExplosionScript>();
		Assert.True(shown.GetComponent<ParticleSystem>().isPlaying);
		Assert.False(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));
		Assert.Equal(1, s.enemy.hp);
		EngineHost.RunSeconds(0.55f);
		Assert.True(shown == null);
	}

	/// <summary>
	/// The tutorial stage: the tsuru talks through its lines with the hero's cannon locked; on its sixth line it hands
	/// out its power-ups, last first, each once the one before is taken (the first frees the cannon, and a kill counts
	/// nothing); on its last line it fades away once all are taken, and its going ends the tutorial with the next scene,
	/// leaving the saved game as it was.
	/// </summary>
	[Fact]
	public void TheTutorialTsuruTalksHandsOutThePowerUpsAndItsLeavingEndsTheTutorial()
	{
		new GamePersistenceScript().saveCheckpoint(2, 1);
		GameObject tsuruObj = new GameObject("Tsuru");
		StageScene s = StageScene.Build<TutorialStageScript>((tutorial, sc) =>
		{
			tutorial.tsuru = tsuruObj;
			tutorial.notAnActualStage = true;
			tutorial.nextScene = "Stage_01";
			sc.track.limit = 4000;
			// the tutorial's track has no checkpoint
			UnityEngine.Object.Destroy(sc.checkpoint.gameObject);
		}, Shurikens());
		exSpriteFont text = new GameObject("TsuruText").AddComponent<exSpriteFont>();
		FadeTextScript fadeText = text.gameObject.AddComponent<FadeTextScript>();
		fadeText.scriptFade = new[] { FadeInOutScript.FadeType.FADE_IN, FadeInOutScript.FadeType.FADE_OUT };
		fadeText.waitTimeBetweenFades = new[] { 0.1f };
		fadeText.speed = 5;
		GameObject body = Child("Body", tsuruObj.transform);
		exSprite bodySprite = body.AddComponent<exSprite>();
		FadeSpriteScript breath = body.AddComponent<FadeSpriteScript>();
		breath.loop = true;
		breath.minAlpha = 0.6f;
		breath.maxAlpha = 1;
		TsuruScript tsuru = tsuruObj.AddComponent<TsuruScript>();
		tsuru.textObject = text.gameObject;
		tsuru.bodySprite = body;
		tsuru.lines = new string[10];
		for (int i = 0; i < 10; i++) tsuru.lines[i] = "Fala " + i;
		PowerUpScript.PowerUpType[] types = { PowerUpScript.PowerUpType.LIFE, PowerUpScript.PowerUpType.SHURIKEN };
		tsuru.powerUps = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			PowerUpScript powerUp = StageScene.PowerUp<PowerUpScript>("PowerUp" + i, types[i]);
			powerUp.transform.position = s.hero.transform.position;
			powerUp.gameObject.SetActive(false);
			tsuru.powerUps[i] = powerUp.gameObject;
		}

		s.Fire();
		Assert.False(ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("SimpleShotScript"));
		RunUntil(() => tsuru.powerUps[1] == null, 5);
		Assert.Equal("Fala 5", text.text);
		Assert.Equal(PowerUpScript.PowerUpType.SHURIKEN, s.hero.lastPowerUp);
		Assert.True(tsuru.powerUps[0] != null && !tsuru.powerUps[0].activeSelf);
		RunUntil(() => !s.hero.isPausedCannon, 1);
		s.Fire();
		RunUntil(() => s.enemy.entityState == EntityScript.EntityState.DEAD, 2);
		Assert.Equal(0, s.main.getTotalScore());

		RunUntil(() => tsuru.powerUps[0] == null, 4);
		Assert.Equal(4, s.hero.hp);
		Assert.Equal("Fala 9", text.text);
		RunUntil(() => tsuru == null, 8);
		Assert.True(bodySprite.color.a < 0.6f);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 1);
		Assert.Equal(new[] { "Stage_01" }, EngineHost.LoadedScenes);
		GamePersistenceScript save = new GamePersistenceScript();
		Assert.True(save.isOnCheckpoint());
		Assert.Equal(2, save.getCheckPointStage());
	}
}

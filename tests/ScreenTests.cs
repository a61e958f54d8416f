/*
 * Drives the game's menu and screen scripts through simulated keys, axes, mouse points and clicks,
 * then checks the scenes they load, the values they save and the objects they show or hide. Most
 * tests build their scene from the helpers at the top: Go, Hidden, Font and Clickable create the
 * objects, and screen builders such as BuildMainMenu, BuildBook and BuildWishScreen wire each
 * script's fields to them. Where a test needs saved state, it seeds it first through
 * GamePersistenceScript, PlayerPrefs or RankManagerScript, because the screens read it as they
 * start. EngineHost advances frames and seconds and records loaded scenes, quit requests, opened
 * URLs and external calls. Its Reset clears the scene between the parts of a longer test, while
 * saved data stays readable afterwards.
 */
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;

/// <summary>The menus and screens, driven through keys, axes and the mouse.</summary>
public class ScreenTests : EngineTest
{
	// ---- building a scene ----

	static GameObject Go(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// Deactivates the new object at once, so the screen scripts start with it hidden; tests later
	/// read activeSelf to see which screen, label or selector a script has turned on.
	/// </summary>
	static GameObject Hidden(string name, GameObject parent = null)
	{
		GameObject go = Go(name, parent);
		go.SetActive(false);
		return go;
	}

	static exSpriteFont Font(string name, GameObject parent = null)
	{
		return Go(name, parent).AddComponent<exSpriteFont>();
	}

	static GameObject[] Fonts(string name, GameObject parent, int count)
	{
		// Creates count font objects named name0, name1 and so on under parent, in order;
		// TopScores uses this order for the five rows of each column.
		GameObject[] fonts = new GameObject[count];
		for (int i = 0; i < count; i++) fonts[i] = Font(name + i, parent).gameObject;
		return fonts;
	}

	// A 40 x 40 sprite at (x, y) that tells the delegate when the mouse is over it or clicks it.
	static T Clickable<T>(string name, GameObject clickDelegate, float x, float y, GameObject parent = null) where T : exSpriteBase
	{
		GameObject go = Go(name, parent);
		// Point and Click aim at this position, so the builders give each button of a screen its
		// own place to tell them apart.
		go.transform.position = new Vector3(x, y, 0);
		T sprite = go.AddComponent<T>();
		sprite.width = 40;
		sprite.height = 40;
		// The delegate is the object whose script handles this button, such as the menu object,
		// the continue screen or the exit screen.
		go.AddComponent<ClicklableObjectScript>().clicklableDelegate = clickDelegate;
		return sprite;
	}

	static GameObject Clickable(string name, GameObject clickDelegate, float x, float y, GameObject parent = null)
	{
		// A plain exSprite button, used where the test only needs the game object: menu entries,
		// the book's arrows and the score screen's buttons.
		return Clickable<exSprite>(name, clickDelegate, x, y, parent).gameObject;
	}

	// ---- input ----

	static void Point(GameObject go)
	{
		// Hovers at the object's world position, which is where Clickable placed that button's 40
		// x 40 sprite.
		Point(go.transform.position);
	}

	static void Click(GameObject go)
	{
		Click(go.transform.position);
	}

	static void Confirm()
	{
		// Return is the confirm key; Escape, in Back, opens the exit dialog from the main menu and
		// steps back out of the continue screen and the book.
		Tap(KeyCode.Return);
	}

	static void Back()
	{
		Tap(KeyCode.Escape);
	}

	// One step of the stick: held for two frames (so a fixed step sees it), then let go.
	static void Tilt(string axis, float value)
	{
		EngineHost.SetAxis(axis, value);
		EngineHost.RunFrames(2);
		// Returning the axis to zero for two frames lets the next Tilt count as a new step; three
		// calls in a row move the main menu three entries, from New Game to Scores.
		EngineHost.SetAxis(axis, 0);
		EngineHost.RunFrames(2);
	}

	static void Wait()
	{
		// Tests put this between two inputs to one screen; a quarter second is longer than the 0.1
		// second buttonLatency the builders set on the menu and continue screen.
		EngineHost.RunSeconds(0.25f);
	}

	// ---- press-any-key loader ----

	[Fact]
	public void TheLoaderSwitchesToThePreloadedMainScreenOnAKey()
	{
		Go("Loader").AddComponent<LoadSceneScript>();
		// With no key for a full second nothing loads; the key press then loads MainScreen and
		// only it.
		EngineHost.RunSeconds(1);
		Assert.Empty(EngineHost.LoadedScenes);

		Press(KeyCode.Space);

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}

	// ---- intro movie ----

	static MovieTexture IntroMovie(float duration)
	{
		GameObject video = Go("Intro");
		GUITexture screen = video.AddComponent<GUITexture>();
		MovieTexture movie = new MovieTexture();
		// The duration sets when the film ends by itself: the second part of the intro test uses 3
		// seconds and expects it playing at 2.9 and stopped by 3.1.
		movie.duration = duration;
		screen.texture = movie;
		video.AddComponent<AudioSource>().clip = new AudioClip();
		video.AddComponent<IntroVideoScript>();
		return movie;
	}

	[Fact]
	public void AKeyOrTheMoviesEndFadesTheIntroMovieOutAndLoadsTheMainScreen()
	{
		MovieTexture movie = IntroMovie(60);
		// The intro's own source is the only AudioSource in this scene, so FindObjectOfType
		// returns it.
		AudioSource sound = Object.FindObjectOfType<AudioSource>();
		EngineHost.RunSeconds(1);
		Assert.True(movie.isPlaying && sound.isPlaying);

		// After the key the sound is about half as loud one second in and nothing has loaded; 1.1
		// seconds later MainScreen is loaded, so the fade ends between one and 2.1 seconds after
		// the key.
		Press(KeyCode.Space);
		EngineHost.RunSeconds(1);
		Assert.Empty(EngineHost.LoadedScenes);
		Assert.InRange(sound.volume, 0.4f, 0.6f);
		EngineHost.RunSeconds(1.1f);

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);

		// a three-second film left to play ends, fades out and loads the main screen
		EngineHost.Reset();
		movie = IntroMovie(3);
		EngineHost.RunSeconds(2.9f);
		Assert.True(movie.isPlaying);
		EngineHost.RunSeconds(0.2f);
		Assert.False(movie.isPlaying);
		Assert.Empty(EngineHost.LoadedScenes);
		// After the film ends by itself, the fade is given up to 2.5 seconds of RunUntil to load
		// MainScreen.
		RunUntil(() => EngineHost.LoadedScenes.Count > 0, 2.5f);
		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}

	// ---- the main menu, its continue screen and its exit dialog ----

	class MainMenu
	{
		/// <summary>
		/// Groups the three scripts BuildMainMenu wires together, so tests reach the continue
		/// screen and exit dialog without searching the scene.
		/// </summary>
		public MainScreenScript main;
		public ContinueScreenScript continueScreen;
		public ExitScreenScript exitScreen;
	}

	static MainMenu BuildMainMenu()
	{
		MainCamera();
		GameObject menu = Go("Menu");
		MainScreenScript main = menu.AddComponent<MainScreenScript>();
		// ClickMainscreenScript sits on the same object that all six menu buttons name as their
		// click delegate.
		menu.AddComponent<ClickMainscreenScript>();
		main.myAudioSource = menu.AddComponent<AudioSource>();
		main.cursorAudio = new AudioClip();
		main.confirmAudio = new AudioClip();
		main.buttonLatency = 0.1f;

		main.logoScreen = Go("Logo");
		main.menuScreen = Go("Menu Screen");
		// Six buttons in a row, 100 units apart from x -250 to 250; horizontal tilts walk them
		// left to right, so three steps right from New Game pass Controls and Book and reach
		// Scores.
		main.newGame = Clickable("New Game", menu, -250, 0, main.menuScreen);
		main.controls = Clickable("Controls", menu, -150, 0, main.menuScreen);
		main.book = Clickable("Book", menu, -50, 0, main.menuScreen);
		main.scores = Clickable("Scores", menu, 50, 0, main.menuScreen);
		main.settings = Clickable("Settings", menu, 150, 0, main.menuScreen);
		main.about = Clickable("About", menu, 250, 0, main.menuScreen);
		// Only the New Game label starts shown, for the selection the menu starts on; moving the
		// selection swaps which label is active, as the first new-game test checks.
		main.newGameLabel = Go("New Game Label", main.menuScreen);
		main.controlsLabel = Hidden("Controls Label", main.menuScreen);
		main.bookLabel = Hidden("Book Label", main.menuScreen);
		main.scoresLabel = Hidden("Scores Label", main.menuScreen);
		main.settingsLabel = Hidden("Settings Label", main.menuScreen);
		main.aboutLabel = Hidden("About Label", main.menuScreen);

		main.creditsScreen = Hidden("Credits");
		main.controlsMobileScreen = Hidden("Controls Mobile");
		main.controlsDesktopScreen = Hidden("Controls Desktop");
		main.settingsScreen = Hidden("Settings Screen");
		main.loadingScreen = Hidden("Loading");
		// Created active, filled by TopScores with its rows, and only then hidden, so it stays off
		// until Scores is confirmed.
		main.topScores = Go("Top Scores");
		TopScores(main.topScores);
		main.topScores.SetActive(false);

		// The continue screen hides itself at its start.
		GameObject continueGo = Go("Continue Screen");
		ContinueScreenScript cont = continueGo.AddComponent<ContinueScreenScript>();
		cont.mainScreen = main;
		cont.buttonLatency = 0.1f;
		// stagePart shows one of these exact strings; the continue tests compare against
		// "Checkpoint" and "Beginning".
		cont.stageText = "Stage";
		cont.checkpointText = "Checkpoint";
		cont.bossText = "Boss";
		cont.beginText = "Beginning";
		// The continue question starts shown and the erase question hidden; declining to continue
		// swaps them and sets isOnEraseScreen.
		cont.continueQuestion = Go("Continue?", continueGo);
		cont.newGameQuestion = Hidden("Erase?", continueGo);
		cont.stageTitle = Font("Stage Title", continueGo);
		cont.stageNumber = Font("Stage Number", continueGo);
		cont.stagePart = Font("Stage Part", continueGo);
		cont.yes = Clickable<exSpriteFont>("Yes", continueGo, -100, -100, continueGo);
		cont.no = Clickable<exSpriteFont>("No", continueGo, 100, -100, continueGo);
		cont.scoreNumber = Font("Score", continueGo);
		cont.creditsNumber = Font("Credits", continueGo);
		cont.scoreMedal = Go("Score Medal", continueGo);
		cont.comboMedal = Go("Combo Medal", continueGo);
		cont.masterMedal = Go("Master Medal", continueGo);
		cont.seletor = Go("Selector", continueGo);
		cont.selectClip = new AudioClip();
		cont.confirmClip = new AudioClip();
		cont.menuAudioSource = continueGo.AddComponent<AudioSource>();
		// Six hidden stage icons; the continue screen shows the saved stage's one at index stage
		// minus one, icons[1] for stage 2 and icons[3] for stage 4.
		cont.icons = new GameObject[6];
		for (int i = 0; i < 6; i++) cont.icons[i] = Hidden("Stage Icon " + (i + 1), continueGo);
		main.continueScreen = cont;

		GameObject exitGo = Go("Exit Screen");
		ExitScreenScript exit = exitGo.AddComponent<ExitScreenScript>();
		exit.mainScreen = main;
		exit.yes = Clickable<exSpriteFont>("Exit Yes", exitGo, -100, -200, exitGo);
		exit.no = Clickable<exSpriteFont>("Exit No", exitGo, 100, -200, exitGo);
		exit.seletor = Go("Exit Selector", exitGo);
		exit.selectClip = new AudioClip();
		exit.menuAudioSource = exitGo.AddComponent<AudioSource>();
		// The exit dialog is switched off here, while the continue screen hides itself once its
		// script starts.
		exitGo.SetActive(false);
		main.exitScreen = exit;

		// Two frames let the scripts run their start, so the continue screen has hidden itself
		// before the test's first input.
		EngineHost.RunFrames(2);
		return new MainMenu { main = main, continueScreen = cont, exitScreen = exit };
	}

	[Fact]
	public void TheFirstNewGameWalksTheMenuAndStartsThePrologue()
	{
		MainScreenScript main = BuildMainMenu().main;
		// Three single steps right: New Game to Controls, Book, then Scores, where the scores
		// label replaces the New Game label.
		Tilt("Horizontal", 1);
		Tilt("Horizontal", 1);
		Tilt("Horizontal", 1);
		Assert.Equal(MainScreenScript.MainScreenState.SCORE_SELECTED, main.state);
		Assert.True(main.scoresLabel.activeSelf && !main.newGameLabel.activeSelf);

		Confirm();
		Wait();
		Assert.True(main.topScores.activeSelf && !main.menuScreen.activeSelf);
		// The table is filled as it is shown, and its first name is WAL.
		Assert.Equal("WAL", main.topScores.GetComponent<TopScoreScript>().labelsGameObject[0].GetComponent<exSpriteFont>().text);
		// Confirm on the scores table closes it straight back to the menu.
		Confirm();
		Assert.True(!main.topScores.activeSelf && main.menuScreen.activeSelf);

		Tilt("Horizontal", -1);
		Tilt("Horizontal", -1);
		Tilt("Horizontal", -1);
		Assert.Equal(MainScreenScript.MainScreenState.NEW_GAME_SELECTED, main.state);
		Wait();
		Confirm();

		// With no playedTutorial flag, New Game loads the prologue scene, sets the flag to 1 and
		// points the route map at the mountains.
		Assert.Equal(new[] { "IntroTutorialScene_2" }, EngineHost.LoadedScenes);
		Assert.Equal(1, PlayerPrefs.GetInt("playedTutorial"));
		Assert.Equal(StageSelectionScript.Stage.MOUNTAINS_STAGE, StageSelectionScript.nextStage);
	}

	[Fact]
	public void ANewGameAfterThePrologueGoesToTheRouteMap()
	{
		// With the flag already set, New Game skips the prologue and loads the route map, and no
		// saved game is created.
		PlayerPrefs.SetInt("playedTutorial", 1);
		MainScreenScript main = BuildMainMenu().main;
		// Hovering alone changes the selection; a click on New Game then acts at once, with no
		// confirm.
		Point(main.about);
		Assert.Equal(MainScreenScript.MainScreenState.ABOUT_SELECTED, main.state);

		Click(main.newGame);

		Assert.Equal(new[] { "StageSelection" }, EngineHost.LoadedScenes);
		Assert.False(new GamePersistenceScript().hasSavedGame());
	}

	/// <summary>Saves a checkpoint of the stage with a session of its kills and one bonus of bonusCounts (a combo of that size).</summary>
	static void SaveCheckpoint(int stage, int credits, int enemyCounts, int bonusCounts)
	{
		GamePersistenceScript save = new GamePersistenceScript();
		// The checkpoint gives the stage and credits, and the session's kills and bonus add up to
		// the score the continue screen shows.
		save.saveCheckpoint(stage, credits);
		GameSessionScript session = new GameSessionScript(stage, 100, 5);
		session.enemyCounts = enemyCounts;
		session.bonusCounts = bonusCounts;
		save.saveGameSession(session);
	}

	[Fact]
	public void ASavedCheckpointIsOfferedAndContinued()
	{
		SaveCheckpoint(2, 1, 25, 7);
		MainMenu menu = BuildMainMenu();
		ContinueScreenScript cont = menu.continueScreen;

		// With a save present, the first Confirm on New Game opens the continue screen in place of
		// the menu.
		Confirm();
		Assert.True(cont.gameObject.activeSelf && !menu.main.menuScreen.activeSelf);
		Assert.Equal("2", cont.stageNumber.text);
		Assert.Equal("Checkpoint", cont.stagePart.text);
		// 032 is 25 kills plus a bonus of 7, padded to three digits; one credit shows as 01.
		Assert.Equal("032", cont.scoreNumber.text);
		Assert.Equal("01", cont.creditsNumber.text);
		Assert.True(cont.icons[1].activeSelf);
		// For this session the score medal is off while the combo and master medals are shown; YES
		// is selected first.
		Assert.True(!cont.scoreMedal.activeSelf && cont.comboMedal.activeSelf && cont.masterMedal.activeSelf);
		Assert.Equal(ContinueScreenScript.ContinueSelection.YES, cont.selection);

		Wait();
		Confirm();

		Assert.Equal(new[] { "Stage_02" }, EngineHost.LoadedScenes);
	}

	[Fact]
	public void DeclaringToContinueOffersToEraseTheSaveAndYesStartsOver()
	{
		// Stage 3 with 2 credits, one kill and a combo of 6.
		SaveCheckpoint(3, 2, 1, 6);
		MainMenu menu = BuildMainMenu();
		ContinueScreenScript cont = menu.continueScreen;
		Confirm();
		Wait();

		// One step right moves the continue choice from YES to NO; confirming NO opens the erase
		// question, still on NO.
		Tilt("Horizontal", 1);
		Assert.Equal(ContinueScreenScript.ContinueSelection.NO, cont.selection);
		Confirm();
		Assert.True(cont.isOnEraseScreen && cont.newGameQuestion.activeSelf && !cont.continueQuestion.activeSelf);
		Assert.Equal(ContinueScreenScript.ContinueSelection.NO, cont.selection);

		// Yes on the erase question deletes the save and starts over from the prologue, as a first
		// new game does.
		Click(cont.yes.gameObject);

		Assert.Equal(new[] { "IntroTutorialScene_2" }, EngineHost.LoadedScenes);
		Assert.False(new GamePersistenceScript().hasSavedGame());

		// the new game's first stage saves its beginning with its own session
		EngineHost.Reset();
		// Building a stage and running one frame saves its beginning; Reset then clears the stage,
		// but the save remains for the rebuilt menu to read.
		StageScene.Build();
		EngineHost.RunFrame();
		EngineHost.Reset();
		menu = BuildMainMenu();
		Confirm();
		Assert.Equal("Beginning", menu.continueScreen.stagePart.text);
		// The new session has no kills and no bonus, so the score reads 000.
		Assert.Equal("000", menu.continueScreen.scoreNumber.text);
		// the erased game's combo medal is gone; a session with no death holds the master medal
		Assert.False(menu.continueScreen.scoreMedal.activeSelf || menu.continueScreen.comboMedal.activeSelf);
		Assert.True(menu.continueScreen.masterMedal.activeSelf);
	}

	[Fact]
	public void TheExitDialogReturnsOnNoAndQuitsOnYes()
	{
		MainMenu menu = BuildMainMenu();
		ExitScreenScript exit = menu.exitScreen;
		// Escape on the main menu opens the exit dialog with No selected, so the next Confirm
		// returns to the menu without quitting.
		Back();
		Assert.True(exit.gameObject.activeSelf && !menu.main.menuScreen.activeSelf);
		Assert.False(exit.selectionIsYes);

		Confirm();
		Assert.True(!exit.gameObject.activeSelf && menu.main.menuScreen.activeSelf);
		Assert.False(EngineHost.QuitRequested);

		Wait();
		Back();
		// One step left moves the dialog from No to Yes; Yes sits on the left at x -100.
		Tilt("Horizontal", -1);
		Assert.True(exit.selectionIsYes);
		Confirm();

		Assert.True(EngineHost.QuitRequested);
		// Quitting requests the quit and loads no scene.
		Assert.Empty(EngineHost.LoadedScenes);
	}

	// ---- audio settings ----

	static SliderScript Slider(string name, GameObject parent, float y)
	{
		GameObject go = Go(name, parent);
		SliderScript slider = go.AddComponent<SliderScript>();
		slider.header = Go(name + " Header", go);
		// The header is the slider's handle, placed at x 300 on its row; the SFX row is at y 0 and
		// music at y 100.
		slider.header.transform.position = new Vector3(300, y, 0);
		slider.header.AddComponent<exSprite>().width = 20;
		slider.boxSlider = Go(name + " Box", go);
		slider.boxSlider.AddComponent<exSprite>().width = 200;
		slider.clip = Go(name + " Clip", go).AddComponent<exClipping>();
		slider.clip.width = 200;
		// In the audio test one right-arrow press raises the SFX value by 0.1, from 0.15 to 0.25.
		slider.ratio = 0.1f;
		return slider;
	}

	/// <summary>The audio settings panel on the object: the SFX and music sliders, the hidden selector and the icons.</summary>
	static AudioSettingsMenuScript AudioSettings(GameObject panel, AudioMixer mixer)
	{
		panel.AddComponent<AudioSource>().clip = new AudioClip();
		AudioSettingsMenuScript settings = panel.AddComponent<AudioSettingsMenuScript>();
		settings.defaultAudioMixer = mixer;
		settings.audioSlider = Slider("SFX", panel, 0);
		settings.musicSlider = Slider("Music", panel, 100);
		// The selector starts hidden; one frame after start the test expects it shown.
		settings.selector = Hidden("Selector", panel);
		settings.sfxIcon = Go("SFX Icon", panel);
		settings.musicIcon = Go("Music Icon", panel);
		return settings;
	}

	[Fact]
	public void TheAudioSettingsShowTheMixerAndTheArrowsSetIt()
	{
		MainCamera();
		AudioMixer mixer = new AudioMixer();
		mixer.SetFloat("MusicVolume", -10);
		mixer.SetFloat("SFXVolume", -50);
		AudioSettingsMenuScript settings = AudioSettings(Go("Audio Settings"), mixer);
		// After one frame the sliders show the mixer: -50 dB of SFX reads as 0.15, -10 dB of music
		// as 0.65.
		EngineHost.RunFrame();
		Assert.True(settings.selector.activeSelf);
		Assert.Equal(0.65f, settings.musicSlider.value, 3);
		Assert.Equal(0.15f, settings.audioSlider.value, 3);

		// Right arrow raises the SFX slider to 0.25 and writes the mixer back: -50 dB at 0.15
		// becomes -30 dB at 0.25.
		Press(KeyCode.RightArrow);
		EngineHost.RunFrames(2);
		Assert.Equal(0.25f, settings.audioSlider.value, 3);
		float db;
		mixer.GetFloat("SFXVolume", out db);
		Assert.Equal(-30f, db, 2);

		// Down arrow moves the focus to the music slider; left arrow then changes only music, so
		// SFX stays at -30 dB.
		Press(KeyCode.DownArrow);
		Assert.Equal(AudioSettingsMenuScript.AudioSettingsState.MUSIC, settings.state);
		Press(KeyCode.LeftArrow);
		EngineHost.RunFrames(2);
		mixer.GetFloat("MusicVolume", out db);
		// The expected music level is -20 × (1 − 0.25 / 0.7), about -12.86 dB.
		Assert.Equal(-20f * (1 - 0.25f / 0.7f), db, 2);
		mixer.GetFloat("SFXVolume", out db);
		Assert.Equal(-30f, db, 2);
	}

	// ---- route map ----

	[Fact]
	public void TheRouteMapPlaysTheMoveToTheNextStageAndThenLoadsIt()
	{
		// The route map reads the static next stage; FOREST_STAGE makes it play the
		// MountainsToForest move.
		StageSelectionScript.nextStage = StageSelectionScript.Stage.FOREST_STAGE;
		GameObject map = Go("Route Map");
		StageSelectionScript selection = map.AddComponent<StageSelectionScript>();
		selection.transitionAnimator = Go("Transition").AddComponent<Animator>();
		selection.cursorAnimator = Go("Cursor").AddComponent<Animator>();
		selection.foxCursorAnimator = Go("Fox Cursor").AddComponent<Animator>();
		selection.snapshot = new AudioMixerSnapshot();
		// Two seconds in, the cursor is on the move and nothing has loaded; loading waits for the
		// move's last frame.
		EngineHost.RunSeconds(2);
		Assert.True(selection.cursorAnimator.GetCurrentAnimatorStateInfo(0).IsName("MountainsToForest"));
		Assert.Empty(EngineHost.LoadedScenes);

		// The move's last frame calls goToNextScene by name, as the engine does for animation events.
		typeof(StageSelectionScript).GetMethod("goToNextScene", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(selection, null);
		EngineHost.RunFrame();

		// The forest stage loads as Stage_02.
		Assert.Equal(new[] { "Stage_02" }, EngineHost.LoadedScenes);
	}

	// ---- tutorial ----

	[Fact]
	public void TheTutorialDemoRunsItsLinesAndAKeySkipsToTheFirstStage()
	{
		Go("Audio Manager").AddComponent<AudioManagerScript>();
		GameObject tutorialGo = Go("Tutorial");
		TutorialScript tutorial = tutorialGo.AddComponent<TutorialScript>();
		tutorial.sucess = new AudioClip();
		// Three seconds between states, yet three frames after start the demo has already reached
		// MOVE with the second text shown.
		tutorial.timeBetweenStates = 3;
		tutorial.tutorialText = Font("Tutorial Text");
		tutorial.firstText = "Welcome";
		tutorial.secondText = "Move";
		tutorial.thirdText = "Shoot";
		tutorial.shadowGameObject = EngineHost.NewPrefab("Shadow");
		tutorial.heroTutorial = Go("Hero");
		tutorial.heroTutorial.AddComponent<exSpriteAnimation>();
		tutorial.heroTutorial.AddComponent<HeroTutorialScript>().speed = 2;
		EngineHost.RunFrames(3);
		Assert.Equal(TutorialScript.evStates.MOVE, tutorial.currentState);
		Assert.Equal("Move", tutorial.tutorialText.text);

		// Over 1.2 seconds the demo hero, at speed 2, has walked to the right of x 0.
		EngineHost.RunSeconds(1.2f);
		Assert.True(tutorial.heroTutorial.transform.position.x > 0);
		Assert.Empty(EngineHost.LoadedScenes);

		// Space jumps to END, shows the last text and loads Stage_01 at once.
		Press(KeyCode.Space);

		Assert.Equal(TutorialScript.evStates.END, tutorial.currentState);
		Assert.Equal("Shoot", tutorial.tutorialText.text);
		Assert.Equal(new[] { "Stage_01" }, EngineHost.LoadedScenes);
	}

	// ---- power-up teaser ----

	[Fact]
	public void WhenAPowerUpIsTakenTheOthersDropAndItsNameComesToTheCentre()
	{
		GameObject[] shots = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			shots[i] = Go("Shot " + i);
			// Three shots at x -200, 0 and 200, each with a disabled roulette and a label at half
			// scale.
			shots[i].transform.position = new Vector3(-200 + 200 * i, 0, 0);
			PowerUpRouletteScript powerUp = Go("Power Up " + i, shots[i]).AddComponent<PowerUpRouletteScript>();
			powerUp.enabled = false;
			exSpriteFont label = Font("Label " + i, shots[i]);
			label.scale = new Vector2(0.5f, 0.5f);
		}
		GameObject logo = Go("Logo");
		PowerUpTeaserScript teaser = Go("Teaser").AddComponent<PowerUpTeaserScript>();
		teaser.shotObjects = shots;
		teaser.logo = logo;
		EngineHost.RunSeconds(1);
		Assert.Equal(0f, logo.transform.position.y);

		// Destroying the third shot's roulette object is how the test marks that power-up as
		// taken.
		Object.Destroy(shots[2].GetComponentInChildren<PowerUpRouletteScript>().gameObject);
		EngineHost.RunSeconds(3);

		// Three seconds later the logo has risen above 500, the other two shots have dropped below
		// -500, and the taken shot's label sits at (0, 170) at full scale.
		Assert.True(logo.transform.position.y > 500);
		Assert.True(shots[0].transform.position.y < -500 && shots[1].transform.position.y < -500);
		exSpriteFont chosen = shots[2].GetComponentInChildren<exSpriteFont>();
		Assert.True(Vector3.Distance(chosen.transform.position, new Vector3(0, 170, 0)) < 0.1f);
		Assert.True(Vector2.Distance(Vector2.one, chosen.scale) < 0.1f);
	}

	// ---- results and game over ----

	static void SaveFinishedStage(int origamiCount)
	{
		GamePersistenceScript save = new GamePersistenceScript();
		save.origamiCount = origamiCount;
		// Stage 1 is saved as finished, then a session of 25 kills and a bonus of 7, which give
		// the total of 32 that the results count and share posts.
		save.saveStageProgress(1, 3);
		GameSessionScript session = new GameSessionScript(1, 30, 5);
		session.enemyCounts = 25;
		session.bonusCounts = 7;
		save.saveGameSession(session);
	}

	static GameObject FadePrefab()
	{
		GameObject fade = EngineHost.NewPrefab("Fade");
		GameObject texture = Go("Fade Texture", fade);
		texture.AddComponent<GUITexture>();
		// GameOverScript is given this prefab as its fade, with a GUITexture child for the fade to
		// draw.
		fade.AddComponent<FadeInOutScript>().fadeTexture = texture;
		return fade;
	}

	static NumberTextScript Counter(string name, GameObject parent)
	{
		GameObject go = Go(name, parent);
		go.AddComponent<GUIText>();
		NumberTextScript counter = go.AddComponent<NumberTextScript>();
		// An empty format leaves the plain number, which is how the results test reads "25", "7"
		// and "32".
		counter.format = "";
		counter.speed = 30;
		return counter;
	}

	[Fact]
	public void TheResultsCountTheStageSaveTheOrigamisAndGrantAWish()
	{
		SaveFinishedStage(240);
		MainCamera();
		GameObject screen = Go("Score Screen");
		EndStageScreenScript results = screen.AddComponent<EndStageScreenScript>();
		screen.AddComponent<AudioSource>().clip = new AudioClip();
		results.endStageTitle = Go("End Stage Title", screen);
		NumberTextScript enemies = Counter("Enemies", screen);
		NumberTextScript bonus = Counter("Bonus", screen);
		NumberTextScript total = Counter("Total", screen);
		// more than one a step: the count still stops on its value
		total.speed = 600;
		results.enemiesCountTitle = enemies.gameObject;
		results.bonusTitle = bonus.gameObject;
		results.totalTitle = total.gameObject;
		results.medalsGameObject = Go("Medals", screen);
		results.medalsGameObject.AddComponent<AudioSource>().clip = new AudioClip();
		results.medal1 = Go("Medal 1", results.medalsGameObject);
		results.medal2 = Go("Medal 2", results.medalsGameObject);
		results.medal3 = Go("Medal 3", results.medalsGameObject);
		results.maxPontosLabel = Go("Score Medal Label", screen);
		results.maxComboLabel = Go("Combo Medal Label", screen);
		results.maxInvencilLabel = Go("Master Medal Label", screen);
		results.timeMedal = 0.3f;
		results.delayToStart = 0.5f;
		results.minorBar = Go("Minor Bar", screen).AddComponent<ViewportPositioner>();
		results.majorBar = Go("Major Bar", screen).AddComponent<ViewportPositioner>();

		// The flock of paper cranes shows with the counters and flies one bird a point.
		GameObject tsuru = EngineHost.NewPrefab("Flying Tsuru");
		tsuru.AddComponent<SpriteRenderer>();
		FlyingTsuruScript flying = tsuru.AddComponent<FlyingTsuruScript>();
		flying.speed = 3000;
		FlyingTsuruPoolScript pool = Go("Tsuru Pool", screen).AddComponent<FlyingTsuruPoolScript>();
		pool.tsuruPrefab = tsuru;
		pool.totalLabel = Font("Tsuru Count");
		// At most five birds at a time, yet the count label still has to reach the total of 32.
		pool.maxTsuru = 5;
		pool.spawnRate = 0.02f;
		pool.initialDir = Vector3.up;
		// The wish bar spans the origamis from the last wish to the next; the stage's count fills it.
		GameObject wishBar = Go("Wish Bar", screen);
		GameObject wishFill = Go("Wish Fill", wishBar);
		// A 100-unit square, so a full bar clips to a height of 100.
		wishFill.AddComponent<SpriteRenderer>().sprite = StageScene.Square(100);
		WishScreenCountScript wishCount = wishBar.AddComponent<WishScreenCountScript>();
		wishCount.wishBar = wishBar.AddComponent<LifeBarScript>();
		wishCount.wishBar.hpBar = wishFill;
		wishCount.wishBar.clipper = wishFill.AddComponent<SpriteClipperScript>();
		wishCount.wishTsuruAnimator = Go("Wish Tsuru", wishBar).AddComponent<Animator>();
		// The wish tsuru animator starts disabled; the test expects it enabled once the wish is
		// earned.
		wishCount.wishTsuruAnimator.enabled = false;
		wishCount.gotWishScreenSound = wishBar.AddComponent<AudioSource>();
		results.wishScreenCountScript = wishCount;
		// The score screen starts inactive; the game over turns it on when it moves to
		// ON_SUMMARY_SCORE.
		screen.SetActive(false);

		GameOverScript gameOver = Go("Game Over").AddComponent<GameOverScript>();
		gameOver.fadeInFadeOut = FadePrefab();
		// With hasScore set the game over goes to the score summary; without it, as in the last
		// test, it leads back to MainScreen.
		gameOver.hasScore = true;
		gameOver.screenScore = screen;
		gameOver.screenScoreEndStageTitle = Go("Title");
		gameOver.fadeSpeed = 0.6f;

		EngineHost.RunSeconds(5.1f);
		Assert.Equal(GameOverScript.GameOverState.ON_SUMMARY_SCORE, gameOver.state);
		Assert.True(screen.activeSelf && !gameOver.screenScoreEndStageTitle.activeSelf);
		RunUntil(() => results.state == EndStageScreenScript.EndStageState.ON_END);
		// Each counter stops on its value: 25 kills, 7 bonus and a total of 32, the total despite
		// a speed of 600.
		Assert.Equal(new[] { "25", "7", "32" }, new[] { enemies, bonus, total }.Select(c => c.GetComponent<GUIText>().text));
		Assert.True(results.medal1.activeSelf && results.medal2.activeSelf && results.medal3.activeSelf);
		// The bar spans 0 to the 250 mark; 240 + 32 = 272 passes it, so the fill reaches its full
		// height of 100.
		Assert.Equal(100f, wishCount.wishBar.clipper.rectBounds.height);
		Assert.True(wishCount.wishTsuruAnimator.enabled);
		RunUntil(() => pool.totalLabel.text == "32");
		Assert.Empty(EngineHost.LoadedScenes);

		// Space is held, not tapped, and released only once hasFinished is true.
		EngineHost.SetKey(KeyCode.Space, true);
		RunUntil(() => results.hasFinished());
		EngineHost.SetKey(KeyCode.Space, false);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0);

		// 272 origamis are saved, and passing 250 earns a wish, so the next scene is WishScreen.
		Assert.Equal(new[] { "WishScreen" }, EngineHost.LoadedScenes);
		Assert.Equal(272, new GamePersistenceScript().origamiCount);
	}

	// ---- wish ----

	static WishScreenScript BuildWishScreen()
	{
		MainCamera();
		GameObject wishGo = Go("Wish Screen");
		wishGo.AddComponent<AudioSource>();
		WishScreenScript wish = wishGo.AddComponent<WishScreenScript>();
		wish.optionsGameObject = Go("Options");
		// Heart on the left at x -100, Life on the right at x 100; one step right moves the
		// selection from heart to life.
		wish.heartLabel = Clickable<exSpriteFont>("Heart", wishGo, -100, 0, wish.optionsGameObject).gameObject;
		wish.lifeLabel = Clickable<exSpriteFont>("Life", wishGo, 100, 0, wish.optionsGameObject).gameObject;
		wish.seletor = Go("Selector", wish.optionsGameObject);
		wish.wishLabel = Go("Wish Label");
		wish.musicAudio = Go("Music").AddComponent<AudioSource>();
		wish.cursorClip = new AudioClip();
		wish.confirmClip = new AudioClip();
		wish.lightCaster = Go("Light").AddComponent<LightCasterScript>();
		wish.lightCaster.flareSprites = new SpriteRenderer[0];
		wish.heartCountLabel = Font("Hearts");
		wish.lifeCountLabel = Font("Lives");
		// Both fades start hidden; the wish test expects the fade shown before MainScreen loads.
		wish.fade = Hidden("Fade");
		wish.fadeOut = Hidden("Fade Out");
		return wish;
	}

	[Fact]
	public void AWishForALifeIsSavedAndTheScreenMovesOn()
	{
		WishScreenScript wish = BuildWishScreen();
		// Five seconds in, lives read 03 while the options are still hidden, and a Confirm then
		// leaves the saved lives at 3.
		EngineHost.RunSeconds(5);
		Assert.Equal("03", wish.lifeCountLabel.text);
		Assert.False(wish.optionsGameObject.activeSelf);
		Confirm();
		Assert.Equal(3, new GamePersistenceScript().extraLifes);

		// By 10.1 seconds the options are shown with the heart selected.
		EngineHost.RunSeconds(5.1f);
		Assert.True(wish.optionsGameObject.activeSelf && wish.selectedHeart);
		Tilt("Horizontal", 1);
		Assert.False(wish.selectedHeart);
		Confirm();
		// Choosing the life raises lives from 3 to 4 and leaves hearts at 3.
		Assert.Equal("04", wish.lifeCountLabel.text);
		Assert.Equal(4, new GamePersistenceScript().extraLifes);
		Assert.Equal(3, new GamePersistenceScript().extraHearts);

		// Six seconds later the fade is on and nothing has loaded; 1.2 seconds more loads
		// MainScreen with the music faded to zero or below.
		EngineHost.RunSeconds(6);
		Assert.Empty(EngineHost.LoadedScenes);
		Assert.True(wish.fade.activeSelf);
		EngineHost.RunSeconds(1.2f);

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
		Assert.True(wish.musicAudio.volume <= 0);
	}

	// ---- high scores ----

	static GameObject[] TopScores(GameObject root)
	{
		TopScoreScript top = root.AddComponent<TopScoreScript>();
		// Five rows in six columns: score, name, the three medal columns and the place number.
		top.scoresGameObject = Fonts("Score", root, 5);
		top.labelsGameObject = Fonts("Name", root, 5);
		top.medalPointsGameObject = Fonts("Score Medals", root, 5);
		top.medalComboGameObject = Fonts("Combo Medals", root, 5);
		top.medalInvencibleGameObject = Fonts("Master Medals", root, 5);
		top.numbersGameObject = Fonts("Place", root, 5);
		// The name column is returned; its first row is where the first new-game test reads WAL.
		return top.labelsGameObject;
	}

	static void SaveCampaign(int points, bool scoreMedal)
	{
		CampaignScript campaign = new CampaignScript();
		// One campaign whose single stage session holds the points and whether the score medal was
		// won.
		campaign.setStageSession(new CampaignSessionScript(1, points, 0, 3, scoreMedal, false, false));
		GamePersistenceScript.saveCampaign(campaign);
	}

	[Fact]
	public void ANewRecordTakesThreeLettersAndEntersTheTable()
	{
		// setupRanks fills the table; the next test shows it as WAL, SID, JOE, SAM, NNS.
		RankManagerScript.setupRanks();
		SaveCampaign(180, true);
		MainCamera();
		GameObject gui = Go("Rank Input");
		GameObject inputGo = Go("Input");
		inputGo.AddComponent<AudioSource>();
		InputRankScript input = inputGo.AddComponent<InputRankScript>();
		input.guiGameObject = gui;
		input.numberNewRank = Font("New Rank", gui).gameObject;
		input.buttonsGameObject = Go("Buttons", gui);
		input.letters = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			exSpriteFont letter = Font("Letter " + i, gui);
			letter.text = "A";
			letter.gameObject.AddComponent<FlashTextScript>().frequency = 12;
			input.letters[i] = letter.gameObject;
		}
		input.alphabet = Go("Alphabet", gui);
		input.alphabet.AddComponent<SpriteRenderer>();
		input.alphabet.AddComponent<exSprite>();
		input.alphabet.AddComponent<DragableAlphaScript>().letterPercentSize = 1 / 64f;
		input.cursorAudioClip = new AudioClip();
		input.selectAudioClip = new AudioClip();
		input.timeToDisapear = 0.5f;
		input.nextScene = "MainScreen";
		GameObject table = EngineHost.NewPrefab("Rank Table");
		GameObject[] names = TopScores(table);
		input.rankPrefab = table;
		EngineHost.RunFrame();
		// 180 points with the score medal rank second.
		Assert.Equal("2", input.numberNewRank.GetComponent<exSpriteFont>().text);

		// Right arrow turns the first letter from A to B; the first Confirm accepts B, the second
		// accepts the A of the second letter.
		Press(KeyCode.RightArrow);
		EngineHost.RunFrame();
		Confirm();
		Confirm();
		// Left arrow turns the third letter from A to 0, and the last Confirm ends the input with
		// the name BA0.
		Press(KeyCode.LeftArrow);
		EngineHost.RunFrame();
		Assert.Equal("0", input.letters[2].GetComponent<exSpriteFont>().text);
		Confirm();
		Assert.True(input.endInput);
		CampaignScript[] top = GamePersistenceScript.getTopCampaigns();
		// BA0 enters second, the names below it shift down one place and NNS drops off.
		Assert.Equal(new[] { "WAL", "BA0", "SID", "JOE", "SAM" }, top.Select(c => c.nickname));
		Assert.Equal(new[] { 1, 2, 3, 4, 5 }, top.Select(c => c.record));

		// timeToDisapear is 0.5 s, so within a second the input GUI is destroyed; a destroyed
		// object compares equal to null through UnityEngine.Object's equality.
		EngineHost.RunSeconds(1);
		Assert.True(gui == null);
		// The rank table prefab shows the new name in yellow; Space then loads nextScene.
		exSpriteFont shown = Object.FindObjectsOfType<exSpriteFont>().First(f => f.text == "BA0");
		Assert.Equal(Color.yellow, shown.topColor);
		Press(KeyCode.Space);

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}

	[Fact]
	public void ACampaignBelowTheFifthMakesNoRecordAndLeavesTheTable()
	{
		RankManagerScript.setupRanks();
		SaveCampaign(70, false);

		// 70 points without the medal fall below the fifth entry: currentRecord returns -1 and
		// setRank leaves the table unchanged.
		Assert.Equal(-1, RankManagerScript.currentRecord());
		RankManagerScript.setRank("ZZZ");

		Assert.Equal(new[] { "WAL", "SID", "JOE", "SAM", "NNS" }, GamePersistenceScript.getTopCampaigns().Select(c => c.nickname));
	}

	// ---- score screen with sharing ----

	// The score screen: friends and general tabs, and continue, share and repeat each as a label and a button.
	static ClickFBScoreScript ScoreScreen()
	{
		GameObject screen = Go("FB Score");
		screen.AddComponent<FacebookScoreScript>();
		ClickFBScoreScript click = screen.AddComponent<ClickFBScoreScript>();
		click.friendsLabel = Clickable<exSpriteFont>("Friends", screen, -100, 200, screen).gameObject;
		click.generalLabel = Clickable<exSpriteFont>("General", screen, 100, 200, screen).gameObject;
		// Friends starts selected: its selector is shown and the general one hidden.
		click.friendsSeletor = Go("Friends Selector", screen);
		click.generalSeletor = Hidden("General Selector", screen);
		string[] options = { "Continue", "Share", "Repeat" };
		GameObject[] labels = new GameObject[3], buttons = new GameObject[3], selectors = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			// Each option has a label at y -100 and a button at y -200 in the same column, x -200,
			// 0 and 200, so all six have their own click positions.
			labels[i] = Clickable<exSpriteFont>(options[i], screen, -200 + 200 * i, -100, screen).gameObject;
			buttons[i] = Clickable(options[i] + " Button", screen, -200 + 200 * i, -200, screen);
			selectors[i] = Hidden(options[i] + " Selector", screen);
		}
		click.continueLabel = labels[0]; click.continueButton = buttons[0]; click.continueSeletor = selectors[0];
		click.shareLabel = labels[1]; click.shareButton = buttons[1]; click.shareSeletor = selectors[1];
		click.repeatLabel = labels[2]; click.repeatButton = buttons[2]; click.repeatSeletor = selectors[2];
		return click;
	}

	[Fact]
	public void TheScoreScreenSwitchesRankingsSharesTheScoreAndContinues()
	{
		// SaveFinishedStage gives the score of 32 that sharing posts.
		SaveFinishedStage(0);
		MainCamera();
		ClickFBScoreScript click = ScoreScreen();
		GameOverScript gameOver = Go("Game Over").AddComponent<GameOverScript>();
		gameOver.fadeInFadeOut = FadePrefab();
		gameOver.fbScreenScore = click.gameObject;
		// The state is set straight to ON_FB_SCORE, past the summary, so the score screen takes
		// input after one frame.
		gameOver.state = GameOverScript.GameOverState.ON_FB_SCORE;
		EngineHost.RunFrame();

		// Pointing at general then friends ends on friends, with its selector shown and its label
		// yellow.
		Point(click.generalLabel);
		Point(click.friendsLabel);
		Assert.True(click.friendsSeletor.activeSelf && !click.generalSeletor.activeSelf);
		Assert.Equal(Color.yellow, click.friendsLabel.GetComponent<exSpriteFont>().topColor);
		// Hovering the share button moves the selector there and turns the button yellow.
		Point(click.shareButton);
		Assert.True(click.shareSeletor.activeSelf && !click.continueSeletor.activeSelf);
		Assert.Equal(Color.yellow, click.shareButton.GetComponent<exSprite>().color);
		Click(click.shareButton);
		// Sharing refreshes both rankings before posting the score 32.
		Assert.Equal(new[] { "updateGeneralTopRank()", "updateFriendsTopRank()", "postOnWall(32, 111)" }, EngineHost.ExternalCalls);

		// A click on the continue label also moves the selector there and ends the game over; for
		// this session the next scene is NewHighScore.
		Click(click.continueLabel);
		Assert.True(click.continueSeletor.activeSelf && !click.shareSeletor.activeSelf);
		Assert.Equal(GameOverScript.GameOverState.OUT_GAME_OVER, gameOver.state);
		RunUntil(() => EngineHost.LoadedScenes.Count > 0);
		Assert.Equal(new[] { "NewHighScore" }, EngineHost.LoadedScenes);
	}

	// Repeat, on the score screen over a stage, plays the stage again.
	[Fact]
	public void RepeatOnTheScoreScreenReloadsTheStage()
	{
		// Reset with a scene name makes Stage_01 the running scene, the one Repeat reloads.
		EngineHost.Reset("Stage_01");
		StageScene.Build();
		ClickFBScoreScript click = ScoreScreen();
		EngineHost.RunFrame();

		Click(click.repeatLabel);

		Assert.Equal(new[] { "Stage_01" }, EngineHost.LoadedScenes);
	}

	// ---- origami book ----

	// The book's text assets, shipped with the game's code, as the scene hands them in.
	static TextAsset BookText(string name, [CallerFilePath] string here = "")
	{
		// CallerFilePath fills here with this source file's path at compile time, so the text is
		// read from src/Resources beside the tests folder.
		return new TextAsset(File.ReadAllText(Path.Combine(Path.GetDirectoryName(here), "..", "src", "Resources", name + ".txt")));
	}

	static OrigamiBookManagerScript BuildBook(int entriesPerPage, TextAsset pt = null)
	{
		MainCamera();
		// The pool of hidden origami models lists its children at its start, before the book reads it.
		ListOrigamisPrefabsScript models = Go("Origamis").AddComponent<ListOrigamisPrefabsScript>();
		// Seven hidden models, each with a Paper sprite renderer; the book test checks the colour
		// of the only one shown.
		for (int i = 0; i < 7; i++)
		{
			GameObject model = Go("Origami " + i, models.gameObject);
			Go("Paper", model).AddComponent<SpriteRenderer>();
			model.SetActive(false);
		}
		GameObject bookGo = Go("Book");
		OrigamiBookManagerScript book = bookGo.AddComponent<OrigamiBookManagerScript>();
		bookGo.AddComponent<ClickOrigamiBookScript>();
		book.myAudioSource = bookGo.AddComponent<AudioSource>();
		book.cursorAudio = new AudioClip();
		book.confirmAudio = new AudioClip();
		book.listOrigamisPrefabs = models;
		book.info_en = BookText("info_en");
		book.info_pt = pt ?? BookText("info_pt");
		book.numOrigamis = 7;
		// All false at start; the tests unlock entries through PlayerPrefs keys such as
		// EntryHeroi, set before building.
		book.unlocked = new bool[7];
		book.origamiPanel = Go("Origami Panel", bookGo);
		book.numeroLabel = Font("Number", bookGo).gameObject;
		book.nomeLabel = Font("Name", bookGo).gameObject;
		book.autorLabel = Font("Author", bookGo).gameObject;
		book.creditsLabel = Font("Credits", bookGo).gameObject;
		book.actionButton = Clickable("Site", bookGo, 300, -200, bookGo);
		book.backMenuButton = Clickable("Back", bookGo, -300, 300, bookGo);
		book.upSelect = Clickable("Up", bookGo, -300, 250, bookGo);
		book.downSelect = Clickable("Down", bookGo, -300, -250, bookGo);
		book.entrySelector = Go("Entry Selector", bookGo);
		book.entries = new exSpriteFont[entriesPerPage];
		for (int i = 0; i < entriesPerPage; i++)
		{
			GameObject entry = Go("Entry " + i, bookGo);
			// Entries are stacked 50 units apart from y 200, each with a 200 x 40 collider and a
			// click script pointing at the book.
			entry.transform.position = new Vector3(-300, 200 - 50 * i, 0);
			book.entries[i] = entry.AddComponent<exSpriteFont>();
			entry.AddComponent<BoxCollider>().size = new Vector3(200, 40, 1);
			entry.AddComponent<ClicklableOrigamiEntryScript>().clicklableDelegate = bookGo;
		}
		// One frame lets the pool list its models and the book fill its first page.
		EngineHost.RunFrame();
		return book;
	}

	static string[] Texts(exSpriteFont[] fonts)
	{
		// A hidden entry gives null, so a page with two entries reads as two texts and three
		// nulls.
		return fonts.Select(f => f.gameObject.activeSelf ? f.text : null).ToArray();
	}

	[Fact]
	public void TheBookListsTheUnlockedOrigamisPageByPageAndGoesBack()
	{
		// Hero and Fox 2 are unlocked; at five entries a page, the seven origamis fill page one
		// with five and page two with two.
		PlayerPrefs.SetInt("EntryHeroi", 1);
		PlayerPrefs.SetInt("EntryRaposa2", 1);
		OrigamiBookManagerScript book = BuildBook(5);
		Assert.Equal(new[] { "???", "Fox 2", "???", "???", "???" }, Texts(book.entries));
		// Page one shows only the down arrow; the first entry is selected and locked, so its name
		// reads ???.
		Assert.True(book.downSelect.activeSelf && !book.upSelect.activeSelf);
		Assert.Equal("???", book.nomeLabel.GetComponent<exSpriteFont>().text);

		// Stick down selects entry 1: number 002, Fox 2, author "-", and no site button.
		Tilt("Vertical", -1);
		Assert.Equal(1, book.selectionIndex);
		Assert.Equal("002", book.numeroLabel.GetComponent<exSpriteFont>().text);
		Assert.Equal("Fox 2", book.nomeLabel.GetComponent<exSpriteFont>().text);
		Assert.Equal("-", book.autorLabel.GetComponent<exSpriteFont>().text);
		Assert.False(book.actionButton.activeSelf);

		// The down arrow turns to page two and shows its first entry, Hero; the arrows swap.
		Click(book.downSelect);
		Assert.Equal(new[] { "Hero", "???", null, null, null }, Texts(book.entries));
		Assert.True(!book.downSelect.activeSelf && book.upSelect.activeSelf);
		Assert.Equal("Hero", book.nomeLabel.GetComponent<exSpriteFont>().text);
		// Clicking the second entry shows number 007, still locked: its name is ??? and its model,
		// the only one shown, is black.
		Click(book.entries[1].gameObject);
		Assert.Equal("007", book.numeroLabel.GetComponent<exSpriteFont>().text);
		Assert.Equal("???", book.nomeLabel.GetComponent<exSpriteFont>().text);
		Assert.Equal(Color.black, Object.FindObjectsOfType<SpriteRenderer>().Single(r => r.gameObject.activeInHierarchy).color);
		Assert.Empty(EngineHost.LoadedScenes);

		// Escape moves the focus to the back button, and Confirm there loads MainScreen.
		Back();
		Assert.Equal(OrigamiBookManagerScript.EStates.evBack, book.currentState);
		Confirm();

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}

	[Fact]
	public void InPortugueseTheBookReadsItsPortugueseTextAndOpensAnEntrysSite()
	{
		EngineHost.Language = SystemLanguage.Portuguese;
		PlayerPrefs.SetInt("EntryTsuru", 1);
		// Line index 29 of the Portuguese text is replaced with a known URL, which the test later
		// expects to be opened.
		string[] lines = BookText("info_pt").text.Split('\n');
		lines[29] = "http://tsuru.example";
		OrigamiBookManagerScript book = BuildBook(5, new TextAsset(string.Join("\n", lines)));
		// Only Tsuru is unlocked, and it sits on page two.
		Assert.Equal(new[] { "???", "???", "???", "???", "???" }, Texts(book.entries));

		Click(book.downSelect);
		Assert.Equal(new[] { "???", "Tsuru", null, null, null }, Texts(book.entries));
		Click(book.entries[1].gameObject);
		Assert.True(book.actionButton.activeSelf);
		// From the entry, one step right focuses the site button; Confirm opens the URL.
		Tilt("Horizontal", 1);
		Assert.Equal(OrigamiBookManagerScript.EStates.evActionButton, book.currentState);
		Confirm();
		Assert.Equal(new[] { "http://tsuru.example" }, EngineHost.OpenedUrls);

		// From the back arrow the button still opens the shown entry's site, and leads back there.
		Back();
		Back();
		Tilt("Horizontal", 1);
		Confirm();
		Tilt("Horizontal", -1);

		// Both presses opened the same entry's site, and the last step left returned the focus to
		// the back button.
		Assert.Equal(new[] { "http://tsuru.example", "http://tsuru.example" }, EngineHost.OpenedUrls);
		Assert.Equal(OrigamiBookManagerScript.EStates.evBack, book.currentState);
	}

	// ---- localization ----

	[Fact]
	public void TheSceneTextsTakeThePortugueseOfThePortugueseSystem()
	{
		EngineHost.Language = SystemLanguage.Portuguese;
		exSpriteFont label = Font("Continue Label");
		label.text = "Continue";
		SmartLocalizationScript localization = Go("Localization").AddComponent<SmartLocalizationScript>();
		// recreate collects the label's text member as an entry; a Portuguese system gets the
		// first value.
		localization.recreate();
		SmartLocalizationScript.ObjectToLocalize entry = localization.objectsToLocalize.Single(o => o.obj == label);
		Assert.Equal("text", entry.memberName);
		entry.localizedValues = new[] { "Continuar", "Continue" };

		EngineHost.RunFrame();

		Assert.Equal("Continuar", label.text);
	}

	[Fact]
	public void APrefabOnAnUnknownLanguageSystemTakesTheEnglishTexts()
	{
		EngineHost.Language = SystemLanguage.Unknown;
		GameObject prefab = EngineHost.NewPrefab("Dialog");
		Font("Title", prefab).text = "Sair?";
		PrefabLocalizationScript localization = prefab.AddComponent<PrefabLocalizationScript>();
		// recreate finds the one label in the prefab; on an unknown language the second, English
		// value is used.
		localization.recreate();
		Assert.Single(localization.objectsToLocalize);
		localization.objectsToLocalize[0].localizedValues = new[] { "", "Quit?" };

		GameObject dialog = Object.Instantiate(prefab);
		EngineHost.RunFrame();

		// The instance is localized while the prefab's own label keeps Sair?.
		Assert.Equal("Quit?", dialog.GetComponentInChildren<exSpriteFont>().text);
		Assert.Equal("Sair?", prefab.GetComponentInChildren<exSpriteFont>().text);
	}

	// ---- rules and slips the screens rest on ----

	[Fact]
	public void AStageSavedAtItsBeginningIsOfferedAsTheBeginning()
	{
		// Only a stage progress save, with no checkpoint: stage 4 is offered from its beginning,
		// with icons[3] shown.
		new GamePersistenceScript().saveStageProgress(4, 2);
		MainMenu menu = BuildMainMenu();

		Confirm();

		Assert.Equal("4", menu.continueScreen.stageNumber.text);
		Assert.Equal("Beginning", menu.continueScreen.stagePart.text);
		Assert.True(menu.continueScreen.icons[3].activeSelf);
	}

	[Fact]
	public void AClickDuringTheWishFadeGrantsNoSecondWish()
	{
		WishScreenScript wish = BuildWishScreen();
		EngineHost.RunSeconds(10.1f);
		// At 10.1 seconds the options are up; the heart click raises hearts from 3 to 4.
		Click(wish.heartLabel);
		Assert.Equal(4, new GamePersistenceScript().extraHearts);

		// Three seconds later, during the fade, further clicks on either option change neither
		// count.
		EngineHost.RunSeconds(3);
		Click(wish.heartLabel);
		Click(wish.lifeLabel);

		Assert.Equal("04", wish.heartCountLabel.text);
		Assert.Equal(4, new GamePersistenceScript().extraHearts);
		Assert.Equal(3, new GamePersistenceScript().extraLifes);
	}

	[Fact]
	public void AFullLastPageOfTheBookShowsNoNextArrow()
	{
		// Seven entries a page hold all seven origamis, so there is no next page and no down
		// arrow.
		OrigamiBookManagerScript book = BuildBook(7);
		Assert.Equal(7, Texts(book.entries).Count(t => t != null));

		Assert.False(book.downSelect.activeSelf);
	}

	[Fact]
	public void TheMainMenuHoldsThePreloadedBookUntilBookIsChosen()
	{
		MainScreenScript main = BuildMainMenu().main;
		// Two seconds on the menu load nothing; choosing Book loads OrigamiBook.
		EngineHost.RunSeconds(2);
		Assert.Empty(EngineHost.LoadedScenes);

		Click(main.book);

		Assert.Equal(new[] { "OrigamiBook" }, EngineHost.LoadedScenes);
	}

	[Fact]
	public void BackOnTheContinueScreenReturnsToTheMenuKeepingTheSave()
	{
		new GamePersistenceScript().saveCheckpoint(2, 1);
		MainMenu menu = BuildMainMenu();
		Confirm();
		Wait();

		// Escape on the continue screen returns to the menu, leaves the submenu, loads nothing and
		// keeps the checkpoint.
		Back();

		Assert.True(!menu.continueScreen.gameObject.activeSelf && menu.main.menuScreen.activeSelf);
		Assert.False(menu.main.isOnSubmenu);
		Assert.Empty(EngineHost.LoadedScenes);
		Assert.True(new GamePersistenceScript().isOnCheckpoint());
	}

	[Fact]
	public void AClickOutsideTheSlidersClosesTheSettingsOfTheMainMenu()
	{
		MainScreenScript main = BuildMainMenu().main;
		// The settings screen gets its audio panel and a link back to the main screen.
		AudioSettings(main.settingsScreen, new AudioMixer()).mainScreen = main;
		Click(main.settings);
		Wait();
		Assert.True(main.isOnSettings && main.settingsScreen.activeSelf);

		// A click on the logo, outside the sliders, closes the settings and leaves Settings
		// selected on the menu.
		Click(main.logoScreen);

		Assert.True(!main.isOnSettings && !main.settingsScreen.activeSelf && main.menuScreen.activeSelf);
		Assert.Equal(MainScreenScript.MainScreenState.SETUP_SELECTED, main.state);
	}

	[Fact]
	public void AWishComesAt250500And1000OrigamisThenEvery1000()
	{
		// Each case is last wish count, origami count, and 1 if a wish is due: from 0, 249 falls
		// short of 250; from 600, 1000 reaches the 1000 mark; from 1200 the next wish needs 2200,
		// 1000 beyond.
		int[][] cases = { new[] { 0, 249, 0 }, new[] { 0, 250, 1 }, new[] { 250, 499, 0 }, new[] { 600, 1000, 1 },
			new[] { 1200, 2199, 0 }, new[] { 1200, 2200, 1 } };
		foreach (int[] c in cases)
		{
			GamePersistenceScript save = new GamePersistenceScript();
			save.lastOrigamiWishCount = c[0];
			save.origamiCount = c[1];
			save.saveAll();
			// The message names the failing case by its two counts.
			Assert.True(WishManagerScript.hasEarnWish() == (c[2] == 1), c[0] + " " + c[1]);
		}
	}

	[Fact]
	public void AGameOverWithoutScoreOrRecordGoesBackToTheMainMenu()
	{
		// With freshly set ranks and no saved session, a Confirm moves straight to the summary.
		RankManagerScript.setupRanks();
		GameOverScript gameOver = Go("Game Over").AddComponent<GameOverScript>();
		gameOver.fadeInFadeOut = FadePrefab();
		gameOver.maxTimeToGameOverOut = 2;
		gameOver.fadeSpeed = 0.6f;
		EngineHost.RunFrame();
		Confirm();
		Assert.Equal(GameOverScript.GameOverState.ON_SUMMARY_SCORE, gameOver.state);
		// The summary lasts maxTimeToGameOverOut, 2 seconds: still there at 1.9, gone by 2.1; then
		// the fade leads to MainScreen.
		EngineHost.RunSeconds(1.9f);
		Assert.Equal(GameOverScript.GameOverState.ON_SUMMARY_SCORE, gameOver.state);
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(GameOverScript.GameOverState.OUT_GAME_OVER, gameOver.state);

		RunUntil(() => EngineHost.LoadedScenes.Count > 0);

		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}
}

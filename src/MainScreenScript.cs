/*
 * Runs the title menu. FixedUpdate moves the cursor left and right around six entries and grows
 * the selected icon. Update acts on confirm and back presses. Show methods hide the menu and set
 * an isOn flag, and Update then shows that screen and closes it on a later press. The continue and
 * exit screens set isOnSubmenu and are closed by the dismiss methods. After each change,
 * buttonTimer blocks actions for buttonLatency seconds. The origami book scene is preloaded at
 * Start and switched to when its entry is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class MainScreenScript : MonoBehaviour {
  // Main Screen's states
  public enum MainScreenState {
    /// <summary>
    /// The cursor order comes from FixedUpdate, not from this enum: new game, controls, book,
    /// scores, setup, about, then back around to new game.
    /// </summary>
    NEW_GAME_SELECTED,
    CONTROLS_SELECTED,
    BOOK_SELECTED,
    SCORE_SELECTED,
    ABOUT_SELECTED,
    SETUP_SELECTED
  };

  public GameObject newGame;
  public GameObject controls;
  public GameObject book;
  public GameObject scores;
  public GameObject about;
  public GameObject settings;

  //menu labels
  public GameObject newGameLabel;
  public GameObject controlsLabel;
  public GameObject bookLabel;
  public GameObject scoresLabel;
  public GameObject settingsLabel;
  public GameObject aboutLabel;
  public GameObject menuScreen;
  public GameObject logoScreen;
  public GameObject creditsScreen;
  public GameObject controlsMobileScreen;
  public GameObject controlsDesktopScreen;
  public GameObject settingsScreen;

  public ContinueScreenScript continueScreen;

  public ExitScreenScript exitScreen;

  public GameObject topScores;
  public GameObject facebookScoresScreen;
  /// <summary>
  /// Update checks these in a fixed order: credits, controls, top scores, settings, then submenu.
  /// Any of them being set, isOnBook included, stops cursor movement in FixedUpdate.
  /// </summary>
  public bool isOnCredits;
  public bool isOnControls;
  public bool isOnBook;
  public bool isOnTopScores;
  public bool isOnSettings;
  public bool isOnSubmenu;
  /// <summary>
  /// Holds back activation of the preloaded book scene until the book entry is pressed.
  /// </summary>
  bool loadBook = false;
  // Main Screen's State
  public MainScreenState state;
  public AudioSource myAudioSource;
  public AudioClip cursorAudio;
  public AudioClip confirmAudio;
  // loading steps
  public GameObject loadingScreen;
  // Persistence
  private GamePersistenceScript persistence;
  /// <summary>
  /// Seconds that confirm and back are ignored after a screen opens or closes; buttonTimer counts
  /// this down in Update.
  /// </summary>
  public float buttonLatency;
  private float buttonTimer;

  /// <summary>
  /// SmoothDamp velocity state for the icon scale animation.
  /// </summary>
  private Vector3 velocity = Vector3.zero;
  private Vector3 velocity1 = Vector3.zero;
  private Vector3 velocity2	= Vector3.zero;
  private Vector3 velocity3	= Vector3.zero;
  private Vector3 velocity4 = Vector3.zero;
  private Vector3 velocity5 = Vector3.zero;
  // Use this for initialization
  protected void Start () {
    // Returns early without lighting the label or playing the sound if state already holds
    // NEW_GAME_SELECTED, the enum's zero value.
    selectNewGame();

    //make sure we know which one is the right record
    RankManagerScript.setupRanks();

    //clean the active extra life
    HeroScript.extraLife = 0;

    isOnCredits = false;
    isOnControls = false;
    isOnTopScores = false;
    isOnSubmenu = false;
    isOnBook = false;
    RankManagerScript.rankToHighLight = 0;

    // Demo builds reset saved data once, before the menu's own persistence object is created, so
    // that object sees the defaults.
    if (DemoManagerScript.isDemo && DemoManagerScript.shouldEraseAll) {
      DemoManagerScript.shouldEraseAll = false;
      GamePersistenceScript tmpPersistence = new GamePersistenceScript();
      tmpPersistence.resetToDefaults();
    }

    persistence = new GamePersistenceScript();

    // The book scene starts loading in the background now, so opening it later does not wait on
    // the full load.
    StartCoroutine(loadOrigamiBook());
    loadBook = false;
  }
 
  // Update is called once per frame
  protected void Update () {
    // Input is read once at the top so every branch below sees the same presses.
    bool isConfirmButton = InputMenuScript.confirmedMenuButton();
    bool isBackButton = InputMenuScript.backMenuButton();
    bool anyMenuButton = false;
    
    // A left mouse release also counts as a menu button, so a click closes the open screens.
    anyMenuButton = isConfirmButton || InputMenuScript.backMenuButton() || Input.GetMouseButtonUp(0);

    if (buttonTimer > 0) {
      buttonTimer -= Time.deltaTime;
    }
    
    // A press closes a screen only once the screen is active. The screen is first made active on
    // the frame after show* set the flag, so the press that opened it cannot also close it.
    if (isOnCredits) {
      if (anyMenuButton) {
        if (creditsScreen.activeInHierarchy) {
          if (buttonTimer <= 0) {
            hideCredits();
            return;
          }
        }
      }
      creditsScreen.SetActive(true);
    } else if (isOnControls) {
      if (anyMenuButton) {
        if (controlsMobileScreen.activeInHierarchy 
          || controlsDesktopScreen.activeInHierarchy) {
          if (buttonTimer <= 0) {
            hideControls();
            return;
          }
        }
      }
      // Only the desktop controls screen is switched on here; the mobile one is only checked when
      // closing.
      controlsDesktopScreen.SetActive(true);
    } else if (isOnTopScores) {
      if (anyMenuButton) { 
        if (topScores.activeInHierarchy) {
          if (buttonTimer <= 0) {
            hideScores();
            return;
          }
        }
      }
      topScores.SetActive(true);
    } else if (isOnSettings) {
      // Mouse releases are dropped here, so only the confirm and back keys close settings.
      anyMenuButton = anyMenuButton && !Input.GetMouseButtonUp(0);
      if (anyMenuButton) {
        if (settingsScreen.activeInHierarchy) {
          if (buttonTimer <= 0) {
            hideSettings();
            return;
          }
        }
      }
      settingsScreen.SetActive(true);
    } else if (isOnSubmenu) {
      // The continue or exit screen handles its own input until a dismiss method clears the flag.
      return;
    } else if (isBackButton) {
      // Back on the plain menu opens the exit screen; the switch below still runs on this frame.
      showExitScreen();
    }

    // Confirm opens the selected entry, but only once buttonTimer has run out.
    switch (state) {
    case MainScreenState.NEW_GAME_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedNewGame();
        }
      }
      break;
    case MainScreenState.CONTROLS_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedControls();
        }
      }
      break;
    case MainScreenState.BOOK_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedBook();
        }
      }
      break;
    case MainScreenState.SCORE_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedScores();
        }
      }
      break;
    case MainScreenState.SETUP_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedSettings();
        }
      }
      break;
    case MainScreenState.ABOUT_SELECTED:
      if (isConfirmButton) {
        if (buttonTimer <= 0) {
          pressedAbout();
        }
      }
      break;
    default:
      break;
    }
  }

  /// <summary>
  /// When no screen is open, this moves the cursor and animates the icon scales on each physics
  /// step.
  /// </summary>
  protected void FixedUpdate() {
    if (isOnCredits || isOnControls || isOnBook || isOnSettings || isOnTopScores || isOnSubmenu) {
      return;
    }
    
    bool rightMenuInput = false;
    bool leftMenuInput = false;
    // The axis gives ±1 on the first push and after each 0.45 s of holding, so holding the stick
    // moves about two entries a second.
    int horizontalAxisVal = InputMenuScript.joystickHorizontalAxis();
    rightMenuInput = horizontalAxisVal > 0;
    leftMenuInput = horizontalAxisVal < 0;

    GameObject spriteToUpScale = null;
    switch (state) {
    case MainScreenState.NEW_GAME_SELECTED:
      if (leftMenuInput) {
        selectAbout();
      } else if (rightMenuInput) {
        selectControls();
      }
      spriteToUpScale = newGame;
      break;
    case MainScreenState.CONTROLS_SELECTED:
      if (leftMenuInput) {
        selectNewGame();
      } else if (rightMenuInput) {
        selectBook();
      }
      spriteToUpScale = controls;
      break;
    case MainScreenState.BOOK_SELECTED:
      if (leftMenuInput) {
        selectControls();
      } else if (rightMenuInput) {
        selectScores();
      }
      spriteToUpScale = book;
      break;
    case MainScreenState.SCORE_SELECTED:
      if (leftMenuInput) {
        selectBook();
      } else if (rightMenuInput) {
        selectSetup();
      }
      spriteToUpScale = scores;
      break;
    case MainScreenState.SETUP_SELECTED:
      if (leftMenuInput) {
        selectScores();
      } else if (rightMenuInput) {
        selectAbout();
      }
      spriteToUpScale = settings;
      break;
    case MainScreenState.ABOUT_SELECTED:
      if (leftMenuInput) {
        selectSetup();
      } else if (rightMenuInput) {
        selectNewGame();
      }
      spriteToUpScale = about;
      break;
    default:
      break;
    }
    // The selected icon eases to full size and the rest ease to 0.7, each over about 0.08 s.
    if (spriteToUpScale != null) {
      spriteToUpScale.transform.localScale = Vector3.SmoothDamp(spriteToUpScale.transform.localScale, Vector3.one, ref velocity, 0.08f);
      unscaleOtherIcons(spriteToUpScale, newGame, velocity1);
      unscaleOtherIcons(spriteToUpScale, controls, velocity2);
      unscaleOtherIcons(spriteToUpScale, about, velocity3);
      unscaleOtherIcons(spriteToUpScale, settings, velocity4);
      unscaleOtherIcons(spriteToUpScale, scores, velocity5);
      unscaleOtherIcons(spriteToUpScale, book, velocity5);
    }
  }

  private void unscaleOtherIcons(GameObject iconToMove, GameObject otherIcon, Vector3 velocity) {
    if (iconToMove != otherIcon) {
        otherIcon.transform.localScale = Vector3.SmoothDamp(otherIcon.transform.localScale, Vector3.one * .7f, ref velocity, 0.08f);
    }
  }

  /// <summary>
  /// Hides all six labels so that only the label switched on afterwards shows.
  /// </summary>
  private void unselectAll() {
    newGameLabel.SetActive(false);
    controlsLabel.SetActive(false);
    scoresLabel.SetActive(false);
    settingsLabel.SetActive(false);
    aboutLabel.SetActive(false);
    bookLabel.SetActive(false);
  }
  
  /// <summary>
  /// Does nothing if the entry is already selected, so the cursor sound plays only on a real
  /// change. The other select methods work the same way.
  /// </summary>
  public void selectNewGame() {
    if (state == MainScreenState.NEW_GAME_SELECTED) {
      return;
    }

    unselectAll();
    newGameLabel.SetActive(true);
    state = MainScreenState.NEW_GAME_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }
  
  public void selectControls() {
    if (state == MainScreenState.CONTROLS_SELECTED) {
      return;
    }

    unselectAll();
    controlsLabel.SetActive(true);
    state = MainScreenState.CONTROLS_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }

  public void selectBook() {
    if (state == MainScreenState.BOOK_SELECTED) {
      return;
    }

    unselectAll();
    bookLabel.SetActive(true);
    state = MainScreenState.BOOK_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }
  
  public void selectScores() {
    if (state == MainScreenState.SCORE_SELECTED) {
      return;
    }

    unselectAll();
    scoresLabel.SetActive(true);
    state = MainScreenState.SCORE_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }
  
  public void selectAbout() {
    if (state == MainScreenState.ABOUT_SELECTED) {
      return;
    }

    unselectAll();
    aboutLabel.SetActive(true);
    state = MainScreenState.ABOUT_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }
  
  public void selectSetup() {
    if (state == MainScreenState.SETUP_SELECTED) {
      return;
    }

    unselectAll();
    settingsLabel.SetActive(true);
    state = MainScreenState.SETUP_SELECTED;
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();
  }
 
  /// <summary>
  /// With a saved game, the continue screen is filled from the saved session and takes over input.
  /// Without one, the player is sent to the tutorial the first time and to stage selection after
  /// that.
  /// </summary>
  public void pressedNewGame() {
    
    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();

    // check if has saved game session
    // show the continue screen, if yes
    if (persistence.hasSavedGame ()) {
      isOnSubmenu = true;
      menuScreen.SetActive(false);
      continueScreen.preventButtonClick();
      continueScreen.gameObject.SetActive(true);

      GameSessionScript session = persistence.restoreGameSession();
      // Medal flags in order: score, combo, master.
      bool[] medalFlags = new bool[] {session.hasScoreMedal, session.hasComboMedal, session.hasMasterMedal};
      continueScreen.setStageProperties(persistence.getLastStageIndex(),
                                        persistence.isOnCheckpoint(),
                                        persistence.isOnBossCheckpoint(),
                                        session.totalCounts, 
                                        persistence.currentCreditsCount,
                                        medalFlags);
      continueScreen.selectYes();
    } else {
      // A fresh game always begins at the mountains stage.
      StageSelectionScript.nextStage = StageSelectionScript.Stage.MOUNTAINS_STAGE;
      if (PlayerPrefs.HasKey("playedTutorial")
          && PlayerPrefs.GetInt ("playedTutorial") == 1) {
        startNewGame();
      } else {
        startTutorial();
        // LoadScene switches scenes at the end of the frame, so this flag is still written after
        // startTutorial's call.
        PlayerPrefs.SetInt ("playedTutorial", 1);
      }
      
    }

    buttonTimer = buttonLatency;
  }

  /// <summary>
  /// The session and campaign are cleared so that a fresh game starts with no earlier progress.
  /// </summary>
  public void startNewGame() {
    loadingScreen.SetActive (true);
    persistence.clearSession();
    persistence.clearCampaign();
    SceneManager.LoadScene ("StageSelection");
  }

  public void startTutorial() {
    loadingScreen.SetActive (true);
    persistence.clearSession();
    persistence.clearCampaign();
    SceneManager.LoadScene ("IntroTutorialScene_2");
  }

  /// <summary>
  /// Loads the saved level by name and leaves the session as it is.
  /// </summary>
  public void continueLastGame() {
    SceneManager.LoadScene(persistence.getCurrentLevelName());
  }

  public void pressedControls() {
    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();

    showControls();

    buttonTimer = buttonLatency;
  }
	
  public void pressedBook() {
    loadingScreen.SetActive (true);

    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();
    // Lets the preload coroutine activate the book scene.
    loadBook = true;
  }

  public void pressedScores() {
    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();

    showScores();

    buttonTimer = buttonLatency;
  }
	
  public void pressedAbout() {
    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();

    showCredits();

    buttonTimer = buttonLatency;
  }
	
  public void pressedSettings() {
    myAudioSource.clip = confirmAudio;
    myAudioSource.Play ();

    showSettings();

    buttonTimer = buttonLatency;
  }

  /// <summary>
  /// The controls screen itself is switched on by Update on the next frame, when it sees the flag.
  /// </summary>
  public void showControls() {
    logoScreen.SetActive (false);
    menuScreen.SetActive (false);
    isOnControls = true;
  }
	
  public void hideControls() {
    controlsDesktopScreen.SetActive (false);
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();

    logoScreen.SetActive (true);
    menuScreen.SetActive (true);
    // State is still CONTROLS_SELECTED here, so this returns early; the cursor sound above is the
    // one that plays.
    selectControls();
    isOnControls = false;

    buttonTimer = buttonLatency;
  }
	
  public void showCredits() {
    logoScreen.SetActive (false);
    menuScreen.SetActive (false);
    isOnCredits = true;
  }
	
  public void hideCredits() {
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();

    logoScreen.SetActive (true);
    creditsScreen.SetActive (false);
    menuScreen.SetActive (true);
    isOnCredits = false;
    selectAbout();

    buttonTimer = buttonLatency;
  }

  public void showScores() {
    logoScreen.SetActive (false);
    menuScreen.SetActive (false);
    isOnTopScores = true;
  }
	
  public void hideScores() {
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();

    logoScreen.SetActive (true);
    // Hides the credits screen as well as the top scores.
    creditsScreen.SetActive (false);
    menuScreen.SetActive (true);
    topScores.SetActive (false);
    isOnTopScores = false;
    selectScores();

    buttonTimer = buttonLatency;
  }
	
  public void showSettings() {
    logoScreen.SetActive (false);
    menuScreen.SetActive (false);
    isOnSettings = true;
  }

  public void showExitScreen() {
    exitScreen.gameObject.SetActive(true);
    exitScreen.selectNo();
    menuScreen.SetActive (false);
    // From here on Update returns early until dissmissExitScreen clears the flag.
    isOnSubmenu = true;
  }
	
  public void hideSettings() {
    myAudioSource.clip = cursorAudio;
    myAudioSource.Play ();

    logoScreen.SetActive (true);
    settingsScreen.SetActive (false);
    menuScreen.SetActive (true);
    isOnSettings = false;
    selectSetup();

    buttonTimer = buttonLatency;
  }

  public void dissmissContinueScreen() {
    continueScreen.gameObject.SetActive(false);
    menuScreen.SetActive (true);
    isOnSubmenu = false;
    // The cursor goes back to new game, and the cursor sound plays only if the selection was on
    // another entry.
    selectNewGame();

    buttonTimer = buttonLatency;
  }

  public void dissmissExitScreen() {
    exitScreen.gameObject.SetActive(false);
    menuScreen.SetActive (true);
    isOnSubmenu = false;
    selectNewGame();

    buttonTimer = buttonLatency;
  }

  /// <summary>
  /// With allowSceneActivation off, the load stops short of done, so the loop waits for loadBook.
  /// The scene then replaces this one in single mode.
  /// </summary>
  IEnumerator loadOrigamiBook()
  {
    var async = SceneManager.LoadSceneAsync("OrigamiBook", LoadSceneMode.Single);
    async.allowSceneActivation = false;
    while (!async.isDone && !loadBook)
    {
      yield return null;
    }
    async.allowSceneActivation = true;
  }
}

using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// Manager of a stage scene: keeps the stage's session (counts, combo, pacifism, deaths) and the
/// hero's credits, restores a saved checkpoint at the start, saves checkpoints and the end of the
/// stage, and plays the stage music.
/// </summary>
public class MainStageScript : MonoBehaviour
{
	public static MainStageScript instance;

	/// <summary>
	/// Screen aspect ratio taken when the stage starts; the touch pads scale by it.
	/// </summary>
	public static float OLD_ASPECT;

	//done by code
	public StageScript stage;

	public int pacifism;

	//hero death
	public GameObject defeatTransition;
	public float delayToRestart = 3f;

	//music
	public float fadeMusicSpeed = 1f;

	private GameSessionScript session;
	private GamePersistenceScript persistence;
	private int heroCredits;

	private AudioSource music;
	private float musicVolume;
	private IEnumerator musicCoroutine;

	void Awake()
	{
		instance = this;
		stage = FindObjectOfType<StageScript>();

		persistence = new GamePersistenceScript();
		heroCredits = persistence.currentCreditsCount;

		// The save says where the last run of this stage stopped; the stage reads startType in its
		// own Start, so it is set here, before any Start runs.
		if (persistence.isOnCheckpoint() && persistence.getCheckPointStage() == stage.stageIndex)
		{
			stage.startType = StageScript.StageStartType.CHECKPOINT;
		}
		else if (persistence.isOnBossCheckpoint() && persistence.getLastStageIndex() == stage.stageIndex)
		{
			stage.startType = StageScript.StageStartType.BOSS_CHECKPOINT;
		}
		else
		{
			stage.startType = StageScript.StageStartType.BEGINNING;
		}

		if (stage.startType == StageScript.StageStartType.BEGINNING)
		{
			session = new GameSessionScript(stage.stageIndex, stage.medalScore, stage.medalCombo);
			pacifism = 1;
		}
		else
		{
			session = persistence.restoreGameSession();
			pacifism = persistence.currentStagePacifism;
		}
	}

	void Start()
	{
		Vector3 screen = Camera.main.ViewportToScreenPoint(Vector3.one);
		OLD_ASPECT = screen.x / screen.y;

		music = GetComponent<AudioSource>();
		musicVolume = music.volume;

		// The cheat's extra lives, which HeroScript.Start gave the hero, win over the saved hearts.
		if (HeroScript.extraLife <= 0)
			HeroScript.player.hp = persistence.extraHearts;

		switch (stage.startType)
		{
			case StageScript.StageStartType.CHECKPOINT:
				stage.goToCheckPoint();
				playIntroandTheme(stage.introMusic, stage.loopMusic);
				StartCoroutine(setStartPowerUp(persistence.currentStartPowerup));
				break;
			case StageScript.StageStartType.BOSS_CHECKPOINT:
				// The stage plays the boss song itself.
				stage.goToBossCheckpoint();
				HeroScript.player.isPausedControls = false;
				StartCoroutine(setStartPowerUp(persistence.currentStartPowerup));
				break;
			default:
				// The tutorial is not an actual stage: it leaves the save as it was.
				if (!stage.notAnActualStage)
				{
					persistence.saveStageProgress(stage.stageIndex, heroCredits);
					saveSession();
				}
				stage.setOnStage();
				playIntroandTheme(stage.introMusic, stage.loopMusic);
				break;
		}

		IntroStageScript introStage = FindObjectOfType<IntroStageScript>();
		if (introStage != null)
			introStage.setCreditsCount(heroCredits);
	}

	/// <summary>
	/// Waits one frame so the HUD that the hero's weapon setters update has started.
	/// </summary>
	IEnumerator setStartPowerUp(int powerUp)
	{
		yield return null;

		switch ((PowerUpScript.PowerUpType)powerUp)
		{
			case PowerUpScript.PowerUpType.BUMERANGUE:
				HeroScript.player.setBumerangueShot();
				break;
			case PowerUpScript.PowerUpType.SHURIKEN:
				HeroScript.player.setShurikenShot();
				break;
			case PowerUpScript.PowerUpType.MISSILE:
				HeroScript.player.setMissileShot();
				break;
			case PowerUpScript.PowerUpType.BOMB:
				HeroScript.player.setBombShot();
				break;
			case PowerUpScript.PowerUpType.BLOWER:
				HeroScript.player.setBlowerShot();
				break;
		}
	}

	public void addEnemyCount(int count)
	{
		session.enemyCounts += count;
	}

	/// <summary>
	/// Each call is one combo for the session, so the largest count becomes its max combo.
	/// </summary>
	public void addBonusCount(int count)
	{
		session.bonusCounts += count;
	}

	public int getTotalScore()
	{
		return session.totalCounts;
	}

	public int getHeroCredits()
	{
		return heroCredits;
	}

	/// <summary>
	/// The mid-stage checkpoint is saved while the stage runs; one reached once the enemies are
	/// over is the boss checkpoint.
	/// </summary>
	public void setCheckPoint()
	{
		if (stage.state == StageScript.StageState.ON_STAGE)
		{
			persistence.saveCheckpoint(stage.stageIndex, heroCredits);
		}
		else
		{
			persistence.saveBossCheckpoint(stage.stageIndex, heroCredits);
		}
		saveSession();
	}

	/// <summary>
	/// The session also saves the pacifism and the weapon a restart begins with.
	/// </summary>
	void saveSession()
	{
		session.currentPacifism = pacifism;
		session.currentPowerUp = (int)HeroScript.player.lastPowerUp;
		persistence.saveGameSession(session);
	}

	/// <summary>
	/// Called on every death of the hero; only the last heart costs a credit.
	/// </summary>
	public void heroHasDead()
	{
		session.hasDead = true;

		if (HeroScript.player.hp > 0)
		{
			return;
		}

		int oldCredits = heroCredits;
		heroCredits--;
		persistence.saveCredits(heroCredits);
		GamePersistenceScript.setLostCredit(1);

		if (heroCredits > 0)
		{
			StartCoroutine(restartCoroutine(oldCredits));
		}
		else
		{
			// The session goes to the game over screen and the saved game is closed.
			session.currentPacifism = pacifism;
			persistence.saveGameSession(session);
			persistence.clearSession();
			StartCoroutine(gameOverCoroutine());
		}
	}

	IEnumerator restartCoroutine(int oldCredits)
	{
		DefeatTransitionScript transition = Instantiate(defeatTransition).GetComponent<DefeatTransitionScript>();
		transition.setOldCredits(oldCredits);

		yield return new WaitForSeconds(delayToRestart / 2);
		transition.decreaseValue();

		yield return new WaitForSeconds(delayToRestart / 2);
		restartStage();
	}

	IEnumerator gameOverCoroutine()
	{
		yield return new WaitForSeconds(delayToRestart);
		SceneManager.LoadScene("GameOver");
	}

	/// <summary>
	/// Reloads the stage's scene, which resumes at the saved checkpoint if there is one.
	/// </summary>
	public void restartStage()
	{
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}

	/// <summary>
	/// The stage is over: the session and the stage progress are saved and the medals earned
	/// unlock their achievements.
	/// </summary>
	public void setBossDefeated()
	{
		persistence.saveStageProgress(stage.stageIndex, heroCredits);
		saveSession();

		if (session.hasScoreMedal)
		{
			stage.unlockScoreMedalAchievement();
		}
		if (session.hasComboMedal)
		{
			stage.unlockComboMedalAchievement();
		}
		if (session.hasMasterMedal)
		{
			stage.unlockMasterMedalAchievement();
		}
		if (pacifism == 1)
		{
			stage.unlockPacifistAchievement();
		}
	}

	public void finishStage()
	{
		SceneManager.LoadScene(stage.nextScene);
	}

	/// <summary>
	/// The tutorial is not an actual stage, so nothing is saved.
	/// </summary>
	public void finishTutorialStage()
	{
		SceneManager.LoadScene(stage.nextScene);
	}

	/// <summary>
	/// Plays the intro once and then loops the theme.
	/// </summary>
	public void playIntroandTheme(AudioClip intro, AudioClip theme)
	{
		playMusic(introAndThemeCoroutine(intro, theme));
	}

	/// <summary>
	/// Fades the music that is playing out, then plays the new intro and theme.
	/// </summary>
	public void fadeCurrentAndPlayNewSong(AudioClip intro, AudioClip theme)
	{
		playMusic(fadeAndPlayCoroutine(intro, theme));
	}

	/// <summary>
	/// The new music takes the place of whatever was playing or fading.
	/// </summary>
	void playMusic(IEnumerator coroutine)
	{
		if (musicCoroutine != null)
		{
			StopCoroutine(musicCoroutine);
		}
		musicCoroutine = coroutine;
		StartCoroutine(musicCoroutine);
	}

	IEnumerator introAndThemeCoroutine(AudioClip intro, AudioClip theme)
	{
		music.volume = musicVolume;
		music.clip = intro;
		music.loop = false;
		music.Play();

		yield return new WaitForSeconds(intro.length);

		music.clip = theme;
		music.loop = true;
		music.Play();
	}

	IEnumerator fadeAndPlayCoroutine(AudioClip intro, AudioClip theme)
	{
		while (music.volume > 0)
		{
			music.volume = Mathf.MoveTowards(music.volume, 0, Time.deltaTime * fadeMusicSpeed);
			yield return null;
		}
		music.Stop();

		yield return introAndThemeCoroutine(intro, theme);
	}
}

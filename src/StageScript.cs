/*
 * Base stage controller: a state machine advanced from Update and FixedUpdate, with empty virtual
 * hooks for subclasses. setOnEnemiesEnd moves play into ON_BEFORE_BOSS. FixedUpdate then waits for
 * onBeforeBoss, spawns the boss via onBossCreate, keeps hero controls paused until
 * onBossPresentation returns true, and calls onBoss each step. The stage sets itself as the boss's
 * enemyDelegate: onEnemyDefeated moves to ON_ENDING and onEnemyVanished finishes the stage.
 * goToCheckPoint resumes normal play, and goToBossCheckpoint jumps straight into the fight.
 */
using UnityEngine;
using System.Collections;

public class StageScript : EnemyDelegateScript
{
    public enum StageState { NONE, ON_STAGE, ON_BEFORE_BOSS, ON_BOSS_PRESENTATION, ON_BOSS, ON_BOSS_DEFEATED, ON_ENDING};
    public enum StageStartType { BEGINNING, CHECKPOINT, BOSS_CHECKPOINT};

    public string title;
    public string subTitle;
    
    public string nextScene;

    public StageState state;

    public StageSelectionScript.Stage nextStage;

    public StageStartType startType;

    public int medalScore;
    public int medalCombo;

    public int stageIndex;

    //music
    public AudioClip introMusic;
    public AudioClip loopMusic;
    public AudioClip bossIntroSong;
    public AudioClip bossLoopSong;

    //boss info
    public float delayToInstatiateBoss;
    public GameObject bossGameObject;
    public Vector3 bossSpawnPosition;
    public Vector3 bossCheckpointSpawnPosition;

    //hero
    public Vector3 heroOutDirection;

    //CheckPoint
    public GameObject checkpoint;

    //done by code
    public EnemyScript bossEnemy;

    public bool notAnActualStage;//inside tutorial

    // Use this for initialization
    void Start()
    {
        // The subclass hooks run before heroOutDirection gets its default, so they still see a
        // zero vector if none was set.
        onStageStart();
        onStageInited();

        if (heroOutDirection == Vector3.zero)
        {
            heroOutDirection = Vector3.right;
        }
    }

    void Update()
    {
        switch (state)
        {
            case StageState.ON_STAGE:
                onStageUpdate(Time.deltaTime);
                break;
        }
    }

    /// <summary>
    /// Inside FixedUpdate, Time.deltaTime returns the fixed step, so every hook here receives that
    /// constant value.
    /// </summary>
    void FixedUpdate()
    {
        switch (state)
        {
            case StageState.ON_STAGE:
                onStageFixedUpdate(Time.deltaTime);
                break;
            case StageState.ON_BEFORE_BOSS:
                // Boss creation waits until onBeforeBoss returns true; an ON_ENDING set by
                // onBossCreate (no boss prefab) is kept.
                if (onBeforeBoss(Time.deltaTime))
                {
                    if (onBossCreate() && state != StageState.ON_ENDING)
                    {
                        // Re-asserts the presentation state for onBossCreate overrides that return
                        // true without setting it.
                        setOnBossPresentation();
                    }
                }
                break;
            case StageState.ON_BOSS_PRESENTATION:
                // Controls are paused again on every step of the presentation, so anything that
                // unpauses them meanwhile is overridden.
                HeroScript.player.isPausedControls = true;
                if (onBossPresentation(Time.deltaTime, bossEnemy))
                {
                    HeroScript.player.isPausedControls = false;
                    state = StageState.ON_BOSS;
                }
                break;
            case StageState.ON_BOSS:
                onBoss(Time.deltaTime);
                break;
            case StageState.ON_BOSS_DEFEATED:
                break;
            // This branch runs on every fixed step while ending, so onStageEnding is called
            // repeatedly and overrides must tolerate that.
            case StageState.ON_ENDING:
                StageSelectionScript.nextStage = nextStage;
                onStageEnding();
                break;
        }
    }

    public void setOnStage()
    {
        state = StageState.ON_STAGE;
    }

    public void goToCheckPoint()
    {
        startType = StageStartType.CHECKPOINT;
        state = StageState.ON_STAGE;
        onCheckpoint();
    }

    /// <summary>
    /// Skips the presentation: the boss spawns active at the checkpoint position and the state goes
    /// straight to ON_BOSS. With no boss prefab, the state is left unchanged.
    /// </summary>
    public void goToBossCheckpoint()
    {
        startType = StageStartType.BOSS_CHECKPOINT;

        // remove todos os inimigos da tela
        if (EnemiesScript.instance)
        {
            // Deactivating first hides the enemies at once, because Destroy only takes effect at
            // the end of the frame.
            EnemiesScript.instance.gameObject.SetActive(false);
            Destroy(EnemiesScript.instance.gameObject);
        }

        onBossCheckpoint();
        if (bossGameObject != null)
        {
            GameObject bossObj = Instantiate(bossGameObject, bossCheckpointSpawnPosition, Quaternion.identity);
            bossEnemy = bossObj.GetComponent<EnemyScript>();
            bossEnemy.gameObject.SetActive(true);
            bossEnemy.enemyDelegate = this;
            onBossCreated();
            state = StageState.ON_BOSS;
        }

        // The boss loop clip is passed as both intro and theme.
        MainStageScript.instance.playIntroandTheme(bossLoopSong, bossLoopSong);
    }

    //virtual methods
    virtual protected void onStageFixedUpdate(float time)
    {
    }

    virtual protected void onStageUpdate(float time)
    {
    }

    virtual protected void onStageStart()
    {
    }

    virtual protected void onStageInited()
    {
    }

    virtual protected void onCheckpoint()
    {
    }

    virtual protected void onBossCheckpoint()
    {
    }

    virtual protected void onStageEnding()
    {
    }
    #region EnemyDelegateScript implementation

    virtual protected void onEnemiesEnd()
    {

    }

    virtual protected bool onBeforeBoss(float deltaTime)
    {
        return true;
    }

    virtual protected bool onBossPresentation(float deltaTime, EnemyScript enemy)
    {
        //if it overrinds the return must be checked before condition
        return true;
    }

    virtual protected void onBoss(float deltaTime)
    {
    }

    virtual protected void onBossCreated()
    {

    }

    virtual protected void onBossDefeated()
    {

    }

    virtual public void unlockScoreMedalAchievement()
    {
    }

    virtual public void unlockComboMedalAchievement()
    {
    }

    virtual public void unlockMasterMedalAchievement()
    {

    }

    virtual public void unlockPacifistAchievement()
    {

    }

    /// <summary>
    /// Reached when the boss dies, because the stage is registered as the boss's delegate. The
    /// subclass hook runs first, then the main stage is told, then the state becomes ON_ENDING.
    /// </summary>
    public override void onEnemyDefeated(EnemyScript enemy)
    {
        onBossDefeated();
        MainStageScript.instance.setBossDefeated();
        state = StageState.ON_ENDING;
    }

    public override void onEnemyVanished(EnemyScript enemy)
    {
        MainStageScript.instance.finishStage();
    }

    #endregion
    /// <summary>
    /// The boss is created inactive; this coroutine enables it after the given delay.
    /// </summary>
    IEnumerator activateBossGameobjectWithDelay(float delay)
    {
        yield return new WaitForSeconds(delay);
        bossEnemy.gameObject.SetActive(true);
    }

    /// <summary>
    /// The base version always returns true. The boss music starts fading in even when there is no
    /// boss prefab, in which case the stage goes directly to ON_ENDING.
    /// </summary>
    protected virtual bool onBossCreate()
    {
        MainStageScript.instance.fadeCurrentAndPlayNewSong(bossIntroSong, bossLoopSong);

        if (bossGameObject != null)
        {
            GameObject bossObj = Instantiate(bossGameObject, bossSpawnPosition, Quaternion.identity);
            bossEnemy = bossObj.GetComponent<EnemyScript>();

            state = StageState.ON_BOSS_PRESENTATION;
            // The hero is frozen into the default animation with its charge paused for the
            // presentation; FixedUpdate releases the controls once onBossPresentation returns
            // true.
            HeroScript.player.isPausedControls = true;
            HeroScript.player.playDefaultAnimation();
            HeroScript.player.pauseCharge();
            bossEnemy.gameObject.SetActive(false);
            bossEnemy.enemyDelegate = this;
            StartCoroutine(activateBossGameobjectWithDelay(delayToInstatiateBoss));
            onBossCreated();
        }
        else
        {
            state = StageState.ON_ENDING;
        }

        return true;
    }

    public void setOnBossPresentation()
    {
        state = StageState.ON_BOSS_PRESENTATION;
    }

    /// <summary>
    /// The hook runs before the state changes, so it still sees the old state.
    /// </summary>
    public void setOnEnemiesEnd()
    {
        onEnemiesEnd();
        state = StageState.ON_BEFORE_BOSS;
    }

    void OnDrawGizmos()
    {
        
    }
}

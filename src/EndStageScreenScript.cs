/*
 * Runs the end-of-stage results screen as a state machine, stepped in FixedUpdate. It waits for a
 * delay or a key press and slides two bars in from the right edge. It then counts up the enemy,
 * bonus and total values from the last restored game session, one after another, and a held key
 * skips each count. After the counts it reveals up to three medals with a pause after each, waits
 * for a key, and slides the bars back out. Other code can poll hasFinished to learn when the
 * screen is done.
 */
using UnityEngine;

public class EndStageScreenScript : MonoBehaviour {
    /// <summary>
    /// States are visited in the declared order. ON_END moves to HIDE_AND_DESTROY, and only
    /// hideAndDestroy sets FINISHED.
    /// </summary>
    public enum EndStageState
    {
        INIT,INTRO_ANIMATION,
        START_COUNT,ON_ENEMY_COUNT,ON_BONUS_COUNT,ON_TOTAL_COUNT,
        ON_MEDAL_POINTS,ON_MEDAL_COMBO,ON_MEDAL_INVENCIBLE,
        ON_END,
        FINISHED,
        HIDE_AND_DESTROY
    }

    public GameObject endStageTitle;
    public GameObject enemiesCountTitle;
    public GameObject bonusTitle;
    public GameObject totalTitle;
    public GameObject medalsGameObject;
    public GameObject medal1;
    public GameObject medal2;
    public GameObject medal3;

    public GameObject maxPontosLabel;
    public GameObject maxComboLabel;
    public GameObject maxInvencilLabel;

    /// <summary>
    /// Seconds each revealed medal stays on screen before the next medal state. currentTimeMedal is
    /// shared by the three medal states and is reset to 0 after the points and combo medals.
    /// </summary>
    public float timeMedal;
    public float currentTimeMedal;
    /// <summary>
    /// When set, the medal group is hidden in Start and all three medal states pass straight
    /// through.
    /// </summary>
    public bool willNotShowMedals;
    /// <summary>
    /// Each flag makes its medal's sound and reveal happen on one tick only. Later ticks in that
    /// state just count time.
    /// </summary>
    public bool hasShownMaxPontos;
    public bool hasShownMaxCombo;
    public bool hasShownMaxInvencivel;

    private NumberTextScript enemiesCountText;
    private NumberTextScript bonusCountText;
    private NumberTextScript totalCountText;

    /// <summary>
    /// Seconds accumulated in INIT, compared with delayToStart.
    /// </summary>
    public float currentTime;
    public float delayToStart;

    public ViewportPositioner minorBar;
    public ViewportPositioner majorBar;


    /// <summary>
    /// Used both as the viewport x where the bars stop and as their speed in viewport widths per
    /// second. Sliding from 1 to 0.8 at 0.8 per second takes 0.25 s.
    /// </summary>
    private const float SPEED_BAR=0.8f;

    /// <summary>
    /// Restored in Start. It supplies the three counts and the three medal flags read by the
    /// states.
    /// </summary>
    public GameSessionScript lastSession;    
    public WishScreenCountScript wishScreenCountScript;

    public EndStageState state;

	// Use this for initialization
	void Start () {
        // Counter components are cached once here, so each title object needs a NumberTextScript.
        enemiesCountText = enemiesCountTitle.GetComponent<NumberTextScript>();
        bonusCountText = bonusTitle.GetComponent<NumberTextScript>();
        totalCountText = totalTitle.GetComponent<NumberTextScript>();
        deactivateLabels();
        currentTime = 0;

        if (HeroScript.player!=null)
        {
            // Hero controls are paused, so key presses only drive this screen.
            HeroScript.player.isPausedControls = true;
        }

        if (willNotShowMedals)
        {
            medalsGameObject.SetActive(false);
        }

        //set last game session
        GamePersistenceScript pst = new GamePersistenceScript();
        lastSession = pst.restoreGameSession();

        // Medals start hidden and are turned on one by one by their states.
        medal1.SetActive(false);
        medal2.SetActive(false);
        medal3.SetActive(false);
    }

    /// <summary>
    /// Hides every direct child, including the bars if they are children, then makes sure this
    /// object itself is active.
    /// </summary>
    void deactivateLabels()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }

        gameObject.SetActive(true);
    }

    /// <summary>
    /// Shows every direct child except the one whose name matches endStageTitle. The match is by
    /// name, so a sibling with the same name also stays hidden.
    /// </summary>
    void activateLabels()
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            if (transform.GetChild(i).name==endStageTitle.name)
            {
                continue;
            }
            transform.GetChild(i).gameObject.SetActive(true);
        }

        gameObject.SetActive(true);


        // When medals will be shown, their three captions start hidden so each medal state can
        // reveal its own.
        if (!willNotShowMedals)
        {
            maxPontosLabel.SetActive(false);
            maxComboLabel.SetActive(false);
            maxInvencilLabel.SetActive(false);
        }
    }


    /// <summary>
    /// One state step per physics tick. Inside FixedUpdate, Time.deltaTime returns the fixed
    /// timestep, so the timers advance by that step.
    /// </summary>
    void FixedUpdate () {

        switch (state)
        {
            case EndStageState.INIT:
                // Any key press skips the remaining delay.
                if (currentTime >= delayToStart || Input.anyKeyDown)
                {
                    state = EndStageState.INTRO_ANIMATION;
                    majorBar.gameObject.SetActive(true);
                    minorBar.gameObject.SetActive(true);
                    // Both bars start at the right edge of the viewport and move together.
                    minorBar.viewportPositionX = 1;
                    majorBar.viewportPositionX = 1;
                }
                else
                {
                    currentTime += Time.deltaTime;
                }
                
                break;
            case EndStageState.INTRO_ANIMATION:
                float xInicio = minorBar.viewportPositionX;
                // MoveTowards never passes its target, so the bars land exactly on 0.8 and the
                // Approximately check can succeed.
                Vector2 newInput=Vector2.MoveTowards(new Vector2(xInicio,0),
                    new Vector2(SPEED_BAR,0),Time.deltaTime*SPEED_BAR);
                minorBar.viewportPositionX = newInput.x;
                majorBar.viewportPositionX = newInput.x;

                if (Mathf.Approximately(minorBar.viewportPositionX,SPEED_BAR))
                {
                    activateLabels();

                    state = EndStageState.START_COUNT;
                }
                

                break;

            case EndStageState.START_COUNT:
                // Setting valor starts a counter's animation. isChanging reports when that
                // animation has stopped, and the next state waits for it.
                this.enemiesCountText.valor = this.lastSession.enemyCounts;
                enemiesCountText.gameObject.GetComponentInChildren<NumberTextScript>().valor = this.lastSession.enemyCounts;

                state = EndStageState.ON_ENEMY_COUNT;
                // The count sound starts once here and keeps playing through all three counts
                // until ON_TOTAL_COUNT stops it.
                GetComponent<AudioSource>().Play();

                break;
            case EndStageState.ON_ENEMY_COUNT:

                // Input.anyKey is true while a key is held, not only on the press. Holding a key
                // jumps this counter to its final value and finishes the wish screen counter.
                // Keeping it held skips the following counters the same way.
                if (Input.anyKey)
                {
                    enemiesCountText.setNow();
                    if (wishScreenCountScript)
                    {
                        wishScreenCountScript.Finish();
                    }
                }
                


                // The bonus count starts only after the enemy count has stopped changing.
                if (!enemiesCountText.isChanging())
                {                    
                    bonusCountText.valor = this.lastSession.bonusCounts;
                    bonusCountText.gameObject.GetComponentInChildren<NumberTextScript>().valor = this.lastSession.bonusCounts;
                    state = EndStageState.ON_BONUS_COUNT;
                }

                break;

            case EndStageState.ON_BONUS_COUNT:

                if (Input.anyKey)
                {
                    bonusCountText.setNow();
                    if (wishScreenCountScript)
                    {
                        wishScreenCountScript.Finish();
                    }
                }               

                if (!bonusCountText.isChanging())
                {                    
                    totalCountText.valor = this.lastSession.totalCounts;
                    totalCountText.gameObject.GetComponentInChildren<NumberTextScript>().valor = this.lastSession.totalCounts;
                    state = EndStageState.ON_TOTAL_COUNT;
                }
                break;
            case EndStageState.ON_TOTAL_COUNT:

                if (Input.anyKey)
                {
                    totalCountText.setNow();
                    if (wishScreenCountScript)
                    {
                        wishScreenCountScript.Finish();
                    }
                }

                if (!totalCountText.isChanging())
                {                    
                    // The count sound is stopped only if it is still playing once the last counter
                    // settles.
                    if(GetComponent<AudioSource>().isPlaying)
                    {
                        GetComponent<AudioSource>().Stop();
                    }
                    state = EndStageState.ON_MEDAL_POINTS;
                }
                break;
            case EndStageState.ON_MEDAL_POINTS:
                // Each medal state is skipped in one tick when the session lacks that medal or
                // medals are disabled. Otherwise it reveals the medal, then waits until
                // currentTimeMedal exceeds timeMedal. Example: timeMedal 1 with a 0.02 s step
                // takes about 51 ticks.
                if (this.lastSession.hasScoreMedal && !this.willNotShowMedals)
                {
                    if (!this.hasShownMaxPontos)
                    {
                        medalsGameObject.GetComponent<AudioSource>().Play();
                        maxPontosLabel.SetActive(true);
                        medal1.SetActive(true);
                        this.hasShownMaxPontos = true;
                    }
                    else
                    {
                        if (currentTimeMedal>timeMedal)
                        {
                            state = EndStageState.ON_MEDAL_COMBO;
                            currentTimeMedal = 0;
                        }
                        else
                        {
                            currentTimeMedal += Time.deltaTime;
                        }
                    }
                }
                else
                {
                    state = EndStageState.ON_MEDAL_COMBO;
                }
                break;
            case EndStageState.ON_MEDAL_COMBO:
                if (this.lastSession.hasComboMedal && !this.willNotShowMedals)
                {
                    if (!hasShownMaxCombo)
                    {
                        medalsGameObject.GetComponent<AudioSource>().Play();
                        maxComboLabel.SetActive(true);
                        medal2.SetActive(true);
                        hasShownMaxCombo = true;
                    }
                    else
                    {
                        if (currentTimeMedal > timeMedal)
                        {
                            currentTimeMedal = 0;
                            state = EndStageState.ON_MEDAL_INVENCIBLE;
                        }
                        else
                        {
                            currentTimeMedal += Time.deltaTime;
                        }
                    }

                }
                else
                {
                    state = EndStageState.ON_MEDAL_INVENCIBLE;
                }
                break;
            case EndStageState.ON_MEDAL_INVENCIBLE :
                if (this.lastSession.hasMasterMedal && !willNotShowMedals)
                {
                    if (!hasShownMaxInvencivel)
                    {
                        medalsGameObject.GetComponent<AudioSource>().Play();
                        maxInvencilLabel.SetActive(true);
                        medal3.SetActive(true);
                        hasShownMaxInvencivel = true;
                    }
                    else
                    {
                        // currentTimeMedal is not reset on leaving this last medal state.
                        if (currentTimeMedal > timeMedal)
                        {
                            state = EndStageState.ON_END;
                        }
                        else
                        {
                            currentTimeMedal += Time.deltaTime;
                        }
                    }

                }
                else
                {
                    state = EndStageState.ON_END;
                }
                break;


            case EndStageState.ON_END:
                // deactivateLabels also hides the bars when they are children, so they are
                // switched back on before sliding out.
                if (Input.anyKey)
                {
                    deactivateLabels();
                    majorBar.gameObject.SetActive(true);
                    minorBar.gameObject.SetActive(true);                  
                    state = EndStageState.HIDE_AND_DESTROY;
                }
                break;

            case EndStageState.HIDE_AND_DESTROY:
                hideAndDestroy();
                break;
        }	
	}

    /// <summary>
    /// True only after hideAndDestroy has moved the bars back to the right edge.
    /// </summary>
    public bool hasFinished()
    {
        return state == EndStageState.FINISHED;
    }

    /// <summary>
    /// Slides both bars from their current x back to 1 at the same speed as the intro. From 0.8
    /// this takes 0.25 s. It only sets FINISHED when the bars arrive.
    /// </summary>
    public void hideAndDestroy()
    {
        float xInicio = minorBar.viewportPositionX;
        Vector2 newInput = Vector2.MoveTowards(new Vector2(xInicio, 0),
            new Vector2(1, 0), Time.deltaTime * SPEED_BAR);
        majorBar.viewportPositionX = newInput.x;
        minorBar.viewportPositionX = newInput.x;

        if (Mathf.Approximately(majorBar.viewportPositionX, 1))
        {                        
            state = EndStageState.FINISHED;
        }
    }

    

    

    
}

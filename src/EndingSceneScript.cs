/*
 * Runs the closing sequence as a small state machine. StartEndingScene stops the background
 * particles, locks the player's controls, glides the player to (-250,0,0) and hides the shot HUD.
 * Update then waits for the background to finish unbuilding, pauses two seconds in evWait and
 * releases 100 tsurus while the fox fades. ChangeState runs a state's entry coroutine only when
 * the state actually changes, and evWait needs nextState set before it is entered. hasFinished
 * becomes true after the last release.
 */
using UnityEngine;
using System.Collections;

public class EndingSceneScript : MonoBehaviour {

    public enum EStates
    {
        evNone,
        evWait,
        evUnbuildBackground,
        evReleaseTsurus
    }

    /// <summary>
    /// Assigned in Start, so it stays null until an instance has started.
    /// </summary>
    public static EndingSceneScript instance;

    bool _hasFinished = false;
    public bool hasFinished { get { return _hasFinished; } }

    public FinalBossBackgroundScript foxBackground;
    public GameObject wideScreenBorderPrefab;
    WidescreenBordersScript wideScreenBordersScript;
    public GameObject ShotHUDGameObject;

    public FreeTsuruPoolScript freeTsuruPool;

    public RaposaScript raposa;

    public EStates currentState = EStates.evNone;
    public EStates nextState;

    public float timer = 0;
    public float waitTime = 0;

    void Start()
    {
        instance = this;
        wideScreenBordersScript = wideScreenBorderPrefab.GetComponent<WidescreenBordersScript>();
    }

    public void StartEndingScene()
    {
        foxBackground.StopParticles();
        ChangeState(EStates.evUnbuildBackground);
        HeroScript.player.isPausedControls = true;
        StartCoroutine(MovePlayerToCenter());
        ShotHUDGameObject.SetActive(false);
    }

    void Update()
    {
        switch (currentState)
        {
            case EStates.evNone:break;
            case EStates.evUnbuildBackground:
                {
                    // Polled every frame; once it returns true the state leaves
                    // evUnbuildBackground and the polling stops.
                    if (foxBackground.unbuildScenario())
                    {
                        nextState = EStates.evReleaseTsurus;
                        WaitAndChangeState(2);
                    }
                } break;

            case EStates.evReleaseTsurus:
                {


                } break;
            case EStates.evWait:
                {
                    // Counts seconds since WaitAndChangeState reset it; with waitTime 2, nextState
                    // is entered on the first frame past 2 s.
                    timer += Time.deltaTime;
                    if (timer > waitTime)
                    {
                        ChangeState(nextState);
                    }
                } break;
        }
    }

    public void ChangeState(EStates newState)
    {
        // Re-entering the current state is ignored, so an entry coroutine is never started twice
        // in a row.
        if (currentState != newState)
        {
            currentState = newState;
            switch (currentState)
            {
                case EStates.evNone:break;
                case EStates.evUnbuildBackground:
                    {
                        StartCoroutine(StartWideScreenBorders());
                    } break;

                case EStates.evReleaseTsurus:
                    {
                        StartCoroutine(ReleaseTsurus());
                    } break;
            }
        }
    }

    void WaitAndChangeState(float time)
    {

        waitTime = time;
        ChangeState(EStates.evWait);
        // Reset after entering evWait; if the state already was evWait, ChangeState does nothing,
        // but the wait still restarts from zero.
        timer = 0;
    }

    IEnumerator StartWideScreenBorders()
    {
        yield return new WaitForSeconds(5f);
        wideScreenBorderPrefab.SetActive(true);
    }

    IEnumerator MovePlayerToCenter()
    {
        // Moves at 200 units per second until within 0.1 units, so a 300-unit trip takes about 1.5
        // s.
        while(Vector3.Distance(HeroScript.player.transform.position, new Vector3(-250,0,0)) > 0.1f)
        {
            HeroScript.player.transform.position = Vector3.MoveTowards(HeroScript.player.transform.position, new Vector3(-250, 0, 0), Time.deltaTime*200);
            yield return null;
        }
    }

    IEnumerator ReleaseTsurus()
    {
        int numTsurus = 0;

        float delayTsurus = 1;
        while(numTsurus < 100)
        {
            freeTsuruPool.freeTsuru();
            numTsurus++;
            yield return new WaitForSeconds(delayTsurus);

            // After each release the delay shrinks by a random 0 to 0.1 s, with a floor of 0.1 s,
            // so releases speed up from one per second.
            delayTsurus = Mathf.Clamp(delayTsurus - Random.Range(0f, .1f), 0.1f, 1);

            // Passes 0.99 after the first release, 0.5 after the fiftieth and 0 after the
            // hundredth.
            raposa.FadeOut(1 - (numTsurus / 100.0f));
        }


        raposa.FadeOut(0);

        _hasFinished = true;
    }
}

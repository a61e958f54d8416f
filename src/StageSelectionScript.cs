/*
 * Plays the map cursor animation for the stage held in the static nextStage, then loads that
 * stage's scene in the background. Activation of the new scene is held back until ready becomes
 * true. nextStage is static, so a value set before this scene loads is still there when Start
 * runs.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;


public class StageSelectionScript : MonoBehaviour {

    public static Stage nextStage;
    public Stage currentNextStage;
    public Animator transitionAnimator;
    public Animator cursorAnimator;
    public Animator foxCursorAnimator;
    public UnityEngine.Audio.AudioMixerSnapshot snapshot;

    public bool ready = false;

    public enum Stage
    {
        MOUNTAINS_STAGE,
        FOREST_STAGE,
        VULCAN_STAGE,
        OCEAN_STAGE,
        ICE_STAGE,
        SPACE_STAGE,
        FINAL_STAGE
    }

	// Use this for initialization
	void Start () {
        currentNextStage = StageSelectionScript.nextStage;

        switch (currentNextStage)
        {
            case Stage.MOUNTAINS_STAGE:
                cursorAnimator.Play("IntroToMountains");
                foxCursorAnimator.Play("FoxIntroToNightmare");       
                StartCoroutine(loadStage("Stage_01"));
                break;
            case Stage.FOREST_STAGE:
                cursorAnimator.Play("MountainsToForest");
                StartCoroutine(loadStage("Stage_02"));
                break;
            case Stage.VULCAN_STAGE:
                cursorAnimator.Play("OceanToVulcan");
                // Only this route blends the audio mixer into snapshot, over 3 seconds.
                snapshot.TransitionTo(3f);
                StartCoroutine(loadStage("Stage_03"));
                break;
            case Stage.OCEAN_STAGE:
                cursorAnimator.Play("ForestToOcean");
                StartCoroutine(loadStage("Stage_04"));
                break;
            case Stage.SPACE_STAGE:
                cursorAnimator.Play("VulcanToSpace");
                StartCoroutine(loadStage("Stage_05"));
                break;
            case Stage.FINAL_STAGE:
                cursorAnimator.Play("SpaceToNightmare");
                StartCoroutine(loadStage("Stage_06"));
                break;
        }
    }


    /// <summary>
    /// With allowSceneActivation false, Unity loads the scene only partway and isDone stays false,
    /// so in practice the loop waits for ready. Activation is then allowed and the scene switches.
    /// </summary>
    IEnumerator loadStage(string stageName)
    {
        AsyncOperation async = SceneManager.LoadSceneAsync(stageName);
        async.allowSceneActivation = false;
        while (!async.isDone && !ready)
        {
            yield return null;
        }
        async.allowSceneActivation = true;

    }

	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Setting ready releases the scene that loadStage is holding.
    /// </summary>
    private void goToNextScene()
    {
        ready = true;
    }
}

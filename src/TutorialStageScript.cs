/*
 * Tutorial stage: the cannon is disabled at start. During normal play, the tutorial is finished
 * once tsuru is gone, which also covers a destroyed object through Unity's null comparison.
 * hasStartedEnd makes sure the finish is requested only once.
 */
using UnityEngine;

public class TutorialStageScript : StageScript
{
    public GameObject tsuru;

    public bool hasStartedEnd;

    #region StageScript implementation

    protected override void onStageStart()
    {
        HeroScript.player.isPausedCannon = true;
        hasStartedEnd = false;
    }

    protected override void onStageUpdate(float time)
    {
        if (tsuru == null && !hasStartedEnd)
        {
            MainStageScript.instance.finishTutorialStage();
            hasStartedEnd = true;
        }
    }
    #endregion
}

/*
 * Starts the nightmare stage's mountains-to-waves transition as soon as the enemy using this
 * delegate becomes active.
 */
using UnityEngine;

public class MakeWaveDelegateScript : EnemyDelegateScript {
  public NightmareStageScript nightmareStageScript;

  public override void onEnemyActive(EnemyScript enemy) {
    nightmareStageScript._StartTransitionMountainsToWaves();
  }
}

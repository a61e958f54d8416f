/*
 * Runs the ocean stage. Both checkpoint kinds call goToUnderwater, which clears objects behind the
 * checkpoint, jumps the enemy container, and sets the background layers to fixed underwater
 * positions. The boss background turns on once the enemy container passes x -9000 or the enemy
 * waves end. The seahorse boss either starts its intro or, on a boss checkpoint, starts straight
 * into the fight.
 */
using UnityEngine;
using UnityEngine.Audio;

public class OceanStageScript : StageScript {
  public GameObject wideScreen;

  public GameObject ground;
  public GameObject surface;
  public GameObject bg;
  public GameObject seaweeds;
  public GameObject lights;
  public GameObject chalkWaves;
  public GameObject bossBg;

  public AudioMixerSnapshot snapshot;
  public Animator backgroundAnimator;



  protected override void onCheckpoint(){
      goToUnderwater();
  }

  /// <summary>
  /// The activeSelf check means the threshold test only runs until bossBg has been shown once.
  /// </summary>
  protected override void onStageUpdate(float time) {
    if (!bossBg.activeSelf) {
        if (EnemiesScript.instance.transform.position.x < -9000) {
            bossBg.SetActive(true);
        }
    }
  }

  void goToUnderwater() {
    // diffX is the screen's right edge in world x minus the checkpoint's x;
    // EnemiesScript.gotoPosition then shifts the enemy container by that amount.
    float diffX = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint(Vector3.right).x;
    EnemiesScript.instance.destroyEnemiesBefore(checkpoint.transform.position.x);
    TriggerBaseScript.destroyTriggerBefore(checkpoint.transform.position.x);
    PowerUpScript.destroyPowerUpsBefore(checkpoint.transform.position.x);
    EnemiesScript.instance.gotoPosition(diffX);

    // The background animator is stopped and the surface layers hidden before the fixed underwater
    // positions are written.
    backgroundAnimator.enabled = false;

    surface.gameObject.SetActive(false);
    chalkWaves.gameObject.SetActive(false);

    seaweeds.gameObject.transform.position = new Vector3(-219, -64, seaweeds.gameObject.transform.position.z);
    ground.gameObject.transform.position = new Vector3(-236, -19, ground.gameObject.transform.position.z);
    bg.gameObject.transform.position = new Vector3(-227, -63, bg.gameObject.transform.position.z);
    lights.gameObject.transform.position = new Vector3(-227, 61, lights.gameObject.transform.position.z);
    chalkWaves.gameObject.SetActive(false);
  }

  protected override void onEnemiesEnd(){
      GameObject wideObj = Instantiate(wideScreen, Vector3.zero, Quaternion.identity);
      WidescreenBordersScript borders = wideObj.GetComponent<WidescreenBordersScript>();
      borders.willHideAutomatic = true;
      // The borders hide on their own after 10 seconds.
      borders.timeToHide = 10;
      bossBg.SetActive(true);
  }
  protected override void onBossCreated(){
      SeaHorseScript seahorse = bossEnemy as SeaHorseScript;
      // On a boss checkpoint the seahorse is activated and starts from its checkpoint state,
      // skipping the intro.
      if (startType == StageStartType.BOSS_CHECKPOINT) {
          seahorse.isActive = true;
          seahorse.StartOnCheckpoint();
      } else {
          seahorse.setEnemyActive();
          seahorse.StartPresentation();
      }

  }

  protected override bool onBossPresentation(float deltaTime, EnemyScript enemy){
      SeaHorseScript seahorse = bossEnemy as SeaHorseScript;
      // The hero is pulled toward (-800, 0, 0) at 200 units per second until the seahorse finishes
      // its intro.
      HeroScript.player.transform.position = Vector3.MoveTowards(HeroScript.player.transform.position, new Vector3(-800, 0, 0), deltaTime*200);

      if(seahorse.isOnPresentation()){
          return false;
      }

      return true;
  }

  protected override void onBossCheckpoint(){
      goToUnderwater();
      bossBg.SetActive(true);
      // After the underwater layout is set, the boss background is placed at x 480, y -15.
      bossBg.transform.position = new Vector3(480, -15, bossBg.transform.position.z);
  }

  protected override void onBossDefeated() {
  }

  public override void unlockScoreMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_06");
  }
  public override void unlockComboMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_07");
  }
  public override void unlockMasterMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_08");
  }

  public override void unlockPacifistAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_23");
  }
}

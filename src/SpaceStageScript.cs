/*
 * Runs the space stage. When the enemy waves end, it shows widescreen borders that hide after 4
 * seconds and starts the boss background's presentation. During the boss intro, the hero is pulled
 * into place and the four named tile movers are paused. A normal checkpoint advances the three
 * named movers by the time the skipped distance would take and clears objects behind it. A boss
 * checkpoint locks controls and jumps the boss background to its end state.
 */
using UnityEngine;

public class SpaceStageScript : StageScript {
  public GameObject wideScreenPrefab;

  public TilesSpritesMoverScript megaPlanets;
  public TilesSpritesMoverScript deathStar;
  public TilesSpritesMoverScript cabulosa;
  public TilesSpritesMoverScript estrelas;

  public GameObject spaceBossBackgroundPrefab;

  protected override void onEnemiesEnd(){
      GameObject wideObj = Instantiate(wideScreenPrefab, Vector3.zero, Quaternion.identity);
      WidescreenBordersScript wideScreen = wideObj.GetComponent<WidescreenBordersScript>();
      wideScreen.willHideAutomatic = true;
      wideScreen.timeToHide = 4;
      spaceBossBackgroundPrefab.SetActive(true);
      spaceBossBackgroundPrefab.GetComponent<SpaceBossBackgroundScript>().presentation();
  }

  /// <summary>
  /// The boss background is activated and the movers paused on every call. The method returns true
  /// once the DarkHeroScript enemy leaves its intro.
  /// </summary>
  protected override bool onBossPresentation(float deltaTime, EnemyScript enemy){
      HeroScript.player.transform.position =
          Vector3.MoveTowards(HeroScript.player.transform.position, new Vector3(-250, 0, 0), deltaTime*200);
      
      DarkHeroScript darkHero = enemy as DarkHeroScript;

      spaceBossBackgroundPrefab.SetActive(true);
      stopTileSpriteMovers();

      if(darkHero.isOnPresentation()){
          return false;
      }

      return true;
  }

  protected override void onCheckpoint(){
      // For example, a checkpoint at 3000 with the right screen edge at 400 gives diffX -2600.
      // With speed 100 that is a 26-second skip, applied to each mover in proportion to its own
      // speed.
      float diffX = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint(Vector3.right).x;
      float timeFwd = Mathf.Abs(diffX/EnemiesScript.instance.speed);

      megaPlanets.postOffset(timeFwd*megaPlanets.speed);
      cabulosa.postOffset(timeFwd*cabulosa.speed);
      deathStar.postOffset(timeFwd*deathStar.speed);

      EnemiesScript.instance.destroyEnemiesBefore(checkpoint.transform.position.x);
      TriggerBaseScript.destroyTriggerBefore(checkpoint.transform.position.x);
      PowerUpScript.destroyPowerUpsBefore(checkpoint.transform.position.x);
      EnemiesScript.instance.gotoPosition(diffX);
  }
  protected override void onBossCreated(){
      DarkHeroScript darkHero = bossEnemy as DarkHeroScript;

      // A boss checkpoint starts the fight immediately; otherwise the intro plays first.
      if (startType == StageStartType.BOSS_CHECKPOINT) {
          darkHero.startBattleNow();
      } else {
          darkHero.startPresentation();
      }
  }

  protected override void onBossCheckpoint(){
      HeroScript.player.isPausedControls = true;

      spaceBossBackgroundPrefab.SetActive(true);
      spaceBossBackgroundPrefab.GetComponent<SpaceBossBackgroundScript>().endPresentation();

      stopTileSpriteMovers();
  }

  /// <summary>
  /// Pausing only sets isPaused on the four movers; resumeTileSpriteMovers clears it again.
  /// </summary>
  public void stopTileSpriteMovers(){
      megaPlanets.isPaused = true;
      cabulosa.isPaused = true;
      deathStar.isPaused = true;
      estrelas.isPaused = true;
  }

  public void resumeTileSpriteMovers(){
      megaPlanets.isPaused = false;
      cabulosa.isPaused = false;
      deathStar.isPaused = false;
      estrelas.isPaused = false;
  }

  public override void unlockScoreMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_12");
  }
  public override void unlockComboMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_13");
  }
  public override void unlockMasterMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_14");
  }

  public override void unlockPacifistAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_25");
  }
}

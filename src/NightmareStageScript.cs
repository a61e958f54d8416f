/*
 * Runs the final stage's background. On start it collects the background's tile movers and sprite
 * renderers and puts every renderer on a grayscale shader. Update then raises the shader's
 * _EffectAmount as the enemy container moves along x. Four coroutines, each started through a
 * public wrapper, slide layers in and out and switch them on or off; each one moves layers that an
 * earlier one switched on (waves, then cave, then stars). Checkpoint hooks fast-forward the movers
 * and rebuild the cave layout. onEnemiesEnd stores the border object in wideObj, which
 * onBossPresentation needs later, so onEnemiesEnd must run first.
 */
using System.Collections;
using UnityEngine;

public class NightmareStageScript : StageScript {
  public GameObject wideScreenPrefab;

  /// <summary>
  /// If left empty in the inspector, GetAllTileSpritesMovers fills this once from
  /// nightmareBackgroundPrefab, inactive children included.
  /// </summary>
  public TilesSpritesMoverScript[] tilesSpritesMoverScripts;

  /// <summary>
  /// Filled lazily with every SpriteRenderer under nightmareBackgroundPrefab, inactive ones
  /// included, plus greenboard's renderer appended as the last entry.
  /// </summary>
  public SpriteRenderer[] backgroundSpriteRenderers;

  public GameObject nightmareBackgroundPrefab;

  public GameObject middleClouds;
  public GameObject bottomClouds;
  public GameObject farClouds;
  public GameObject mountainChain;
  public GameObject bottomWave;
  public GameObject topWave;

  public GameObject caveStalagmites;
  public GameObject caveStalagtites;

  public GameObject stars;
  public GameObject bigNearestClouds;
  public GameObject galaxias;
  public GameObject greenboard;

  public GameObject finalBossBackgroundPrefab;

  /// <summary>
  /// The movers are cached before IntoGray, which caches the renderers and starts the gray ramp.
  /// </summary>
  protected override void onStageStart(){
    GetAllTileSpritesMovers();
    IntoGray();
  }

  void GetAllTileSpritesMovers() {
    
    // The lookup runs only while the array is empty, so an inspector-assigned array is kept. The
    // repeat calls from onCheckpoint and onBossCheckpoint reuse the first result.
    if(tilesSpritesMoverScripts.Length == 0){
      tilesSpritesMoverScripts = nightmareBackgroundPrefab.GetComponentsInChildren<TilesSpritesMoverScript>(true);
    }
  }
  void GetAllBackgroundSpriteRenderers() {
    
    if(backgroundSpriteRenderers.Length == 0){
      backgroundSpriteRenderers =  nightmareBackgroundPrefab.GetComponentsInChildren<SpriteRenderer>(true);
      // The array grows by one slot so greenboard also gets the grayscale shader. For example, 12
      // found renderers become 13, and greenboard goes at index 12.
      System.Array.Resize(ref backgroundSpriteRenderers, backgroundSpriteRenderers.Length + 1);
      backgroundSpriteRenderers[backgroundSpriteRenderers.Length - 1] = greenboard.GetComponent<SpriteRenderer>();
    }
  }

  /// <summary>
  /// IntoGray sets this. It is cleared when the effect reaches 1, when no EnemiesScript instance
  /// exists, or in onBossCheckpoint.
  /// </summary>
  public bool isTurningGrey = false;
  void Update() {
      if (isTurningGrey) {
        // Without the enemy container there is no position to read, so the ramp stops instead of
        // throwing.
        if(EnemiesScript.instance == null){
          isTurningGrey = false;
          return;
        }
          // The distance travelled is |x|, clamped to the range 0 to limit.
          float heroPosition = Mathf.Clamp(
              Mathf.Abs(EnemiesScript.instance.transform.position.x),
              0, EnemiesScript.instance.limit);
          // Full effect comes at half the limit. With limit 2000, x = -500 gives 500/1000 = 0.5,
          // and any |x| of 1000 or more gives 1, which also ends the ramp.
          float effectValue = Mathf.Clamp(heroPosition / (EnemiesScript.instance.limit*0.5f), 0, 1);

          updateGrayScale(effectValue);

          if (effectValue >= 1) {
              isTurningGrey = false;
          }
          
      }
  }

  /// <summary>
  /// Each wrapper starts a new coroutine on this component. Calling the same wrapper twice runs two
  /// loops that move the same layers at the same time.
  /// </summary>
  public void _StartTransitionMountainsToWaves() {
    StartCoroutine(StartTransitionMountainsToWaves());
  }

  public void _StartTransitionWaveToCave() {
    StartCoroutine(StartTransitionWaveToCave());
  }

  public void _StartTransitionCaveToSpace() {
    StartCoroutine(StartTransitionCaveToSpace());

  }

  public void _StartTransitionEndSpace() {
    StartCoroutine(StartTransitionEndSpace());
  }

  /// <summary>
  /// Each loop pass starts by assuming it is finished, and any layer not yet past its threshold
  /// sets shouldEnd back to false. The loop therefore ends only when every layer has arrived. Steps
  /// are speed times deltaTime, so a layer can pass its threshold by up to one frame's step.
  /// </summary>
  IEnumerator StartTransitionMountainsToWaves() {
    bool shouldEnd = false;

    topWave.SetActive(true);
    bottomWave.SetActive(true);

    while (!shouldEnd) {
      shouldEnd = true;
      // The mountain check uses world y, while the wave checks use local y. Translate moves along
      // each object's own up axis at 60 units per second.
      if (mountainChain.transform.position.y > -650) {
        mountainChain.transform.Translate(Vector3.up*-1*60*Time.deltaTime);
        shouldEnd = false;
      }
      if (topWave.transform.localPosition.y > 365) {
        topWave.transform.Translate(Vector3.up*60*Time.deltaTime);
        shouldEnd = false;
      }

      if (bottomWave.transform.localPosition.y < -365) {
        bottomWave.transform.Translate(Vector3.up*60*Time.deltaTime);
        shouldEnd = false;
      }

      // Far and bottom clouds drift down at 60 units per second for as long as any other layer is
      // still moving, then they are hidden.
      farClouds.transform.Translate(Vector3.up*-60*Time.deltaTime);
      bottomClouds.transform.Translate(Vector3.up*-60*Time.deltaTime);


      yield return null;
    }

    farClouds.SetActive(false);
    bottomClouds.SetActive(false);
  }

  /// <summary>
  /// This is the slower 15 units per second phase. The waves move until they pass local y of ±549
  /// while both cave layers close in to local y 0. The waves are hidden once all four stop.
  /// </summary>
  IEnumerator StartTransitionWaveToCave() {
    bool shouldEnd = false;

    caveStalagmites.SetActive(true);
    caveStalagtites.SetActive(true);

    while (!shouldEnd) {
      shouldEnd = true;
      if (topWave.transform.localPosition.y < 549) {
        topWave.transform.Translate(Vector3.up*-15*Time.deltaTime);
        shouldEnd = false;
      }
      if (bottomWave.transform.localPosition.y > -549) {
        bottomWave.transform.Translate(Vector3.up*-15*Time.deltaTime);
        shouldEnd = false;
      }

      if (caveStalagmites.transform.localPosition.y < 0) {
        caveStalagmites.transform.Translate(Vector3.up*15*Time.deltaTime);
        shouldEnd = false;
      }
      if (caveStalagtites.transform.localPosition.y > 0) {
        caveStalagtites.transform.Translate(Vector3.up*-15*Time.deltaTime);
        shouldEnd = false;
      }


      yield return null;
    }


    topWave.SetActive(false);
    bottomWave.SetActive(false);
  }

  /// <summary>
  /// There are two phases. First, both cave layers move apart at 5 units per second until they pass
  /// -218 and 208. After a half-second pause, the middle clouds rise to local y 500, and the stars
  /// and nearest clouds rise together at 200 units per second.
  /// </summary>
  IEnumerator StartTransitionCaveToSpace() {
    bool shouldEnd = false;

    while (!shouldEnd) {
      shouldEnd = true;
      if (caveStalagmites.transform.localPosition.y > -218) {
        caveStalagmites.transform.Translate(Vector3.up*-5*Time.deltaTime);
        shouldEnd = false;
      }
      if (caveStalagtites.transform.localPosition.y < 208) {
        caveStalagtites.transform.Translate(Vector3.up*5*Time.deltaTime);
        shouldEnd = false;
      }

      yield return null;
    }

    yield return new WaitForSeconds(0.5f);

    // shouldEnd is still true from the first loop, so it must be reset or the second loop would
    // never run.
    shouldEnd = false;
    bigNearestClouds.SetActive(true);
    stars.SetActive(true);
    while (!shouldEnd) {
      shouldEnd = true;
      if (middleClouds.transform.localPosition.y < 500) {
        middleClouds.transform.Translate(Vector3.up*200*Time.deltaTime);
        shouldEnd = false;
      }
      if (stars.transform.localPosition.y < 0) {
        stars.transform.Translate(Vector3.up*200*Time.deltaTime);
        // The nearest clouds have no threshold of their own; they move exactly as far as the
        // stars.
        bigNearestClouds.transform.Translate(Vector3.up*200*Time.deltaTime);
        shouldEnd = false;
      }

      yield return null;
    }

    // The cave layers are hidden here; onCheckpoint moves them back to y 0 and reactivates them.
    bigNearestClouds.SetActive(false);
    caveStalagmites.SetActive(false);
    caveStalagtites.SetActive(false);

  }

  /// <summary>
  /// Every star and galaxy sprite loses 0.1 alpha per second, so a fully opaque sprite takes about
  /// 10 seconds to fade. The last step can push alpha slightly below 0. With no renderers at all,
  /// the loop ends after one frame.
  /// </summary>
  IEnumerator StartTransitionEndSpace() {
    bool shouldEnd = false;

    // includeInactive is true, so children that are currently inactive also fade.
    SpriteRenderer[] starRenders = stars.GetComponentsInChildren<SpriteRenderer>(true);
    SpriteRenderer[] galaxyRenders = galaxias.GetComponentsInChildren<SpriteRenderer>(true);

    while (!shouldEnd) {
      shouldEnd = true;
      foreach(SpriteRenderer render in starRenders) {
        if (render.color.a > 0) {
          render.color = new Color(render.color.r, render.color.g, render.color.b, render.color.a - (Time.deltaTime*0.1f));
          shouldEnd = false;
        }
      }
      foreach(SpriteRenderer render in galaxyRenders) {
        if (render.color.a > 0) {
          render.color = new Color(render.color.r, render.color.g, render.color.b, render.color.a - (Time.deltaTime*0.1f));
          shouldEnd = false;
        }
      }

      yield return null;
    }
    
    stars.SetActive(false);
    galaxias.SetActive(false);
  }

  protected override void onEnemiesEnd(){
      // The border object is kept in wideObj so that onBossPresentation can set its hide timing
      // once the boss intro ends.
      wideObj = Instantiate(wideScreenPrefab, Vector3.zero, Quaternion.identity);
      WidescreenBordersScript wideScreen = wideObj.GetComponent<WidescreenBordersScript>();
      finalBossBackgroundPrefab.SetActive(true);
      // The boss background's position is reset before its presentation starts.
      finalBossBackgroundPrefab.GetComponent<FinalBossBackgroundScript>().setInitialPosition();
      finalBossBackgroundPrefab.GetComponent<FinalBossBackgroundScript>().presentation();
  }

  GameObject wideObj;

  /// <summary>
  /// This is called repeatedly during the intro. Each call moves the hero toward (-250, 0, 0) at
  /// 200 units per second and pauses all movers. It returns false while the boss is still
  /// presenting. Once the intro is done, it sets the borders to hide after 0.1 seconds and returns
  /// true. The enemy must be a RaposaScript, and wideObj must already exist.
  /// </summary>
  protected override bool onBossPresentation(float deltaTime, EnemyScript enemy){
      HeroScript.player.transform.position = Vector3.MoveTowards(HeroScript.player.transform.position, new Vector3(-250, 0, 0), deltaTime*200);
      RaposaScript raposa = enemy as RaposaScript;

      stopTileSpriteMovers();

      if(raposa.isOnPresentation()){
          return false;
      }

      WidescreenBordersScript wideScreen = wideObj.GetComponent<WidescreenBordersScript>();
      wideScreen.willHideAutomatic = true;
      wideScreen.timeToHide = 0.1f;
      return true;
  }

  protected override void onCheckpoint(){
      // diffX is the screen's right edge in world x minus the checkpoint's x. For example, a
      // checkpoint at 3000 with the edge at 400 gives -2600. With speed 100, timeFwd is 26
      // seconds, and each mover is advanced by 26 times its own speed.
      float diffX = -checkpoint.transform.position.x + Camera.main.ViewportToWorldPoint(Vector3.right).x;
      float timeFwd = Mathf.Abs(diffX/EnemiesScript.instance.speed);
      GetAllTileSpritesMovers();
      foreach(TilesSpritesMoverScript mover in tilesSpritesMoverScripts){
          mover.postOffset(timeFwd*mover.speed);
      }

      farClouds.SetActive(false);
      bottomClouds.SetActive(false);
      // Both cave layers are set to local y 0, the closed layout that StartTransitionWaveToCave
      // ends in.
      caveStalagmites.transform.localPosition = new Vector3(caveStalagmites.transform.localPosition.x, 0, caveStalagmites.transform.localPosition.z);
      caveStalagtites.transform.localPosition = new Vector3(caveStalagtites.transform.localPosition.x, 0, caveStalagtites.transform.localPosition.z);

      caveStalagmites.SetActive(true);
      caveStalagtites.SetActive(true);

      // Enemies, triggers and power-ups behind the checkpoint are cleared before the enemy
      // container jumps by diffX. The gray ramp then restarts from the new position.
      EnemiesScript.instance.destroyEnemiesBefore(checkpoint.transform.position.x);
      TriggerBaseScript.destroyTriggerBefore(checkpoint.transform.position.x);
      PowerUpScript.destroyPowerUpsBefore(checkpoint.transform.position.x);
      EnemiesScript.instance.gotoPosition(diffX);
      IntoGray();
  }
  protected override void onBossCreated(){
      // The boss is turned half a turn around the world up axis.
      bossEnemy.gameObject.transform.Rotate(Vector3.up, 180);
  }

  /// <summary>
  /// The boss checkpoint skips the intro. Controls are locked, the boss background jumps to its end
  /// state, the movers are switched off, and the gray is forced to 1. isTurningGrey is cleared so
  /// Update cannot lower it again.
  /// </summary>
  protected override void onBossCheckpoint(){
      HeroScript.player.isPausedControls = true;

      finalBossBackgroundPrefab.SetActive(true);
      finalBossBackgroundPrefab.GetComponent<FinalBossBackgroundScript>().endPresentation();

      GetAllTileSpritesMovers();
      deactivateTileSpriteMovers();
      updateGrayScale(1);
      isTurningGrey = false;
  }

  /// <summary>
  /// Unlike stopTileSpriteMovers, which only sets isPaused, this disables each mover's GameObject.
  /// </summary>
  public void deactivateTileSpriteMovers(){
      foreach(TilesSpritesMoverScript mover in tilesSpritesMoverScripts){
            mover.gameObject.SetActive(false);
      }
  }

  public void stopTileSpriteMovers(){
      foreach(TilesSpritesMoverScript mover in tilesSpritesMoverScripts){
            mover.isPaused = true;
      }
  }

  /// <summary>
  /// Only the middle cloud mover is unpaused, at speed 60. speedMiddleCloudSpriteMover does the
  /// same at 120.
  /// </summary>
  public void slowMiddleCloudSpriteMover(){
      middleClouds.GetComponent<TilesSpritesMoverScript>().isPaused = false;
      middleClouds.GetComponent<TilesSpritesMoverScript>().speed = 60;
  }

  public void speedMiddleCloudSpriteMover(){
      middleClouds.GetComponent<TilesSpritesMoverScript>().isPaused = false;
      middleClouds.GetComponent<TilesSpritesMoverScript>().speed = 120;
  }

  public void resumeTileSpriteMovers(){
      foreach(TilesSpritesMoverScript mover in tilesSpritesMoverScripts){
            mover.isPaused = false;
      }
  }

  /// <summary>
  /// The order matters: renderers are cached, their shaders are swapped, and only then does Update
  /// start driving the effect.
  /// </summary>
  public void IntoGray() {
    GetAllBackgroundSpriteRenderers();
    changeBackgroundShaders();
    isTurningGrey = true;
  }

  public void changeBackgroundShaders() {
      foreach(SpriteRenderer render in backgroundSpriteRenderers){
            // Reading render.material gives each renderer its own material instance, so the shader
            // swap does not touch any shared material asset.
            render.material.shader = Shader.Find("Sprites/GrayScale");
            render.material.SetFloat("_EffectAmount", 1);
      }
  }

  /// <summary>
  /// The factor is passed straight to every cached renderer. Update keeps it between 0 and 1.
  /// </summary>
  public void updateGrayScale(float factor) {
      foreach(SpriteRenderer render in backgroundSpriteRenderers){
            render.material.SetFloat("_EffectAmount", factor);
      }
  }

  /// <summary>
  /// Each medal override unlocks one fixed achievement ID.
  /// </summary>
  public override void unlockScoreMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_15");
  }
  public override void unlockComboMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_16");
  }
  public override void unlockMasterMedalAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_17");
  }
  /// <summary>
  /// Three steps run in order. The stage-clear achievement is unlocked and the game is marked
  /// finished. Then one achievement is picked by the stored power-up value: 0, 1, 2, 4, 5 and 6
  /// each map to one ID, and any other value unlocks nothing. A further achievement is unlocked
  /// only when no credit was lost.
  /// </summary>
  protected override void onBossDefeated() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_18");
      GamePersistenceScript.setHasFinishedGame();
      switch(GamePersistenceScript.getCurrentPowerUpAchievement()) {
        case 0 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_34");
        break;
        case 1 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_35");
        break;
        case 2 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_36");
        break;
        case 4 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_37");
        break;
        case 5 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_38");
        break;
        case 6 :
            SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_39");
        break;
    }
      if (!GamePersistenceScript.hasLostCredit()) {
        SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_41");
      }
  }

  public override void unlockPacifistAchievement() {
      SteamAchievementsScript.instance.UnlockSteamAchievement("achievement_26");
  }
}

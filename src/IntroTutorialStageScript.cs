/*
 * Runs a scripted intro sequence as a state machine that moves through seven states in enum order,
 * from the companions' run to the fox attack. Update polls per-frame conditions and moves the
 * flare each frame. changeState runs one-time entry actions when the state really changes.
 * Coroutines started from Update or changeState animate the player, companions, barriers and
 * friend, and most end by calling changeState for the next state. hasRun stops a run coroutine
 * from being started again on later frames, and shouldEnd, set last, makes Update load the
 * StageSelection scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public class IntroTutorialStageScript : StageScript
{
    /// <summary>
    /// Companions set playing in Start, stopped on evRunBarrier and, on evShowBarrier, scanned for
    /// the one flagged shouldSurvive.
    /// </summary>
    public TsuruCompanionScript[] TsuruCompanions;
    /// <summary>
    /// The last companion with shouldSurvive set when evShowBarrier is entered; showBarrier reads
    /// it without a null check, so at least one companion must have the flag.
    /// </summary>
    private TsuruCompanionScript championTsuru;

    /// <summary>
    /// Update and changeState both switch on these states, and the sequence uses them in declared
    /// order.
    /// </summary>
    public enum EStates
    {
        evTsuruRunning,
        evRunBarrier,
        evShowBarrier,
        evRunTripleBarrier,
        evTripleBarrier,
        evRunFoxAttack,
        evFoxAttack,
    }

    /// <summary>
    /// Public, so the starting state comes from the inspector value; an enum field left unset holds
    /// the first member, evTsuruRunning.
    /// </summary>
    public EStates currentState;

    public WidescreenBordersScript wideScreenBorders;

    public float cameraRunSpeed;
    /// <summary>
    /// Set true inside each run coroutine before its first yield, so the matching Update case
    /// starts it only once; changeState clears it when entering evRunTripleBarrier and
    /// evRunFoxAttack.
    /// </summary>
    private bool hasRun;
    /// <summary>
    /// Set only at the end of showFoxAttack; while evFoxAttack is active, Update then loads the
    /// next scene.
    /// </summary>
    private bool shouldEnd;

    public TilesSpritesMoverScript[] cloudTilesMover;
    public GreatEvilBarrierScript evilBarrier;
    public float barrierSpeed;
    public GameObject moisesBarbudo;
    public GameObject normalRoulette;
    public GameObject normalRouletteToHero;
    public HeroFriendScript heroFriend;
    public GameObject tripleEvilBarrier;

    /// <summary>
    /// Overwritten in Start with every GreatEvilBarrierScript under tripleEvilBarrier;
    /// showTripleBarrier uses element 0 for screen checks and aiming.
    /// </summary>
    public GreatEvilBarrierScript[] tripleEvilBarriers;

    private HeroScript player;
    public GameObject raposaDummyPrefab;
    /// <summary>
    /// Replaced in Start with the cannons found under raposaDummyPrefab, which raposaDummyShot
    /// fires together.
    /// </summary>
    public CannonScript[] raposaDummyCannonPrefab;
    public GameObject heroTsuruPrefab;
    public GameObject evilFlare;
    /// <summary>
    /// Per-state left limits for the flare; indexFlare is raised once on entry to each of the last
    /// five states, reaching 5, so this array needs at least six entries.
    /// </summary>
    public float[] minXPositionFlare;
    public int indexFlare;
    public float flareSpeed;

    public GameObject scoreHUD;
    public GameObject shotHUD;

    // Use this for initialization
    private void Start()
    {
        // The player starts hidden with its cannon paused; showBarrier makes it visible and
        // re-enables the cannon later.
        player = HeroScript.player;
        player.isPausedCannon = true;
        player.setVisible(false);
        wideScreenBorders.fadeOut = true;
        foreach (TsuruCompanionScript tsuru in TsuruCompanions)
        {
            tsuru.changeState(TsuruCompanionScript.EStates.evPlaying);
        }

        // Looked up here rather than set in the inspector, so every barrier below the parent
        // object takes part in the triple-barrier step.
        tripleEvilBarriers = tripleEvilBarrier.GetComponentsInChildren<GreatEvilBarrierScript>();
        indexFlare = 0;
        shouldEnd = false;
        scoreHUD.SetActive(false);
        shotHUD.SetActive(false);

        raposaDummyCannonPrefab = raposaDummyPrefab.GetComponentsInChildren<CannonScript>();
        // The value 1 stored under this key is read by other code; showBarrier stores a second key
        // the same way.
        PlayerPrefs.SetInt("EntryTsuru", 1);
    }

    // Update is called once per frame
    private void Update()
    {
        // Every state except evTsuruRunning also slides the flare left each frame until its x is
        // no more than minXPositionFlare[indexFlare]; the limit changes as indexFlare rises.
        switch (currentState)
        {
            case EStates.evTsuruRunning:
                player.setVisible(false);
                // The 0.75 check only clears the border fade flag; the run begins only when the
                // 0.9 check also passes and every companion reports being off screen.
                if (player.isOnHorizontalPositionOfScreenReverse(0.75f))
                {
                    wideScreenBorders.fadeOut = false;
                    if (player.isOnHorizontalPositionOfScreenReverse(0.9f))
                    {
                        // A single companion still on screen keeps the state in evTsuruRunning for
                        // another frame.
                        var allOut = true;
                        foreach (TsuruCompanionScript tsuru in TsuruCompanions)
                        {
                            if (!tsuru.isOutOfScreen()) allOut = false;
                        }

                        if (allOut)
                        {
                            changeState(EStates.evRunBarrier);
                        }
                    }
                }

                break;

            case EStates.evRunBarrier:
                if (!hasRun)
                {
                    // StartCoroutine runs runToBarrier up to its first yield at once, so hasRun is
                    // already true on the next frame.
                    StartCoroutine(runToBarrier());
                }

                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                break;
            case EStates.evShowBarrier:

                // Polled every frame; the barrier reacts and the next run starts as soon as the
                // player reaches this screen position.
                if (player.isOnHorizontalPositionOfScreenReverse(0.9f))
                {
                    evilBarrier.passedThrough();
                    changeState(EStates.evRunTripleBarrier);
                }

                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                break;

            case EStates.evRunTripleBarrier:
                if (!hasRun)
                {
                    StartCoroutine(runToTripleBarrier());
                }

                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                break;
            case EStates.evTripleBarrier:

                // Same gate as evShowBarrier, but every child barrier reacts before the fox-attack
                // run begins.
                if (player.isOnHorizontalPositionOfScreenReverse(0.9f))
                {
                    foreach (GreatEvilBarrierScript barreira in tripleEvilBarriers)
                    {
                        barreira.passedThrough();
                    }

                    changeState(EStates.evRunFoxAttack);
                }

                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                break;

            case EStates.evRunFoxAttack:
                if (!hasRun)
                {
                    StartCoroutine(runToFoxAttack());
                }

                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                break;

            case EStates.evFoxAttack:
                if (evilFlare.transform.position.x > minXPositionFlare[indexFlare])
                {
                    evilFlare.transform.Translate(Vector3.right * -flareSpeed * Time.deltaTime);
                }

                // Checked each frame; shouldEnd becomes true only after showFoxAttack finishes.
                if (shouldEnd)
                {
                    SceneManager.LoadScene("StageSelection");
                }

                break;
        }
    }

    /// <summary>
    /// Applies entry actions only when newState differs from the current state, so repeated calls
    /// with the same state do nothing.
    /// </summary>
    private void changeState(EStates newState)
    {
        if (!currentState.Equals(newState))
        {
            currentState = newState;
            switch (currentState)
            {
                case EStates.evTsuruRunning:
                    break;
                // Turns the cloud movers on and takes control away from the player and companions;
                // runToBarrier, started from Update, then raises the cloud speed.
                case EStates.evRunBarrier:

                    foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
                    {
                        tiles.enabled = true;
                    }

                    player.isPausedControls = true;
                    wideScreenBorders.fadeOut = false;
                    foreach (TsuruCompanionScript tsuru in TsuruCompanions)
                    {
                        tsuru.changeState(TsuruCompanionScript.EStates.evNone);
                    }

                    break;
                // Enables every companion's collider, but only shouldSurvive companions get the
                // barrier and start running.
                case EStates.evShowBarrier:
                    foreach (TsuruCompanionScript tsuru in TsuruCompanions)
                    {
                        tsuru.GetComponent<Collider>().enabled = true;
                        if (tsuru.shouldSurvive == true)
                        {
                            tsuru.evilBarrier = evilBarrier;
                            championTsuru = tsuru;
                            tsuru.changeState(TsuruCompanionScript.EStates.evRunning);
                        }
                    }

                    // Hides the hero tsuru until showBarrier shows it again, just before the
                    // player takes its place.
                    heroTsuruPrefab.GetComponent<HeroTsuruScript>().setVisible(false);
                    PlayerPrefs.SetInt("EntryHeroi", 1);
                    StartCoroutine(showBarrier());
                    indexFlare++;
                    break;

                // Each run step adds cameraRunSpeed to the cloud speed; for the first run this is
                // done in runToBarrier instead, and showBarrier and showTripleBarrier take it back
                // off.
                case EStates.evRunTripleBarrier:
                    foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
                    {
                        tiles.speed += cameraRunSpeed;
                    }

                    player.isPausedControls = true;
                    wideScreenBorders.fadeOut = false;
                    player.isPausedCannon = true;

                    heroFriend.changeState(HeroFriendScript.EStates.evNone);
                    // Cleared so Update starts runToTripleBarrier; runToBarrier left it true.
                    hasRun = false;
                    indexFlare++;
                    break;

                // Entered from the end of runToTripleBarrier; showTripleBarrier drives this step
                // and returns control to the player.
                case EStates.evTripleBarrier:
                    StartCoroutine(showTripleBarrier());
                    indexFlare++;
                    break;

                // Same entry steps as evRunTripleBarrier, with hasRun cleared so Update starts
                // runToFoxAttack.
                case EStates.evRunFoxAttack:
                    foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
                    {
                        tiles.speed += cameraRunSpeed;
                    }

                    player.isPausedControls = true;
                    wideScreenBorders.fadeOut = false;
                    player.isPausedCannon = true;

                    heroFriend.changeState(HeroFriendScript.EStates.evNone);
                    hasRun = false;
                    indexFlare++;
                    break;

                case EStates.evFoxAttack:
                    StartCoroutine(showFoxAttack());
                    indexFlare++;
                    break;
            }
        }
    }

    /// <summary>
    /// Scrolls the scene by moving the player left at cameraRunSpeed and the companions at 0.7 of
    /// that speed until the player is at the left edge, then enters evShowBarrier.
    /// </summary>
    private System.Collections.IEnumerator runToBarrier()
    {
        foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
        {
            tiles.speed += cameraRunSpeed;
        }

        hasRun = true;
        int i = 0;
        // The trail is switched back on by showBarrier after the player becomes visible.
        player.trail.transform.parent.gameObject.SetActive(false);
        // i caps the loop at 1000 frames in case the player never reaches the left edge; the loops
        // in runToTripleBarrier and runToFoxAttack have the same cap.
        while (!player.isOnTheLeftOfTheScreen() && i < 1000)
        {
            player.transform.Translate(Vector3.right * cameraRunSpeed * -1 * Time.deltaTime);
            foreach (TsuruCompanionScript tsuru in TsuruCompanions)
            {
                tsuru.transform.Translate(Vector3.right * cameraRunSpeed * -0.7f * Time.deltaTime);
            }

            i++;
            yield return null;
        }

        changeState(EStates.evShowBarrier);
    }

    /// <summary>
    /// Moves the single barrier and the player left together until the player reaches the left
    /// edge, then glides the friend to (-350, 0) within 1 unit before entering evTripleBarrier.
    /// </summary>
    private System.Collections.IEnumerator runToTripleBarrier()
    {
        hasRun = true;
        int i = 0;

        player.trail.transform.parent.gameObject.SetActive(false);
        while (!player.isOnTheLeftOfTheScreen() && i < 1000)
        {
            // The barrier moves at the player's speed so the gap between them stays the same
            // during the run.
            evilBarrier.transform.position += Vector3.right * cameraRunSpeed * -1 * Time.deltaTime;
            player.transform.Translate(Vector3.right * cameraRunSpeed * -1 * Time.deltaTime);

            i++;
            yield return null;
        }

        heroFriend.trail.transform.parent.gameObject.SetActive(false);
        // Only x and y matter here, because the target keeps the friend's own z; MoveTowards stops
        // at the target, so the loop ends.
        while (Vector3.Distance(heroFriend.transform.position,
                   new Vector3(-350, 0, heroFriend.transform.position.z)) > 1)
        {
            heroFriend.transform.position = Vector3.MoveTowards(heroFriend.transform.position,
                new Vector3(-350, 0, heroFriend.transform.position.z), heroFriend.speed * Time.deltaTime);
            yield return null;
        }

        changeState(EStates.evTripleBarrier);
    }

    /// <summary>
    /// Moves the triple barrier with the player to the left edge, then keeps moving the player
    /// until x is at most -700, then places the friend at (-350, 0) and enters evFoxAttack.
    /// </summary>
    private System.Collections.IEnumerator runToFoxAttack()
    {
        hasRun = true;
        int i = 0;
        player.trail.transform.parent.gameObject.SetActive(false);
        while (!player.isOnTheLeftOfTheScreen() && i < 1000)
        {
            tripleEvilBarrier.transform.position +=
                Vector3.right * cameraRunSpeed * -1 * Time.deltaTime;
            player.transform.Translate(Vector3.right * cameraRunSpeed * -1 * Time.deltaTime);

            i++;
            yield return null;
        }

        while (player.transform.position.x > -700)
        {
            player.transform.Translate(Vector3.right * cameraRunSpeed * -1 * Time.deltaTime);

            yield return null;
        }

        heroFriend.trail.transform.parent.gameObject.SetActive(false);
        while (Vector3.Distance(heroFriend.transform.position,
                   new Vector3(-350, 0, heroFriend.transform.position.z)) > 1)
        {
            heroFriend.transform.position = Vector3.MoveTowards(heroFriend.transform.position,
                new Vector3(-350, 0, heroFriend.transform.position.z), heroFriend.speed * Time.deltaTime);
            yield return null;
        }

        changeState(EStates.evFoxAttack);
    }

    /// <summary>
    /// Plays the power-up sequence after the first barrier: the barrier slides in, the champion
    /// moves to (-350, 0), the bearded figure rises, one roulette turns the champion into the
    /// friend, and a second roulette hands control back to the player.
    /// </summary>
    private System.Collections.IEnumerator showBarrier()
    {
        heroFriend.trail.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // After a 3-second wait, slides the barrier left at barrierSpeed while the screen check
        // holds.
        while (evilBarrier.isOnHorizontalPositionOfScreenReverse(0.85f))
        {
            evilBarrier.transform.position += Vector3.right * -1 * barrierSpeed * Time.deltaTime;
            yield return null;
        }

        while (Vector3.Distance(championTsuru.transform.position,
                   new Vector3(-350, 0, championTsuru.transform.position.z)) > 1)
        {
            championTsuru.transform.position = Vector3.MoveTowards(championTsuru.transform.position,
                new Vector3(-350, 0, championTsuru.transform.position.z), championTsuru.escalarSpeed * Time.deltaTime);
            yield return null;
        }

        // Undoes the speed increase made in runToBarrier, so the clouds go back to their earlier
        // speed.
        foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
        {
            tiles.speed -= cameraRunSpeed;
        }

        yield return new WaitForSeconds(0.5f);
        moisesBarbudo.SetActive(true);
        // Rises until y reaches -200; the lowering loop at the end moves it back down to -450.
        while (moisesBarbudo.transform.position.y < -200)
        {
            moisesBarbudo.transform.Translate(Vector3.up * barrierSpeed * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);
        normalRoulette.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        normalRoulette.transform.position = moisesBarbudo.transform.position;
        // Ends only when normalRoulette compares equal to null, which for a Unity object happens
        // after it is destroyed; until then it chases the champion at 300 units per second.
        while (normalRoulette != null)
        {
            normalRoulette.transform.position = Vector3.MoveTowards(normalRoulette.transform.position,
                championTsuru.transform.position, 300 * Time.deltaTime);
            yield return null;
        }

        // The friend takes the champion's place, then gets the power-up and flies at the barrier.
        championTsuru.gameObject.SetActive(false);
        heroFriend.transform.position = championTsuru.transform.position;
        heroFriend.gameObject.SetActive(true);

        heroFriend.gotPowerUp();

        yield return new WaitForSeconds(0.5f);

        heroFriend.objectToAim = evilBarrier.gameObject;
        heroFriend.changeState(HeroFriendScript.EStates.evPassingThrough);
        while (!heroFriend.isOutOfScreen())
        {
            yield return null;
        }

        heroFriend.trail.transform.parent.gameObject.SetActive(false);
        heroTsuruPrefab.GetComponent<HeroTsuruScript>().setVisible(true);
        // Moves the player right at its own speed while the 0.1 screen check still holds.
        while (player.isOnHorizontalPositionOfScreen(0.1f))
        {
            player.transform.Translate(Vector3.right * player.speed * Time.deltaTime);
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        normalRouletteToHero.SetActive(true);
        yield return new WaitForSeconds(0.5f);
        normalRouletteToHero.transform.position = moisesBarbudo.transform.position;
        // Like the first roulette, this loop waits until the object is destroyed, moving it toward
        // the player at 300 units per second.
        while (normalRouletteToHero != null)
        {
            normalRouletteToHero.transform.position = Vector3.MoveTowards(normalRouletteToHero.transform.position,
                player.transform.position, 300 * Time.deltaTime);
            yield return null;
        }

        // The hero tsuru object is destroyed once the player takes over, and the shot HUD appears.
        Object.Destroy(heroTsuruPrefab);
        shotHUD.SetActive(true);
        player.setVisible(true);
        player.trail.transform.parent.gameObject.SetActive(true);
        while (moisesBarbudo.transform.position.y > -450)
        {
            moisesBarbudo.transform.Translate(Vector3.up * barrierSpeed * -1 * Time.deltaTime);
            yield return null;
        }

        // Controls and cannon come back only after the figure has sunk below -450.
        player.isPausedControls = false;
        player.syncShadow();
        wideScreenBorders.fadeOut = true;
        player.isPausedCannon = false;
    }

    /// <summary>
    /// Slides the triple barrier in, charges the friend for the player's MAX_TIME_CONCENTRANDO,
    /// sends it through the barriers, then brings the player back and returns control.
    /// </summary>
    private System.Collections.IEnumerator showTripleBarrier()
    {
        heroFriend.trail.transform.parent.gameObject.SetActive(true);
        player.trail.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(3);
        // Only the first child barrier is checked, but the whole parent moves, so all barriers
        // stay lined up.
        while (tripleEvilBarriers[0].isOnHorizontalPositionOfScreenReverse(0.85f))
        {
            tripleEvilBarrier.transform.position += Vector3.right * -1 * barrierSpeed * Time.deltaTime;
            yield return null;
        }

        foreach (TilesSpritesMoverScript tiles in cloudTilesMover)
        {
            tiles.speed -= cameraRunSpeed;
        }

        yield return new WaitForSeconds(1);
        heroFriend.chargingAudioSound.Play();
        heroFriend.chargingEffect.Play();
        // The charge lasts as long as the player's own constant, so the friend's charge matches
        // the player's timing.
        yield return new WaitForSeconds(HeroScript.player.MAX_TIME_CONCENTRANDO);
        heroFriend.chargingAudioSound.Stop();
        heroFriend.chargingEffect.Stop();

        heroFriend.chargedAudioSound.Play();
        heroFriend.chargedEffect.Play();
        heroFriend.objectToAim = tripleEvilBarriers[0].gameObject;
        heroFriend.changeState(HeroFriendScript.EStates.evPassThroughTriple);
        while (!heroFriend.isOutOfScreen())
        {
            yield return null;
        }

        heroFriend.trail.transform.parent.gameObject.SetActive(false);
        while (player.isOnHorizontalPositionOfScreen(0.1f))
        {
            player.transform.Translate(Vector3.right * player.speed * Time.deltaTime);
            yield return null;
        }

        player.isPausedControls = false;
        player.syncShadow();
        wideScreenBorders.fadeOut = true;
        player.isPausedCannon = false;
    }

    /// <summary>
    /// Scripts the ending: alerts appear, the friend leaves and is captured, the player is sent
    /// downward under fire while invulnerable, and the capturer flies off before shouldEnd is set.
    /// </summary>
    private System.Collections.IEnumerator showFoxAttack()
    {
        player.isPausedControls = true;
        player.isPausedCannon = true;
        heroFriend.trail.transform.parent.gameObject.SetActive(true);
        player.trail.transform.parent.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);

        // Places five alerts at 90% of the screen width, at y = -200, -100, 0, 100 and 200.
        for (int i = 0; i < 5; i++)
        {
            AlertScript alert = AlertManagerScript.instance.provideAlert();
            alert.transform.position =
                new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0.9f, 0, 0)).x, -200 + (i * 100), 0);
            alert.setAlerted(true);
        }

        while (!heroFriend.isOutOfScreen())
        {
            heroFriend.transform.Translate(Vector3.right * heroFriend.speed * Time.deltaTime);
            yield return null;
        }

        // After leaving the screen, the friend keeps moving right until x reaches 830.
        while (heroFriend.transform.position.x < 830)
        {
            heroFriend.transform.Translate(Vector3.right * heroFriend.speed * Time.deltaTime);
            yield return null;
        }

        heroFriend.trail.transform.parent.gameObject.SetActive(false);

        yield return new WaitForSeconds(2);
        player.playAnimation("HeroIdle");
        // Moves the player to the point at 10% width and mid-height of the screen, keeping its own
        // z.
        Vector3 newPosition = new Vector3(Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.5f, 0)).x,
            Camera.main.ViewportToWorldPoint(new Vector3(0.1f, 0.5f, 0)).y, player.transform.position.z);
        while (Vector3.Distance(player.transform.position, newPosition) > 1)
        {
            player.transform.position =
                Vector3.MoveTowards(player.transform.position, newPosition, player.speed * Time.deltaTime);
            yield return null;
        }

        // While parented, the friend moves with the capturer; it is set 250 units ahead in local
        // x.
        heroFriend.transform.parent = raposaDummyPrefab.transform;
        heroFriend.transform.localPosition = new Vector3(250, 0, -10);
        heroFriend.changeState(HeroFriendScript.EStates.evCaptured);
        // The capturer moves left at a third of cameraRunSpeed until x is at most 200.
        while (raposaDummyPrefab.transform.position.x > 200)
        {
            raposaDummyPrefab.transform.Translate(Vector3.right * -1 * cameraRunSpeed / 3 * Time.deltaTime);
            yield return null;
        }

        // The timer starts at 0.16 and the descent begins once it passes 0.9, about 0.74 seconds
        // later.
        float timer = 0.16f;
        float timershot = 0;
        // Unparented before the spin so the friend does not rotate with the capturer.
        heroFriend.transform.parent = null;
        while (player.transform.position.y > -320)
        {
            if (timer > 0.9f)
            {
                // The animation, control pause and invulnerability are set only on the first frame
                // the animation is not already HeroGoingDown.
                if (!player.spriteAnimator.GetCurrentAnimatorStateInfo(0).IsName("HeroGoingDown"))
                {
                    player.playAnimation("HeroGoingDown");
                    player.isPausedControls = true;
                    player.entityState = EntityScript.EntityState.INVULNERABLE;
                }

                player.transform.Translate(new Vector3(0, -1, 0) * player.speed / 1 * Time.deltaTime);
            }

            timer += Time.deltaTime;

            timershot += Time.deltaTime;
            // Fires all cannons whenever more than 0.015 s has built up; at 60 frames per second
            // (about 0.0167 s a frame) that is once a frame.
            if (timershot > 0.015f)
            {
                raposaDummyShot();
                timershot = 0;
            }

            raposaDummyPrefab.transform.Rotate(Vector3.forward, 180 * Time.deltaTime);
            yield return null;
        }

        // The player is disabled once it drops below y = -320.
        player.gameObject.SetActive(false);

        // eulerAngles.z is in [0, 360), so the spin goes on past 360 until z wraps to between 0
        // and 10, for example from 355 to 2 within one frame.
        while (Mathf.Abs(raposaDummyPrefab.transform.rotation.eulerAngles.z) > 10)
        {
            raposaDummyPrefab.transform.Rotate(Vector3.forward, 180 * Time.deltaTime);
            yield return null;
        }

        // Snaps away the last few degrees of the spin before the friend is parented again.
        raposaDummyPrefab.transform.rotation = Quaternion.identity;
        heroFriend.transform.parent = raposaDummyPrefab.transform;
        yield return new WaitForSeconds(4);
        // Carries the captured friend right at cameraRunSpeed until x reaches 1271, then flags the
        // scene change.
        while (raposaDummyPrefab.transform.position.x < 1271)
        {
            raposaDummyPrefab.transform.Translate(Vector3.right * cameraRunSpeed * Time.deltaTime);
            yield return null;
        }

        shouldEnd = true;
    }


    /// <summary>
    /// Called about once a frame during the descent in showFoxAttack; fires every cannon found
    /// under the capturer in Start.
    /// </summary>
    public void raposaDummyShot()
    {
        foreach (CannonScript raposaDummyCannon in raposaDummyCannonPrefab)
        {
            raposaDummyCannon.shot();
        }
    }
}

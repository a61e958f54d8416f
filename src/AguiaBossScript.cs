/*
 * Controls an eagle boss as a state machine. changeState applies one-time entry effects such as
 * animations, sounds and cannon projectile choice, while updatePosition advances the current state
 * each physics step. The boss flies in from behind, pauses off the right edge, enters the battle,
 * and waits in PRESENTATION until its life bar has filled. It then cycles through the attacks in
 * strategy. Each attack starts through pauseState, which parks the boss in WAIT for a delay, and
 * ends by calling chooseNextAttack.
 */
using UnityEngine;

public class AguiaBossScript : EnemyScript
{
    public enum evAttacks
    {
        RANDOM,
        FALLSHOT,
        TRIPLESHOT,
        BODYSLAM,
    }

    public enum evStates
    {
        NONE,
        ENTER_SCENE,
        ENTER_BATTLE,
        PRESENTATION,
        WAIT,
        FALLSHOT_UP,
        FALLSHOT_DOWN,
        FALLSHOT_RECOVER,
        TRIPLESHOT_FIRE,
        TRIPLESHOT_RECOVER,
        BODYSLAM_TRICK,
        BODYSLAM_TRACK,
        BODYSLAM_PREPARE,
        BODYSLAM_TACKLE,
        BODYSLAM_RETREAT,
        BODYSLAM_RECOVER
    }

    //AttackStrategy
    public evAttacks[] strategy;
    /// <summary>
    /// Index into strategy of the current attack; it starts at -1 so the first pick lands on entry
    /// 0, and it wraps to 0 past the end, so strategy needs at least one entry.
    /// </summary>
    int currentStrategy;

    //General settings
    public evStates currentState;

    public Vector3 speedEnterScene;
    public Vector3 speedEnterBattle;
    public Vector3 speedFallShotUp;
    public Vector3 speedFallShotDown;
    public Vector3 speedTrick;
    public Vector3 speedPrepareTackle;
    public Vector3 speedTackle;

    public CannonScript cannon;

    public float timeOfDirectShotinFallShot;
    public float fatorFallShot;
    /// <summary>
    /// Time spent falling in FALLSHOT_DOWN; drives the exponential speed ramp and is zeroed on
    /// every state change.
    /// </summary>
    float xTime;

    public float speedRotationTripleShot;
    public float maxRotationAngleTripleShot;
    public float minRotationAngleTripleShot;
    public float timeOfTripleShot;

    /// <summary>
    /// Target y for the current dodge; 0 means no target, so a roll of exactly 0 is rolled again on
    /// the next step.
    /// </summary>
    float positionTrick;
    int numberTricks;
    float playerDirectionTracking;

    public float distancePreparing;

    /// <summary>
    /// x the boss backs up to before tackling, fixed on entering BODYSLAM_PREPARE as the current x
    /// minus distancePreparing.
    /// </summary>
    float tacklePosition;

    /// <summary>
    /// Shared stopwatch for WAIT, FALLSHOT_DOWN, TRIPLESHOT_FIRE and the custom death; zeroed on
    /// each state change and again by onDefeated.
    /// </summary>
    public float timer;

    /// <summary>
    /// pauseTime and nextState are written by pauseState and read only by the WAIT state.
    /// </summary>
    float pauseTime;

    evStates nextState;

    public AudioSource aguiaGritoSound;
    public AudioSource aguiaAsasSound;
    public AudioSource aguiaTackleSound;

    public GameObject explosionPrefab;

    public GameObject lifeBar;

    public LifeBarScript aguiaLifeBar;

    public bool isPlayingCustomDeath;
    public GameObject[] explosions;
    public int indexExplosion;
    public float timeBetweenExplosion;

    /// <summary>
    /// Set in Awake, so it already holds before any init hook runs.
    /// </summary>
    bool _isOnPresentation;

    public GameObject trail;

    private void Awake()
    {
        _isOnPresentation = true;
    }

    protected override void onEnemyInit()
    {
        // Keeps a state that was set beforehand, for example by startBattleNow, instead of
        // restarting the entrance.
        if (currentState.Equals(evStates.NONE))
        {
            changeState(evStates.ENTER_SCENE);
        }

        currentStrategy = -1;

        positionTrick = 0;

        indexExplosion = 0;
        isPlayingCustomDeath = false;

        if(!aguiaLifeBar)
        {
            // When no bar is assigned, one is created far off to the left and linked to this
            // entity.
            var lifeBarGo = Instantiate(lifeBar, new Vector3(-2000, 0, 0), Quaternion.identity);
            aguiaLifeBar = lifeBarGo.GetComponent<LifeBarScript>();
            aguiaLifeBar.entityOwner = GetComponent<EntityScript>();
        }

        ActiveEnemiesScript.instance.addActiveEnemy(this);
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        updatePosition();
    }

    private void changeState(evStates novoestado)
    {
        if (!currentState.Equals(novoestado))
        {
            currentState = novoestado;
            // Each real change gives the new state fresh timers; a request for the current state
            // returns early and leaves them running.
            resetPauseState();

            switch (currentState)
            {
                case evStates.ENTER_SCENE:
                    playAnimation("AguiaEntering");
                    // Pushes the boss 20 units back along z for the entrance; ENTER_BATTLE moves
                    // it back to z 0.
                    transform.Translate(new Vector3(0, 0, 20.0f));
                    aguiaGritoSound.Play();
                    break;

                case evStates.WAIT:
                    break;

                case evStates.ENTER_BATTLE:
                    if (!aguiaAsasSound.isPlaying)
                    {
                        aguiaAsasSound.Play();
                    }
                    if(transform.position.z>0)
                        transform.Translate(new Vector3(0, 0, -transform.position.z));
                        
                    playAnimation("Voando");
                    break;

                case evStates.PRESENTATION:
                    if(aguiaAsasSound.isPlaying)
                    {
                        aguiaAsasSound.Stop();
                    }
                    playAnimation("Idle");

                    aguiaGritoSound.Play();

                    // Starts filling the bar to the current hp; PRESENTATION then waits in
                    // updatePosition until isFilled reports true.
                    aguiaLifeBar.fillHPBar(hp);
                    break;

                case evStates.FALLSHOT_UP:
                    cannon.color = cannon.originalColor;
                    cannon.ativarProjetil("SimpleShotAguiaPrefab");
                    break;

                case evStates.FALLSHOT_DOWN:
                    aguiaAsasSound.Stop();
                    playAnimation("Idle");
                    break;

                case evStates.FALLSHOT_RECOVER:
                    aguiaAsasSound.Play();
                    playAnimation("Voando");
                    break;

                case evStates.TRIPLESHOT_FIRE:
                    playAnimation("TripleShot");
                    cannon.color = Color.white;
                    cannon.ativarProjetil("TripleAguiaShurikenPrefab");
                    break;

                case evStates.TRIPLESHOT_RECOVER:
                    playAnimation("Voando");
                    break;

                case evStates.BODYSLAM_TRICK:
                    numberTricks = Random.Range(2, 10);
                    break;

                case evStates.BODYSLAM_TRACK:
                    break;

                case evStates.BODYSLAM_PREPARE:
                    tacklePosition = transform.position.x - distancePreparing;
                    aguiaGritoSound.Play();
                    playAnimation("Preparando");
                    break;
                case evStates.BODYSLAM_TACKLE:
                    aguiaAsasSound.Stop();
                    aguiaTackleSound.Play();
                    playAnimation("Idle");
                    break;

                case evStates.BODYSLAM_RETREAT:
                    aguiaAsasSound.Play();
                    playAnimation("Voando");
                    break;
            }
            
        }
    }

    void updatePosition()
    {
        switch (currentState)
        {
            case evStates.ENTER_SCENE:
                transform.Translate(speedEnterScene * Time.deltaTime);

                if(isOnTheRightOfScreen())
                {
                    // Once the boss is fully past the right edge, it waits 1.5 seconds before
                    // flying into battle.
                    pauseState(1.5f, evStates.ENTER_BATTLE);
                }

                break;

            case evStates.WAIT:
                timer += Time.deltaTime;

                if (timer > pauseTime)
                {
                    changeState(nextState);
                }
                break;

            case evStates.ENTER_BATTLE:
                transform.Translate(speedEnterBattle * Time.deltaTime);

                if(isOnHorizontalPositionOfScreen(0.75f))
                {
                    changeState(evStates.PRESENTATION);
                }
                break;

            case evStates.PRESENTATION:
                // The first attack is chosen here, once the bar has finished filling, rather than
                // when the state is entered.
                if(aguiaLifeBar.isFilled())
                {
                    _isOnPresentation = false;
                    aguiaAsasSound.Play();
                    playAnimation("Voando");
                    chooseNextAttack();
                }
                break;

            case evStates.FALLSHOT_UP:
                transform.Translate(speedFallShotUp * Time.deltaTime);

                // Climbs until it passes 65% of the screen height, then starts the drop.
                if(isOnVerticalPositionOfScreenGoingUp(0.65f))
                {
                    changeState(evStates.FALLSHOT_DOWN);
                }
                break;

            case evStates.FALLSHOT_DOWN:
                timer += Time.deltaTime;

                // For the first timeOfDirectShotinFallShot seconds the boss hangs still while
                // firing; only after that does it fall.
                if(timer > timeOfDirectShotinFallShot)
                {
                    xTime += Time.deltaTime;
                    // The step is speedFallShotDown scaled by 1 - e^(-xTime/fatorFallShot), so the
                    // fall starts from rest and approaches the full vector; with fatorFallShot 1,
                    // one second in gives about 0.63 of it.
                    transform.Translate(speedFallShotDown * (1 - Mathf.Exp((-1 * xTime) / fatorFallShot)));
                }

                // Fires through the cannon on every step of this state, both while hovering and
                // while falling.
                cannon.shotWithSpeed(Vector3.right * 550);

                if (isUnderScreen())
                {
                    changeState(evStates.FALLSHOT_RECOVER);
                }



                break;

            case evStates.FALLSHOT_RECOVER:
                transform.Translate(speedFallShotUp * Time.deltaTime);

                // After dropping below the screen, the boss climbs until it passes 35% of the
                // height, then picks the next attack.
                if(isOnVerticalPositionOfScreenGoingUp(0.35f))
                {
                    chooseNextAttack();
                }
                break;

            case evStates.TRIPLESHOT_FIRE:
                timer += Time.deltaTime;

                if(timer < timeOfTripleShot)
                {
                    // Reads the rotation's z angle as a signed value in degrees for the sweep limits.
                    float eulerAngle = eulerAnglestoOriAngles(transform.eulerAngles.z);

                    // Reverses the sweep past maxRotationAngleTripleShot on one side or past
                    // minRotationAngleTripleShot, taken as a positive magnitude, on the other; the
                    // flipped sign stays in the field for later sweeps.
                    if (eulerAngle>maxRotationAngleTripleShot || eulerAngle<-minRotationAngleTripleShot)
                    {
                        speedRotationTripleShot = speedRotationTripleShot * -1;
                    } 

                    // Turns by a fixed angle per physics step, not scaled by frame time.
                    transform.Rotate(new Vector3(0,0,1), speedRotationTripleShot);

                    cannon.shotWithSpeed(Vector3.right * 550);
                }
                else
                {
                    changeState(evStates.TRIPLESHOT_RECOVER);
                }
                break;

            case evStates.TRIPLESHOT_RECOVER:
                if(transform.rotation.z<5 || transform.rotation.z>-5)
                {
                    transform.rotation = new Quaternion(0, 0, 0, 0);
                    chooseNextAttack();
                }
                else
                {
                    transform.Rotate(new Vector3(0, 0, 1), -speedRotationTripleShot);
                }
                break;

            case evStates.BODYSLAM_TRICK:
                // numberTricks, rolled as 2 to 9 on entry, counts the vertical dodges left before
                // the boss starts tracking the player.
                if (numberTricks > 0)
                {
                    // Each dodge picks a target y, then moves down or up with speedTrick until it
                    // crosses that y, which clears the target and counts the dodge.
                    if (positionTrick == 0)
                    {
                        generatePositionTrick();
                    }
                    else if (transform.position.y > positionTrick)
                    {
                        transform.Translate(-speedTrick * Time.deltaTime);
                        if (transform.position.y < positionTrick)
                        {
                            positionTrick = 0;
                            numberTricks--;
                        }
                    }
                    else
                    {
                        transform.Translate(speedTrick * Time.deltaTime);
                        if (transform.position.y > positionTrick)
                        {
                            positionTrick = 0;
                            numberTricks--;
                        }
                    }
                }
                else
                {
                    changeState(evStates.BODYSLAM_TRACK);
                }
                break;

            case evStates.BODYSLAM_TRACK:
                // The sign of the vertical gap picks the direction on each step; within 40 units
                // of the player's y, the boss prepares to tackle.
                playerDirectionTracking = HeroScript.player.transform.position.y - transform.position.y;

                if (playerDirectionTracking > 0)
                {
                    transform.Translate(speedTrick * Time.deltaTime);
                }
                else
                {
                    transform.Translate(-speedTrick * Time.deltaTime);
                }

                if (Mathf.Abs(playerDirectionTracking) < 40)
                {
                    changeState(evStates.BODYSLAM_PREPARE);
                }
                break;

            case evStates.BODYSLAM_PREPARE:
                // Backs off until within 5 units of tacklePosition; the trail is shown only during
                // the tackle itself.
                transform.Translate(speedPrepareTackle * Time.deltaTime);

                if (Mathf.Abs(transform.position.x - tacklePosition) < 5)
                {
                    changeState(evStates.BODYSLAM_TACKLE);
                    trail.SetActive(true);
                }
                break;

            case evStates.BODYSLAM_TACKLE:
                // Charges while the reverse horizontal test at 0.13 holds, then retreats and hides
                // the trail.
                if(isOnHorizontalPositionOfScreenReverse(0.13f))
                {
                    transform.Translate(speedTackle * Time.deltaTime);
                }
                else
                {
                    changeState(evStates.BODYSLAM_RETREAT);
                    trail.SetActive(false);
                }
                break;

            case evStates.BODYSLAM_RETREAT:
                transform.Translate(-speedEnterBattle * Time.deltaTime);

                if(isOnHorizontalPositionOfScreenReverse(0.75f))
                {
                    changeState(evStates.BODYSLAM_RECOVER);
                }
                break;

            case evStates.BODYSLAM_RECOVER:
                // Above y 18 the boss descends and below it climbs; either way it picks the next
                // attack once it crosses 35% of the screen height in its direction of travel.
                if(transform.position.y < 18)
                {
                    transform.Translate(speedFallShotUp * Time.deltaTime);

                    if (isOnVerticalPositionOfScreenGoingUp(0.35f))
                    {
                        chooseNextAttack();
                    }
                }
                else
                {
                    transform.Translate(-speedFallShotUp * Time.deltaTime);

                    if (isOnVerticalPositionOfScreenGoingDown(0.35f))
                    {
                        chooseNextAttack();
                    }
                }
                break;
        }
    }

    /// <summary>
    /// The delay and target are stored before entering WAIT because the state change zeroes timer
    /// and WAIT reads both values on each step.
    /// </summary>
    void pauseState(float delay, evStates nextState)
    {
        pauseTime = delay;
        this.nextState = nextState;
        changeState(evStates.WAIT);
    }

    void resetPauseState()
    {
        timer = 0;
        xTime = 0;
    }

    void chooseNextAttack()
    {
        // Example with strategy {FALLSHOT, RANDOM}: the first call moves from -1 to 0 and waits 2
        // seconds before climbing, the next picks an attack at random, and the third wraps back to
        // FALLSHOT.
        currentStrategy++;
        if (currentStrategy >= strategy.Length)
        {
            currentStrategy = 0;
        }

        switch (strategy[currentStrategy])
        {
            case evAttacks.FALLSHOT:
                pauseState(2, evStates.FALLSHOT_UP);
                break;

            case evAttacks.TRIPLESHOT:
                pauseState(1, evStates.TRIPLESHOT_FIRE);
                break;

            case evAttacks.BODYSLAM:
                pauseState(1, evStates.BODYSLAM_TRICK);
                break;

            case evAttacks.RANDOM:
                // Integer Random.Range excludes its upper bound, so this yields 0, 1 or 2, one
                // value per attack.
                switch (Random.Range(0, 3))
                {
                    case 0:
                        pauseState(2, evStates.FALLSHOT_UP);
                        break;
                    case 1:
                        pauseState(1, evStates.TRIPLESHOT_FIRE);
                        break;
                    case 2:
                        pauseState(1, evStates.BODYSLAM_TRICK);
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// Negates the angle and folds values below -180 up by 360: z 30 becomes -30, and z 350 becomes
    /// -350 and then 10, mapping 0 to 360 into -180 up to just under 180.
    /// </summary>
    public float eulerAnglestoOriAngles(float angle)
    {
        angle *= -1;
        if (angle < -180)
        {
            angle += 360;
        }
        return angle;
    }

    void generatePositionTrick()
    {
        // The dodge range is the screen's vertical span shrunk by the boss height at each end,
        // with both bounds truncated to whole units.
        float minYcoordinate = Camera.main.ViewportToWorldPoint(Vector3.up).y - height;
        float maxYcoordinate = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, 0)).y + height;

        positionTrick = Random.Range((int)minYcoordinate, (int)maxYcoordinate);
    }

    protected override bool onCustomDead(float deltaTime)
    {
        // After onDefeated zeroes timer, the boss holds for 4 seconds, then moves 100 units per
        // second left and 50 down; the result reports whether it is out of screen.
        if (timer < 4)
        {
            timer += deltaTime;
            return false;
        }

        transform.Translate(Vector3.left * deltaTime * 100);
        transform.Translate(Vector3.down * deltaTime * 50);

        return isOutOfScreen();
    }

    public bool isOnPresentation()
    {
        // Also reports true while the component is inactive or disabled.
        return _isOnPresentation || !isActiveAndEnabled;
    }

    public void startBattleNow()
    {
        // Skips the entrance: ensures a life bar exists, sets its maximum to the current hp and
        // fills it at once before entering PRESENTATION.
        if (!aguiaLifeBar)
        {
            var lifeBarGo = Instantiate(lifeBar, new Vector3(-2000, 0, 0), Quaternion.identity);
            aguiaLifeBar = lifeBarGo.GetComponent<LifeBarScript>();
            aguiaLifeBar.entityOwner = GetComponent<EntityScript>();
        }

        aguiaLifeBar.maxhp = hp;
        aguiaLifeBar.fillHPBarNow(hp);
        changeState(evStates.PRESENTATION);
    }

    protected override void onVanished()
    {
        aguiaLifeBar.gameObject.SetActive(false);
    }
    protected override void onDefeated()
    {
        base.onDefeated();

        // For a custom death, an explosion effect is attached at the boss centre and told its
        // owner, and timer restarts so onCustomDead counts its hold from here.
        if (deadType == DeadType.CUSTOM)
        {
            var go = Instantiate(explosionPrefab);
            BossExplosionScript be = go.GetComponent<BossExplosionScript>();
            be.entity = gameObject;
            go.transform.parent = transform;
            go.transform.localPosition = Vector3.zero;
            timer = 0;
            playAnimation("Idle");
        }
    }

    public bool isOnTheRightOfScreen()
    {
        // Compares the entity centre, less a 100-unit margin, with the right viewport edge's world
        // x plus half the entity width.
        if(getEntityCenterPosition().x - 100 > Camera.main.ViewportToWorldPoint(Vector3.right).x + getEntityBounds().width/2)
        {
            return true;
        }

        return false;
    }
}

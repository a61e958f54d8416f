/*
 * Drives a boss enemy as a per-frame state machine. onEnemyUpdate first runs the level, animation
 * and roulette checks, then runs the branch for currentState; that branch moves the boss, fires
 * its two cannons and picks the next state, often at random. Inside this class, states switch
 * through changeState, which records previousState and runs one-off setup for the new state:
 * resetting timer and timer2, loading a projectile into canhao or canhaoCarregado, and starting or
 * stopping the charge effects. Hero hits queue roulettes that spawn one at a time.
 * startPresentation or startBattleNow must run before the evPresentation branch, which reads the
 * life bar they create.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;

public class DarkHeroScript : EnemyScript {
    /// <summary>
    /// Behaviour states read by onEnemyUpdate and entered through changeState. Each state reuses
    /// timer and timer2 for its own purpose, so their values only make sense relative to the state
    /// that last reset them.
    /// </summary>
    public enum EStates {
        evNone,
        evPresentation,
        evDefend,
        evSimpleShot,
        evCarregaBolota,
        evDisparaBolota,
        evCarregaEscudo,
        evDisparaEscudo,
        evTackle,
        evGoToWall,
        evBoomerangue,
        evBackToShuriken,
        evShuriken,
        evMissile,
        evCopycat
    }
    /// <summary>
    /// previousState is written only when changeState actually switches, so evDefend can return to
    /// the state it interrupted.
    /// </summary>
    public EStates currentState;
    public EStates previousState;

    /// <summary>
    /// Level 1 at start; checkLevel raises it to 2 once, and several branches then use different
    /// random split points.
    /// </summary>
    public int lvl;

    public AudioSource chargingAudioSource;
    public AudioSource chargedAudioSource;
    public ParticleSystem charging;
    public ParticleSystem charged;

    public CannonScript canhao;
    public CannonScript canhaoCarregado;

    public float delaySimpleShot;
    public float delayConcentrandoBolota;
    public float delayDisparaBolota;
    public float delayBoomerang;
    public float delayConcentrandoEscudo;
    public float delayDisparaEscudo;
    public float delayShuriken;
    public float timeShuriken;
    /// <summary>
    /// Index 0 to 5 of the evCopycat attack. It chooses which projectile is loaded and also how the
    /// per-frame firing switch below paces canhao.
    /// </summary>
    private int lastAttack;
    /// <summary>
    /// True while the shotCarregado coroutine is charging. evCopycat uses it to hold back canhao
    /// shots until the charged shot has gone.
    /// </summary>
    private bool onRoutine;

    public int maxcopycatAttacks;
    /// <summary>
    /// Counts evCopycat attack picks; it is reset to 0 on entering evCopycat.
    /// </summary>
    private int numcopycatAttacks;

    // Time to handle between when Dark Hero reaches some position, and when he will go to a next position
    private float timer, timer2;

    // Horizontal movement
    public float escalarSpeed; // Appropriate speed when walking through horizontal axis
    /// <summary>
    /// Random x target for horizontalMovement. getNextXPosition picks it from the range that fits
    /// the current state.
    /// </summary>
    private float nextXPosition;
    private float nextYPosition;
    /// <summary>
    /// Shared move target: the escudo charge point in evCarregaEscudo, the hero's position in
    /// evTackle, and the mirrored hero spot in evCopycat.
    /// </summary>
    private Vector3 nextPosition;

    // Vertical movement
    public float minYDistance; // Minimum distance to have between Dark Hero and Hero for simple attack
    /// <summary>
    /// Vertical direction flags. The simple-shot, boomerang and shuriken states set them and also
    /// read them.
    /// </summary>
    public bool goUp, goDown;
    

    // Scene limits - copied attributes
    private bool goingRight; // It will go for x-coordinates greater than original position
    /// <summary>
    /// goingLeft is fixed when a target is picked; horizontalMovement uses it to know when the
    /// target has been passed.
    /// </summary>
    private bool goingLeft; // It will go for x-coordinates smaller than original position
    private bool cornered; // Check if it's almost on Hero's y position
    /// <summary>
    /// World-space limits from the main camera, set in onEnemyInit. top and bottom are the
    /// viewport's vertical edges. left and right span viewport x 0.5 to 0.8, and the boomerang pair
    /// spans 0.15 to 0.4.
    /// </summary>
    private float topLimit;
    private float bottomLimit;
    private float rightLimit;
    private float leftLimit;
    private float rightLimitBoomerang;
    private float leftLimitBoomerang;

    public GameObject roulette;
    /// <summary>
    /// Damage needed to queue the next roulette. It grows by 10 after each spawn, so later
    /// roulettes need more damage.
    /// </summary>
    public int damageToSpawn;
    private int totalDamageSinceLastSpawn;
    /// <summary>
    /// HP baseline that damage is measured from. It moves only when a roulette is queued.
    /// </summary>
    private int lastHp;
    /// <summary>
    /// Number of roulettes waiting to spawn; checkRoulette takes one at a time.
    /// </summary>
    private int queueRoulette;
    /// <summary>
    /// Most recent roulette instance. A new one spawns only after this compares equal to null, as a
    /// destroyed Unity object does.
    /// </summary>
    private GameObject lastRoulette;

    public Animator darkHeroAnimator;
    /// <summary>
    /// Y position sampled at the start of the previous update; checkAnimation compares against it.
    /// </summary>
    private float lastYPosition;

    /// <summary>
    /// Set true in Awake and cleared only when the presentation life bar has filled;
    /// isOnPresentation reports it.
    /// </summary>
    bool _isOnPresentation = false;
    public GameObject lifeBar;
    /// <summary>
    /// Created lazily by startBattleNow or startPresentation. evPresentation reads it every frame,
    /// so one of those must run first.
    /// </summary>
    LifeBarScript darkHeroLifeBar = null;

    

    private void Awake() {
        _isOnPresentation = true;
    }

    // Use this for initialization
    protected override void onEnemyInit () {
        // Translate defaults to local space. While this 180-degree turn about the up axis holds,
        // Translate along Vector3.right moves the boss toward world -x, and along -Vector3.right
        // toward world +x.
        this.transform.Rotate(Vector3.up, 180.0f); // Flip DarkHero

        //Definir nivel das habilidades
        lvl = 1;

        // Seta limites da câmera
        topLimit = Camera.main.ViewportToWorldPoint(Vector3.up).y;
        bottomLimit = Camera.main.ViewportToWorldPoint(Vector3.zero).y;
        // Example: with a camera spanning world x 0 to 20, leftLimit is 10 and rightLimit is 16.
        // The boomerang range would then be 3 to 8.
        leftLimit = Camera.main.ViewportToWorldPoint(Vector3.right*0.5f).x;
        rightLimit = Camera.main.ViewportToWorldPoint(Vector3.right*0.8f).x;
        leftLimitBoomerang = Camera.main.ViewportToWorldPoint(Vector3.right*0.15f).x;
        rightLimitBoomerang = Camera.main.ViewportToWorldPoint(Vector3.right*0.4f).x;
        // Seeds nextXPosition and the direction flags for whatever state the object starts in.
        getNextXPosition();

        totalDamageSinceLastSpawn = 0;
        // Starts the roulette damage baseline at full HP.
        lastHp = originalHp;

        ActiveEnemiesScript.instance.addActiveEnemy(this);
        lastYPosition = transform.position.y;
        queueRoulette = 0;
    }

    /// <summary>
    /// Charged-shot sequence used by evCopycat: 1 s of charging effects, 0.4 s of charged effects,
    /// then canhaoCarregado fires. onRoutine covers the whole 1.4 s. timer2 is zeroed at the end so
    /// the next canhao shot in evCopycat waits a full delay after the charged one.
    /// </summary>
    private IEnumerator shotCarregado()
    {
        onRoutine = true;
        charged.Stop();
        chargedAudioSource.Stop();
        charging.Play();
        chargingAudioSource.Play();
        yield return new WaitForSeconds(1.0f);
        charging.Stop();
        chargingAudioSource.Stop();
        charged.Play();
        chargedAudioSource.Play();
        yield return new WaitForSeconds(0.4f);
        charged.Stop();
        chargedAudioSource.Stop();
        canhaoCarregado.shot();
        onRoutine = false;
        timer2 = 0;
    }

    // Update is called once per frame
    protected override void onEnemyUpdate (float deltaTime) {
        // Both Y values are read once, before any movement this frame, so every branch below
        // compares positions from the start of the frame.
        float myY = transform.position.y;
        float heroY = HeroScript.player.transform.position.y;

        // These checks run before the state branch. A level-up therefore already shortens the
        // delays used in this same frame.
        checkLevel();
        checkAnimation();
        checkRoulette();

        // comportamento for current state
        switch (currentState) {
            case EStates.evPresentation:
            {
                // Go to right until it reaches a determinate point (showing will be cleared), after this point it will go to the first behavior
                if(darkHeroLifeBar.isFilled()) {
                    _isOnPresentation = false;
                    changeState(EStates.evSimpleShot);
                }

                if(isOnHorizontalPositionOfScreenReverse(0.75f)) {
                    transform.Translate(Vector3.right*escalarSpeed*deltaTime);
                }

                break;
            }
            case EStates.evDefend:
            {
                // Leaves defence once the hero is back left of leftLimit, returning to whichever
                // state switched here (normally evSimpleShot).
                if(HeroScript.player.transform.position.x < leftLimit) {
                    changeState(previousState);
                } else {
                    // Chases the hero directly; there is no vertical offset here as in
                    // evSimpleShot.
                    transform.position = Vector3.MoveTowards(transform.position, 
                    HeroScript.player.transform.position, escalarSpeed*deltaTime);

                    if(timer > delaySimpleShot ) {
                        canhao.shot();
                    }
                }
                
                break;
            }
        
            case EStates.evCopycat:
            {
                // Mirrors the hero horizontally across the camera view and matches the hero's y.
                // Example: with edges at x 0 and 20 and the hero at x 5, the target x is 20 - (5 -
                // 0) = 15.
                nextPosition = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.one).x - (HeroScript.player.transform.position.x - Camera.main.ViewportToWorldPoint(Vector3.zero).x), heroY, transform.position.z);
                transform.position = Vector3.MoveTowards(transform.position, nextPosition, escalarSpeed*deltaTime);
                timer += deltaTime;
                timer2 += deltaTime;
                // changeState sets timer to 5.0 on entry, so the first attack is picked on the
                // first frame. After that, a new attack is picked every 2 s.
                if(timer > 2.0f)
                {
                    numcopycatAttacks += 1;
                    // The check happens before the next attack is picked. Once the state has
                    // switched, this frame picks no further copycat attack.
                    if(numcopycatAttacks > maxcopycatAttacks)
                    {
                        // Chances on leaving: below 0.33 goes to evSimpleShot, below 0.66 goes to
                        // evCarregaEscudo, and the rest goes to evBackToShuriken.
                        float den_rand = UnityEngine.Random.Range(0.0f, 1.0f);
                        Debug.Log(den_rand);
                        if(den_rand < 0.33f)
                        {
                            changeState(EStates.evSimpleShot);
                        }
                        else if(den_rand < 0.66)
                        {
                            changeState(EStates.evCarregaEscudo);
                        }
                        else
                        {
                            changeState(EStates.evBackToShuriken);
                        }
                        break;
                    }
                    lastAttack = UnityEngine.Random.Range(0, 6);
                    // Rerolls while the roll is 4 and no DarkEscudoScript projectile is active.
                    // Attack 4 is therefore only kept while such a projectile is already out.
                    while(lastAttack == 4 && !ProjectileManagerScript.instance.isAnyProjectileOfTypeActive("DarkEscudoScript"))
                        lastAttack = UnityEngine.Random.Range(0, 6);
                    switch(lastAttack)
                    {
                        case 0:
                            canhao.ativarProjetil(typeof(SimpleShotScript));
                            break;
                        case 1:
                            canhao.ativarProjetil("DarkDoubleBoomerangShot");
                            break;
                        case 2:
                            canhao.ativarProjetil("DarkTripleHeroShurikenPrefab");
                            break;
                        case 3:
                            // The three charged attacks load canhaoCarregado and start
                            // shotCarregado; that coroutine is what actually fires it after 1.4 s.
                            canhaoCarregado.ativarProjetil(typeof(BolotaShotScript));
                            canhao.ativarProjetil(typeof(SimpleShotScript));
                            StartCoroutine("shotCarregado");
                            break;
                        case 4:
                            canhaoCarregado.ativarProjetil(typeof(DarkEscudoScript));
                            canhao.ativarProjetil(typeof(DoubleBumerangueShotScript));
                            StartCoroutine("shotCarregado");
                            break;
                        case 5:
                            canhaoCarregado.ativarProjetil(typeof(DarkMissileScript));
                            StartCoroutine("shotCarregado");
                            break;
                    }
                    timer = 0;
                }
                // Runs every frame and fires according to the attack currently in lastAttack, not
                // only on the frame it was picked.
                switch(lastAttack)
                {
                    case 0:
                        if( timer2 > delaySimpleShot ) {
                            canhao.shot();
                            timer2 = 0;
                        }
                        break;
                    case 1:
                    // Nothing in this branch gates these calls: shot() is called on every frame
                    // while attack 1 or 2 is current.
                    case 2:
                        canhao.shot();
                        break;
                    case 3:
                        // Simple shots wait until the charged shot has fired. shotCarregado zeroes
                        // timer2, so they resume a full delaySimpleShot after it.
                        if(onRoutine == false && timer2 > delaySimpleShot) {
                            canhao.shot();
                            timer2 = 0;
                        }
                        break;
                    case 4:
                        if(onRoutine == false) {
                            canhao.shot();
                        }
                        break;
                    case 5:
                        if(onRoutine == false) {
                            // Pushes timer above 2.0, so once the missile is out, the next frame
                            // picks a new attack at once instead of waiting out the 2 s.
                            timer = 3.0f;   
                        }
                        break;
                }
                break;
            }
        
            case EStates.evSimpleShot:
            {
                // If the hero moves right of leftLimit, the boss switches to evDefend. The rest of
                // this branch still runs this frame, now under the new state.
                if(HeroScript.player.transform.position.x > leftLimit) {
                    changeState(EStates.evDefend);
                }

                horizontalMovement(deltaTime);

                // While not cornered, the boss moves away vertically from a hero within
                // minYDistance. Near the top or bottom edge it reverses and sets cornered, so it
                // passes the hero instead of pinning itself against the limit.
                if(!cornered) {
                    // Check if can shot
                    if(Mathf.Abs(myY - heroY) < minYDistance) {               
                        if(myY > heroY) {
                            if(myY < topLimit-minYDistance/1.0f) {
                                goUp = true;
                                goDown = false;
                            }
                            else {
                                goUp = false;
                                goDown = true;
                                cornered = true;
                            }
                        } else {
                            if(myY > bottomLimit+minYDistance/1.0f) {
                                goUp = false;
                                goDown = true;
                            }
                            else {
                                goUp = true;
                                goDown = false;
                                cornered = true;
                            }
                        }
                    } else {
                        goUp = false;
                        goDown = false;
                    }
                } else if(goUp && (myY > bottomLimit+2*minYDistance)) {
                    cornered = false;
                } else if(goDown && (myY < topLimit-2*minYDistance)) {
                    cornered = false;
                }

                if(goUp) {
                    transform.Translate(Vector3.up*escalarSpeed*deltaTime);
                } else if(goDown) {
                    transform.Translate(-Vector3.up*escalarSpeed*deltaTime);
                } else {
                    // With neither flag set, the hero is more than minYDistance away vertically,
                    // so the boss starts charging a bolota.
                    changeState(EStates.evCarregaBolota);
                }

                timer += deltaTime;
                // timer here paces simple shots. It is reset on each shot and also on every entry
                // through changeState.
                if(timer > delaySimpleShot) {
                    canhao.shot();
                    timer = 0;
                }

                break;
            }

            case EStates.evCarregaBolota:
            {
                horizontalMovement(deltaTime);

                timer += deltaTime;
                
                // If the hero comes back within minYDistance during the charge, the charge is
                // dropped and the boss returns to simple shots.
                if (Mathf.Abs(myY - heroY) < minYDistance) {
                    changeState(EStates.evSimpleShot);
                } else if(timer > delayConcentrandoBolota) {
                    changeState(EStates.evDisparaBolota);
                }
                break;
            }

            case EStates.evDisparaBolota:
            {
                horizontalMovement(deltaTime);

                timer += deltaTime;
                
                // Before delayDisparaBolota, the boss fires only if the hero happens to be within
                // minYDistance/3. After it, the boss steers toward the hero and fires within
                // minYDistance/5. Example: minYDistance 3 gives 1.0 then 0.6.
                if(timer > delayDisparaBolota) {
                    if(heroY > myY) {
                        transform.Translate(Vector3.up*escalarSpeed*deltaTime);
                    }
                    else if(heroY < myY) {
                        transform.Translate(-Vector3.up*escalarSpeed*deltaTime);
                    }
                    
                    if(Mathf.Abs(myY - heroY) < minYDistance/5.0f ) {
                        canhaoCarregado.shot();
                        // Level 1 splits: below 0.7 goes to evSimpleShot, below 0.85 to
                        // evCarregaEscudo, the rest to evBackToShuriken. Level 2 splits: below 0.2
                        // goes to evCarregaEscudo, below 0.4 to evBackToShuriken, the rest to
                        // evCopycat.
                        float rand_num = UnityEngine.Random.Range(0.0f, 1.0f);
                        if(lvl == 1) {
                            if(rand_num < 0.7f) {
                                changeState(EStates.evSimpleShot);
                            } else if(rand_num < 0.85) {
                                changeState(EStates.evCarregaEscudo);
                            } else {
                                changeState(EStates.evBackToShuriken);
                            }
                        } else {
                            if(rand_num < 0.2f) {
                                changeState(EStates.evCarregaEscudo);
                            } else if(rand_num < 0.4) {
                                changeState(EStates.evBackToShuriken);
                            } else {
                                changeState(EStates.evCopycat);
                            }
                        }
                    }
                } else {
                    if(Mathf.Abs(myY - heroY) < minYDistance/3.0f ) {
                        canhaoCarregado.shot();
                        float rand_num = UnityEngine.Random.Range(0.0f, 1.0f);
                        if(lvl == 1) {
                            if(rand_num < 0.7f) {
                                changeState(EStates.evSimpleShot);
                            } else if(rand_num < 0.85) {
                                changeState(EStates.evCarregaEscudo);
                            } else {
                                changeState(EStates.evBackToShuriken);
                            }
                        } else {
                            if(rand_num < 0.2f) {
                                changeState(EStates.evCarregaEscudo);
                            } else if(rand_num < 0.4) {
                                changeState(EStates.evBackToShuriken);
                            } else {
                                changeState(EStates.evCopycat);
                            }
                        }
                    }
                }
                break;
            }

            case EStates.evCarregaEscudo:
            {
                timer += deltaTime;
                // Heads for the point set on entry (viewport 0.8, 0.5 with z 0) while charging.
                transform.position = Vector3.MoveTowards(transform.position, 
                nextPosition, deltaTime*escalarSpeed);
                if(timer > delayConcentrandoEscudo) {
                    changeState(EStates.evDisparaEscudo);
                }

                break;
            }

            case EStates.evDisparaEscudo:
            {
                timer += deltaTime;
                if(timer > delayDisparaEscudo) {
                    // Fires the DarkEscudoScript projectile loaded on entry to evCarregaEscudo,
                    // then tackles.
                    canhaoCarregado.shot();
                    changeState(EStates.evTackle);
                }

                break;
            }

            case EStates.evTackle:
            {
                timer += deltaTime;
                // While the boss is more than 10 units on the +x side of its target, it re-aims at
                // the hero every 0.05 s and moves toward that point. Once within that margin, it
                // keeps going along local right until the screen-position check passes, then moves
                // to boomerang attacks.
                if(transform.position.x > nextPosition.x+10) {
                    if(timer > 0.05f) {
                        nextPosition = HeroScript.player.transform.position;
                        timer = 0;
                    }
                    transform.position = Vector3.MoveTowards(transform.position, 
                    nextPosition, escalarSpeed*deltaTime);
                } else {
                    transform.Translate(Vector3.right*escalarSpeed*deltaTime);
                    if(isOnHorizontalPositionOfScreen(0.15f)) {
                        changeState(EStates.evBoomerangue);
                    }
                }

                timer2 += deltaTime;
                // timer2 runs separately from the re-aim timer, so boomerang shots keep their own
                // cadence during the tackle.
                if(timer2 > delayBoomerang) {
                    canhao.shot();
                    // This resets timer2, so the cannon fires once every delayBoomerang while the
                    // tackle lasts.
                    timer2 = 0;
                }

                break;
            }

            case EStates.evBoomerangue:
            {
                // Drifts between random x targets in the boomerang range while bouncing
                // vertically.
                horizontalMovement(deltaTime);

                // Make double boomerang shot
                timer += deltaTime;
                if(timer > delayBoomerang) {
                    canhao.shot();
                    timer = 0;
                }

                // Bounces between topLimit and bottomLimit. The direction flips only after
                // crossing a limit, so the boss can overshoot by one frame's step.
                if(goUp) {
                    transform.Translate(Vector3.up*escalarSpeed*deltaTime);
                    if(transform.position.y > topLimit) {
                        goDown = true;
                        goUp = false;
                    }
                } else {
                    transform.Translate(-Vector3.up*escalarSpeed*deltaTime);
                    if(transform.position.y < bottomLimit) {
                        goDown = false;
                        goUp = true;
                    }
                }
                
                break;
            }

            case EStates.evBackToShuriken:
            {
                timer += deltaTime;

                // Moves toward world +x until its bounds are 1.2 widths inside the right viewport
                // edge, then starts the shuriken phase.
                if(transform.position.x < 
                    Camera.main.ViewportToWorldPoint(Vector3.one).x - getEntityBounds().width*1.2) {
                        transform.Translate(
                            Vector3.right*-escalarSpeed*deltaTime);
                } else {
                    changeState(EStates.evShuriken);
                }

                // Make single triple shuriken shot
                if(timer > delayShuriken) {
                    canhao.shot();
                    timer = 0;
                }

                break;
            }

            case EStates.evShuriken:
            {
                timer += deltaTime;
                timer2 += deltaTime;

                // Make single triple shuriken shot
                if(timer > delayShuriken) {
                    canhao.shot();
                    timer = 0;
                }

                // End of behavior
                if (timer2 > timeShuriken) {
                    // Level 1: below 0.3 goes to evSimpleShot, below 0.5 to evCarregaEscudo, the
                    // rest to evMissile. Level 2 gives 0.2 each to evSimpleShot, evCarregaEscudo
                    // and evMissile, and the rest to evCopycat.
                    float rand_num = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(lvl == 1) {
                        if(rand_num < 0.3f) {
                            changeState(EStates.evSimpleShot);
                        } else if(rand_num < 0.5) {
                            changeState(EStates.evCarregaEscudo);
                        } else {
                            changeState(EStates.evMissile);
                        }
                    } else {
                        if(rand_num < 0.2f) {
                            changeState(EStates.evSimpleShot);
                        } else if(rand_num < 0.4) {
                            changeState(EStates.evCarregaEscudo);
                        } else if(rand_num < 0.6) {
                            changeState(EStates.evMissile);
                        } else {
                            changeState(EStates.evCopycat);
                        }
                    }
                }

                if(goUp) {
                    transform.Translate(Vector3.up*escalarSpeed*deltaTime);
                    if(transform.position.y > topLimit) {
                        goDown = true;
                        goUp = false;
                    }
                } else {
                    transform.Translate(-Vector3.up*escalarSpeed*deltaTime);
                    if(transform.position.y < bottomLimit) {
                        goDown = false;
                        goUp = true;
                    }
                }
                
                break;
            }

            case EStates.evMissile:
            {
                timer += deltaTime;
                timer2 += deltaTime;

                // The first missile goes at 2 s. At level 1, timer drops to -999, which is far
                // below the next 2.0 threshold, so no second missile fires before the 5 s exit. At
                // level 2, it fires again around 4 s.
                if(timer > 2.0f) {
                    canhaoCarregado.shot();
                    if(lvl == 1) {
                        timer = -999;
                    } else {
                        timer = 0;
                    }
                    charging.Stop();
                    chargingAudioSource.Stop();
                }

                // Leaves after 5 s in this state; timer2 was zeroed on entry.
                if(timer2 > 5.0f) {
                    float rand_num = UnityEngine.Random.Range(0.0f, 1.0f);
                    if(lvl == 1) {
                        if(rand_num < 0.25f) {
                            changeState(EStates.evSimpleShot);
                        } else if(rand_num < 0.5) {
                            changeState(EStates.evCarregaEscudo);
                        } else {
                            changeState(EStates.evShuriken);
                        }
                    } else {
                        if(rand_num < 0.2f) {
                            changeState(EStates.evSimpleShot);
                        } else if(rand_num < 0.4) {
                            changeState(EStates.evCarregaEscudo);
                        } else if(rand_num < 0.6) {
                            changeState(EStates.evShuriken);
                        } else {
                            changeState(EStates.evCopycat);
                        }
                    }
                }
                break;
            }
        }

        // Stores the start-of-frame y. The next checkAnimation therefore compares against the
        // position before this frame's movement.
        lastYPosition = myY;
    }

    /// <summary>
    /// Only the simple-shot, bolota and boomerang states drift horizontally here. It moves at half
    /// escalarSpeed. The sign of myX - nextXPosition, combined with the flipped orientation, points
    /// the local-right step toward the target. Once the target is reached or passed, a new one is
    /// picked.
    /// </summary>
    void horizontalMovement(float deltaTime) {
        float myX = transform.position.x;

        // Go to every next point for each kind of attack
        switch(currentState) {
        case EStates.evSimpleShot:
        case EStates.evCarregaBolota:
        case EStates.evDisparaBolota:
        case EStates.evBoomerangue:
        {
            if(goingLeft) {
                 if(transform.position.x > nextXPosition ) {
                    transform.Translate(Mathf.Sign(myX - nextXPosition)*Vector3.right*escalarSpeed/2.0f*deltaTime);
                 } else {
                    getNextXPosition();
                 }
            } else {
                if(transform.position.x < nextXPosition) {
                    transform.Translate(Mathf.Sign(myX - nextXPosition)*Vector3.right*escalarSpeed/2.0f*deltaTime);
                } else {
                    getNextXPosition();
                }
            }
            break;
        }
        default:
            break;
        }
    }

    /*************************************************
    * Método privado: getNextXPosition
    **************************************************
    * Descrição: 
    *** Pega uma coordenada X aleatória dentro da faixa
    * de possíveis deslocamentos e salva em "nextXPosition".
    * "goingRight" e "goingLeft" indicadas se o deslocamento
    * funcionará para a direita ou para a esquerda.
    *************************************************/
    void getNextXPosition() {
        // In any state not listed, the previous nextXPosition is kept and only the direction flags
        // below are recomputed.
        switch(currentState) {
        case EStates.evSimpleShot:
        case EStates.evCarregaBolota:
        case EStates.evDisparaBolota:
        {
            nextXPosition = UnityEngine.Random.Range(leftLimit , rightLimit );
            break;
        }
        case EStates.evBoomerangue:
        {
            nextXPosition = UnityEngine.Random.Range(leftLimitBoomerang , rightLimitBoomerang );
            break;
        }
        default:
            break;
        }

        // Strictly greater, so a target equal to the current x counts as going right.
        goingLeft = transform.position.x > nextXPosition;
        goingRight = !goingLeft;
    }

    // Mostly used for behavior associated with shot effects
    void changeState(EStates newState) {
        // Switching to the current state does nothing, so entry setup such as timer resets and
        // projectile loading runs only on a real change.
        if(!currentState.Equals(newState)) {
            previousState = currentState;
            currentState = newState;

            // Stop current stated and start attributes checking
            switch (currentState) {
                case EStates.evPresentation:
                {
                    // Starts the life bar fill. evPresentation ends when the bar reports it is
                    // filled.
                    darkHeroLifeBar.fillHPBar(hp);
                    break;
                }
                case EStates.evDefend:
                case EStates.evSimpleShot:
                {
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Stop();
                    chargedAudioSource.Stop();
                    // Both defend and simple-shot entry reload the basic shot and the bolota, and
                    // stop every charge effect, since they can be entered from any charging state.
                    canhao.ativarProjetil(typeof(SimpleShotScript));
                    canhaoCarregado.ativarProjetil(typeof(BolotaShotScript));
                    timer = 0;
                    break;
                }

                case EStates.evCarregaBolota:
                {
                    timer = 0;
                    charged.Stop();
                    chargedAudioSource.Stop();
                    chargingAudioSource.Play();
                    charging.Play();
                    break;
                }

                case EStates.evDisparaBolota:
                {
                    timer = 0;
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Play();
                    chargedAudioSource.Play();
                    break;
                }

                case EStates.evCarregaEscudo:
                {
                    timer = 0;
                    charged.Stop();
                    chargedAudioSource.Stop();
                    chargingAudioSource.Play();
                    charging.Play();
                    canhao.ativarProjetil("DarkDoubleBoomerangShot");
                    canhaoCarregado.ativarProjetil(typeof(DarkEscudoScript));
                    // Fixed charge point at viewport 0.8, 0.5. z is forced to 0 so that
                    // MoveTowards in evCarregaEscudo works in that plane.
                    nextPosition = Camera.main.ViewportToWorldPoint(new Vector3(0.8f,0.5f, 0.0f));
                    nextPosition = new Vector3(nextPosition.x,nextPosition.y, 0);
                    break;
                }

                case EStates.evDisparaEscudo:
                {
                    timer = 0;
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Play();
                    chargedAudioSource.Play();
                    break;
                }

                case EStates.evTackle:
                {
                    timer = 0;
                    timer2 = 0;
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Stop();
                    chargedAudioSource.Stop();
                    // Takes the hero's position once; evTackle refreshes it every 0.05 s while
                    // closing in.
                    nextPosition = HeroScript.player.transform.position;
                    break;
                }

                case EStates.evBoomerangue:
                {
                    getNextXPosition();
                    // A timer of exactly -1 is left untouched so that a delay set by the previous
                    // state carries over; any other value is reset to 0.
                    if(timer != -1) {
                        timer = 0;
                    }
                    timer2 = 0;
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Stop();
                    chargedAudioSource.Stop();
                    // Picks the starting vertical direction at random, about half up and half
                    // down.
                    if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f) {
                        goUp = true;
                        goDown = false;
                    } else {
                        goUp = false;
                        goDown = true;
                    }
                    
                    canhao.ativarProjetil("DarkDoubleBoomerangShot");
                    break;
                }

                case EStates.evShuriken:
                {
                    getNextXPosition();
                    if(timer != -1) {
                        timer = 0;
                    }
                    timer2 = 0;
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Stop();
                    chargedAudioSource.Stop();
                    if(UnityEngine.Random.Range(0.0f, 1.0f) > 0.5f) {
                        goUp = true;
                        goDown = false;
                    } else {
                        goUp = false;
                        goDown = true;
                    }
                    
                    canhao.ativarProjetil("DarkTripleHeroShurikenPrefab");
                    break;
                }

                case EStates.evBackToShuriken:
                {
                    charging.Stop();
                    chargingAudioSource.Stop();
                    charged.Stop();
                    chargedAudioSource.Stop();
                    // After a bolota shot, timer starts at -1 instead of 0. This delays the first
                    // shuriken of this phase by one second.
                    if(previousState.Equals(EStates.evDisparaBolota)) {
                        timer = -1;
                    } else {
                        timer = 0;
                    }
                    
                    canhao.ativarProjetil("DarkTripleHeroShurikenPrefab");
                    break;
                }

                case EStates.evMissile:
                {
                    timer = 0;
                    timer2 = 0;
                    // Loads the missile and starts the charge effects; evMissile stops them when
                    // the missile is fired.
                    canhaoCarregado.ativarProjetil(typeof(DarkMissileScript));

                    chargingAudioSource.Play();
                    charging.Play();
                    break;
                }

                case EStates.evCopycat:
                {
                    numcopycatAttacks = 0;
                    // Starts above the 2.0 pick threshold so that the first copycat attack is
                    // chosen on the first update.
                    timer = 5.0f;
                    break;
                }
            }
        }        
    }

    /// <summary>
    /// Public hook that sends the boss back to the shuriken phase unless it is in evCopycat, where
    /// the copycat loop keeps control.
    /// </summary>
    public void EscudoEnded() {
        if(!currentState.Equals(EStates.evCopycat))
        {
            changeState(EStates.evBackToShuriken);
        }
    }

    void checkLevel() {
        switch(lvl) {
            case 1:
            {
                // Runs once: at level 1, dropping below 40% HP sets the speed to 800 and divides
                // six delays by 1.5, then moves to level 2. Example: delaySimpleShot 0.6 becomes
                // 0.4. delayShuriken and timeShuriken are left as they are.
                if(percentHp < 40) {
                    escalarSpeed = 800;
                    delayBoomerang /= 1.5f;
                    delayConcentrandoBolota /= 1.5f;
                    delayConcentrandoEscudo /= 1.5f;
                    delayDisparaBolota /= 1.5f;
                    delayDisparaEscudo /= 1.5f;
                    delaySimpleShot /= 1.5f;
                    lvl = 2;
                }
                break;
            }
            case 2:
            {
                break;
            }
        }
    }

    void checkRoulette() {
        // Spawns at most one roulette at a time, and only after the previous one is gone. Extra
        // queued roulettes wait here frame by frame.
        if(queueRoulette > 0 && lastRoulette == null) {
            queueRoulette--;
            lastRoulette = Instantiate(roulette, transform.position, Quaternion.identity);
            StartCoroutine(ForceLastRouletteStart());
        }
    }

    System.Collections.IEnumerator ForceLastRouletteStart()
    {
        // Waits for about one frame's duration, so the new roulette has been set up before
        // ForceStart is called on it.
        yield return new WaitForSeconds(Time.deltaTime);
        lastRoulette.GetComponent<PowerUpRouletteScript>().ForceStart();
    }

    public override void onCollisionWithHeroShot()
    {
        base.onCollisionWithHeroShot();

        // Measures damage from the baseline, not per hit. Example: lastHp 100 and damageToSpawn
        // 20; at hp 78 the damage is 22, so a roulette is queued, the baseline becomes 78 and the
        // threshold becomes 30.
        totalDamageSinceLastSpawn = lastHp - hp;
        if(totalDamageSinceLastSpawn >= damageToSpawn)
        {
            totalDamageSinceLastSpawn = 0;
            queueRoulette++;
            lastHp = hp;
            damageToSpawn += 10;
        }
            
    }

    /// <summary>
    /// Chooses fly-up, going-down or idle from the y change since the previous frame's sample.
    /// Because lastYPosition is taken before movement, the animation follows the movement made
    /// during the previous frame.
    /// </summary>
    void checkAnimation() {
        float myY = transform.position.y;
        if(myY > lastYPosition) {
            darkHeroAnimator.Play("DarkHeroFlyUp");
        } else if (myY < lastYPosition) {
            darkHeroAnimator.Play("DarkHeroGoingDown");
        } else {
            darkHeroAnimator.Play("DarkHeroIdle");
        }
    }

    public bool isOnPresentation()
    {
        // Also reports true while this component is disabled or inactive, so a boss that is not
        // running counts as still presenting.
        return _isOnPresentation || !isActiveAndEnabled;
    }

    public void startBattleNow()
    {
        if(darkHeroLifeBar == null) {
            // Reuses any existing bar. New bars are created at (10000, 10000, 0) with their owner
            // set to this boss.
            darkHeroLifeBar = Instantiate(lifeBar, new Vector3(10000.0f,10000.0f,0.0f), Quaternion.identity).GetComponent<LifeBarScript>();     
        }
        darkHeroLifeBar.maxhp = hp;
        darkHeroLifeBar.entityOwner = this;
        // Fills the bar immediately. evPresentation then sees it filled on its first frame and
        // moves straight on to simple shots.
        darkHeroLifeBar.fillHPBarNow(hp);
        changeState(EStates.evPresentation);
    }

    public void startPresentation() 
    {
        if(!darkHeroLifeBar) {
            darkHeroLifeBar = Instantiate(lifeBar, new Vector3(10000.0f,10000.0f,0.0f), Quaternion.identity).GetComponent<LifeBarScript>();
        }
        darkHeroLifeBar.maxhp = hp;
        // Starts the bar empty with fillRate 0.75, so evPresentation lasts as long as the bar
        // takes to fill toward hp.
        darkHeroLifeBar.curhp = 0;
        darkHeroLifeBar.fillRate = 0.75f;
        darkHeroLifeBar.entityOwner = this;
        // Has no effect if the boss is already in evPresentation, since changeState ignores a
        // switch to the current state.
        changeState(EStates.evPresentation);
    }
}

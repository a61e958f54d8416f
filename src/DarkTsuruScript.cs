/*
 * Boss enemy that runs a repeating attack cycle as a state machine: onEnemyUpdate watches the
 * current state's exit condition, and changeState does each state's entry work and records where
 * to go next. The loop is entry, siege shots, wait, shot attack, then shield, wipe attack, shield,
 * missile barrage, shield and back to siege. evWait forwards to nextState after delayNextState,
 * while entering evShield redirects nextState to nextAttack. siegeShotList links the two siege
 * coroutines: addSiegeShotToList fills it and siegeAttack empties it. As hp falls, checkChallenge
 * raises challengeLevel, which strengthens the attacks and switches movement from floating to
 * lineTransporter.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DarkTsuruScript : EnemyScript {
    public enum EStates
    {
        evNone,evEntering,
        evShotSiege,
        evShotAttack,
        evWipeAttack,
        evMissile,
        evWait,
        evShield,
        
    }

    public EStates currentState;
    /// <summary>
    /// State that evWait and evMissile hand over to when they finish; entering evShield overwrites
    /// it with nextAttack.
    /// </summary>
    public EStates nextState;
    /// <summary>
    /// Attack that runs after the next shield; each attack's entry sets the following one, giving
    /// the order wipe, missile, siege.
    /// </summary>
    public EStates nextAttack;

    public GameObject enemy;
    public CannonScript cannonScript;

    /// <summary>
    /// Shared by evWait and evMissile; changeState zeroes it on every real state change, so each
    /// wait counts from when its state began.
    /// </summary>
    private float timer;
    //Siege attack
    public int numShots;
    public float delayShots;
    public float delayNextState;
    /// <summary>
    /// evShotSiege leaves once this holds numShots entries, and evShotAttack leaves once
    /// siegeAttack has emptied it.
    /// </summary>
    private List<GameObject> siegeShotList;

    public float delayAttacks;
    //Shield
    public GameObject darkTsuruShieldPrefab;
    public DarkTsuruShieldScript darkTsuruShieldScript;
    //Wipe Attack
    public GameObject wipeAttackPrefab;
    public WipeAttackScript wipeAttackScript;
    //Missile Attack
    public CannonScript[] missileCannonScript;
    public float delayBetweenMissiles;
    public int totalMissilesPerTurn;
    /// <summary>
    /// Missiles fired this turn and the cannon that fires next; both are reset on entering
    /// evMissile.
    /// </summary>
    private int numMissiles;
    private int currentMissileCannon;



    //Challenges:

    bool started = false;
    public int challengeLevel;
    public Vector3 initialPosition;
    [Header("Movimentacao no ar")]
    public float floatingSpeed;
    public float gravity;
    bool goingUp;
    public float initialFloatingSpeed;
    public float maxDeltaY;
    [Header("Movimento Sem Ar")]
    public BezierTransporterScript lineTransporter;
    private float timerTest = 0;

    private void Start()
    {
        base.Start();
        
    }

    protected override void onEnemyInit()
    {
        // Falls back to the player when no target is set; onEnemyUpdate repeats this check every
        // frame.
        if (enemy == null)
        {
            enemy = HeroScript.player.gameObject;
        }
        siegeShotList = new List<GameObject>();
        // Read from wipeAttackPrefab itself; evWipeAttack calls init on it and then polls its
        // state.
        wipeAttackScript = wipeAttackPrefab.GetComponent<WipeAttackScript>();
        // Provisional bob centre; evEntering replaces it when the entry ends.
        initialPosition = transform.position;
        goingUp = true;
        floatingSpeed = initialFloatingSpeed;

        
    }
    protected override void onEnemyActive()
    {
        changeState(EStates.evEntering);
    }

    protected override void onEnemyUpdate(float deltaTime)
    {
        
        // Levels 0 and 1 float and check hp only near where the entry ended, level 2 rides
        // lineTransporter and checks hp, level 3 does neither.
        switch(challengeLevel)
        {
            case 0:
            case 1:
                floatMovement(deltaTime);
                if (Vector3.Distance(transform.position, initialPosition) < 2)
                {
                    checkChallenge();
                } 

                break;
            case 2:
                lineTransporter.updatePositionOnLine();
                checkChallenge();
                break;
            case 3:
                break;
        }
        
        if (enemy == null)
        {
            enemy = HeroScript.player.gameObject;
        }

        switch (currentState)
        {
            case  EStates.evEntering:
                // Moves along local right at the shared enemy speed until world x is below 340,
                // which ends the entry.
                transform.Translate(Vector3.right * EnemiesScript.instance.speed * deltaTime);
                if(transform.position.x < 340f)
                {
                    // The float bobs around where the entry ends.
                    initialPosition = transform.position;
                    changeState(EStates.evShotSiege);
                }
                break;
            case  EStates.evShotSiege:
                
                // Waits for numShots shots to be registered, not for startSiege to finish; if
                // fewer are registered the boss stays in this state.
                if (siegeShotList.Count >= numShots)
                {
                    changeState(EStates.evWait);
                }
                break;
            case  EStates.evShotAttack:
                // The list empties only through the Clear at the end of siegeAttack, so this waits
                // until every shot has been ordered to attack.
                if (siegeShotList.Count == 0)
                {
                    changeState(EStates.evWait);
                }
                break;
            case  EStates.evShield:
                // Shield entry has already set nextState and a 1.5 s delay, so this state lasts
                // one update and then hands off to evWait.
                changeState(EStates.evWait);
                break;
            case  EStates.evWipeAttack:
                // The wipe attack's own state decides how long this phase lasts; this script only
                // polls it.
                if (wipeAttackScript.currentState.Equals(WipeAttackScript.EStates.evNone))
                {
                    changeState(EStates.evShield);
                }
                break;
            case  EStates.evMissile:
                if (numMissiles < totalMissilesPerTurn)
                {
                    timer += deltaTime;
                    // Fires one missile each time timer passes delayBetweenMissiles, cycling the
                    // cannons in turn; with 3 cannons and totalMissilesPerTurn 4 the order is 0,
                    // 1, 2, 0.
                    if (timer > delayBetweenMissiles)
                    {
                        missileCannonScript[currentMissileCannon].shot();
                        timer = 0;
                        currentMissileCannon = (currentMissileCannon + 1) % missileCannonScript.Length;
                        numMissiles++;
                    }
                }
                else
                {
                    changeState(nextState);
                }
                break;
            case  EStates.evWait:
                timer += deltaTime;
                if(timer > delayNextState)
                {
                    changeState(nextState);
                }
                break;
        }
    }

    void changeState(EStates newState)
    {
        // Requesting the current state again does nothing, so entry work, the timer reset and
        // coroutines run only on a real change.
        if (!currentState.Equals(newState))
        {
            currentState = newState;
            timer = 0;
            switch (currentState)
            {
                
                case  EStates.evNone:
                    
                    break;
                case  EStates.evShotSiege:
                    // Coroutines are started by method name, so renaming startSiege or siegeAttack
                    // breaks these calls without a compile error.
                    StartCoroutine("startSiege");
                    nextState = EStates.evShotAttack;
                    // Each state that ends in evWait sets its own delay: 0.5 s here, 3 s before
                    // the shield, 1.5 s after it.
                    delayNextState = .5f;
                    break;
                case  EStates.evShotAttack:
                    
                    StartCoroutine("siegeAttack");
                    nextState = EStates.evShield;
                    nextAttack = EStates.evWipeAttack;
                    delayNextState = 3;
                    break;
     
                case  EStates.evShield:
                    // A shield is spawned only when none exists; once all its pieces are gone the
                    // shield destroys itself and Unity's null comparison turns true, so the next
                    // shield state spawns a fresh one.
                    if(darkTsuruShieldScript == null)
                    {
                        GameObject go = GameObject.Instantiate(darkTsuruShieldPrefab);
                        go.transform.position = transform.position;
                        go.transform.parent = transform;
                        darkTsuruShieldScript = go.GetComponent<DarkTsuruShieldScript>();
                        darkTsuruShieldScript.initAnimation();
                    }
                    nextState = nextAttack;
                    delayNextState = 1.5f;
                    break;
       
                case  EStates.evWipeAttack:
                    
                    wipeAttackScript.init();
                    nextAttack = EStates.evMissile;
                    nextState = EStates.evShield;
                    break;
                case  EStates.evMissile:
                    numMissiles = 0;
                    currentMissileCannon = 0;
                    nextState = EStates.evShield;
                    nextAttack = EStates.evShotSiege;
                    break;
                case  EStates.evWait:

                    break;

            }
        }
    }

    IEnumerator startSiege()
    {
       
        // Fires numShots shots delayShots apart; shot objects reach siegeShotList only through
        // addSiegeShotToList.
        for(int i = 0; i < numShots; i++)
        {
            cannonScript.shot();
            yield return new WaitForSeconds(delayShots);
        }
    }
    IEnumerator siegeAttack()
    {
        
        // Orders each registered shot to attack in turn, delayAttacks apart, and clears the list
        // only after the last one.
        foreach(GameObject obj in siegeShotList)
        {
            obj.GetComponent<DarkTsuruShotScript>().attack();
            yield return new WaitForSeconds(delayAttacks);
        }
        siegeShotList.Clear();
    }

    public void addSiegeShotToList(GameObject obj)
    {
        // Only objects carrying DarkTsuruShotScript are kept, so siegeAttack's GetComponent finds
        // one on each entry.
        if(obj.GetComponent<DarkTsuruShotScript>() != null)
        {
            siegeShotList.Add(obj);
        }
    }

    void checkChallenge()
    {
        // Each call checks only the current level's threshold, so at most one level is gained per
        // call; the float cast makes the division floating-point. Example: originalHp 300 and hp
        // 190 give 0.63, below 0.66, so level 0 becomes 1.
        switch (challengeLevel)
        {
            case 0:
                
                if ((float)hp / originalHp < 0.66f)
                {
                    challengeLevel++;
                    // Level 1 adds a missile and two siege shots and makes the float faster, wider
                    // and slower to decay.
                    totalMissilesPerTurn += 1;
                    numShots += 2;
                    initialFloatingSpeed *= 1.5f;
                    maxDeltaY *= 1.5f;
                    gravity *= .8f;
                    floatingSpeed = initialFloatingSpeed;



                }
                break;
            case 1:
                if ((float)hp / originalHp < 0.33f)
                {
                    
                    challengeLevel++;
                    // Level 2 adds another missile and two shots and halves the gap between siege
                    // shots; from here onEnemyUpdate moves the boss along lineTransporter instead
                    // of floating.
                    totalMissilesPerTurn += 1;
                    numShots += 2;
                    delayShots /= 2;

                    
                }
                break;
            case 2:
                if ((float)hp / originalHp < 0.15f)
                {
                    
                    // Level 3 halves the gap between shot attacks and speeds up the transporter;
                    // onEnemyUpdate then neither moves the boss nor checks again.
                    delayAttacks /= 2;
                    challengeLevel++;
                    lineTransporter.speed *= 1.5f;
                }
                break;
        }
    }

    void floatMovement(float deltaTime)
    {
        // Bobs between initialPosition.y minus and plus maxDeltaY, reversing once a bound is
        // passed.
        if (goingUp)
        {
            if (transform.position.y < initialPosition.y + maxDeltaY)
            {
                transform.Translate(Vector3.up * floatingSpeed * deltaTime);

                // Speed drops by gravity per second, is clamped between 10 and
                // initialFloatingSpeed, and resets at each turn; e.g. initial 30, gravity 20:
                // after 0.5 s it is 20, after 1 s it stays at 10.
                floatingSpeed = Mathf.Clamp(floatingSpeed - gravity * deltaTime, 10, initialFloatingSpeed);
                timerTest += deltaTime;
            }
            else
            {
                floatingSpeed = initialFloatingSpeed;
                timerTest = 0;
                
                goingUp = false;
            }

        }
        else
        {
            if (transform.position.y > initialPosition.y - maxDeltaY)
            {
                transform.Translate(Vector3.down * floatingSpeed * deltaTime);

                floatingSpeed = Mathf.Clamp(floatingSpeed - gravity * deltaTime, 10, initialFloatingSpeed);
                timerTest += deltaTime;
            }
            else
            {
                floatingSpeed = initialFloatingSpeed;
                timerTest = 0;
                goingUp = true;
            }

        }
    }

    protected override void onDefeated()
    {
        base.onDefeated();
    }

    protected override void disablePacifism()
    {
        
    }
}

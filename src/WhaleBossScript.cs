/*
 * Drives a whale boss that cycles through swim, dive, wait, swallow and fallback states while
 * feeding crabs onto a Bezier path. Each fixed update advances the state machine: changeState does
 * one-off setup on entering a state, and updateState moves the whale and picks its next state. The
 * spawn coroutine keeps at most maxCrabs live crabs on the curve. If the spawner provides none and
 * no crabs remain, the boss becomes bonus points and is defeated. Once hp reaches zero, the states
 * lead to evThanks, where the whale swims off and is marked dead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WhaleBossScript : EnemyScript
{
	public enum EStates
	{
		evNone,
		evSwim,
		evDive,
		evSwallow,
		evFallback,
		evWait,
		evThanks
	}

    public EStates currentState;

    public GameObject spriteObject;

    public EnemySpawnPointScript crabSpawner;
    public GameObject spawnedEnemy;

    /// <summary>
    /// Read from the spawned enemy prefab on activation and passed to the spawner for each crab.
    /// </summary>
    private Type spawnedEnemyType;

    public GameObject bezierCurveObject;

    public GameObject gotinha;

    private BezierTransporterScript bezierLaranjaScript;

    /// <summary>
    /// Crabs currently on the curve; the spawn loop prunes destroyed ones on each pass.
    /// </summary>
    private List<GameObject> currentCrabs;

    public float delaySpawn;
    public int maxCrabs;

    public GameObject startCrabPosition;

    /// <summary>
    /// Gates the spawn loop; it is set once the whale is on screen and cleared on defeat.
    /// </summary>
    private bool shouldSpawn = false;

    public float swimSpeed;
    /// <summary>
    /// The y captured on activation, used whenever swimming restarts from the right edge.
    /// </summary>
    public float swimPosition;

    public float diveSpeed;
    public float diveRotationSpeed;

    public float swallowSpeed;

    public Vector3 fallBackSpeed;

    /// <summary>
    /// Shared by the wait, swallow and fallback states; each resets it on entry and sets waitTime
    /// (5, 1.5 or 3).
    /// </summary>
    private float timer;
    public float waitTime;


    void Start()
	{
		base.Start();

		bezierLaranjaScript = bezierCurveObject.GetComponent<BezierTransporterScript>();
	}

	protected override void onEnemyActive() 
	{
        currentCrabs = new List<GameObject>();

        spawnedEnemyType = spawnedEnemy.GetComponent<EnemyScript>().GetType();

        StartCoroutine(spawnCrabs());

        swimPosition = transform.position.y;

        changeState(EStates.evSwim);
    }

    private bool firstUpdate = true;
	protected override void onEnemyFixedUpdate(float deltaTime)
    {
		if (firstUpdate) {
			// On its first fixed update the whale removes itself from the active-enemy list, while
			// its crabs are added to that list as they spawn.
			ActiveEnemiesScript.instance.removeActiveEnemy(this);
			firstUpdate = false;
		}

		updateState(deltaTime);

        // Spawning begins only once the whale is on screen, and shouldSpawn keeps a second loop
        // from starting.
        if (!isOutOfScreen() && !shouldSpawn)
        {
            shouldSpawn = true;
            StartCoroutine(spawnCrabs());
        }
	}

	protected override void onDefeated() 
	{
		base.onDefeated();

		StopCoroutine(spawnCrabs());

		// Ends the spawn loop at its next check, after its current wait.
		shouldSpawn = false;

        // Kills every crab still alive; entries already destroyed are skipped.
        foreach (GameObject crab in currentCrabs)
        {
            if (crab != null && crab.GetComponent<EnemyScript>() != null)
            {
                crab.GetComponent<EnemyScript>().entityState = EntityScript.EntityState.DEAD;
            }
        }
        
	}

    private void changeState(EStates newState)
    {
        // Repeated requests for the current state are ignored, which is why evSwim is entered
        // before evThanks: the swim setup moves the whale back to the right edge and resets its
        // rotation first.
        if (!newState.Equals(currentState))
        {
            currentState = newState;

            switch (currentState)
            {
                case EStates.evSwim:
					AudioManagerScript.instance.playAudioReplicate1(audioClip);
					// Viewport (1,0) is the right screen edge, so the whale starts a quarter
					// sprite width past it at swimPosition; the 180° turn makes its local right
					// point toward world left.
					transform.position = new Vector3(Camera.main.ViewportToWorldPoint(Vector3.right).x + getSpriteWidth() / 4, swimPosition, 10f);
                    transform.rotation = Quaternion.identity;
					transform.Rotate(Vector3.up, 180f);
                    timer = 0f;
                    break;

                case EStates.evThanks:
					AudioManagerScript.instance.playAudioReplicate1(audioClip);
					gotinha.SetActive(false);
                    break;


                case EStates.evDive:

					AudioManagerScript.instance.playAudioReplicate1(audioClip);
					break;

                case EStates.evWait:
                    AlertScript[] alert_tmp = new AlertScript[5];
                    for (int i = 0; i < 3; i++)
                    {

                        alert_tmp[i] = AlertManagerScript.instance.provideAlert();
                        // Places alerts at x = 0, 150 and 300, all at y -240.
                        alert_tmp[i].transform.position = new Vector3(i * 150, -240f, -70);
                        alert_tmp[i].setAlerted(true);
						
                    }

                    timer = 0f;
                    waitTime = 5f;
                    break;

                    
                case EStates.evSwallow:
                    // Holds the whale's x at the hero's x, clamped between the screen centre and
                    // the right edge; e.g. centre 0, edge 480 and hero at -100 give 0.
                    transform.position = new Vector3(Mathf.Clamp(HeroScript.player.transform.position.x, Camera.main.ViewportToWorldPoint(Vector3.one / 2).x, Camera.main.ViewportToWorldPoint(Vector3.one).x), transform.position.y, transform.position.z);
                    transform.rotation = Quaternion.identity;
                    transform.Rotate(Vector3.up, 180f);
                    // After the 180° flip, this 90° turn points local right straight up, so the
                    // swallow translation raises the whale.
                    transform.Rotate(Vector3.forward, 90f);
                    timer = 0f;
                    waitTime = 1.5f;

                    break;

                case EStates.evFallback:
                    timer = 0f;
                    waitTime = 3f;

                    break;
            }

        }
    }

    private void updateState(float deltaTime)
    {
        switch (currentState)
        {
            case EStates.evSwim:
                transform.Translate(Vector3.right * swimSpeed * deltaTime);

                if (hp == 0)
                    changeState(EStates.evThanks);

                if (isOnHorizontalPositionOfScreen(0.25f))
                {
                    changeState(EStates.evDive);
                }
                break;

            case EStates.evThanks:
                transform.Translate(Vector3.right * swimSpeed * 2 * deltaTime);

                if (isOnTheLeftOfTheScreen())
                    entityState = EntityState.DEAD;

                break;

            case EStates.evDive:
                transform.Translate(Vector3.right * diveSpeed * deltaTime);

                // Turns until the z angle is within 1° of 290.
                if(Mathf.Abs(transform.eulerAngles.z - 290f) > 1f)
                {
                    transform.Rotate(Vector3.back, diveRotationSpeed * deltaTime);
                }

                // Falling below y -800 ends the dive.
                if (transform.position.y < -800f)
                {
                    if (hp == 0)
                    {
                        changeState(EStates.evSwim);
                        changeState(EStates.evThanks);
                    }
                    else
                    {
                        changeState(EStates.evWait);
                    }

                }

                break;

            case EStates.evWait:

                timer += deltaTime;
                // Waits 5 s before swallowing; if hp reaches zero sooner, the whale leaves
                // instead.
                if (timer > waitTime)
                    changeState(EStates.evSwallow);
                else if (hp == 0)
                {
                    changeState(EStates.evSwim);
                    changeState(EStates.evThanks);
                }

                break;

            case EStates.evSwallow:

                if (hp == 0)
                {
                    changeState(EStates.evSwim);
                    changeState(EStates.evThanks);
                }
                else if (transform.position.y < -200)
                {
                    transform.Translate(Vector3.right * swallowSpeed * deltaTime);
                }
                else
                {
                    // The timer is checked before it grows, so fallback starts on the frame after
                    // 1.5 s has passed.
                    if (timer > waitTime)
                        changeState(EStates.evFallback);

                    timer += deltaTime;
                }

                break;

            case EStates.evFallback:

                // Drifts by fallBackSpeed while turning 30°/s around a point half a sprite width
                // below its centre, until the z angle is within 1° of 260.
                transform.position += fallBackSpeed * deltaTime;
                if (Mathf.Abs(transform.rotation.eulerAngles.z - 260f) > 1f)
                {
					Vector3 rotCenter = transform.position - new Vector3(0f, getSpriteWidth() / 2f, 0f);
					transform.RotateAround(rotCenter, Vector3.back, 30 * deltaTime);
                }
                else
                {
					changeState(EStates.evSwim);
                    timer += deltaTime;
                }

                break;
        }
    }

    private IEnumerator spawnCrabs()
    {
        while(shouldSpawn)
        {
            // Destroyed crabs are collected first and removed afterwards, since removing items
            // from a list during its foreach throws.
            List<GameObject> aux = new List<GameObject>();
            foreach (GameObject current in currentCrabs)
            {
                if (current == null)
                {
                    aux.Add(current);
                }
            }

            foreach (GameObject current in aux)
                currentCrabs.Remove(current);

            if (currentCrabs.Count < maxCrabs)
            {
                // New crabs appear only while swimming, waiting or diving.
                if ((currentState.Equals(EStates.evSwim) || currentState.Equals(EStates.evWait) || currentState.Equals(EStates.evDive)))
                {
                    GameObject obj = crabSpawner.provideEnemy(spawnedEnemyType, startCrabPosition.transform.position);

                    if (obj)
                    {
                        obj.GetComponent<CrabScript>().spawnedByWhale = true;

                        obj.transform.parent = bezierCurveObject.transform;

                        // Each crab is shifted in z by the current count, e.g. the third crab by
                        // -2, so the crabs sit at different depths.
                        obj.transform.localPosition -= new Vector3(0f, 0f, currentCrabs.Count);

                        currentCrabs.Add(obj);

                        ActiveEnemiesScript.instance.addActiveEnemy(obj.GetComponent<CrabScript>());

                        obj.transform.localRotation = Quaternion.identity;

                        BezierTransporterScript bezier = obj.GetComponent<BezierTransporterScript>();

                        obj.GetComponent<CrabScript>().deadCondition = DeadCondition.NONE;

                        bezier.lineObject = bezierCurveObject;
                        bezier.angleMode = BezierTransporterScript.EAngleModes.evPerpendicular;
                        bezier.mode = BezierTransporterScript.EModes.evRepeat;
                        // Random speeds between 90 and 130 spread the crabs along the curve.
                        bezier.speed = UnityEngine.Random.Range(90f, 130f);
                    }
                    else
                    {
                        // The spawner gave nothing, no crabs are left and the boss still has hp,
                        // so the boss is turned into bonus points and defeated.
                        if (currentCrabs.Count <= 0 && hp > 0)
                        {
                            //Todos los cangrejos han sido destruidos, el Jefe se convierte en un objeto de puntuación

                            GetComponent<BaseShotScript>().addCountToBonus(extraBonus, transform.position + bonusShowOffset);
                            MainStageScript.instance.addBonusCount(extraBonus - 1);

                            hp = 0; //Para que parezca que el boss ha sido destruido :D
							onDefeated();

                            shouldSpawn = false;

                        }
                    }
                }

                
            }
            

            // Waits delaySpawn seconds between spawn passes.
            yield return new WaitForSeconds(delaySpawn);
        }
    }
}

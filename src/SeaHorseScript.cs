/*
 * Runs a boss that moves between the nine points of a 3×3 screen grid, bursts bubbles at each
 * target and sends fish along three Bezier lines. onEnemyInit builds the grid, the blocked-move
 * table, the bubble spawners and the lines, then enters evEnter, or evWait when StartOnCheckpoint
 * ran first. StartPresentation plays the intro and glides to point 5. After that, changeState and
 * updateState cycle evWait → evPath → evWait → evBackPath → evWait → evSing → evWait → evPath,
 * with nextState carrying the following state across each wait. Below two thirds of health, a wait
 * leads to evSingingPath instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SeaHorseScript : EnemyScript
{
    /// <summary>
    /// evNone is the enum's default, so an unset currentState differs from whichever state
    /// onEnemyInit requests, and changeState acts on it.
    /// </summary>
    public enum EStates
    {
        evNone,
        evEnter,
        evPath,
        evBackPath,
        evSing,
        evWait,
        evSingingPath
    };

    /// <summary>
    /// World positions in row-major order from the top-left: 0–2 are the top row, 3–5 the middle
    /// row at y 0 and 6–8 the bottom row. The middle column sits at x 0.
    /// </summary>
    private Vector3[] gridPositions;
    public float gridOffset;
    /// <summary>
    /// A 9×9 table where 1 marks a move from the row's grid point to the column's grid point that
    /// getNextIndex will not pick.
    /// </summary>
    private int[][] restrictedPath;
    /// <summary>
    /// Spawner i is placed under grid point i and is switched on by spawnBubbles(i), so this array
    /// is indexed by grid point.
    /// </summary>
    public GameObject[] bubbleSpawners;
    public EStates currentState;
    /// <summary>
    /// The state entered once the evWait delay runs out. Each case that leads into a wait sets it
    /// beforehand.
    /// </summary>
    private EStates nextState;
    public GameObject lifebarPrefab;
    private LifeBarScript lifeBar;
    public int currentIndex;
    public int nextIndex;
    /// <summary>
    /// The grid point the last move of a path goes to; getNextIndex excludes it from random steps.
    /// It is 3 on evPath and 5 on evBackPath. On evSingingPath it is 9, outside the grid, so it
    /// excludes nothing.
    /// </summary>
    private int finalIndex;
    public int lvl;

    //Enter info
    public float enterSpeed;
    public float enterDelayTimer;

    //Sign info
    private int countMovements;
    public int numberMovements;
    public float delayBetweenMovements;
    private List<int> visitedIndex;
    public float pathDuration;
    public float pathDelayTimer;
    /// <summary>
    /// Units per second for the current leg, set to the leg's length divided by pathDuration so
    /// that every leg takes pathDuration seconds. For example, 400 units with pathDuration 2 gives
    /// 200.
    /// </summary>
    private float pathSpeed;
    /// <summary>
    /// While true, a path state counts timer up to delayBetweenMovements before it starts moving.
    /// </summary>
    private bool isOnCooldown;

    //Sing Info
    public GameObject bezierLinePrefab;
    private GameObject[] bezierLineObjects;
    public int enemiesPerWave;
    public EnemySpawnPointScript spawner;
    public float timeBetweenSpawn;
    public float timeBetweenWaves;
    public GameObject spawnedEnemy;
    /// <summary>
    /// The runtime type of spawnedEnemy's EnemyScript, which is handed to spawner.provideEnemy for
    /// each fish.
    /// </summary>
    private System.Type spawnedEnemyType;
    public float peixeSpeed;

    //Wait Info
    private float timer;

    //Control Info
    private float delayTimer;
    /// <summary>
    /// Set by StartOnCheckpoint. onEnemyInit reads it to begin in evWait instead of evEnter.
    /// </summary>
    private bool startedOnCheckpoint;

    //Dead Info
    public GameObject explosionPrefab;

    public SeaHorseScript() { }

    protected override void onEnemyInit()
    {
        lvl = 1;
        //Make Grid
        gridPositions = new Vector3[9];
        // Viewport (0,0) and (1,1) give the world bottom-left and top-right of the main camera's
        // view. Edge points are inset by half the sprite size plus gridOffset.
        Vector3 minBorderCoord = Camera.main.ViewportToWorldPoint(Vector3.zero);
        Vector3 maxBorderCoord = Camera.main.ViewportToWorldPoint(Vector3.one);

        gridPositions[0] = new Vector3(minBorderCoord.x + getSpriteWidth() / 2.0f + gridOffset, maxBorderCoord.y - getSpriteHeight() / 2.0f - gridOffset, 0.0f);
        gridPositions[1] = new Vector3(0.0f, maxBorderCoord.y - getSpriteHeight() / 2.0f - gridOffset, 0.0f);
        gridPositions[2] = new Vector3(maxBorderCoord.x - getSpriteWidth() / 2.0f - gridOffset, maxBorderCoord.y - getSpriteHeight() / 2.0f - gridOffset, 0.0f);
        gridPositions[3] = new Vector3(minBorderCoord.x + getSpriteWidth() / 2.0f + gridOffset, 0.0f, 0.0f);
        gridPositions[4] = new Vector3(0.0f, 0.0f, 0.0f);
        gridPositions[5] = new Vector3(maxBorderCoord.x - getSpriteWidth() / 2.0f - gridOffset, 0.0f, 0.0f);
        gridPositions[6] = new Vector3(minBorderCoord.x + getSpriteWidth() / 2.0f + gridOffset, minBorderCoord.y + getSpriteHeight() / 2.0f + gridOffset, 0.0f);
        gridPositions[7] = new Vector3(0.0f, minBorderCoord.y + getSpriteHeight() / 2.0f + gridOffset, 0.0f);
        gridPositions[8] = new Vector3(maxBorderCoord.x - getSpriteWidth() / 2.0f - gridOffset, minBorderCoord.y + getSpriteHeight() / 2.0f + gridOffset, 0.0f);

        //Make Restricted Path
        restrictedPath = new int[9][];
        // All pairs start allowed (0).
        for (int i = 0; i < 9; i++)
        {
            restrictedPath[i] = new int[9];
            for (int j = 0; j < 9; j++)
            {
                restrictedPath[i][j] = 0;
            }
        }

        //Diagonals with middle
        restrictedPath[0][6] = 1; restrictedPath[6][0] = 1;
        // Each pair is marked in both directions: 0–6, 2–8, 7–2, 1–8, 1–6 and 0–7.
        restrictedPath[2][8] = 1; restrictedPath[8][2] = 1;
        restrictedPath[7][2] = 1; restrictedPath[2][7] = 1;
        restrictedPath[1][8] = 1; restrictedPath[8][1] = 1;
        restrictedPath[1][6] = 1; restrictedPath[6][1] = 1;
        restrictedPath[0][7] = 1; restrictedPath[7][0] = 1;

        //Sides with middle
        for (int i = 0; i <= 6; i += 3)
        {
            // i runs over the left column (0, 3, 6) and j over the right column (2, 5, 8). This
            // blocks every direct move between the two side columns, such as 3–5 or 0–8, both
            // ways.
            for (int j = 2; j <= 8; j += 3)
            {
                restrictedPath[i][j] = 1;
                restrictedPath[j][i] = 1;
            }
        }

        //Make SpawnerSeaHorse
        for (int i = 0; i < bubbleSpawners.Length; i++)
        {
            // Each spawner goes 100 units below its grid point and is detached from the boss so it
            // stays put while the boss moves. It starts disabled until spawnBubbles switches it
            // on.
            bubbleSpawners[i].transform.position = gridPositions[i] - Vector3.up * 100.0f;
            bubbleSpawners[i].transform.parent = null;
            bubbleSpawners[i].GetComponent<BubbleSpawnerScript>().enabled = false;
        }

        //Instantiate bezierLines
        spawnedEnemyType = spawnedEnemy.GetComponent<EnemyScript>().GetType();
        bezierLineObjects = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            bezierLineObjects[i] = Instantiate(bezierLinePrefab) as GameObject;
            // The three lines sit at x 200, at y -190, 0 and 190.
            bezierLineObjects[i].transform.position = new Vector3(200.0f, -190 + i * 190, 0.0f);
        }


        visitedIndex = new List<int>();
        if (startedOnCheckpoint)
        {
            changeState(EStates.evWait);
        }
        else
        {
            changeState(EStates.evEnter);
        }
        isOnCooldown = true;
    }

    protected override void onEnemyInited()
    {
        // StartOnCheckpoint may already have built the bar with fillHPBarNow. The bar is created
        // here only when it doesn't exist yet.
        if (lifeBar == null)
        {
            GameObject lifeBarObj = Instantiate(lifebarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            lifeBar = lifeBarObj.GetComponent<LifeBarScript>();
            lifeBar.entityOwner = this;
            lifeBar.gameObject.SetActive(true);
            lifeBar.fillHPBar(hp);
        }
        ActiveEnemiesScript.instance.addActiveEnemy(this);
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        updateState(deltaTime);
    }


    void changeState(EStates newState)
    {
        // Requesting the current state again is ignored, so each case's setup runs only on an
        // actual change.
        if (!currentState.Equals(newState))
        {
            currentState = newState;
            switch (currentState)
            {
                case EStates.evEnter:
                    // The entry target is the middle-right point 5, which seaHorsePresentation
                    // reads. The state after the first wait is evPath.
                    nextIndex = 5;
                    nextState = EStates.evPath;
                    break;
                case EStates.evPath:
                    countMovements = 0;
                    // The start point is marked visited so that the first random step leaves it.
                    visitedIndex.Clear();
                    visitedIndex.Add(currentIndex);
                    // The middle-left point 3 is held back for the last move of this path.
                    finalIndex = 3;
                    nextIndex = getNextIndex();
                    pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
                    // Started by name so the spawner under the chosen target bubbles for 0.5 s.
                    // This happens when the leg is chosen, before the cooldown ends.
                    StartCoroutine("spawnBubbles", nextIndex);
                    // delayTimer is the length of the evWait that follows this path.
                    delayTimer = enterDelayTimer;
                    nextState = EStates.evBackPath;
                    isOnCooldown = true;
                    timer = 0.0f;

                    transform.rotation = Quaternion.identity;
                    // A yaw of 180° around the up axis is the facing that updateState uses when
                    // the target lies to the left.
                    transform.Rotate(Vector3.up, 180.0f);
                    break;
                case EStates.evBackPath:
                    countMovements = 0;
                    visitedIndex.Clear();
                    visitedIndex.Add(currentIndex);
                    // The back path ends on the middle-right point 5.
                    finalIndex = 5;
                    nextIndex = getNextIndex();
                    pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
                    delayTimer = enterDelayTimer;
                    StartCoroutine("spawnBubbles", nextIndex);
                    isOnCooldown = true;
                    nextState = EStates.evSing;
                    timer = 0.0f;

                    transform.rotation = Quaternion.identity;
                    break;
                case EStates.evSing:
                    timer = 0.0f;
                    // Stops any bubble bursts still running before the fish pass starts.
                    StopAllCoroutines();
                    StartCoroutine(spawnPeixes(false));
                    // The single fish pass ends by entering evWait, which then lasts 3 s before
                    // evPath.
                    delayTimer = 3.0f;
                    nextState = EStates.evPath;
                    break;
                case EStates.evWait:
                    transform.rotation = Quaternion.identity;
                    transform.Rotate(Vector3.up, 180.0f);
                    timer = 0.0f;
                    break;
                case EStates.evSingingPath:
                    // This state never adds to visitedIndex. The getNextIndex call below still
                    // sees the previous finalIndex. Only afterwards is finalIndex set to 9, which
                    // lies outside the grid.
                    visitedIndex.Clear();
                    StopAllCoroutines();
                    // With true, spawnPeixes keeps cycling the three lines. The zeroed wave gap
                    // and the 0.5 s spawn gap set below make the fish come as a steady stream.
                    StartCoroutine(spawnPeixes(true));
                    nextIndex = getNextIndex();
                    StartCoroutine("spawnBubbles", nextIndex);
                    isOnCooldown = true;
                    finalIndex = 9;
                    pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
                    timeBetweenWaves = 0.0f;
                    timeBetweenSpawn = 0.5f;
                    break;
                default:
                    break;
            }
        }
    }

    void updateState(float deltaTime)
    {
        switch (currentState)
        {
            case EStates.evEnter:
                break;
            case EStates.evPath:
            case EStates.evBackPath:


                //Cooldown antes de se mover
                if (isOnCooldown)
                {
                    // The boss waits delayBetweenMovements seconds at each point before the
                    // charge. The return keeps it still until then.
                    timer += deltaTime;
                    if (timer > delayBetweenMovements)
                    {
                        isOnCooldown = false;
                        playAnimation("charge");
                    }
                    else
                        return;
                }

                // MoveTowards never overshoots and lands exactly on the target, so the equality
                // test below ends the leg.
                transform.position = Vector3.MoveTowards(transform.position, gridPositions[nextIndex], pathSpeed * deltaTime);
                // Faces the target: yaw 180° when the target is to the left, identity when it is
                // to the right, and unchanged when x is equal (a vertical leg).
                if (transform.position.x > gridPositions[nextIndex].x)
                {
                    transform.rotation = Quaternion.identity;
                    transform.Rotate(Vector3.up, 180.0f);
                }
                else if (transform.position.x < gridPositions[nextIndex].x)
                {
                    transform.rotation = Quaternion.identity;
                }

                if (transform.position == gridPositions[nextIndex])
                {
                    playAnimation("idle");

                    timer = 0.0f;
                    countMovements++;
                    currentIndex = nextIndex;
                    visitedIndex.Add(currentIndex);
                    // Worked example with numberMovements 3. The first arrival gives count 1, so
                    // the next point is random. The second gives 2, and 2 + 1 == 3 sends the last
                    // leg to finalIndex. The third ends the path in evWait. With numberMovements
                    // 1, the single leg is random and finalIndex is never reached.
                    if (countMovements >= numberMovements)
                    {
                        changeState(EStates.evWait);
                    }
                    else if (countMovements + 1 == numberMovements)
				    {
					    nextIndex = finalIndex;
					    StartCoroutine("spawnBubbles", nextIndex);
					    pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
					    isOnCooldown = true;
				    }
                    else
                    {
                        nextIndex = getNextIndex();
                        StartCoroutine("spawnBubbles", nextIndex);
                        pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
                        isOnCooldown = true;
                    }
                }


                break;
            case EStates.evSing:
                //Não faz nada durante aquele enorme sprite
                break;
            case EStates.evWait:
                timer += deltaTime;
                // delayTimer comes from the state that led here: enterDelayTimer after a path or
                // the intro, and 3 s after evSing.
                if (timer > delayTimer)
                {
                    // Below 66% health, the planned next state is replaced by evSingingPath; 60 of
                    // 100 hp gives 0.6. The float casts keep the integer ratio from truncating to
                    // 0.
                    if ((float)hp / (float)originalHp < 0.66f)
                    {
                        nextState = EStates.evSingingPath;
                    }
                    changeState(nextState);
                }
                break;
            case EStates.evSingingPath:
                // Unlike evPath, there is no cooldown before moving. The pause comes on arrival
                // instead: timer counts up to delayBetweenMovements, and then a new random point
                // is picked.
                if (transform.position.x > gridPositions[nextIndex].x)
                {
                    transform.rotation = Quaternion.identity;
                    transform.Rotate(Vector3.up, 180.0f);
                }
                else if (transform.position.x < gridPositions[nextIndex].x)
                {
                    transform.rotation = Quaternion.identity;
                }
                transform.position = Vector3.MoveTowards(transform.position, gridPositions[nextIndex], pathSpeed * deltaTime);
                if (transform.position == gridPositions[nextIndex])
                {
                    timer += deltaTime;
                    if (timer > delayBetweenMovements)
                    {
                        timer = 0.0f;
                        countMovements++;
                        currentIndex = nextIndex;
                        nextIndex = getNextIndex();
                        StartCoroutine("spawnBubbles", nextIndex);
                        pathSpeed = Vector3.Distance(gridPositions[currentIndex], gridPositions[nextIndex]) / pathDuration;
                    }
                }
                break;
            default:
                break;
        }
    }


    int getNextIndex()
    {
        int tryNumber = 0;
        // Random.Range with ints excludes the upper bound, so candidates are 0–8.
        int potentialIndex = Random.Range(0, gridPositions.Length);
        // Rejects finalIndex, points already visited on this path, and moves that restrictedPath
        // blocks from currentIndex.
        while (potentialIndex == finalIndex || visitedIndex.Contains(potentialIndex) || restrictedPath[currentIndex][potentialIndex] == 1)
        {
            potentialIndex = Random.Range(0, gridPositions.Length);
            tryNumber++;
            // After exactly five rejections the visited list is emptied. This frees earlier
            // points, including currentIndex itself, which the table doesn't block. finalIndex and
            // blocked moves stay excluded.
            if (tryNumber == 5)
            {
                visitedIndex.Clear();
            }
        }
        return potentialIndex;
    }



    IEnumerator spawnPeixes(bool lastMovement)
    {
        int spawnedPeixes;
        do
        {
            // Each pass sends enemiesPerWave fish onto each of the three lines in turn. It waits
            // timeBetweenSpawn after each fish and timeBetweenWaves after each line.
            for (int i = 0; i < bezierLineObjects.Length; i++)
            {
                spawnedPeixes = 0;
                while (spawnedPeixes < enemiesPerWave)
                {
                    GameObject peixe = spawner.provideEnemy(spawnedEnemyType);
                    peixe.transform.parent = null;
                    // The fish is parked far off screen until init places it on its line.
                    peixe.transform.position = new Vector3(2000, 0, 0);
                    BezierLineTransporter bezierPeixe = peixe.GetComponent<BezierLineTransporter>();
                    // The provided enemy must carry PeixeNervosoScript and BezierLineTransporter.
                    peixe.GetComponent<PeixeNervosoScript>().deadCondition = DeadCondition.AFTER_CAMERA;
                    bezierPeixe.lineObject = bezierLineObjects[i];
                    bezierPeixe.angleMode = BezierLineTransporter.EAngleModes.evAdaptAngle;
                    bezierPeixe.mode = BezierLineTransporter.EModes.evPingPong;
                    bezierPeixe.speed = peixeSpeed;
                    bezierPeixe.init();
                    spawnedPeixes++;
                    yield return new WaitForSeconds(timeBetweenSpawn);
                }
                yield return new WaitForSeconds(timeBetweenWaves);
            }
        } while (lastMovement);
        changeState(EStates.evWait);
    }



    void OnDrawGizmos()
    {
        if (gridPositions != null)
        {
            for (int i = 0; i < gridPositions.Length; i++)
            {
                Gizmos.color = Color.yellow;
                Gizmos.DrawSphere(gridPositions[i], 20.0f);
            }
        }
    }

    public override void onCollisionWithHeroShot()
    {
        // At most one level is gained per hero-shot hit, because the branches are else-if. A hit
        // that finds hp at 30% while at lvl 1 only reaches lvl 2; the next hit reaches lvl 3. With
        // delayBetweenMovements 1.5, the two steps give 1.0 and then about 0.67.
        if (lvl == 1 && ((float)hp / (float)originalHp) < 0.75f)
        {
            lvl++;
            delayBetweenMovements /= 1.5f;
            timeBetweenWaves /= 1.2f;
            // pathDuration is set outright rather than scaled, and pathSpeed picks it up on the
            // next leg.
            pathDuration = 0.75f;
        }
        else if (lvl == 2 && ((float)hp / (float)originalHp) < 0.33f)
        {
            delayBetweenMovements /= 1.5f;
            timeBetweenWaves /= 1.2f;
            enemiesPerWave += 3;
            lvl++;
        }
    }


    public IEnumerator spawnBubbles(int i)
    {
        // Enables spawner i for 0.5 s. i must be a valid bubbleSpawners index.
        bubbleSpawners[i].GetComponent<BubbleSpawnerScript>().enabled = true;
        yield return new WaitForSeconds(0.5f);
        bubbleSpawners[i].GetComponent<BubbleSpawnerScript>().enabled = false;
    }

    public bool isOnPresentation()
    {
        // True until the boss has moved past the entry states.
        return currentState.Equals(EStates.evNone) || currentState.Equals(EStates.evEnter);
    }

    public void StartPresentation()
    {
        StartCoroutine(seaHorsePresentation());
    }

    public void StartOnCheckpoint()
    {
        // onEnemyInit reads this flag, so it has an effect only when set before init runs.
        startedOnCheckpoint = true;
        // The evWait this leads into moves on to evPath after enterDelayTimer.
        nextState = EStates.evPath;
        delayTimer = enterDelayTimer;
        if (lifeBar == null)
        {
            GameObject lifeBarObj = Instantiate(lifebarPrefab, Vector3.zero, Quaternion.identity) as GameObject;
            lifeBar = lifeBarObj.GetComponent<LifeBarScript>();
            lifeBar.entityOwner = this;
            lifeBar.gameObject.SetActive(true);
            lifeBar.fillHPBarNow(hp);
        }
    }

    IEnumerator seaHorsePresentation() 
    {
        // The collider is off for the whole intro and is re-enabled once the boss reaches its
        // point.
        GetComponent<BoxCollider>().enabled = false;
        // Four rounds of every spawner run 0.8 s apart. Then comes an alert on point 3, and then
        // bubbles sweep the middle row 3, 4, 5 before the boss enters.
        for (int i = 0; i < 4; i++)
		{
            for (int j = 0; j < bubbleSpawners.Length; j++)
			{
			    StartCoroutine(spawnBubbles(j));
			}
		    yield return new WaitForSeconds(0.8f);	
		}
        AlertScript alerta = AlertManagerScript.instance.provideAlert();
        alerta.transform.position = gridPositions[3];
        alerta.setAlerted(true);
        yield return new WaitForSeconds(2f);
        StartCoroutine(spawnBubbles(3));
		yield return new WaitForSeconds(0.3f);	
        StartCoroutine(spawnBubbles(4));
		yield return new WaitForSeconds(0.3f);	
        StartCoroutine(spawnBubbles(5));
		yield return new WaitForSeconds(0.3f);	
        // nextIndex is 5 from the evEnter setup, so this needs init to have entered evEnter. The
        // glide uses enterSpeed, stops within 1 unit and then snaps onto the point.
        while (Vector3.Distance(transform.position, gridPositions[nextIndex]) > 1f)
        {
            transform.position = Vector3.MoveTowards(transform.position, gridPositions[nextIndex], enterSpeed * Time.deltaTime);
            currentIndex = 5;
            yield return null;
        }
        GetComponent<BoxCollider>().enabled = true;
        transform.position = gridPositions[nextIndex];
        // Sets the first evWait to enterDelayTimer. nextState is still evPath from evEnter.
        delayTimer = enterDelayTimer;
        changeState(EStates.evWait);
        yield return null;
    }

    protected override void onDefeated()
    {
        base.onDefeated();
        // A CUSTOM death attaches an explosion to the boss and resets timer for onCustomDead.
        if (deadType == DeadType.CUSTOM)
        {
            GameObject g = Instantiate(explosionPrefab) as GameObject;
            BossExplosionScript e = g.GetComponent<BossExplosionScript>();
            e.entity = gameObject;
            g.transform.parent = transform;
            g.transform.localPosition = Vector3.zero;
            timer = 0.0f;
        }
    }

    protected override bool onCustomDead(float deltaTime)
    {
        // The death holds in place for 4 s. It then drifts 50 units/s right and 150 units/s down
        // in local axes, so a 180° yaw reverses the horizontal drift. It returns true once y is
        // below -440.
        if (timer < 4f)
        {
            timer += deltaTime;
            return false;
        }
        else
        {
            transform.Translate(Vector3.right * deltaTime * 50);
            transform.Translate(Vector3.down * deltaTime * 150);
            return transform.position.y < -440f;
        }
    }
}

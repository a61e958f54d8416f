/*
 * Runs a mimic that wakes when the hero comes near or when it is damaged, then repeatedly spawns
 * enemies through a spawn point. The state machine goes WAIT, then SPAWN, then EVILIDLE, then back
 * to SPAWN after `delay` seconds. SPAWN does nothing per frame. spawnEnemy and endSpawn are public
 * and are called from outside, and only endSpawn moves the mimic on to EVILIDLE. Each state change
 * sets one animator trigger and clears the other.
 */
using UnityEngine;

public class MimicScript : EnemyScript
{
    public evStates currentState;
    public GameObject spawnPointPrefab;
    public EnemySpawnPointScript enemySpawnPointScript;

    public GameObject[] spawnedEnemies;
    /// <summary>
    /// Indices into spawnedEnemies, walked in order and wrapped around.
    /// </summary>
    public int[] orderOfSpawn;
    public int indexOrder;

    public float distanceToAttack;
    public float delay;
    public float timer;

    public bool hasSpawned;
    bool initedMimicShadow;
    public enum evStates
    {
        NONE = 0,
        WAIT,
        EVILIDLE,
        SPAWN
    }

    // Use this for initialization
    protected override void onEnemyInit()
    {
        changeState(evStates.WAIT);
        enemySpawnPointScript = spawnPointPrefab.GetComponent<EnemySpawnPointScript>();
        
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        updateState(deltaTime);
    }

    public void playClosingSound()
    {
        AudioManagerScript.instance.playAudioReplicate1(audioClip);
    }

    void updateState(float deltaTime)
    {
        switch (currentState)
        {
            case evStates.NONE:
                break;
            case evStates.WAIT:  //Wait until player has some distance for the initial run.
                // Waking needs the hero within distanceToAttack or any hp lost, and also the mimic
                // on screen.
                if (Vector3.Distance(transform.position, HeroScript.player.transform.position) < distanceToAttack || this.hp < this.originalHp)
                {
                    if (!isOutOfScreen())
                    {
                        timer = delay;
                        changeState(evStates.SPAWN);
                    }
                }
                break;
            case evStates.EVILIDLE:
                // timer counts up from the 0 that EVILIDLE entry sets, so another spawn starts
                // `delay` seconds later.
                timer += deltaTime;
                if(timer > delay)
                {
                    changeState(evStates.SPAWN);
                }
                break;
            case evStates.SPAWN:

                //All being taken care in the Anition of Spawning
                break;
        }
    }

    public void spawnEnemy()
    {
        // Only the EntityScript type of the chosen prefab is passed to the spawn point; with
        // orderOfSpawn {2,0} calls alternate between spawnedEnemies[2] and spawnedEnemies[0].
        GameObject newEnemy = enemySpawnPointScript.provideEnemy(spawnedEnemies[orderOfSpawn[indexOrder]].GetComponent<EntityScript>().GetType());
        spawnedEnemies[orderOfSpawn[indexOrder]].GetComponent<EntityScript>().GetType();
        // Spawned enemies are removed once they leave the camera.
        newEnemy.GetComponent<EnemyScript>().deadCondition = DeadCondition.OUT_CAMERA;
        indexOrder = (indexOrder + 1) % orderOfSpawn.Length;
        hasSpawned = true;
    }

    public void endSpawn()
    {
        changeState(evStates.EVILIDLE);
    }

    void changeState(evStates newState)
    {
        // Re-requesting the current state does nothing, so triggers are not fired twice.
        if (!currentState.Equals(newState))
        {
            currentState = newState;
            switch (currentState)
            {
                case evStates.WAIT:

                    break;
                case evStates.EVILIDLE:
                    timer = 0;
                    // Resetting the opposite trigger stops a still-pending trigger from firing
                    // after the state has changed.
                    resetAnimatorTrigger("mimic-attack");
                    setAnimatorTrigger("mimic-evilidle");
                    break;
                case evStates.SPAWN:
                    hasSpawned = false;
                    resetAnimatorTrigger("mimic-evilidle");
                    setAnimatorTrigger("mimic-attack");

                    break;
            }
        }
    }
}

/*
 * Endless survival spawner. FixedUpdate slides the enemies container left at speed, and once
 * currentTime exceeds TIME_INTERVAL it spawns a random enemy group and restarts the timer. Each
 * group is parented to the container, so it scrolls with it. Every call method is tied to one
 * fixed index in enemies. Some place the group at a random viewport height band, and the others at
 * world y 0, always at x = origin.x.
 */
using UnityEngine;

public class SurvivalScript : MonoBehaviour
{

    public GameObject[] enemies;
    public Vector3 origin;
    public float speed;
    public float currentTime;
    public GameObject enemiesGameObject;
    public float TIME_INTERVAL;

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// min and range are viewport fractions. For example, callAndrorinhas3x gives 0.25 + [0,1) ×
    /// 0.55, so heights fall between 0.25 and 0.8 of the screen. Only the converted y is used; x
    /// stays origin.x in world units.
    /// </summary>
    public void callFromRightRandomGroup(float range, float min, int index)
    {
        float randomHeight = min + Random.value * range;
        float worldHeight = Camera.main.ViewportToWorldPoint(new Vector3(origin.x, randomHeight, 0)).y;
        Vector3 randomPos = new Vector3(origin.x, worldHeight, 0);
        GameObject enemy = (GameObject)Instantiate(enemies[index], randomPos, Quaternion.identity);
        enemy.transform.parent = enemiesGameObject.transform;
    }

    /// <summary>
    /// yPos is already in world units and is not converted from the viewport.
    /// </summary>
    public void callFixedPosition(float yPos, int index)
    {
        Vector3 chuva = new Vector3(origin.x, yPos, 0);
        GameObject chuvaOB = (GameObject)Instantiate(enemies[index], chuva, Quaternion.identity);
        chuvaOB.transform.parent = enemiesGameObject.transform;
    }

    public void callOndas()
    {
        callFromRightRandomGroup(0.6f, 0, 0);
    }

    public void callBarrier1()
    {
        callFromRightRandomGroup(0.8f, 0, 1);
    }

    public void callBarrier2()
    {
        callFromRightRandomGroup(0.8f, 0, 2);
    }

    public void callAndrorinhas3x()
    {
        callFromRightRandomGroup(0.55f, 0.25f, 3);
    }

    public void callAndrorinhas6x()
    {
        callFixedPosition(0, 4);
    }

    public void callDelta()
    {
        callFixedPosition(0, 5);
    }

    public void callChuvaDesc()
    {
        callFixedPosition(0, 6);
    }

    public void callKamikaze()
    {
        callFixedPosition(0, 7);
    }

    public void callCigarras()
    {
        callFixedPosition(0, 8);
    }

    public void callChuvaAsc()
    {
        callFixedPosition(0, 9);
    }

    public void callEnemy()
    {
        // Random.Range with ints excludes the upper bound, so indices run from 0 to Length−1. The
        // switch handles 0 to 9 only, so any larger index spawns nothing.
        int random = Random.Range(0, enemies.Length);
        
        Debug.Log(random);
        switch (random)
        {
            case 0: callOndas(); break;
            case 1: callBarrier1(); break;
            case 2: callBarrier2(); break;
            case 3: callAndrorinhas3x(); break;
            case 4: callAndrorinhas6x(); break;
            case 5: callDelta(); break;
            case 6: callChuvaDesc(); break;
            case 7: callKamikaze(); break;
            case 8: callCigarras(); break;
            case 9: callChuvaAsc(); break;
        }
    }

    void FixedUpdate()
    {
        currentTime += Time.deltaTime;

        enemiesGameObject.transform.Translate(Vector3.left * Time.deltaTime * speed);

        if (currentTime > TIME_INTERVAL)
        {
            callEnemy();
            // The timer resets to 0 rather than subtracting the interval, so the overshoot past
            // TIME_INTERVAL is dropped.
            currentTime = 0;
        }

    }
}

/*
 * Activates enemy triggers from left to right as the camera reaches them. Start collects the
 * objects tagged EnemyTrigger, sorts them by x and deactivates them. Update then walks the sorted
 * array from offset and activates each trigger once its x is left of the camera's right edge. It
 * stops at the first trigger that is not, so offset only moves forward past entries already
 * handled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Faz a gerência da ativação dos inimigos na câmera.
/// 
/// </summary>
public class MainTriggerScript : MonoBehaviour
{
    
    public GameObject[] gameObjects;
    public int offset;

    void Start()
    {
        // FindGameObjectsWithTag returns only active objects, so triggers must be active when the
        // scene starts; the same array is reused below to hold the sorted order.
        gameObjects = GameObject.FindGameObjectsWithTag("EnemyTrigger");
        ArrayList sortList = new ArrayList();
        foreach (GameObject g in gameObjects)
        {
            sortList.Add(g);
        }
        TriggerComparer comparer = new TriggerComparer();
        sortList.Sort(comparer);
        for (int i = 0; i < sortList.Count; i++)
        {
            GameObject g = sortList[i] as GameObject;
            g.SetActive(false);
            gameObjects[i] = g;
        }
        
    }

    private class TriggerComparer : IComparer
    {
        public TriggerComparer ()
        {

        }

        int IComparer.Compare(object a, object b)
        {
            GameObject gameA = a as GameObject;
            GameObject gameB = b as GameObject;
            // Differences are rounded to whole units, so triggers less than half a unit apart in x
            // compare as equal.
            return Mathf.RoundToInt(gameA.transform.position.x - gameB.transform.position.x);
        }
    }

    protected bool isOnMiddleOfScreen(GameObject obj)
    {
        Vector3 edgeBottomLeft = Camera.main.ViewportToWorldPoint(Vector3.one);   // Upper right corner
        
        // True once the object's x is left of the viewport's right edge; only x against that edge
        // is checked.
        if (obj.transform.position.x < edgeBottomLeft.x)
        {
            return true;
        }
        return false;
    }

    void Update()
    {
        for(int i = offset; i < gameObjects.Length; i++)
        {
            GameObject obj = gameObjects[i];
            // A destroyed trigger tests false and is skipped by advancing offset past it.
            if (obj)
            {
                if (isOnMiddleOfScreen(obj))
                {
                    obj.SetActive(true);
                    EnemyScript[] enemies = obj.GetComponentsInChildren<EnemyScript>();
                    foreach (EnemyScript e in enemies)
                    {
                        e.setEnemyActive();
                        // Every enemy is activated, but GraveScript and MacacoScript enemies are
                        // not added to the active-enemy registry.
                        if (e is GraveScript || e is MacacoScript) continue;
                        ActiveEnemiesScript.instance.addActiveEnemy(e);
                    }
                    offset++;
                }
                else
                {
                    // The triggers are sorted by x, so the first one still off screen means the
                    // later ones are not reached yet either.
                    break;
                }
            } else
            {
                offset++;
            }

        }
    }

}

using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SortScript : MonoBehaviour
{
    /// <summary>
    /// Objects are ordered by world x. The exact x values are compared, so only objects at the same
    /// x compare as equal.
    /// </summary>
    public class MonobehaviourHorizontalComparer : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            MonoBehaviour _behaviourA = a as MonoBehaviour;
            MonoBehaviour _behaviourB = b as MonoBehaviour;

            // Both arguments must be MonoBehaviours. Any other type becomes null and throws here.
            return (_behaviourA as MonoBehaviour).gameObject.transform.position.x.CompareTo((_behaviourB as MonoBehaviour).gameObject.transform.position.x);

        }
    }
    // Sort Monobehaviors by name
    public class MonobehaviourNameComparer : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            // Invariant culture keeps the name order the same on every machine's locale.
            System.StringComparer _strComparer = System.StringComparer.InvariantCulture;

            MonoBehaviour _behaviourA = a as MonoBehaviour;
            MonoBehaviour _behaviourB = b as MonoBehaviour;

            return _strComparer.Compare(_behaviourA.name, _behaviourB.name);
        }
    }



    public class SpriteRendererComparer : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            SpriteRenderer _behaviourA = a as SpriteRenderer;
            SpriteRenderer _behaviourB = b as SpriteRenderer;

            // This has the same rule as the MonoBehaviour comparer: exact x values are compared,
            // so only equal x positions count as ties.
            return (_behaviourA as SpriteRenderer).transform.position.x.CompareTo((_behaviourB as SpriteRenderer).transform.position.x);

        }
    }

    public class GameObjectHorizonalComparer : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            GameObject goA = a as GameObject;
            GameObject goB = b as GameObject;

            return goA.transform.position.x.CompareTo(goB.transform.position.x);

        }
    }
    /// <summary>
    /// Despite its name, this compares x positions of MonoBehaviours, not the y positions of
    /// GameObjects.
    /// </summary>
    public class GameObjectVerticalComparer : IComparer
    {
        int IComparer.Compare(System.Object a, System.Object b)
        {
            MonoBehaviour _behaviourA = a as MonoBehaviour;
            MonoBehaviour _behaviourB = b as MonoBehaviour;

            return (_behaviourA as MonoBehaviour).gameObject.transform.position.x.CompareTo((_behaviourB as MonoBehaviour).gameObject.transform.position.x);

        }
    }
    //finds objects of specified type and sorts them with the given comparer
    public static ArrayList findSortedObjects(System.Type type, IComparer comparer)
    {

        //Find GameObjects that are of type specified
        Object[] temp = FindObjectsOfType(type);
        //convert type array to ArrayList
        ArrayList tmp = new ArrayList();
        for (int i = 0; i < temp.Length; i++)
        {
            tmp.Add(temp[i]);
        }
        //Sort ArrayList
        tmp.Sort(comparer);

        return tmp;
    }


    public static T[] findSortedObjects<T>(IComparer comparer)  
    {
        // This relies on FindObjectsOfType returning an array castable to T[]. If the cast fails,
        // the array is null and Sort throws.
        T[] specificArray = (T[])(FindObjectsOfType(typeof(T)) as T[]);
        System.Array.Sort(specificArray, comparer);

        return specificArray;
    }
    //Sorting of GameObjects by horizontal position
    public static GameObject[] sortGameObjectsHorizontal(GameObject[] gameObjects)
    {
        // The result keeps the input length. Destroyed or null entries are dropped, so the tail of
        // the array is left null.
        GameObject[] retArray = new GameObject[gameObjects.Length];

        //convert type array to ArrayList
        ArrayList tmp = new ArrayList(gameObjects.Length);
        for (int i = 0; i < gameObjects.Length; i++)
        {
            // Unity's bool conversion filters out both null and destroyed objects.
            if (gameObjects[i])
                tmp.Add(gameObjects[i]);
        }
        GameObjectHorizonalComparer moe = new GameObjectHorizonalComparer();
        //Sort ArrayList
        tmp.Sort(moe);

        //return array of object
        for (int i = 0; i < tmp.Count; i++)
        {
            GameObject go = tmp[i] as GameObject;
            retArray[i] = go;
        }

        return retArray;
    }


    public static MonoBehaviour[] sortMonobehaviourByName(MonoBehaviour[] gameObjects)
    {
        // As with the horizontal sort, skipped entries leave null slots at the end of the returned
        // array.
        MonoBehaviour[] retArray = new MonoBehaviour[gameObjects.Length];

        //convert type array to ArrayList
        ArrayList tmp = new ArrayList(gameObjects.Length);
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i])
                tmp.Add(gameObjects[i]);
        }

        MonobehaviourNameComparer moe = new MonobehaviourNameComparer();
        //Sort ArrayList
        tmp.Sort(moe);

        //return array of object
        for (int i = 0; i < tmp.Count; i++)
        {
            MonoBehaviour behaviour = tmp[i] as MonoBehaviour;
            retArray[i] = behaviour;


        }

        return retArray;
    }

    //Sorting of Monobehaviours by horizontal position
    public static MonoBehaviour[] sortMonobehaviourHorizontal(MonoBehaviour[] gameObjects)
    {
        // Null or destroyed entries are dropped before sorting, so the array's trailing slots stay
        // null.
        MonoBehaviour[] retArray = new MonoBehaviour[gameObjects.Length];

        //convert type array to ArrayList
        ArrayList tmp = new ArrayList(gameObjects.Length);
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i])
                tmp.Add(gameObjects[i]);
        }

        MonobehaviourHorizontalComparer moe = new MonobehaviourHorizontalComparer();
        //Sort ArrayList
        tmp.Sort(moe);

        //return array of object
        for (int i = 0; i < tmp.Count; i++)
        {
            MonoBehaviour behaviour = tmp[i] as MonoBehaviour;
            retArray[i] = behaviour;


        }

        return retArray;
    }
    // sorting sprites by x position
    public static SpriteRenderer[] sortSprites(SpriteRenderer[] gameObjects)
    {
        // The output is as long as the input, and the sorted sprites fill it from index 0.
        SpriteRenderer[] retArray = new SpriteRenderer[gameObjects.Length];

        //convert type array to ArrayList
        ArrayList tmp = new ArrayList(gameObjects.Length);
        for (int i = 0; i < gameObjects.Length; i++)
        {
            if (gameObjects[i])
                tmp.Add(gameObjects[i]);
        }

        SpriteRendererComparer moe = new SpriteRendererComparer();
        //Sort ArrayList
        tmp.Sort(moe);

        //return array of object
        for (int i = 0; i < tmp.Count; i++)
        {
            SpriteRenderer behaviour = tmp[i] as SpriteRenderer;
            retArray[i] = behaviour;


        }

        return retArray;
    }

}

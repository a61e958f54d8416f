/*
 * Finds every scene object that shares a component type with this GameObject, then logs the
 * Animator controller of each one found. search must run before action, because action walks the
 * result array that search fills.
 */
using UnityEngine;
using System.Collections;

public class SearcherScript : MonoBehaviour {
    public Component[] result;
    public void search()
    {
        Component[] list = GetComponents<Component>();
        ArrayList arrList = new ArrayList();
        foreach (Component c in list)
        {
            if (!(c is Transform) && !(c is SearcherScript))
            {
                Debug.Log(c);
                // Each pass overwrites result, so it keeps only the objects of the last qualifying
                // component type in GetComponents order.
                result = FindObjectsOfType(c.GetType()) as Component[];
            }
        }
    }

    public void action()
    {
        // it is the position in result, printed with each log line.
        int it =0;
        foreach (Component c in result)
        {
            Animator an = c.GetComponent<Animator>();
            if(an.runtimeAnimatorController!=null)
            {
                if (an.runtimeAnimatorController.name == "explosionObject")
                {
                    Debug.Log(it + " " + an.runtimeAnimatorController.name);
                }
            }
            else
            {
                Debug.Log(it + " " + "null" + ": " + an.name);
            }
            it++;
        }

        
    }

    
}

/*
 * Hands the localization base every MonoBehaviour below this object, inactive ones included.
 */
using UnityEngine;

public class PrefabLocalizationScript : SmartLocalizationScript
{
    protected override MonoBehaviour[] getTargetObjects()
    {
        return GetComponentsInChildren<MonoBehaviour>(true);
    }
}

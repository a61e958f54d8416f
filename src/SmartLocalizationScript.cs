/*
 * Localizes public string fields and properties of scene MonoBehaviours through reflection.
 * recreate, update, cleanUp and clear build and prune objectsToLocalize, an array of entries that
 * each name a component, a member and one translation slot per entry of languages. At Start,
 * applyLocalization finds the system language in languages and writes the matching slot into each
 * member. The slot index links the two halves, so localizedValues[i] keeps its meaning only while
 * languages keeps the order it had when the entry was built.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

public class SmartLocalizationScript : MonoBehaviour
{
  /// <summary>
  /// componentId plus memberName identifies an entry across rescans in update; isProperty selects a
  /// property setter over a field; keysLanguage records which language each slot held when the
  /// entry was built.
  /// </summary>
  [Serializable]
  public class ObjectToLocalize
  {
    public string name;
    public MonoBehaviour obj;
    public string memberName;
    public string originalValue;
    public SystemLanguage[] keysLanguage;
    public string[] localizedValues;
    public int componentId;
    public bool showData;
    public bool isProperty;
  }

  /// <summary>
  /// The order matters: it gives the slot index that applyLocalization reads and that update
  /// compares.
  /// </summary>
  public static SystemLanguage[] languages = new SystemLanguage[] {SystemLanguage.Portuguese, SystemLanguage.English};

		public ObjectToLocalize[] objectsToLocalize;
	public SystemLanguage currentLanguage;

  void Start()
	{
		currentLanguage = Application.systemLanguage;
		applyLocalization();
	}

  public void applyLocalization()
    {
	    // Only an Unknown system language is remapped, to English; any other language missing from
	    // languages leaves i at -1 and every member unchanged.
	    if (Application.systemLanguage == SystemLanguage.Unknown)
		{
			currentLanguage = SystemLanguage.English;
		}

        int i = -1;        	
        for (int j = 0; j < languages.Length; j++)
        {
            if (currentLanguage == languages[j])
            {
              i = j;
              break;
            }
        }
        
        if (i >= 0)
        {
          for (int j = 0; j < objectsToLocalize.Length; j++)
          {
            ObjectToLocalize item = objectsToLocalize[j];
            string text = item.localizedValues[i];
            // An empty slot leaves whatever the member currently holds.
            if (text.Length > 0)
            {
              object[] args = new object[1];
              args[0] = text;
              // Only MissingFieldException is caught and logged; any other exception from the
              // reflective call leaves the method, and the remaining entries are not applied.
              try 
              {
                if (item.isProperty)
                {
                  item.obj.GetType().InvokeMember(item.memberName, BindingFlags.SetProperty | BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, item.obj, args);
                  continue;
                }
                else
                {
                  item.obj.GetType().InvokeMember(item.memberName, BindingFlags.SetField | BindingFlags.Public | BindingFlags.Instance, Type.DefaultBinder, item.obj, args);
                  continue;
                }
              }
              catch(MissingFieldException e)
              {
                Debug.LogWarning("Can not set field  '" + item.memberName + "' for '" + item.obj.name + "' Exception: " + e.Message);
              }
            }
          }
        }
    }

  private MonoBehaviour[] getAllObjectHackOfHell()
  {
		// Starts from root transforms; FindObjectsOfType returns only active objects, but
		// GetComponentsInChildren(true) below also reaches inactive descendants of those roots.
		HashSet<Transform> allTransforms = new HashSet<Transform>();
        foreach (Transform t in FindObjectsOfType<Transform>()) {
            if (t.parent == null) {
                allTransforms.Add(t);
            }
        }

    ArrayList objectsToLocalize = new ArrayList();

        foreach(Transform root in allTransforms)
        {
            MonoBehaviour[] results = root.GetComponentsInChildren<MonoBehaviour>(true);

            for (int i = 0; i < results.Length; i++) {
                var item = results[i];
                objectsToLocalize.Add(item);
            }
        }

        MonoBehaviour[] targetObjects = new MonoBehaviour[objectsToLocalize.Count];
        for (int i = 0; i < objectsToLocalize.Count; i++) {
            targetObjects[i] = objectsToLocalize[i] as MonoBehaviour;
        }

        return targetObjects;
  }

  /// <summary>
  /// Overridable, so a subclass can limit which components are scanned.
  /// </summary>
  protected virtual MonoBehaviour[] getTargetObjects()
  {
    return getAllObjectHackOfHell();
  }

	public ArrayList getObjectsToLocalize() 
	{
	  MonoBehaviour[] targetObjects = getTargetObjects();

		ArrayList allObjects = new ArrayList();

		for (int i = 0; i < targetObjects.Length; i++) {
      MonoBehaviour t = targetObjects[i];
      if (t == null) 
      {
        continue;
      }
      
      Type type = t.GetType();

			// GetMembers returns public members only; non-string fields and properties, and every
			// other member kind, are skipped.
			foreach(var info in type.GetMembers())
			{
				if (info.MemberType == MemberTypes.Field)
				{
				  FieldInfo fieldInfo = info as FieldInfo;
					if (fieldInfo.FieldType != typeof(string)) 
					{
						continue;
					}
				} else if (info.MemberType == MemberTypes.Property)
				{
				  PropertyInfo propertyInfo = info as PropertyInfo;
					if (propertyInfo.PropertyType != typeof(string)) 
					{
						continue;
					}
				} else {
					continue;
				}

				var memberNameUpper = info.Name.ToUpper();
				// Case-insensitive suffix match: titleText, Title and LABELTEXT qualify, but
				// textSize does not.
				if(memberNameUpper.EndsWith("TEXT") || memberNameUpper.EndsWith("TITLE"))
				{
					try 
					{
					  ObjectToLocalize obl = new ObjectToLocalize();

					  string originalValue = string.Empty;
            if (info.MemberType == MemberTypes.Field)
            {
					    originalValue = type.InvokeMember(info.Name, BindingFlags.GetField | BindingFlags.Instance | BindingFlags.Public, Type.DefaultBinder, t, null) as string;
            }
            else if (info.MemberType == MemberTypes.Property)
            {
              obl.isProperty = true;
              originalValue = type.InvokeMember(info.Name, BindingFlags.GetProperty | BindingFlags.Instance | BindingFlags.Public, Type.DefaultBinder, t, null) as string;
            }

            int number;
					  // Purely numeric values such as "42" are not offered for translation.
					  if (int.TryParse(originalValue, out number)) { continue; }

					  // The flag turns false at the first letter or digit; values with none, such
					  // as null, an empty string or "---", leave it true and are skipped.
					  bool hasLetterOrDigit = true;
					  
					  for(int j = 0; originalValue != null && j < originalValue.Length; j++) {
					    if (Char.IsLetterOrDigit(originalValue[j])) {
					      hasLetterOrDigit = false;
					      break;
					    }
					  }

					  if (hasLetterOrDigit) { continue; }

            obl.originalValue = originalValue;
						obl.memberName = info.Name;
						obl.obj = t;
						obl.showData = false;
						obl.componentId = t.GetInstanceID();
						// Display label such as "Play" (StartButton.buttonText), which is also the
						// sort key.
						obl.name = "\"" + originalValue + "\" (" + t.name + "." + info.Name + ")";
						obl.keysLanguage = new SystemLanguage[languages.Length];
						// Slots start as null, one per language, in the order of languages.
						obl.localizedValues = new string[languages.Length];

	          int j1 = 0;
	          foreach (SystemLanguage value in languages) 
	          {
	            obl.keysLanguage[j1] = value;
							j1++;
						}

						allObjects.Add(obl);
					} catch (MissingFieldException) 
					{
						Debug.LogWarning("Can not find field  '" + info.Name + "' for '" + t.name + "'");
					}
				}
			}
		}
		ObjectToLocalizeComparer objectComparer = new ObjectToLocalizeComparer();
		// Sorting uses the invariant culture, so the order does not depend on the machine's
		// locale.
		allObjects.Sort(objectComparer);
		return allObjects;
	}

	private class ObjectToLocalizeComparer: System.Collections.IComparer
	{
        int System.Collections.IComparer.Compare(object a, object b)
        {
            System.StringComparer s = System.StringComparer.InvariantCulture;
            ObjectToLocalize go1 = a as ObjectToLocalize;
            ObjectToLocalize go2 = b as ObjectToLocalize;
            return s.Compare(go1.name, go2.name);
        }
	}

	public void recreate()
	{
		// Rebuilds from a fresh scan and discards every existing translation.
		ArrayList allObjects = getObjectsToLocalize();
		objectsToLocalize = new ObjectToLocalize[allObjects.Count];
	  int i = 0;
		foreach (var item in allObjects) {
			objectsToLocalize[i] = item as ObjectToLocalize;
			i++;
		}
	}


	public void update()
	{
	  // Keys look like 12345_buttonText; only entries with at least one non-empty slot are kept,
	  // and a later duplicate key overwrites an earlier one.
	  Dictionary<string, ObjectToLocalize> dict = new Dictionary<string, ObjectToLocalize>();
	  for(int i = 0; i < objectsToLocalize.Length; i++) {
	    ObjectToLocalize item = objectsToLocalize[i];
      for(int j = 0; j < item.localizedValues.Length; j++) {
	      if (!string.IsNullOrEmpty(item.localizedValues[j])) {
	        dict[item.componentId + "_" + item.memberName] = item;
	        break;
	      }
	    }
	  }

	  // With nothing translated there is nothing to carry over, so a plain rebuild is done.
	  if (dict.Count == 0)
	  {
	    recreate();
	    return;
	  }

	  ArrayList allObjects = getObjectsToLocalize();
		ObjectToLocalize[] newObjectsToLocalize = new ObjectToLocalize[allObjects.Count];
	  
	  for(int i = 0; i < allObjects.Count; i++) {
		  ObjectToLocalize item = allObjects[i] as ObjectToLocalize;

	    string key = item.componentId + "_" + item.memberName;
	    if (dict.ContainsKey(key))
	    {
	      ObjectToLocalize oldValue = dict[key];

	      // Slots are copied in order while both entries list the same language at the same index,
	      // stopping at the first mismatch or at the end of the old entry. Growing languages from
	      // {Portuguese, English} to {Portuguese, English, Spanish} keeps both old slots and
	      // leaves the new one null.
	      for(int j = 0; j < item.keysLanguage.Length; j++) {
	        if (j >= oldValue.keysLanguage.Length) break;
	        if (item.keysLanguage[j] == oldValue.keysLanguage[j])
	        {
	          item.localizedValues[j] = oldValue.localizedValues[j];
	        }
          else
	        {
	          break;
	        }
	      }
	    }

	    newObjectsToLocalize[i] = item;
	  }

	  // Old entries whose member the scan no longer finds are dropped here.
	  objectsToLocalize = newObjectsToLocalize;
	}

	public void clear()
	{
		// An empty array rather than null, so the loops elsewhere simply run zero times.
		objectsToLocalize = new ObjectToLocalize[]{};
	}

	public void cleanUp()
	{
    ArrayList filteredObjectsToLocalize = new ArrayList();
	  // Keeps only entries with at least one non-empty translation, in their current order.
	  for(int i = 0; i < objectsToLocalize.Length; i++) {
	    ObjectToLocalize item = objectsToLocalize[i];
	    for(int j = 0; j < item.localizedValues.Length; j++) {
	      if (item.localizedValues[j] != null && item.localizedValues[j].Length > 0)
	      {
          filteredObjectsToLocalize.Add(item);
          break;
	      }
	    }
	  }

		ObjectToLocalize[] newObjectsToLocalize = new ObjectToLocalize[filteredObjectsToLocalize.Count];
    for (int i = 0; i < filteredObjectsToLocalize.Count; i++) {
      newObjectsToLocalize[i] = filteredObjectsToLocalize[i] as ObjectToLocalize;
    }

    objectsToLocalize = newObjectsToLocalize;
	}
}

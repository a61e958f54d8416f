/*
 * Pools shot objects so they are reused rather than created during play. Start instantiates
 * counts[i] copies of each prefab, parents them under this object, initializes and deactivates
 * them, and groups them by the runtime type of their shot component. Each provide method scans a
 * type's group for the first object flagged available, clears the flag, prepares the shot and
 * hands it out. recycleProjectile resets the object, deactivates it and sets the flag again. Start
 * must run before any other call, since it sets instance and builds both maps.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class ProjectileManagerScript : MonoBehaviour {
  public static ProjectileManagerScript instance;
  public Dictionary<GameObject, bool> isProjectilAvailable;
  public Dictionary<Type, GameObject[]> projectsMap;

  public GameObject[] prefabs;
  public int[] counts;

  void Start() {
    instance = this;

    if (counts.Length != prefabs.Length) {
      Debug.LogError("Inconsistencia! A quantidade de prefabs prevista esta diferente da real.");
    }

    // The sum of counts, used only as the initial capacity; counts {3, 2} give 5.
    int totalCount = 0;
    for (int i = 0; i < prefabs.Length; i++) {
      for (int j = 0; j < counts[i]; j++) {
        totalCount++;
      }
    }

    projectsMap = new Dictionary<Type, GameObject[]>();
    isProjectilAvailable = new Dictionary<GameObject, bool>(totalCount);
    for (int i = 0; i < prefabs.Length; i++) {
      GameObject[] group = new GameObject[counts[i]];
      Type typeRef = null;
      for (int j = 0; j < counts[i]; j++) {
        // A missing prefab leaves its group slots null and typeRef null, so that entry registers
        // nothing.
        if (!prefabs[i]) {//se o prefab nao existe, provavelmente sera usado depois.
          continue;
        }
        GameObject obj = (GameObject)Instantiate(prefabs[i]);
        typeRef = obj.GetComponent<BaseShotScript>().GetType();
        BaseShotScript shot = obj.GetComponent<BaseShotScript>();
        isProjectilAvailable.Add(obj, true);
        group[j] = obj;       
        obj.transform.parent = this.transform;
        shot.init();
        obj.SetActive(false);
      }

      if (typeRef == null) {
        continue;
      }

      // Prefabs that share a shot type end up in one array, with the later group first; groups of
      // 3 then 2 become 5 entries, the 2 newer ones at the front.
      if (!projectsMap.ContainsKey(typeRef)) {
        projectsMap[typeRef] = group;
      } else {//merge preservando os projeteis ja criados para aquele tipo.
        GameObject[] mergedGroup = new GameObject[group.Length + projectsMap[typeRef].Length];
        group.CopyTo(mergedGroup,0); 
        projectsMap[typeRef].CopyTo(mergedGroup, group.Length);
        projectsMap[typeRef] = mergedGroup;
      }
    }   
  }

  //retorna um projetil disponivel do tipo, ou null se nao houver.
  public BaseShotScript provideProjectile(Type type) {
    // The type must have been registered in Start, because the dictionary indexer throws for an
    // unknown key.
    GameObject[] projectiles = projectsMap[type];
    foreach(GameObject go in projectiles) {
      if(go != null) {
        BaseShotScript shot = go.GetComponent<BaseShotScript>();
        // Only objects flagged available are handed out, and the flag is cleared before returning
        // so the same object is not given twice.
        if(shot.GetType() == type && isProjectilAvailable[go]) {
          isProjectilAvailable[go] = false;
          shot.onPrepareShot();
          return shot;
        }
      }
    }
    return null;
  }

  //Busca por projetil do tipo e variacao especifica. Pode nao encontrar.
  public BaseShotScript provideProjectile(Type type, int variation) {
    GameObject[] projectiles = projectsMap[type];
    foreach (GameObject go in projectiles) {
      if (go != null) {
        BaseShotScript shot = go.GetComponent<BaseShotScript>();
        // Variation must also match, so this returns null even when other variations of the type
        // are free.
        if (shot.GetType() == type && isProjectilAvailable[go] && shot.getVariation() == variation) {
          isProjectilAvailable[go] = false;
          shot.onPrepareShot();
          return shot;
        }
      }
    }
    return null;
  }

  public GameObject provideProjectile(string name) {
    // The name is used as a type name, so only pooled objects whose shot is exactly of that type
    // are found.
    Type type = Type.GetType(name);
    GameObject[] projectiles = projectsMap[type];
    foreach (GameObject go in projectiles) {
      if (go != null && go.GetComponent<BaseShotScript>().GetType() == type && isProjectilAvailable[go]) {
        isProjectilAvailable[go] = false;
        go.GetComponent<BaseShotScript>().onPrepareShot();
        return go;
      }
    }
    return null;
  }

  /// <summary>
  /// The object goes back under the pool at the pool's position and rotation. It is flagged
  /// available only after resetShot and deactivation.
  /// </summary>
  public void recycleProjectile(GameObject obj) {
    obj.transform.position = this.transform.position;
    obj.transform.rotation = this.transform.rotation;
    obj.transform.parent = this.transform;
    obj.GetComponent<BaseShotScript>().resetShot();
    obj.SetActive(false);
    isProjectilAvailable[obj] = true;
  }

  public void stopAllEnemyProjectiles() {
    foreach (KeyValuePair<Type, GameObject[]> entry in projectsMap) {
       foreach (GameObject go in entry.Value) {
        if(go.activeSelf) {
          BaseShotScript shot = go.GetComponent<BaseShotScript>();
          // Only active enemy-team shots are recycled. Player shots and idle pooled objects are
          // left untouched.
          if (shot.team.Equals(EntityScript.TeamType.ENEMIES)) {
            recycleProjectile(go);
          }
        }
      }
    }
  }

  /// <summary>
  /// Any active object in the type's group counts, whatever its availability flag says.
  /// </summary>
  public bool isAnyProjectileOfTypeActive(string name) {
    Type type = Type.GetType(name);
    GameObject[] projectiles = projectsMap[type];
    foreach (GameObject go in projectiles) {
      if (go != null && (go.activeSelf)) {
        return true;
      }
    }

    return false;
  }
}

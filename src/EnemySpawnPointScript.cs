/*
 * Keeps a pool of inactive enemy objects at this spawn point and hands them out on request. Start
 * fills the pool in one of two ways: by instantiating count[i] copies of each
 * availableGameObjects[i], or, when willInstatiate is false, by taking the EnemyScript objects
 * already under this transform. Either way, each pooled object is placed at this position plus
 * offset and deactivated. Each provideEnemy overload takes the first non-null pooled object whose
 * EnemyScript type matches exactly and is not active. It then detaches, activates and registers
 * that object with ActiveEnemiesScript.instance. When reload[0] is true, null slots met during the
 * scan make the pool refill its empty slots.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemySpawnPointScript : MonoBehaviour {

	//existem varios componentes em prefabs do jogo que são o "cerne" do prefab
	//vou usar um array de prefabs, cada um com seu count
	//depois vou instancia eles tudo todo de uma vez, acho que vai ficar mais rápido
	//e full fit em memória

	public GameObject[] availableGameObjects = new GameObject[0];
	public Dictionary<GameObject, bool> isEnemyAvailable;
	/// <summary>
	/// Parallel to availableGameObjects, and pool slots are grouped by prefab in this order; for
	/// example, counts {2, 3} give slots 0-1 to prefab 0 and slots 2-4 to prefab 1.
	/// </summary>
	public int[] count = new int[0];
	GameObject[] instantiatedGameObjects;

	public Vector3 offset = new Vector3 (0f, 0f, 0f);

	/// <summary>
	/// Only the first element is read; it decides whether null pool slots get re-instantiated.
	/// </summary>
	public bool[] reload = new bool[1] {true};

	public bool willInstatiate = true;

	// Use this for initialization
	void Start () {

		// A mismatch is only logged, and Start carries on.
		if (availableGameObjects.Length != count.Length) {
			Debug.LogError ("inconsistencia!" + this.GetType().Name);
		}

		int total = 0;
		foreach (int c in count) {
			total += c;
		}

		// When false, the pool size is the number of EnemyScript objects found, regardless of
		// count.
		if (willInstatiate) {
            instantiatedGameObjects = new GameObject[total];

            int activeCount = 0;
            for (int i = 0; i < count.Length; ++i) {
                for (int j = 0; j < count[i]; ++j) {

                    instantiatedGameObjects[activeCount] = Object.Instantiate(availableGameObjects[i]);
                    instantiatedGameObjects[activeCount].transform.parent = transform;
                    instantiatedGameObjects[activeCount].transform.position = transform.position + offset;
                    instantiatedGameObjects[activeCount].SetActive(false);
                    activeCount++;
                }
            }
        } else {
            // Without the includeInactive flag, only active objects are found, so children already
            // inactive when Start runs are not pooled.
            EnemyScript[] gos = GetComponentsInChildren<EnemyScript>();
            instantiatedGameObjects = new GameObject[gos.Length];

            for (int i=0; i<gos.Length; ++i) {
                instantiatedGameObjects[i] = gos[i].gameObject;
                instantiatedGameObjects[i].transform.position = transform.position + offset;
                instantiatedGameObjects[i].SetActive(false);
            }
        }
	}

	/// <summary>
	/// Returns null when no free enemy of the exact type exists. Because the GetType comparison is
	/// exact, a subclass never satisfies a request for its base type.
	/// </summary>
	public GameObject provideEnemy(System.Type type) {

		foreach (GameObject go in instantiatedGameObjects) {

			if (go != null) {

				// Every pooled object must carry an EnemyScript; isActive is that script's own
				// flag, read in addition to the GameObject's active state.
				if (go.GetComponent<EnemyScript> ().GetType () == type && !go.GetComponent<EnemyScript> ().isActive) {

					// Unparenting stops the enemy from moving with this spawn point once it is out
					// in the level.
					go.transform.parent = null;

					//provided enemy is at the right of the player, so rotate it already
					if (go.transform.position.x < HeroScript.player.transform.position.x) {
						go.transform.rotation = Quaternion.identity;
					}

					go.GetComponent<EnemyScript> ().setEnemyActive();
					go.gameObject.SetActive (true);

					// Set after SetActive and without offset, so the enemy lands exactly on the
					// spawn point rather than where it was pooled.
					go.gameObject.transform.position = this.transform.position;

					ActiveEnemiesScript.instance.addActiveEnemy(go.GetComponent<EntityScript>());

					return go;

				}



			} else if (reload.Length > 0 && reload [0]) {

				// A null slot refills only the empty slots of the pool, leaving live ones in place,
				// while the loop keeps iterating the same array.
				int activeCount = 0;
				for (int i = 0; i < count.Length; ++i) {
					for (int j = 0; j < count [i]; ++j) {
						if (instantiatedGameObjects [activeCount] != null) {
							activeCount++;
							continue;
						}

						instantiatedGameObjects [activeCount] = Object.Instantiate (availableGameObjects [i]);
						instantiatedGameObjects [activeCount].transform.parent = transform;
						instantiatedGameObjects [activeCount].transform.position = transform.position + offset;
						instantiatedGameObjects [activeCount].SetActive (false);

						activeCount++;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Same search as the one-argument overload, but the enemy is moved to position before
	/// setEnemyActive and SetActive run. The facing check above still uses the enemy's pooled
	/// position, not position.
	/// </summary>
	public GameObject provideEnemy(System.Type type, Vector3 position) {

		foreach (GameObject go in instantiatedGameObjects) {


			if (go != null) {

				if (go.GetComponent<EnemyScript> ().GetType () == type && !go.GetComponent<EnemyScript> ().isActive) {

					go.transform.parent = null;

					//provided enemy is at the right of the player, so rotate it already
					if (go.transform.position.x < HeroScript.player.transform.position.x) {
						go.transform.rotation = Quaternion.identity;
					}

					go.gameObject.transform.position = position;
					go.GetComponent<EnemyScript> ().setEnemyActive();
					go.gameObject.SetActive (true);

					ActiveEnemiesScript.instance.addActiveEnemy(go.GetComponent<EntityScript>());

					return go;

				}



			} else if (reload.Length > 0 && reload [0]) {

				// Slots are walked in the same prefab order as in Start, so a refilled slot gets
				// back the prefab it held originally.
				int activeCount = 0;
				for (int i = 0; i < count.Length; ++i) {
					for (int j = 0; j < count [i]; ++j) {
						if (instantiatedGameObjects [activeCount] != null) {
							activeCount++;
							continue;
						}

						instantiatedGameObjects [activeCount] = Object.Instantiate (availableGameObjects [i]);
						instantiatedGameObjects [activeCount].transform.parent = transform;
						instantiatedGameObjects [activeCount].transform.position = transform.position + offset;
						instantiatedGameObjects [activeCount].SetActive (false);

						activeCount++;
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Type.GetType looks up names that are not assembly-qualified in the calling assembly and the
	/// core library. An unknown name yields null, which no pooled enemy matches, so the method
	/// returns null. Unlike the other overloads, this one leaves the enemy at its pooled position.
	/// </summary>
	public GameObject provideEnemy(string type) {

		System.Type systemType = System.Type.GetType (type);

		foreach (GameObject go in instantiatedGameObjects) {

			if (go != null) {

				if (go.GetComponent<EnemyScript> ().GetType () == systemType && !go.GetComponent<EnemyScript> ().isActive) {

					go.transform.parent = null;

					//provided enemy is at the right of the player, so rotate it already
					if (go.transform.position.x < HeroScript.player.transform.position.x) {
						go.transform.rotation = Quaternion.identity;
					}

					go.GetComponent<EnemyScript> ().setEnemyActive();
					go.gameObject.SetActive (true);

					ActiveEnemiesScript.instance.addActiveEnemy(go.GetComponent<EntityScript>());

					// Called only in this string overload, after the enemy is already active and
					// registered.
					go.GetComponent<EnemyScript> ().initedByMimic ();
					return go;

				}



			} else if (reload.Length > 0 && reload [0]) {

				int activeCount = 0;
				for (int i = 0; i < count.Length; ++i) {
					for (int j = 0; j < count [i]; ++j) {
						if (instantiatedGameObjects [activeCount] != null) {
							activeCount++;
							continue;
						}

						instantiatedGameObjects [activeCount] = Object.Instantiate (availableGameObjects [i]);
						instantiatedGameObjects [activeCount].transform.parent = transform;
						instantiatedGameObjects [activeCount].transform.position = transform.position + offset;
						instantiatedGameObjects [activeCount].SetActive (false);

						activeCount++;
					}
				}
			}
		}

		return null;
	}

}

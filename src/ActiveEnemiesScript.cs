using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The enemies alive on screen; homing shots pick their targets here.
/// </summary>
public class ActiveEnemiesScript : MonoBehaviour {

	public static ActiveEnemiesScript instance;

	public List<EntityScript> arrayActEnemies = new List<EntityScript> ();

	void Awake () {
		instance = this;
	}

	public void addActiveEnemy (EntityScript enemy) {
		arrayActEnemies.Add (enemy);
	}

	public void removeActiveEnemy (EntityScript enemy) {
		arrayActEnemies.Remove (enemy);
	}
}

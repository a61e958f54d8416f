/*
 * When isAtive is set, lines up the child groups at start, each one offset from the previous one.
 */
using UnityEngine;

public class GroupScript : MonoBehaviour {
	public GroupScript[] enemies = new GroupScript[0];
	public float distanceX;
	public float distanceY;
	public bool isAtive;

	public GroupScript() {
	}

	private void Start() {

		if (!isAtive) {
			return;
		}

		enemies = GetComponentsInChildren<GroupScript>();

		// The array includes this object's own component at index 0. Entries 0 and 1 keep their
		// positions, and each later entry is placed one (distanceX, distanceY) step from the one
		// before it.
		for (int i = 2; i < enemies.Length; ++i) {
			enemies[i].transform.position = enemies[i - 1].transform.position + new Vector3(distanceX, distanceY, 0);
		}
	}

	private void Update() {
	}
}

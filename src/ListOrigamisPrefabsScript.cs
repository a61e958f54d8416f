/*
 * Keeps origami objects as children of this transform: Start records them, and putPrefab parks an
 * object back under it, reset and inactive.
 */
using UnityEngine;

public class ListOrigamisPrefabsScript : MonoBehaviour {
	public GameObject[] origamis;

	public ListOrigamisPrefabsScript() {
	}

	private void Start() {
		origamis = new GameObject[transform.childCount];

		for (int i = 0; i < transform.childCount; ++i) {
			origamis[i] = transform.GetChild(i).gameObject;
		}
	}

	public GameObject getPrefab(GameObject obj) {

		for (int i = 0; i < origamis.Length; ++i) {
			// Returns the matching stored entry or null, so it works as a membership test. Objects
			// parked later by putPrefab are not added to the array.
			if (obj.Equals(origamis[i])) {
				return origamis[i];
			}
		}
		return null;
	}

	public void putPrefab(GameObject obj) {
		obj.transform.parent = transform;
		obj.transform.localPosition = Vector3.zero;
		obj.SetActive (false);
	}
}

using UnityEngine;

public class ResizeAspectScript : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Removes only this component, on its first frame.
		Destroy(this);
	}
}

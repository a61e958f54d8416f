using UnityEngine;

/// <summary>
/// This component has no behaviour of its own, and it does nothing beyond being attached to an
/// object.
/// </summary>
public class StageOneTransitionScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}

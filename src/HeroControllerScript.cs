using UnityEngine;

/// <summary>
/// Empty stub; attaching it has no effect.
/// </summary>
public class HeroControllerScript : MonoBehaviour {
	
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}

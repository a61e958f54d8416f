using UnityEngine;

/// <summary>
/// Shield segment that counts as an enemy in its own right.
/// </summary>
public class DarkTsuruShieldDestroyableScript : EnemyScript {

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
    protected override void disablePacifism()
    {
        
    }
}

using UnityEngine;

public class StageOneSunScript : MonoBehaviour {

    public float speed; 
    public bool move;



	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}


    /// <summary>
    /// This moves in FixedUpdate, so the speed is applied per fixed step scaled by deltaTime and is
    /// independent of frame rate.
    /// </summary>
    private void FixedUpdate()
    {
        if (move)
        {
            transform.Translate(Vector3.down * speed * Time.deltaTime);
        }
    }
}

using UnityEngine;

public class OrbitRotationPivotScript : MonoBehaviour {

	public float speed;

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		// Vector3.back makes a positive speed spin the orbit clockwise.
		transform.Rotate(Vector3.back, speed * Time.deltaTime);
	}
}

using UnityEngine;

/// <summary>
/// Scrolls the background left and the hero right at the same speed.
/// </summary>
public class HeroBgScript : MonoBehaviour {

	public float speed = 10f;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		transform.Translate (Vector3.left * Time.deltaTime * speed);

		// Translate uses the hero's local axes, so a rotated hero moves along its own right.
		HeroScript.player.transform.Translate (Vector3.right * Time.deltaTime * speed);
	}
}

/*
 * Fixed pickup that spins its whole object around the vertical axis and leaves pickup handling to
 * the base trigger.
 */
using UnityEngine;

public class ShurikenPowerUpScript : PowerUpScript
{
	void Start ()
	{
		base.Start ();
	}
	
	void FixedUpdate () {
		transform.Rotate (Vector3.up * Time.deltaTime * Mathf.Rad2Deg);
	}
	
	public void OnTriggerEnter(Collider collider) {
		base.OnTriggerEnter(collider);
	}
}

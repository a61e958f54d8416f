/*
 * Shuriken that moves by speed each physics step, loses one hp per collision with another team's
 * entity, and destroys itself off screen or at 0 hp.
 */
using UnityEngine;

public class ShurikenScript : BaseShotScript {

	public ShurikenScript () {

	}
	private void Start ()
	{
		hp = 1;
	}
	private void OnCollisionEnter (Collision collision) {
		if (!(collision.collider.GetComponent<EntityScript> ().team.Equals (team))) {
			hp--;
		}
	}
	private void FixedUpdate () {
		transform.Translate (speed * Time.deltaTime);
		if (isOutOfScreen () || hp <= 0) {
			Destroy (gameObject);
		}
	}
}

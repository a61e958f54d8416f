//This is the script of the Reverse Fantasma 

using UnityEngine;

public class ReverseFantasmaScript : FantasmaScript {

	// Use this for initialization
	protected override void onEnemyInit () {
		transform.rotation = Quaternion.identity;
		// Mirrored ghost: faces the other way, then tilts by a random angle within limitAngleZ.
		transform.Rotate (Vector3.up, 180);
		transform.Rotate (Vector3.forward,Random.Range (limitAngleZ.x, limitAngleZ.y));
	}
}

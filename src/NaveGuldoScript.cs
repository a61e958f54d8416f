/*
 * Moves a spinning ship along its rotating local right axis, giving a curved path. It aims two
 * shots at the hero, the first when it passes 0.15 of the screen height going up and the second at
 * 0.65.
 */
using UnityEngine;

public class NaveGuldoScript : EnemyScript
{
	/***** ROTATION *****/
	public float initialRotation;
	public float speedRotation;
	public float speed;
	public float speedShot;
	private float timer;
	/********************/

	/***** CANNON *****/
	public GameObject cannon;
	private CannonScript cannonScript;
	/// <summary>
	/// Together with hasShotTwice, limits the ship to two shots, in order.
	/// </summary>
	private bool hasShotOnce;
	private bool hasShotTwice;
	/******************/

	protected override void onEnemyInit ()
	{
		transform.rotation = Quaternion.identity;
		transform.Rotate (Vector3.forward, initialRotation);
		cannonScript = cannon.GetComponent<CannonScript> ();
		hasShotOnce = hasShotTwice = false;
    }

	protected override void onEnemyUpdate (float deltaTime)
	{
		timer += deltaTime;

		transform.Translate (Vector3.right * speed * deltaTime);
		transform.Rotate (Vector3.forward, speedRotation * deltaTime);

		// Aponta para o player
		if (!hasShotOnce)
		{
			if (this.isOnVerticalPositionOfScreenGoingUp (0.15f)) {
				atiraNoPlayer ();
				hasShotOnce = true;
			}
		} 
		else 
		{
			if (!hasShotTwice) 
			{
				if (this.isOnVerticalPositionOfScreenGoingUp (0.65f)) {
					atiraNoPlayer ();
					hasShotTwice = true;
				}
			}
		}
	}

	void atiraNoPlayer()
	{
		GameObject player = HeroScript.player.gameObject;
		// Aims at the hero's position shifted right by half the hero's bounds width.
		Vector3 center = player.transform.position + (new Vector3(player.GetComponent<EntityScript> ().getEntityBounds().width / 2, 0, 0));

		Vector3 vec_toPlayer = center - cannon.transform.position;
		vec_toPlayer = vec_toPlayer.normalized * speedShot;
		vec_toPlayer.z = 0;

		Vector3 rotAngle;
		rotAngle.x = 0;
		rotAngle.y = 0;
		// 57.29578 converts radians to degrees; a vector of (1,1) gives 45. Scaling by speedShot
		// above does not change this angle.
		rotAngle.z = 57.29578f * Mathf.Atan2 (vec_toPlayer.y, vec_toPlayer.x);

        // The rotation carries the aim; the speed vector is always along local right.
        cannonScript.shot (rotAngle, Vector3.right * speedShot);
	}
}

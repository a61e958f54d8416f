/*
 * Moves a ship at constant speed along its local right axis. Every delayShot seconds it fires
 * every cannon along that cannon's own rotation.
 */
using UnityEngine;

public class NaveBurterScript : EnemyScript
{
	public float speed;
	public float speedShot;
	private float timer;
	public float delayShot;

	/***** CANNON *****/
	public GameObject[] cannon;
	private CannonScript[] cannonScript;
	/******************/

	protected override void onEnemyInit ()
	{
		// cannonScript stays index-aligned with cannon.
		cannonScript = new CannonScript[cannon.Length];

		int i = 0;
		foreach(GameObject go in cannon)
		{
			cannonScript [i] = go.GetComponent<CannonScript> ();
			i++;
		}
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		timer += deltaTime;

		transform.Translate (speed * Vector3.right * deltaTime);

		if (timer > this.delayShot) 
		{
			// The timer restarts at 0, so time past delayShot is dropped.
			timer = 0.0f;
			foreach(CannonScript cs in cannonScript)
			{
				cs.shot (cs.gameObject.transform.rotation.eulerAngles, Vector3.right * speedShot);
			}
		}
	}
}

/*
 * Moves a boat right in local space and, every shotDelay seconds, fires each of its cannons along
 * that cannon's own rotation; a linked crab is marked dead and silenced with the boat.
 */
using UnityEngine;

public class BarcoScript : EnemyScript 
{
	public float speed;

	public GameObject[] cannonObj;
	private CannonScript[] cannonScript;

	public CrabScript crab;

	public float speedShot;
	public float shotDelay;

	private float timer;



	protected override void onEnemyInit()
	{
		// Cannon components are looked up once here, so each cannonObj entry needs a CannonScript
		// when init runs.
		cannonScript = new CannonScript[cannonObj.Length];
		for (int i = 0; i < cannonObj.Length; i++) {
			cannonScript[i] = cannonObj[i].GetComponent<CannonScript> ();
		}
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		this.transform.Translate (Vector3.right * speed * deltaTime);
		timer += deltaTime;
		if (timer > shotDelay) {
			timer = 0;
			foreach (CannonScript cannon in cannonScript) {
				cannon.shot(cannon.transform.rotation.eulerAngles,speedShot*Vector3.right);
			}
		}
	}

	protected override void removeEnemy()
	{
		if (crab != null)
		{
			crab.entityState = EntityScript.EntityState.DEAD;
			crab.unregisterSounds();
		}
		base.removeEnemy();
	}

	protected override void onDefeated()
	{
		base.onDefeated();
		ActiveEnemiesScript.instance.removeActiveEnemy(crab);
	}

	public override void unregisterSounds()
	{
		if (crab != null)
			crab.unregisterSounds();
	}
}

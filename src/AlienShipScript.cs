/*
 * Flies a ship along a fixed velocity aimed at the direction object, and unrolls its laser the
 * first time the ship is on screen; hasStarted keeps that to one call, and the sound teardown ends
 * the laser.
 */
using UnityEngine;

public class AlienShipScript : EnemyScript
{
	public GameObject direction;
	public float escalarSpeed;
	public Vector3 speed;

	public GameObject laser;
	private TRexLaserScript laserScript;

	public bool hasStarted;


	protected override void onEnemyInit()
	{
		base.onEnemyInit();
		laserScript = laser.GetComponent<TRexLaserScript>();
		laserScript.unfoldingSpeed = 200;
		laserScript.init();
		this.hasStarted = false;

		speed = (direction.transform.position -
				this.transform.position).normalized * escalarSpeed;
		// Only x is forced positive, so a normalized (-0.6, 0.8) times 10 becomes (6, 8) while y
		// keeps its sign.
		speed = new Vector3 (Mathf.Abs(speed.x), speed.y, 0);

		if((direction.transform.position -
			this.transform.position).x < 0 )
		{
			this.deadCondition = DeadCondition.AFTER_CAMERA;
		}
		else if((direction.transform.position -
				this.transform.position).x > 0 )
		{
			this.deadCondition = DeadCondition.BEFORE_CAMERA;
		}
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		this.transform.Translate (speed * deltaTime);
		if (!isOutOfScreen () && !this.hasStarted) {
			laserScript.unrollLaser ();
			this.hasStarted = true;
		}
	}

	public override void unregisterSounds()
	{
		laserScript.dieLaser();
	}

	void OnDrawGizmos () {
        Gizmos.DrawLine(transform.position, direction.transform.position);
    }
}

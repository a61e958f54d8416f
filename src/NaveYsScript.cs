/*
 * Moves a ship along a Bezier path once it passes the path's first point, for maxCycles loops.
 * After that it flies straight along its local right axis at the path's speed. Meanwhile, every
 * `delay` seconds while on screen, it fires an aimed shot at the hero.
 */
using UnityEngine;

public class NaveYsScript : EnemyScript
{
	/***** CANNON *****/
	public GameObject cannonsObject;
	private CannonScript cannon;
	public BezierTransporterScript lineTransp;
	public float timer;
	public float delay;
	public float speedShot;
    private bool hasStarted;
    public int maxCycles;
    private int countCycles;
    /// <summary>
    /// Added to the local position on every path step, after the transporter has moved the ship.
    /// </summary>
    public Vector3 offset;
    /******************/

    protected override void onEnemyInit ()
	{
		cannon = cannonsObject.GetComponent<CannonScript> ();
        hasStarted = false;
        countCycles = 0;
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
        

        if (!hasStarted)
        {
            // Path following starts only once the ship is left of the first discrete point.
            if (transform.position.x < lineTransp.discretePoints[0].x)
            {
                hasStarted = true;
            }
            return;
        }
		if (lineTransp != null) 
		{
            if (countCycles < maxCycles)
            {
                lineTransp.updatePositionOnLine();
                
                // Each update where the transporter reports point 0 counts as one completed cycle.
                if (lineTransp.currentMovePoint == 0)
                {
                    countCycles++;
                }
                transform.localPosition += offset;
            } else
            {
                transform.Translate(Vector3.right * lineTransp.speed * Time.deltaTime);
            }
            
            timer += deltaTime;
			// The timer keeps running off screen, so a shot fires as soon as the ship is back in
			// view.
			if (timer > delay && !this.isOutOfScreen()) 
			{
				atiraNoPlayer ();
				timer = 0.0f;
			}
		}
	}

	void atiraNoPlayer()
	{
		GameObject player = HeroScript.player.gameObject;
		// Aims at the hero's position shifted right by half its bounds width, like the
		// straight-line aim elsewhere.
		Vector3 center = player.transform.position + (new Vector3(player.GetComponent<EntityScript> ().getEntityBounds().width / 2, 0, 0));

		Vector3 vec_toPlayer = center - cannon.transform.position;
		vec_toPlayer = vec_toPlayer.normalized * speedShot;
		vec_toPlayer.z = 0;

		Vector3 rotAngle;
		rotAngle.x = 0;
		rotAngle.y = 0;
		// 57.29578 converts the atan2 result from radians to degrees.
		rotAngle.z = 57.29578f * Mathf.Atan2 (vec_toPlayer.y, vec_toPlayer.x);

		cannon.shot (rotAngle, Vector3.right * speedShot);
	}
}

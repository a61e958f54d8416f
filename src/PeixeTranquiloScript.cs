/*
 * Follows a Bezier line through lineTransp, adding after each line update a fixed offset taken
 * once at init from getDistanceToPoint01.
 */
using UnityEngine;

public class PeixeTranquiloScript : EnemyScript
{
	public BezierLineTransporter lineTransp;
	public Vector3 offset;

	protected override void onEnemyInit ()
	{
		lineTransp.init();

		offset = lineTransp.getDistanceToPoint01 ();
	}
	
	protected override void onEnemyFixedUpdate (float deltaTime) {
		lineTransp.updatePositionOnLine ();
		transform.position += offset;
	}
}

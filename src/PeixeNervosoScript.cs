/*
 * Moves an enemy along a Bezier line through lineTransp and adds a jittering offset on top. Each
 * axis of offset drifts at speedOffset and, once it passes ±maxOffset in the direction it is
 * moving, reverses with a fresh random speed.
 */
using UnityEngine;

public class PeixeNervosoScript : EnemyScript
{
	public BezierLineTransporter lineTransp;
	public Vector3 offset;
	public Vector3 maxOffset;
	public Vector3 speedOffset;
	public float multiplierOffset;

	protected override void onEnemyInit ()
	{
		// Each axis gets a random speed between maxOffset and multiplierOffset times maxOffset.
		speedOffset = new Vector3 (Random.Range (maxOffset.x, multiplierOffset * maxOffset.x), Random.Range (maxOffset.y, multiplierOffset * maxOffset.y), Random.Range (maxOffset.z, multiplierOffset * maxOffset.z));
	
		lineTransp.init();
	}
	
	protected override void onEnemyFixedUpdate (float deltaTime) {
		lineTransp.updatePositionOnLine ();
		transform.position += offset;

		offset += speedOffset * deltaTime;
		if (shouldFlipSpeedOffset(speedOffset.x, offset.x, maxOffset.x)) {
			// Replaces the speed with its own sign times a new random magnitude, then negates it.
			// For example, speed 3 with a draw of 4 becomes 4, then -4.
			speedOffset.x += Mathf.Sign(speedOffset.x) * Random.Range (maxOffset.x, multiplierOffset * maxOffset.x) - speedOffset.x;
			speedOffset.x *= -1f;
		}
		if (shouldFlipSpeedOffset(speedOffset.y, offset.y, maxOffset.y)) {
			speedOffset.y += Mathf.Sign(speedOffset.y) * Random.Range (maxOffset.y, multiplierOffset * maxOffset.y) - speedOffset.y;
			speedOffset.y *= -1f;
		}
		if (shouldFlipSpeedOffset(speedOffset.z, offset.z, maxOffset.z)) {
			speedOffset.z += Mathf.Sign(speedOffset.z) * Random.Range (maxOffset.z, multiplierOffset * maxOffset.z) - speedOffset.z;
			speedOffset.z *= -1f;
		}
	}

	private bool shouldFlipSpeedOffset (float speedOffset, float offset, float maxOffset)
	{
		// Mathf.Sign returns 1 for zero, so a zero speed is checked only against the upper bound.
		return (Mathf.Sign (speedOffset) > 0f && offset > maxOffset) || (Mathf.Sign (speedOffset) < 0f && offset < -maxOffset);
	}
}

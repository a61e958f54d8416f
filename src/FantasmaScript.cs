/*
 * Spawns an enemy tilted by a random z angle within limitAngleZ that flies along its own up axis,
 * speeding up to maxSpeed with a looping sound. On defeat it shrinks its light objects to nothing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FantasmaScript : EnemyScript {
	 
	public	float speed;
	public	float maxSpeed;
	public	float acceleration;
	public	Vector2 limitAngleZ;
	public	GameObject[] lightObjects;
	public	float speedLightScale;

	protected override void onEnemyInit ()
	{
		this.transform.Rotate(Vector3.forward, Random.Range(limitAngleZ.x, limitAngleZ.y));
	}

	protected override void onEnemyActive ()
	{
		AudioManagerScript.instance.playAudio (audioClip, true);
	}

	public override void unregisterSounds ()
	{
		AudioManagerScript.instance.unregisterSound (audioClip);
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		this.transform.Translate(Vector3.up * this.speed * deltaTime);
		// acceleration is added once per fixed tick, not scaled by deltaTime.
		this.speed = Mathf.Clamp(this.speed + this.acceleration, 0f, this.maxSpeed);
	}

	protected override void onDefeated ()
	{
		base.onDefeated ();
		StartCoroutine (ReduceLights ());
	}

	/// <summary>
	/// Shrinks from scale 1 at speedLightScale per second; once below 0.1 the lights are set to
	/// zero scale.
	/// </summary>
	IEnumerator ReduceLights ()
	{
		float scale = 1f;
		while (scale > .1f) {
			scale -= Time.deltaTime * speedLightScale;
			foreach (GameObject light in lightObjects) {
				light.transform.localScale = Vector3.one * scale;
			}
			yield return null;
		}
		foreach (GameObject light in lightObjects) {
			light.transform.localScale = Vector3.zero;
		}
	}
}

/*
 * Reacts to trigger contacts: when a shot entity from another team touches it while it can be hit,
 * the shot resolves its collision against this object's collider and plays its damage sound, and
 * the sprite briefly flashes a random colour.
 */
using UnityEngine;
using System.Collections;

public class BattleTsuruScript : EntityScript
{

	// Use this for initialization
	void Start ()
	{
		base.Start ();
	}

	void OnTriggerEnter (Collider obj)
	{
		onCollision (obj);
	}

	private void onCollision (Collider obj)
	{

		EntityScript enemy = obj.gameObject.GetComponent<EntityScript> ();
		if (enemy == null) {
			return;
		}

		// Dead, respawning and invulnerable states ignore every hit, so the shot is left untouched
		// and keeps flying.
		if (entityState == EntityState.DEAD || entityState == EntityState.RESPAWN || entityState == EntityState.INVULNERABLE) {
			return;
		}

		if (enemy.team.Equals (team)) {
			return;
		}

		if (enemy is BaseShotScript) {
			BaseShotScript shot = obj.GetComponent<BaseShotScript> ();
			shot.realizeCollision (gameObject.GetComponent<Collider> ());
			shot.playDamageSoud ();
			flash ();
		} 
	}

	/// <summary>
	/// Shows one random saturated colour for 0.15 s and then resets to white, so a second flash
	/// started inside that window is cut short by the first one's reset.
	/// </summary>
	IEnumerator quickFlashCoroutine ()
	{
		Color randomColor = EntityScript.getSaturedRandomColor ();
		setSpriteColor (randomColor);
		yield return new WaitForSeconds (0.15f);
		setSpriteColor (Color.white);
	}

	public void flash ()
	{
		StartCoroutine (quickFlashCoroutine ());
	}
}

/*
 * Handles a barrier enemy part in one of two modes. With shouldDestroyOnOut it dies once its x
 * passes its parent's. Otherwise, when it dies, it hides and stays dormant until isUnderScreen
 * reports true, then returns with full hp and spriteColor. Hits come only from opposing-team
 * shots: solid shots and bombs are recorded so each damages it once, while other shots are
 * destroyed on impact.
 */
using System;

using UnityEngine;

public class EvilBarrierPartScript : EnemyScript {
	public bool shouldDestroyOnOut = false;
	public Color spriteColor;
	// Use this for initialization
	void Start () {
		base.Start ();
	}

	protected override void onEnemyUpdate (float deltaTime) {
		if (shouldDestroyOnOut) {
			// Needs a parent transform to compare against.
			if (transform.position.x > transform.parent.position.x) {
				entityState = EntityState.DEAD;
			}
		}
	}


	protected override bool onCustomDead (float deltaTime)
	{
		if (shouldDestroyOnOut) {
			return true;
		}

		spriteRenderer.enabled = false;
		GetComponent<Collider> ().enabled = false;
		// Every dead tick keeps the sprite and collider off until the part is under the screen;
		// then it revives, and returning false keeps the object alive.
		if (isUnderScreen ()) {
			spriteRenderer.enabled = true;
			spriteRenderer.color = spriteColor;
			GetComponent<Collider> ().enabled = true;
			entityState = EntityState.NONE;
			hp = originalHp;

		}
		return false;
	}

	public override void onCollisionWithGameObject (GameObject colliderGameObject)
	{
		if(entityState == EntityState.DEAD)
		{
			return;
		}
		// See if we hit something.
		EntityScript entityTest = colliderGameObject.GetComponent<EntityScript> ();

		if (entityTest == null) {
			return;
		}

		if (entityTest.team.Equals (team)) {
			return;
		}
        
		if (entityTest is BaseShotScript) {
			BaseShotScript shotTest = colliderGameObject.GetComponent<BaseShotScript> ();
			// Solid shots and bombs pass through, so the part is added to enemiesCollided, and the
			// named coroutine later removes it so the same shot cannot hit it again meanwhile.
			if (shotTest.isSolid || shotTest is BombScript) {
				if (shotTest.isShotingTheSameEnemy (gameObject)) {
					return;
				}
				shotTest.enemiesCollided.Add (this.gameObject);
				shotTest.StartCoroutine ("removeEnemyFromCollidedEnemies", this.gameObject);
			}
			shotTest.realizeCollision (this.gameObject.GetComponent<Collider> ());

			shotTest.playDamageSoud ();
			switch (damageType) {
			case DamageType.ON_TOUCH_SHOT:
				if (shotTest != null) {
                        if (entityState != EntityState.INVULNERABLE) {
                            hp -= (int)shotTest.dano;
                        }
                        onCollisionWithHeroShot();
				}
				break;
			case DamageType.ON_TOUCH_SHOT_AND_HERO:

				HeroScript hero = HeroScript.player;
				if (shotTest != null) {
					hp -= (int)shotTest.dano;
				} else if (hero != null) {
					hp -= 1;
				}
				break;


			}

			// Reaching zero credits the bonus and stage count unless the hero's cannon is paused,
			// then informs the delegate and the active enemy list.
			if (hp <= 0) {
				flash ();
				if (!HeroScript.player.isPausedCannon) {
					shotTest.addCountToBonus (extraBonus, transform.position + bonusShowOffset);
				}

				if (MainStageScript.instance != null && !HeroScript.player.isPausedCannon) {
					MainStageScript.instance.addEnemyCount (1);
				}
				entityState = EntityState.DEAD;
				onDefeated ();
				if (enemyDelegate != null) {
					enemyDelegate.onEnemyDefeated (this);
				}
				if (ActiveEnemiesScript.instance != null)
					ActiveEnemiesScript.instance.removeActiveEnemy (this);
			} else {
				flash ();
			}

			// A non-solid shot is destroyed unless the part is invulnerable.
			if (!shotTest.isSolid) {
				if (!entityState.Equals (EntityState.INVULNERABLE)) {
					shotTest.onDestroyShot ();
				} else if (HeroScript.player.gameObject == colliderGameObject) {
					onCollisionWithHero ();
				}
			}
		}
	}
	protected override void onEndFlashing ()
	{
		// Restores the configured tint once the hit flash ends.
		setSpriteColor (spriteColor);
	}
}

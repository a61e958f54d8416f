/*
 * Child piece of a compound shot. It forwards its bonuses, collisions and destruction to the
 * parent BaseShotScript found in init, and the parent's childCount tracks how many pieces remain.
 */
using UnityEngine;
using System.Collections;

public class TiroFilhoScript : BaseShotScript {

	public BaseShotScript parent;

	public TiroFilhoScript () {}
	
	public void Start () {
		base.Start ();      
		dh = new System.Collections.ArrayList ();
	}
	
	public override void init () {
		base.init ();
		bonusCount = 0;
		parent = transform.parent.GetComponent<BaseShotScript> ();
	}

	public override void addCountToBonus (int bonus, Vector3 position) {
		// The first clause implies the second, so bonuses pass when shouldCombo is set or bonus
		// exceeds 1.
		if ((isSolid && shouldCombo) || shouldCombo || bonus > 1) {
			parent.bonusCount += bonus;
			bonusCount = parent.bonusCount;
			parent.showBonus (position);
		}
	}

	public override void onDestroyShot () {
			dh.Clear ();
			parent.childCount--;
			// Only the last child destroys the parent; the others just deactivate.
			if(parent.childCount <= 0){
				parent.onDestroyShot();
			} else{		
				gameObject.SetActive(false);
			}
	}

	public override bool realizeCollision (Collider collider) {
		if (parent != null) {
            // A BlowerScript parent gets the one-argument overload; other parents also receive
            // this child.
            if(parent is BlowerScript) {
                return parent.realizeCollision(collider);
            }
			return parent.realizeCollision (collider, this);
		}
		return true;
	}

	protected override bool enemyHasVanished () {
		if (hasChildrenSprite) {
			foreach (SpriteRenderer srChildren in childrenSpriteRenderer) {
				if (srChildren.color.a < 0.4f) {
					return true;
				}
			}
		}
		return false;
	}
}

/*
 * When the claw's trigger touches an object that has both GrabbableScript and EnemyScript, and the
 * father's CorujaScript holds nothing yet, it reparents that enemy to the claw's parent, records
 * it and calls getGrabbed.
 */
using UnityEngine;

public class GrabClawScript : EntityScript
{
	public GameObject father;

	private void OnTriggerEnter(Collider obj) {
		if (obj.GetComponent<Collider>().gameObject.GetComponent<GrabbableScript>()) {
			EnemyScript rato = obj.GetComponent<Collider>().gameObject.GetComponent<EnemyScript>();
			if (rato != null && father.GetComponent<CorujaScript>().rato == null) {
				rato.transform.parent = transform.parent;
				father.GetComponent<CorujaScript>().rato = rato.gameObject;
				rato.getGrabbed();
			}
		}
	}

}

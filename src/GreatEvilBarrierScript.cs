using UnityEngine;

/// <summary>
/// The prologue's great barrier: a wheel of EvilBarrierPartScript parts turning around z. Once the
/// hero has passed through it, its parts are no longer put back and break away as they turn.
/// </summary>
public class GreatEvilBarrierScript : EntityScript {

	public float rotateSpeed;
	public EvilBarrierPartScript[] parts;

	void Start () {
		base.Start ();
		parts = GetComponentsInChildren<EvilBarrierPartScript> ();
		foreach (EvilBarrierPartScript part in parts) {
			part.setEnemyActive ();
		}
	}

	void Update () {
		transform.Rotate (Vector3.forward * rotateSpeed * Time.deltaTime);
	}

	public void passedThrough () {
		foreach (EvilBarrierPartScript part in parts) {
			// Parts already gone compare equal to null.
			if (part != null) {
				part.shouldDestroyOnOut = true;
			}
		}
	}
}

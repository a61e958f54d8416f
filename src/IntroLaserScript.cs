using System.Collections;
using UnityEngine;

/// <summary>
/// The laser that opens the robot T-rex fight: it unrolls, stays out for shootingTime, rolls back
/// and then destroys itself, which TRex2DelegateScript waits for.
/// </summary>
public class IntroLaserScript : MonoBehaviour {

	public TRexLaserScript laserScript;
	public float shootingTime;

	public void init () {
		StartCoroutine (shootCoroutine ());
	}

	IEnumerator shootCoroutine () {
		laserScript.unrollLaser ();
		yield return new WaitForSeconds (shootingTime);
		laserScript.rollLaser ();
		while (!laserScript.currentState.Equals (TRexLaserScript.TRexLaserState.NONE)) {
			yield return null;
		}
		Destroy (gameObject);
	}
}

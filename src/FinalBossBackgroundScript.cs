/*
 * Slides four magma pieces, in local coordinates, between an open layout away from the center and
 * a closed layout near it. setInitialPosition snaps them open. presentation starts a coroutine
 * that slides them closed at speedLava units per second, and endPresentation snaps them closed at
 * once. unbuildScenario moves them back open at half speed, one frame's step per call, and returns
 * true once all four are within 0.1 of their open spots. A caller therefore invokes it every frame
 * until it returns true.
 */
using UnityEngine;
using System.Collections;

public class FinalBossBackgroundScript : MonoBehaviour {

	public GameObject magmaDown, magmaUp, magmaRight, magmaLeft;
	public ParticleSystem[] particles;
	public float speedLava = 2.0f;
	bool isOnRoutine;

	public void setInitialPosition() {
		magmaDown.transform.localPosition = new Vector3 (0, -260, 0);
		magmaUp.transform.localPosition = new Vector3 (0, 260, 0);
		magmaLeft.transform.localPosition = new Vector3 (-556, 0, 0);
		magmaRight.transform.localPosition = new Vector3 (556, 0, 0);
	}

	public void presentation() {
		StartCoroutine (presentationRoutine ());
	}

	/// <summary>
	/// Each piece travels 260 units (for example 556 down to 296 for the side pieces), so all four
	/// arrive together; with speedLava 2 that takes about 130 seconds.
	/// </summary>
	IEnumerator presentationRoutine () {
		bool shouldEnd = false;
		while (!shouldEnd) {
			magmaDown.transform.localPosition = Vector3.MoveTowards (magmaDown.transform.localPosition, 
				new Vector3 (0, 0, 0), speedLava * Time.deltaTime);
			magmaUp.transform.localPosition = Vector3.MoveTowards (magmaUp.transform.localPosition, 
				new Vector3 (0, 0, 0), speedLava * Time.deltaTime);
			magmaLeft.transform.localPosition = Vector3.MoveTowards (magmaLeft.transform.localPosition, 
				new Vector3 (-296, 0, 0), speedLava * Time.deltaTime);
			magmaRight.transform.localPosition = Vector3.MoveTowards (magmaRight.transform.localPosition, 
				new Vector3 (296, 0, 0), speedLava * Time.deltaTime);

			// MoveTowards never overshoots, so the pieces reach their targets and the 0.1
			// tolerance ends the loop.
			if(Vector3.Distance(magmaDown.transform.localPosition, new Vector3(0, 0, 0)) < 0.1f && Vector3.Distance(magmaUp.transform.localPosition, new Vector3(0, 0, 0)) < 0.1f 
				&& Vector3.Distance(magmaLeft.transform.localPosition, new Vector3(-296, 0, 0)) < 0.1f 
				&& Vector3.Distance(magmaRight.transform.localPosition, new Vector3(296, 0, 0)) < 0.1f) {
				shouldEnd = true;
			}

			yield return null;
		}

		yield return null;
	}

	public void endPresentation() {
		magmaDown.transform.localPosition = new Vector3 (0, 0, 0);
		magmaUp.transform.localPosition = new Vector3 (0, 0, 0);
		magmaLeft.transform.localPosition = new Vector3 (-296, 0, 0);
		magmaRight.transform.localPosition =new Vector3 (296, 0, 0);
	}

	/// <summary>
	/// Only systems that are currently emitting are stopped; Stop with no arguments halts new
	/// emission and lets existing particles finish.
	/// </summary>
	public void StopParticles () {
		foreach (var p in particles) {
			if (p.isEmitting) {
				p.Stop ();
			}
		}
	}

	public bool unbuildScenario() {
		bool ret = true;
		// Half speed doubles the time to open: 260 units at speedLava 2 take about 260 seconds of
		// repeated calls.
		magmaDown.transform.localPosition = Vector3.MoveTowards (magmaDown.transform.localPosition, 
			new Vector3 (0, -260, 0), speedLava * Time.deltaTime * 0.5f);
		magmaUp.transform.localPosition = Vector3.MoveTowards (magmaUp.transform.localPosition, 
			new Vector3 (0, 260, 0), speedLava * Time.deltaTime * 0.5f);
		magmaLeft.transform.localPosition = Vector3.MoveTowards (magmaLeft.transform.localPosition, 
			new Vector3 (-556, 0, 0), speedLava * Time.deltaTime * 0.5f);
		magmaRight.transform.localPosition = Vector3.MoveTowards (magmaRight.transform.localPosition, 
			new Vector3 (556, 0, 0), speedLava * Time.deltaTime * 0.5f);

		if(Vector3.Distance(magmaDown.transform.localPosition, new Vector3(0, -260, 0)) < 0.1f && 
            Vector3.Distance(magmaUp.transform.localPosition, new Vector3(0, 260, 0)) < 0.1f 
			&& Vector3.Distance(magmaLeft.transform.localPosition, new Vector3(-556, 0, 0)) < 0.1f 
			&& Vector3.Distance(magmaRight.transform.localPosition, new Vector3(556, 0, 0)) < 0.1f) {
			// ret starts true and only this branch keeps it, so the result is true exactly when
			// all four pieces sit at their open positions.
			ret &= true;
        } else {
			ret = false;
        }

		return ret;

    }
}

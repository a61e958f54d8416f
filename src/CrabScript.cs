/*
 * Drives a crab enemy in one of two modes. It either rides a Bezier transporter shifted by offset,
 * or, when it has a GrabbableScript, waits to be thrown and then falls ballistically with gravity
 * -5. In both modes it fires every cannon together each time delay elapses while on screen.
 */
using UnityEngine;
using ex2D;

public class CrabScript : EnemyScript {

	public GameObject[] cannonsObjects;
	CannonScript[] cannons;

	public BezierTransporterScript lineTransp;

	public GameObject garraDireita;
	public GameObject garraEsquerda;
	float timer;
	public float delay;

	public Vector3 offset;
	Vector3 thrownSpeed;
	bool hasBeenThrown;
	float gravityFactor;
	
	public bool spawnedByWhale;

	protected override void onEnemyInit(){
		cannons = new CannonScript[cannonsObjects.Length];
		for (int i=0; i < cannonsObjects.Length; i++){
			cannons[i] = cannonsObjects[i].GetComponent<CannonScript>();
		}

		hasBeenThrown = false;
		gravityFactor = -5;
	}

	protected override void onEnemyActive(){
		AudioManagerScript.instance.playAudio (audioClip, true);
	}

	public override void unregisterSounds(){
		AudioManagerScript.instance.unregisterSound (audioClip);
	}

	protected override void onEnemyFixedUpdate(float deltaTime){
		if (lineTransp != null) {
			lineTransp.updatePositionOnLine ();
			transform.localPosition += offset;
			shoot (deltaTime);
		}
		else if (GetComponent<GrabbableScript> ()) {
			shoot(deltaTime);
			if (hasBeenThrown){
				transform.Translate (thrownSpeed*deltaTime);
				thrownSpeed.y += gravityFactor*deltaTime;
			}
		}
	}

	void shoot(float deltaTime){
		timer += deltaTime;
		// The timer keeps growing while off screen, so the volley fires on the first on-screen
		// step.
		if (timer > delay && !isOutOfScreen ()) {
			foreach (CannonScript cannon in cannons){
				cannon.shot(cannon.transform.rotation.eulerAngles, Vector3.right*300);
			}
			timer = 0;
		}
	}

	public override void throwGrabbed (Vector3 speed){
		thrownSpeed = speed;
		hasBeenThrown = true;

		// Reparents to the grandparent so the crab no longer moves with its current parent.
		transform.parent = transform.parent.transform.parent;
	}

	protected override void disablePacifism(){
		// When spawnedByWhale is set, the base pacifism change is skipped.
		if (!spawnedByWhale) {
			base.disablePacifism ();
		}
	}
}

/*
 * Flies a cigarra enemy on a curve. When activated it plays a looped sound and tilts by
 * initialAngle. Each fixed step it then turns by rotationSpeed toward the opposite side and moves
 * against its heading. Inside a band of the turn it tries to fire, counting at most
 * qtdeShotsRajada successful shots.
 */
using UnityEngine;
using ex2D;

public class CigarraTipo3 : EnemyScript {	
	
	public enum evStates { MOV_PARABOLA_CIMA, MOV_PARABOLA_BAIXO };
	public evStates direcaoParabola;

	public float speedx;
	public float speedy;
	public float initialAngle;
	public float rotationSpeed;
	public float oriAngle;

	public float qtdeShotsRajada;
	float currentShotsRajada;

	public AudioClip cigarraSound;

	public CannonScript cannon;

	protected override void onEnemyActive(){
		AudioManagerScript.instance.playAudio (cigarraSound, true);
		switch (direcaoParabola) {
		case evStates.MOV_PARABOLA_BAIXO:
			transform.Rotate(new Vector3(0,0, -initialAngle));
			break;
		case evStates.MOV_PARABOLA_CIMA:
			transform.Rotate(new Vector3(0,0, initialAngle));
			break;
		}
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		updateRotation ();
		// Moves against the heading, so at z 0 this is (-speedx, 0) per second.
		transform.position += new Vector3 (speedx * Mathf.Cos (Mathf.Deg2Rad * transform.eulerAngles.z), speedy * Mathf.Sin (Mathf.Deg2Rad * transform.eulerAngles.z), 0) * -1*Time.deltaTime;
	}

	void updateRotation(){
		oriAngle = eulerAnglestoOriAngles (transform.eulerAngles.z);
		switch (direcaoParabola) {
		case evStates.MOV_PARABOLA_BAIXO:
			// BAIXO turns clockwise, so oriAngle rises; turning stops at 60, and firing only
			// happens above -50.
			if (oriAngle < 60){
				transform.Rotate(new Vector3(0,0, -rotationSpeed));

				if (oriAngle > -50 ){
					shot();
				}
			}
			break;
		case evStates.MOV_PARABOLA_CIMA:
			if (oriAngle > -60){
				transform.Rotate(new Vector3(0,0,rotationSpeed));
				
				if (oriAngle < 50 ){
					shot();
				}
			}
			break;
		}
	}

	void shot(){
		// Only shots the cannon reports as fired are counted, and once the limit is reached the
		// cannon is no longer called.
		if (currentShotsRajada < qtdeShotsRajada && cannon.shotWithSpeed (Vector3.right*700)) {
			currentShotsRajada ++;
		}
	}

	public float eulerAnglestoOriAngles(float angle){
		angle = angle * -1;
		if (angle < -180){
			angle += 360;
		}
		return angle;
	}

	public override void unregisterSounds(){
		AudioManagerScript.instance.unregisterSound (cigarraSound);
	}
}

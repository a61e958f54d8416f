/*
 * Turns an enemy into an orbiting turret. On activation it is moved under a pivot whose rotation
 * script then carries it around. On each fixed step it fires at the player every delay seconds
 * while on screen, or past x -1500 marks itself OUT_CAMERA.
 */
using UnityEngine;

public class OrbitDefenderScript : EnemyScript {
	public CannonScript cannon;
	public float delay;
	private float timer;
	public float speedShot;
	
	public GameObject pivotRotation;

	protected override void onEnemyActive ()
	{
		pivotRotation.transform.parent = transform.parent;
		// The pivot shares the enemy's former parent, sits at that parent's negated local
		// position, and then becomes the enemy's parent.
		pivotRotation.transform.localPosition = new Vector3(-pivotRotation.transform.parent.transform.localPosition.x,-pivotRotation.transform.parent.transform.localPosition.y,0.0f);
		pivotRotation.transform.localRotation = Quaternion.identity;
		Vector3 originalLocalPosition = transform.localPosition;
		transform.parent = pivotRotation.transform;
		// Reusing the same local coordinates keeps the enemy's old offset, now measured from the
		// pivot, as the orbit radius.
		transform.localPosition = originalLocalPosition;

		pivotRotation.GetComponent<OrbitRotationPivotScript> ().enabled = true;
	}
	
	protected override void onEnemyFixedUpdate(float deltaTime){
		// The timer keeps counting off screen, so a turret that returns after more than delay
		// seconds fires on its first visible step.
		timer += deltaTime;
		
		if (!isOutOfScreen())
		{
			if(timer > delay){
				atiraNoPlayer();
				timer = 0;
			}
			
		} else{
			// "deixa de existir"
			if (transform.position.x < -1500)
				deadCondition = DeadCondition.OUT_CAMERA;
		}
	}
	
	private void atiraNoPlayer(){
		GameObject player = HeroScript.player.gameObject;
		Vector3 playerPos = player.transform.position + new Vector3(player.GetComponent<EntityScript>().getEntityBounds().width/2.0f,0.0f,0.0f);
		
		Vector3 shotSpeed = playerPos - cannon.transform.position;
		
		shotSpeed = shotSpeed.normalized * speedShot;
		shotSpeed.z = 0.0f;
		
		Vector3 shotRotation;
		shotRotation.x = 0.0f;
		shotRotation.y = 0.0f;
		shotRotation.z = Mathf.Rad2Deg * (Mathf.Atan2(shotSpeed.y, shotSpeed.x));
		
		// The computed vector only supplies the angle. The cannon is given Vector3.right scaled by
		// speedShot.
		cannon.shot(shotRotation, Vector3.right * speedShot);
	}
}

/*
 * Moves an enemy in at enterSpeed until it reaches a horizontal screen point, then makes it jump
 * with impulseSpeed while gravityFactor pulls it down. During the jump it releases its pintinho
 * object once, depending on where it stands relative to the player.
 */
using UnityEngine;

public class Galinha01Script : EnemyScript {
	public enum evStates{
		NONE,ENTER,JUMPING,
	}
	public	evStates	currentState;
	public	GameObject	pintinho;
	public	float 		gravityFactor;
	public	Vector3		impulseSpeed;
	public	Vector3		enterSpeed;
	private	Vector3		speed;

	private	bool		canShot;

	protected override void onEnemyInit()
	{
		canShot = true;
		changeState (evStates.ENTER);
	}

	protected override void onEnemyActive ()
	{
		AudioSource audio = GetComponent<AudioSource> ();
		if (audio) {
			audio.Play ();
		}
	}

	private void changeState(evStates newState){
		if (!newState.Equals (currentState)) {
			currentState = newState;
			switch (newState) {
			case evStates.ENTER:
				pintinho.SetActive (false);
				speed = enterSpeed;
				break;
			case evStates.JUMPING:
				speed = impulseSpeed;
				break;
			}
		}
	}

	private void updateState(){
		switch (currentState) {
		case evStates.ENTER:
			// Uses Time.deltaTime instead of the fixed-step value passed to onEnemyFixedUpdate.
			transform.Translate (speed * Time.deltaTime);
			if(isOnHorizontalPositionOfScreenReverse (0.1f))
				changeState (evStates.JUMPING);
			break;
		case evStates.JUMPING:
			// Releases only while right of the player and only once: when rising, if more than 10
			// above the player; when falling, if the player is less than 30 above it, or else at
			// screen point 0.65.
			if (transform.position.x > HeroScript.player.transform.position.x && canShot) {
				if(speed.y > 0){
					if(transform.position.y - HeroScript.player.transform.position.y > 10)
						shootPlayer ();
				}
				else if ( HeroScript.player.transform.position.y-transform.position.y < 30 ) {
					shootPlayer ();		
				}
				else if(isOnHorizontalPositionOfScreenReverse (0.65f))
					shootPlayer ();					
			}
			transform.Translate (speed * Time.deltaTime);
			// gravityFactor is taken from y speed every second, so the jump peaks and falls.
			speed -= new Vector3 (0, gravityFactor, 0) * Time.deltaTime;
			break;
		}
	}

	void shootPlayer(){
		pintinho.SetActive (true);
		pintinho.GetComponent<PintinhoScript> ().isActive = true;
		pintinho.GetComponent<PintinhoScript> ().setImpulse (new Vector3 (300, 150, 0));
		// Reparenting detaches it from this enemy's movement, and canShot blocks any repeat.
		pintinho.transform.parent = transform.parent;
		canShot = false;
	}

	
	protected override void onEnemyFixedUpdate (float deltaTime) {
		updateState ();
	}
}

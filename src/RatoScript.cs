//This is the script of the enemy rat 

using UnityEngine;

/// <summary>
/// Rat enemy: walks and falls to the screen bottom, can stand on other rats, be grabbed and thrown.
/// </summary>
public class RatoScript : EnemyScript {
	//States of the rat
	public enum evStates
	{
		NONE,
		NORMAL,
		WAITING,
		ATTACKING,
	};
	public evStates currentState;
	
	public Vector3 currentSpeed;
	public Vector3 normalSpeed;
	public Vector3 gravitySpeed;
	public Vector3 impulseEnterSpeed;
	
	public float gravityFactor;
	
	public bool isGrounded;
	public float ground;

	protected override void onEnemyInit()
	{
		changeState (evStates.NORMAL);
		// Ground is the bottom of the main camera view raised by half the sprite height, so the
		// sprite's lower edge rests on the screen edge.
		ground = Camera.main.ViewportToWorldPoint (Vector3.zero).y + getSpriteHeight() / 2;
	}

	protected override void onEnemyActive(){
		//Playing the audio of the rat
		AudioManagerScript.instance.playAudio (audioClip,true);
	}

	public override void unregisterSounds(){
		//Unregistering the audio of the rat
		AudioManagerScript.instance.unregisterSound (audioClip);
	}

	//Change the state of the rat
	private void changeState(evStates newState){
		if (!currentState.Equals (newState)) {
			currentState = newState;
			
			switch (currentState) {
			case evStates.NORMAL:
				currentSpeed = normalSpeed;
				break;
			case evStates.WAITING:
				currentSpeed = Vector3.zero;
				break;
			case evStates.ATTACKING:
				transform.parent = transform.parent.transform.parent;
				currentSpeed = impulseEnterSpeed;
				break;
			}
		}
	}

	protected override void onEnemyFixedUpdate (float deltaTime)
	{
		updateState (deltaTime);
	}

	//update the rat position depending on its current state
	private void updateState(float deltaTime){
		switch (currentState) {
		case evStates.NORMAL:
			transform.Translate (currentSpeed * deltaTime);
			if (!isGrounded) {
				if (transform.position.y > ground){
					// Adds gravityFactor to gravitySpeed, so a falling rat needs a negative
					// gravityFactor, as does a thrown one below.
					gravitySpeed.y += gravityFactor * deltaTime;
					transform.Translate (gravitySpeed * deltaTime);
				}
				else {
					// Landing snaps to ground and forces z to 0.
					transform.position = new Vector3(transform.position.x, ground, 0);
					isGrounded = true;
					gravitySpeed = Vector3.zero;
				}
			}
			break;
		case evStates.WAITING:
			break;
		case evStates.ATTACKING:
			transform.Translate (currentSpeed * deltaTime);
			currentSpeed.y += gravityFactor * deltaTime;
			break;
		}
	}

	//When the rat enters colision with something
	void OnTriggerEnter(Collider obj){
		//It will only enter colliosion with an entity of the enemy side
		if (!obj.GetComponent<Collider> ().GetComponent<EntityScript> ().team.Equals(team)) {
			base.OnTriggerEnter (obj);
		} 
		//The it can only be a rat
		else {
			RatoScript rat = obj.GetComponent<Collider>().gameObject.GetComponent<RatoScript>();
			if (rat != null){
				// A same-team rat that is lower and alive counts as ground, which lets rats stack.
				if (rat.gameObject.transform.position.y < transform.position.y 
				    && !rat.entityState.Equals(EntityState.DEAD)){
					isGrounded = true;
					gravitySpeed = Vector3.zero;
				}
			}
		}
	}

	//When the rat enters coliion with another entity
	void OnTriggerStay(Collider obj){
		base.OnTriggerStay (obj);
		if (obj != null){
			if (obj.GetComponent<EnemyScript>() is RatoScript){
				if (obj.GetComponent<Collider> ().gameObject.transform.position.y < transform.position.y ){
					if (obj.GetComponent<RatoScript>().isGrounded){
						isGrounded = true;
					}
				}
				else if (obj.GetComponent<RatoScript>().currentState.Equals(evStates.WAITING)){
					isGrounded = false;
				}
			}
		}
	}

	//When stop entering collision with an entity
	void OnTriggerExit(Collider obj){
		// Leaving any trigger clears grounding; a stay with a grounded rat below restores it.
		isGrounded = false;
	}

	//Throw the rat diagonally
	public override void throwGrabbed(Vector3 speed){
		impulseEnterSpeed = speed;
		changeState (evStates.ATTACKING);
	}

	//Get grabbed by another rat
	public override void getGrabbed(){
		changeState (evStates.WAITING);
	}
}

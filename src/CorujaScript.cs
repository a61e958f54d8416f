/*
 * Moves an owl enemy that rises on an entry impulse, slows under factorGravity, and flies level
 * once its vertical speed turns negative. It holds a rato object and grabs it at init if that rato
 * is waiting. Each fixed step it checks whether the hero is in reach. If so, it throws the rato on
 * a ballistic arc toward the hero and drops its reference, so the throw happens only once.
 */
using UnityEngine;
using ex2D;

public class CorujaScript : EnemyScript {
	
	public enum evStates {NONE, ENTERING, EXITING};
	public evStates currentState;

	private Vector3 speed;
	public Vector3 impulseEnterSpeed;
	public float impulseRato;

	public float factorGravity;
	public GameObject rato;
	public float distance2Attack;
	public float offset2AttackFromSky;

	protected override void onEnemyInit(){
		changeState (evStates.ENTERING);
		//se ponho por start o rato não existe, a coruja está a ser a primeira a correr o start
		if (rato != null && rato.GetComponent<RatoScript> ().currentState.Equals (RatoScript.evStates.WAITING)) {
			rato.GetComponent<EnemyScript> ().getGrabbed ();
		}
	}

	protected override void onEnemyActive (){
		base.onEnemyActive ();
		AudioManagerScript.instance.playAudio (audioClip, false);
	}
	
	public override void unregisterSounds(){
		if (rato != null){
			rato.GetComponent<EnemyScript>().unregisterSounds();
		}
	}

	protected override void onEnemyFixedUpdate (float deltaTime){
		updateState ();
		// The throw triggers when the owl is above the hero within distance2Attack, or
		// horizontally between the hero and offset2AttackFromSky to the hero's right.
		if ((transform.position.y > HeroScript.player.transform.position.y && 
		     Vector3.Distance (transform.position, HeroScript.player.transform.position) < distance2Attack) ||
		    (transform.position.x > HeroScript.player.transform.position.x && 
		 	 transform.position.x < HeroScript.player.transform.position.x + offset2AttackFromSky)) {
						if (rato != null) {
								Vector3 thrownSpeed = (HeroScript.player.transform.position - rato.transform.position).normalized * impulseRato;
								// Flight time is the horizontal gap over the x part of the
								// normalized throw speed; for example, a gap of 6 and an x speed
								// of 3 give 2.
								float time = Mathf.Abs(rato.transform.position.x - HeroScript.player.transform.position.x) / Mathf.Abs(thrownSpeed.x);
								// Picks the vertical speed that reaches the hero's height after
								// time under gravity; for example dy -4, gravity 2 and time 2 give
								// (-4+4)/2 = 0.
								float speedy = (HeroScript.player.transform.position.y - rato.transform.position.y + factorGravity*time*time*0.5f)/time;
								thrownSpeed = new Vector3(thrownSpeed.x, speedy, 0);

								rato.GetComponent<EnemyScript> ().throwGrabbed (thrownSpeed);
								
								rato = null;
						}
		}
	}
	
	void updateState(){
		switch (currentState) {
		case evStates.ENTERING:
			transform.Translate(speed * Time.deltaTime);
			speed.y -= factorGravity*Time.deltaTime;
			// Once rising stops, EXITING zeroes y so the owl keeps only its horizontal speed.
			if (speed.y < 0){
				changeState(evStates.EXITING);
			}
			break;
		case evStates.EXITING:
			transform.Translate(speed * Time.deltaTime);
			break;
		}
	}
	
	void changeState(evStates newState){
		// Entry actions run only on an actual change, so setting the current state again leaves
		// speed untouched.
		if (!currentState.Equals (newState)) {
			currentState = newState;
				
			switch (currentState) {
			case evStates.ENTERING:
				speed = impulseEnterSpeed;
				break;
			case evStates.EXITING:
				speed = new Vector3(speed.x, 0, 0);
				break;
			}
		}
	}
}

//This is the script for the third form of the raposa boss

using UnityEngine;

/// <summary>
/// Runs a repeating attack loop for a boss form. evEntering waits enterTime and then moves to
/// startAttackPosition, evAttacking slides toward finalPosition while firing bouncing lasers at
/// evenly spaced times, and evWaiting pauses for waitTime before entering again. The laser objects
/// are detached from the boss so they move on their own. Deactivating the form hides them and
/// unregisters the sounds of lasers that were fired.
/// </summary>
public class RaposaThirdFormScript : RaposaFormScript {
	//State of the third form
	public enum EStates
	{
		evNone,
		evEntering,
		evAttacking,
		evWaiting
	};
	public EStates currentState;
	
	/// <summary>
	/// Must hold at least numLasers entries, since attacks index it from 0 to numLasers - 1; that
	/// is 9 after difficultyUp.
	/// </summary>
	public BouncingLaserScript[] bouncingLasers;
	
	public GameObject fakeCannon1;
	public GameObject fakeCannon2;
	
	public Vector3 startAttackPosition;
	public Vector3 finalPosition;
	
	public float retreatSpeed;
	public float attackSpeed;
	
	public int numLasers;
	
	private float totalAttackTime;
	
	private float timer;
	
	public float delayLasers;
	
	public int currentLaser;
	
	public float waitTime;
	public float enterTime;

	void Start () {
		base.Start ();
		foreach (BouncingLaserScript bouncingLaser in bouncingLasers) {
			bouncingLaser.gameObject.transform.parent = null;
			bouncingLaser.gameObject.SetActive(false);
		}
	}

	protected override void onEnemyActive(){
		changeState (EStates.evEntering);
	}

	public override void deactivateForm(){
		foreach (BouncingLaserScript bouncingLaser in bouncingLasers) {
			bouncingLaser.gameObject.transform.parent = null;
			// Only a fired laser had its sound played, so only active lasers are unregistered.
			if (bouncingLaser.gameObject.activeSelf){
				AudioManagerScript.instance.unregisterSound(bouncingLaser.audioClip);
			}
			bouncingLaser.gameObject.SetActive(false);
		}
		base.deactivateForm ();
	}

	// Update is called once per frame
	protected override void onEnemyUpdate (float deltaTime) {
		switch (currentState) {
		case RaposaThirdFormScript.EStates.evEntering:
			timer += deltaTime;
			if (timer > enterTime){
				transform.localPosition = Vector3.MoveTowards (transform.localPosition, startAttackPosition, deltaTime * retreatSpeed);
				// Snaps to the start point once within 5 units, so the laser spacing computed on
				// entering the attack matches the travel distance.
				if (Vector3.Distance (transform.localPosition, startAttackPosition) < 5.00f){
					transform.localPosition = startAttackPosition;
					changeState (EStates.evAttacking);
				}
			}
			break;
		case RaposaThirdFormScript.EStates.evAttacking:
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, finalPosition, deltaTime * attackSpeed);
			timer += deltaTime;
			if (currentLaser < numLasers){
				if (timer > delayLasers){
					bouncingLasers [currentLaser].lasers[0].transform.rotation = Quaternion.identity;
					// Lasers alternate between the two fake cannons. Even indices start at
					// fakeCannon1 aimed at 135 degrees, and odd indices start at fakeCannon2 aimed
					// at 225 degrees.
					if (currentLaser % 2 == 0) {
						bouncingLasers [currentLaser].lasers[0].transform.position = fakeCannon1.transform.position;
						bouncingLasers [currentLaser].lasers[0].transform.Rotate (Vector3.forward, 90 + 45);
					} 
					else {
						bouncingLasers [currentLaser].lasers[0].transform.position = fakeCannon2.transform.position;
						bouncingLasers [currentLaser].lasers[0].transform.Rotate (Vector3.forward, 180 + 45);
					}
					bouncingLasers [currentLaser].flares[0].transform.position = bouncingLasers [currentLaser].lasers[0].transform.position;
					bouncingLasers [currentLaser].flares[0].transform.rotation = bouncingLasers [currentLaser].lasers[0].transform.rotation;
					bouncingLasers [currentLaser].gameObject.SetActive (true);
					AudioManagerScript.instance.playAudio(bouncingLasers [currentLaser].audioClip,true);
					timer = 0;
					currentLaser++;
				}
			}
			else {
				// Waiting begins as soon as the last laser fires, whether or not the boss has
				// reached finalPosition.
				changeState (EStates.evWaiting);
			}
			break;
		case RaposaThirdFormScript.EStates.evWaiting:
			timer += deltaTime;
			if (timer > waitTime){
				changeState (EStates.evEntering);
			}
			break;
		}
	}

	//Change the state of the third boss' state
	private void changeState(EStates newState){
		if (!currentState.Equals (newState)) {
			currentState = newState;
			
			switch (currentState) {
			case EStates.evNone:
				break;
			case EStates.evEntering:
				timer = 0;
				break;
			case EStates.evAttacking:
				foreach (BouncingLaserScript bouncingLaser in bouncingLasers) {
					bouncingLaser.init();
				}
				// This spreads the shots over the travel time. For example, a distance of 300,
				// attackSpeed 100 and 6 lasers give 3 seconds / 6 = 0.5 seconds between shots.
				delayLasers = Vector3.Distance (finalPosition, startAttackPosition) / attackSpeed / (float)numLasers;
				currentLaser = 0;
				timer = 0;
				break;
			case EStates.evWaiting:
				timer = 0;
				break;
			}
		}
	}
	//This form when on hard difficulty has an enhanced mode
	public override void difficultyUp(){
		base.difficultyUp ();
		numLasers = 9;
		enterTime = 1.00f;
	}
}

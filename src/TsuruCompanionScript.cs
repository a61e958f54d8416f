/*
 * Allied companion driven by currentState. While playing it keeps a horizontal distance ahead of
 * the hero and bobs up and down. While running it may hold back from a barrier, and while dying it
 * fades and, unless shouldSurvive is set, is destroyed once off-screen. The only transition made
 * here is to dying, when an enemy touches it; the looping death sound is unregistered once, either
 * when the fade is nearly done or when the object is removed.
 */
using exSpriteWorkbench;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TsuruCompanionScript : EntityScript {

	public TsuruCompanionScript.EStates currentState; 

	/// <summary>
	/// Band for the x distance ahead of the hero: closer than the minimum starts a fly-away
	/// coroutine, farther than the maximum drifts back.
	/// </summary>
	public float minDistanceToPlayer;
	public float maxDistanceToPlayer;
	bool flyingAway;

	public GameObject player;
	public float floatSpeed;
	public float floatRange;
	/// <summary>
	/// Bob limits fixed from the spawn y in Start, e.g. spawn y 3 with floatRange 1 gives 2 to 4.
	/// </summary>
	float maxYPosition;
	float minYPosition;
	bool goingUp;

	public bool shouldSurvive;
	public GreatEvilBarrierScript evilBarrier;
	public float distanceToBarrier;
	public float escalarSpeed;

	public AudioClip deathSound; 
	/// <summary>
	/// Keeps unregisterSound from running more than once.
	/// </summary>
	bool hasUnregisteredSound; 


	void Start() {
		base.Start();
		player = HeroScript.player.gameObject;
		// Random initial bob direction, up or down with even odds.
		goingUp = Random.Range(0f, 1f) > .5f;
		maxYPosition =  transform.position.y + floatRange;
		minYPosition = transform.position.y - floatRange;
		flyingAway = false;
	}

	void Update() {
		switch(currentState) {
			case EStates.evPlaying:
				// Measured along x only; e.g. with min 2 and max 6, a gap of 1.5 starts a flight
				// that lasts until the gap reaches 8.
				if(transform.position.x - player.transform.position.x < minDistanceToPlayer) {
					if(!flyingAway) 
						StartCoroutine(flyAwayFromPlayer());
				}
				else if (transform.position.x - player.transform.position.x > maxDistanceToPlayer) {
					// Drifts left at a fifth of escalarSpeed until back inside the band.
					transform.Translate(Vector3.right*-escalarSpeed*0.2f*Time.deltaTime);
				}

				// The turn happens one frame after passing a limit, so the bob can overshoot by
				// one step.
				if(goingUp) {
					if(transform.position.y > maxYPosition) 
						goingUp = false;
					else
						transform.Translate(Vector3.up*floatSpeed*Time.deltaTime);
				}
				else {
					if(transform.position.y < minYPosition) 
						goingUp = true;
					else
						transform.Translate(Vector3.up*floatSpeed*-1f*Time.deltaTime);
				}
			break;
			case EStates.evRunning:
				if(shouldSurvive) {
					// Steps left at half escalarSpeed only while closer than distanceToBarrier to
					// the barrier.
					if(evilBarrier.transform.position.x - transform.position.x < distanceToBarrier)
						transform.Translate(Vector3.right*escalarSpeed*-0.5f*Time.deltaTime);
				}
			break;
			case EStates.evDying:
				deadAnimation();

				// Unregisters the death sound once alpha drops below 0.1.
				if(getSpriteColor().a < 0.1f && !hasUnregisteredSound) {
					AudioManagerScript.instance.unregisterSound(deathSound);
					hasUnregisteredSound = true; 
				}

				// If shouldSurvive is set it is never destroyed here.
				if(!shouldSurvive && isOutOfScreen()) {
					if(!hasUnregisteredSound) {
						AudioManagerScript.instance.unregisterSound(deathSound);
						hasUnregisteredSound = true; 
					}

					Destroy(gameObject);
				}
			break;
		}
	}

	public void changeState(EStates newState) {
		// Asking for the current state again does nothing, so the death sound starts only once.
		if(!currentState.Equals(newState)) {
			currentState = newState;

			switch(currentState) {
				case EStates.evNone:
				break;
				case EStates.evPlaying:
				break;
				case EStates.evRunning:
				break;
				case EStates.evDying:
					AudioManagerScript.instance.playAudio(deathSound, true);
					// Once DEAD, OnTriggerEnter and the HeroUp pickup ignore it.
					entityState = EntityState.DEAD;
				break;
			}
		}
	}

	/// <summary>
	/// flyingAway stops Update from starting a second copy; each frame it moves right at
	/// escalarSpeed until the gap reaches max plus min.
	/// </summary>
	IEnumerator flyAwayFromPlayer() {
		flyingAway = true;
		while(transform.position.x - player.transform.position.x < maxDistanceToPlayer + minDistanceToPlayer) {
			transform.Translate(Vector3.right*escalarSpeed*Time.deltaTime);
			yield return null;
		}

		flyingAway = false;
	}

	void OnTriggerEnter(Collider other) {
		if(entityState.Equals(EntityState.DEAD))
			return;
		
		// The other collider must carry an EntityScript; same-team colliders and those without
		// EnemyScript are ignored.
		if(other.GetComponent<EntityScript>().team.Equals(team))
			return;

		EnemyScript test = other.GetComponent<EnemyScript>();
		if(test == null)
			return;

		changeState(EStates.evDying);
	}

	public enum EStates {
		evNone,
		evPlaying,
		evRunning,
		evDying
	}
}

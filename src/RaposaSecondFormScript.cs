//This is the script for the second form of the raposa boss

using UnityEngine;

/// <summary>
/// Drives a boss that patrols three horizontal lanes between minPosX and maxPosX and charges the
/// player when lined up with them. onEnemyUpdate refreshes the target, fires every cannon on a
/// timer when hard is set, and moves the boss toward nextPosition at walk or run speed depending on
/// currentState. Entry actions in changeState pick a new nextPosition, while arrival during a walk
/// calls getNextDirection and then getNextDestination, which turn currentDirection into a point and
/// rotate the sprite to face it. The resting flag, set on entering a walk and cleared on its first
/// arrival, stops a fresh walk from switching straight back to pursuit.
/// </summary>
public class RaposaSecondFormScript : RaposaFormScript {
	//State of the boss
	public enum EStates
	{
		evNone,
		evRandomWalk,
		evPursuit
	};
	/// <summary>
	/// Assigned only inside changeState, so the entry actions for a state run only when it goes
	/// through that method.
	/// </summary>
	public EStates currentState;
	
	public GameObject target;
	public bool hasTarget;
	
	public float walkSpeed;
	public float runSpeed;
	
	/// <summary>
	/// Compared with == against localPosition.y, so the boss must sit exactly on a lane value for
	/// the end-of-lane turns in getNextDirection to apply.
	/// </summary>
	public float[] lanes; //3 lanes that the boss can walk on
	
	/// <summary>
	/// The clamp in getNextDestination uses maxPosX as the lower bound and minPosX as the upper,
	/// and a direction with x = -1 heads toward minPosX.
	/// </summary>
	public float minPosX;
	public float maxPosX;
	
	public Vector3 nextPosition;
	/// <summary>
	/// Every assignment in this class gives one unit along a single axis, (±1,0) or (0,±1), which
	/// the destination methods test with exact equality.
	/// </summary>
	public Vector2 currentDirection;
	
	private bool resting;
	
	public CannonScript[] cannons;
	
	public float delayShot;
	private float timer;

	// Use this for initialization
	public void Start () {
		base.Start ();
	}

	protected override void onEnemyActive(){
		currentDirection = new Vector2 (-1, 0);
		resting = false;
		checkTarget ();
		// Passing through evNone makes the evRandomWalk entry actions run even if the boss was
		// already in that state, because changeState ignores a repeated state.
		changeState (EStates.evNone);
		changeState (EStates.evRandomWalk);
		transform.localPosition = new Vector3 (transform.localPosition.x, nextPosition.y, transform.localPosition.z);
	}

	protected override void postSyncShadow(){
		shadowObject.transform.Rotate (Vector3.up, 180);
	}
	
	// Update is called once per frame
	protected override void onEnemyUpdate(float deltaTime) {
		checkTarget ();
		if (!hasTarget){
			getNewTarget ();
		}
		// All cannons fire together once timer passes delayShot, then the timer restarts from
		// zero.
		if (hard) {
			timer += deltaTime;
			if (timer > delayShot){
				foreach (CannonScript cannon in cannons){
					cannon.shot();
				}
				timer = 0;
			}
		}
		switch (currentState) {
		case EStates.evRandomWalk:
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, nextPosition, walkSpeed * deltaTime);
			if (hasTarget && !resting) {
				// Pursuit starts when the target is within 80 world units horizontally or 75
				// vertically; the break skips the arrival check for this frame.
				if (Mathf.Abs (transform.position.x - target.transform.position.x) < 80.00f
				    || Mathf.Abs (transform.position.y - target.transform.position.y) < 75.00f) {
					changeState (EStates.evPursuit);
					break;
				}
			}
			if (Vector3.Distance (transform.localPosition, nextPosition) < 1.00f) {
				// The exact snap keeps the == lane tests in getNextDirection working on the next
				// turn.
				transform.localPosition = nextPosition;
				getNextDirection ();
				nextPosition = getNextDestination ();
				// The first arrival after entering a walk clears resting, so pursuit can trigger
				// again from the next leg onward.
				resting = false;
			}
			break;
		case EStates.evPursuit:
			transform.localPosition = Vector3.MoveTowards (transform.localPosition, nextPosition, runSpeed * deltaTime);
			if (Vector3.Distance (transform.localPosition, nextPosition) < 1.00f) {
				getNextDirection ();
				// The direction is chosen first so that the evRandomWalk entry can compute its
				// destination from it.
				changeState (EStates.evRandomWalk);
			}
			break;
		}
	}

	//Changes the state of the boss
	private void changeState(EStates newState){
		// A repeated state is ignored, so its entry actions and destination are not recomputed.
		if (!currentState.Equals (newState)) {
			currentState = newState;

			switch (currentState) {
			case EStates.evNone:
				gameObject.GetComponent<Animator> ().SetBool ("hasTarget", false);
				break;
			case EStates.evPursuit:
				gameObject.GetComponent<Animator> ().SetBool ("hasTarget", true);
				float deltaX = Mathf.Abs (transform.position.x - target.transform.position.x);
				float deltaY = Mathf.Abs (transform.position.y - target.transform.position.y);
				// A lane match takes priority over a column match. For example, with the boss at x
				// 300, the target at x 100 and deltaY 20, the direction becomes (-1,0) and the run
				// ends at minPosX.
				if (deltaY < 75.00f) {
					if (transform.position.x > target.transform.position.x){
						currentDirection = new Vector2(-1,0);
					}
					else{
						currentDirection = new Vector2(1,0);
					}
				}
				else if (deltaX < 80.00f) {
					if (transform.position.y > target.transform.position.y){
						currentDirection = new Vector2(0,-1);
					}
					else{
						currentDirection = new Vector2(0,1);
					}
				}
				else {
					// This is the fallback when neither axis is close: the boss runs with
					// direction x = -1.
					currentDirection = new Vector2(-1,0);
				}
				nextPosition = getNextPursuitDestination ();
				break;
			case EStates.evRandomWalk:
				gameObject.GetComponent<Animator> ().SetBool ("hasTarget", false);
				nextPosition = getNextDestination ();
				resting = true;
				break;
			}
		}
	}

	//Check if the boss target still exists
	private void checkTarget (){
		// Only clears hasTarget; it is set again only by getNewTarget.
		if (target != null) {
			if (target.GetComponent<EntityScript> ().entityState.Equals (EntityScript.EntityState.DEAD)) {
				hasTarget = false;
			}
		} 
		else {
			hasTarget = false;
		}
	}

	//Get a new target
	private void getNewTarget(){
		// The player is taken as the target only while it is neither dead nor respawning, so
		// pursuit pauses during a respawn.
		if (HeroScript.player != null && !HeroScript.player.entityState.Equals (EntityState.DEAD) && !HeroScript.player.entityState.Equals(EntityState.RESPAWN)) {
			target = HeroScript.player.gameObject;
			hasTarget = true;
		}
	}

	//Next direction of the boss
	private void getNextDirection(){
		Vector2 newDirection = new Vector2 ();
		//Position of the first lane
		if (transform.localPosition.y == lanes [0] && Mathf.Abs (transform.localPosition.x - minPosX) < 50.00f) {
			// Random.Range(0, 100) returns an integer from 0 to 99, so > 50 is true for 51 to 99,
			// a 49 in 100 chance.
			if (Random.Range (0, 100) > 50) {
				newDirection.x = - currentDirection.x;
				newDirection.y = - currentDirection.y;
			}
			else {
				// Swapping the components turns the boss onto a vertical path. For example, moving
				// (-1,0) becomes (0,-1).
				newDirection.x = currentDirection.y;
				newDirection.y = currentDirection.x;
			}
		}
		else if (transform.localPosition.y == lanes [0] && Mathf.Abs (transform.localPosition.x - maxPosX) < 50.00f) {
			if (Random.Range (0, 100) > 50) {
				newDirection.x = - currentDirection.x;
				newDirection.y = - currentDirection.y;
			}
			else {
				newDirection.x = - currentDirection.y;
				newDirection.y = - currentDirection.x;
			}
		}
		//Position of the second lane
		else if (transform.localPosition.y == lanes [1] && Mathf.Abs (transform.localPosition.x - minPosX) < 50.00f) {
			// At the middle lane's ends the boss either heads back along the lane or turns up or
			// down at random.
			if (Random.Range (0, 100) > 50) {
				newDirection.x = 1;
				newDirection.y = 0;
			}
			else {
				newDirection.x = 0;
				newDirection.y = Random.Range(0,100) > 50 ? -1 : 1;
			}
		}
		else if (transform.localPosition.y == lanes [1] && Mathf.Abs (transform.localPosition.x - maxPosX) < 50.00f) {
			if (Random.Range (0, 100) > 50) {
				newDirection.x = -1;
				newDirection.y = 0;
			}
			else {
				newDirection.x = 0;
				newDirection.y = Random.Range(0,100) > 50 ? -1 : 1;
			}
		}
		//Position of the third lane
		else if (transform.localPosition.y == lanes [2] && Mathf.Abs (transform.localPosition.x - minPosX) < 50.00f) {
			if (Random.Range (0, 100) > 50) {
				newDirection.x = - currentDirection.x;
				newDirection.y = - currentDirection.y;
			}
			else {
				newDirection.x = - currentDirection.y;
				newDirection.y = - currentDirection.x;
			}
		}
		else if (transform.localPosition.y == lanes [2] && Mathf.Abs (transform.localPosition.x - maxPosX) < 50.00f) {
			if (Random.Range (0, 100) > 50) {
				newDirection.x = - currentDirection.x;
				newDirection.y = - currentDirection.y;
			}
			else {
				newDirection.x = currentDirection.y;
				newDirection.y = currentDirection.x;
			}
		}
		//Position not at the end of a lane
		else {
			//Moving in the x axis
			if (currentDirection.x != 0) {
				// Mid-lane, a horizontal mover keeps going about half the time; otherwise it turns
				// vertically, pointing away from an outer lane.
				if (Random.Range (0, 100) > 50) {
					newDirection.x = currentDirection.x;
					newDirection.y = currentDirection.y;
				}
				else {
					newDirection.x = 0;
					if (transform.position.y == lanes[0]){
						newDirection.y = -1;
					}
					else if (transform.localPosition.y == lanes[2]){
						newDirection.y = 1;
					}
					else {
						newDirection.y = Random.Range(0,100) > 50 ? -1 : 1;
					}
				}
			}
			//Moving in the y axis
			else {
				if (Random.Range (0, 100) > 50) {
					newDirection.x = Random.Range(0,100) > 50 ? -1 : 1;
					newDirection.y = 0;
				}
				else {
					// currentDirection.x is 0 in this branch, so this keeps the boss moving
					// vertically.
					newDirection.x = currentDirection.x;
					if (transform.position.y == lanes[0]){
						newDirection.y = -1;
					}
					else if (transform.localPosition.y == lanes[2]){
						newDirection.y = 1;
					}
					else {
						newDirection.y = Random.Range(0,100) > 50 ? -1 : 1;
					}
				}
			}
		}
		currentDirection = newDirection;
	}

	//Get next walking destination
	private Vector3 getNextDestination(){
		Vector3 destination = new Vector3 ();
		float nextPositionX = 0;
		float nextPositionY = 0;
		float nextPositionZ = transform.localPosition.z;
		//Going left
		if (currentDirection.x == -1) {
			// For example, with x 100, minPosX 500 and maxPosX -500, this picks a value between
			// 300 and 500, so each leg covers at least 200 units unless it is clamped at the lane
			// end.
			nextPositionX = Mathf.Clamp(Random.Range(transform.localPosition.x+200.00f, minPosX),maxPosX,minPosX);
			nextPositionY = transform.localPosition.y;
			transform.localRotation = Quaternion.identity;
		}
		//Going Right
		else if (currentDirection.x == 1) {
			nextPositionX = Mathf.Clamp (Random.Range (maxPosX, transform.localPosition.x - 200.00f),maxPosX,minPosX);
			nextPositionY = transform.localPosition.y;
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.up, 180);
		} 
		//Going down
		else if (currentDirection.y == -1) {
			nextPositionX = transform.localPosition.x;
			// Vertical moves step one lane at a time with the split at local y = 0: from above it
			// stops at lanes[1], otherwise at lanes[2].
			if (transform.localPosition.y > 0){
				nextPositionY = lanes [1];
			}
			else {
				nextPositionY = lanes [2];
			}
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.forward, -90);
		} 
		//Goind up
		else if (currentDirection.y == 1) {
			nextPositionX = transform.localPosition.x;
			if (transform.localPosition.y < 0){
				nextPositionY = lanes [1];
			}
			else {
				nextPositionY = lanes [0];
			}
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.forward, 90);
		}
		destination.x = nextPositionX;
		destination.y = nextPositionY;
		destination.z = nextPositionZ;
		return destination;
	}
	
	//Get next pursuit destination
	private Vector3 getNextPursuitDestination(){
		Vector3 destination = new Vector3 ();
		float nextPositionX = 0;
		float nextPositionY = 0;
		float nextPositionZ = transform.localPosition.z;
		//Going left
		if (currentDirection.x == -1) {
			// Pursuit runs to the far end of the lane or to an outer lane instead of a random
			// point.
			nextPositionX = minPosX;
			nextPositionY = transform.localPosition.y;
			transform.localRotation = Quaternion.identity;
		}
		//Going Right
		else if (currentDirection.x == 1) {
			nextPositionX = maxPosX;
			nextPositionY = transform.localPosition.y;
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.up, 180);
		} 
		//Going down
		else if (currentDirection.y == -1) {
			nextPositionX = transform.localPosition.x;
			nextPositionY = lanes [2];
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.forward, -90);
		} 
		//Goind up
		else if (currentDirection.y == 1) {
			nextPositionX = transform.localPosition.x;
			nextPositionY = lanes [0];
			transform.localRotation = Quaternion.identity;
			transform.Rotate (Vector3.forward, 90);
		}
		destination.x = nextPositionX;
		destination.y = nextPositionY;
		destination.z = nextPositionZ;
		return destination;
	}
}

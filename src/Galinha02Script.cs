/*
 * Drives an enemy through a state machine. It slides in until its right edge is inside the camera,
 * then lines up its child PintinhoScript objects one after another to its left. Next it launches
 * all of them on random arcs toward one shared height, and finally it leaps in an arc toward the
 * hero. ChangeState does each state's entry work and UpdateState does the per-frame work;
 * onEnemyFixedUpdate calls UpdateState and then applies a constant drift. If death comes before
 * the normal launch, onCustomDead launches whichever children are ready.
 */
using UnityEngine;


public class Galinha02Script : EnemyScript
{

	public enum evStates { 
		NONE,
		ENTER,
		PREPARE,
		SHOOT,
		ATTACK,
	}

	public evStates currentState;

	public Vector3 speedEnter;
	public Vector3 speedPintinhoPrepare;

	public Vector3 speedImpulse;
	private Vector3 speed;
	public float gravityFactor;

	/// <summary>
	/// onEnemyInit fills pints and pintinhos in the same order, so one index refers to the same
	/// child in both.
	/// </summary>
	PintinhoScript[] pints;
	public GameObject[] pintinhos;
	/// <summary>
	/// Index of the child being placed in PREPARE; it also sets how far left that child stops.
	/// </summary>
	private int currentPintinho;

	public float delayPintinhos;
	public float delayGalinha;

	private float timer;

	private float meetingPoint;

	private bool calculateSpeed;

	protected override void onEnemyInit() {
		pints = GetComponentsInChildren<PintinhoScript>();
		pintinhos = new GameObject[pints.Length];
		for (int i = 0; i < pints.Length; i++) {
			pintinhos[i] = pints[i].gameObject;
			pintinhos[i].SetActive(false);
		}
		
		ChangeState(evStates.ENTER);
	}

	void ChangeState(evStates newState) {
		// Re-entering the current state does nothing, so the entry work below runs only on a real
		// change.
		if (!currentState.Equals(newState)) {
			currentState = newState;
			switch (currentState) {
				case evStates.ENTER:
					speed = speedEnter;
					break;
				case evStates.PREPARE:
					speed = Vector3.zero;
					currentPintinho = 0;
					// Only the first child is shown here; UpdateState activates each later one
					// when the one before it has been placed.
					pintinhos[currentPintinho].SetActive(true);
					break;
				case evStates.SHOOT:
					currentPintinho = 0;
					timer = 0;
					break;
				case evStates.ATTACK:
					timer = 0;
					break;
			}
		}
	}

	void UpdateState() {
		switch (currentState) {
			case evStates.ENTER:
				if (transform.position.x+getSpriteWidth()/2f < Camera.main.ViewportToWorldPoint(new Vector3(1f,0f,0f)).x) {
					ChangeState(evStates.PREPARE);	
				} else {
					transform.Translate(speed*Time.deltaTime);
				}	
				break;
			case evStates.PREPARE:
				if (currentPintinho < pintinhos.Length) {
					if (pintinhos[currentPintinho] != null) {
						// Child i stops once its x reaches this object's left edge minus (2i+1)
						// half-widths of that child. With width 20, child 0 stops 10 left of the
						// edge and child 1 stops 30 left, so equal-width children sit side by
						// side.
						if (pintinhos[currentPintinho].transform.position.x > transform.position.x-getSpriteWidth()/2f - pints[currentPintinho].getSpriteWidth()*(((currentPintinho*2)+1))/2.0f) {
							pintinhos[currentPintinho].transform.Translate(speedPintinhoPrepare*Time.deltaTime);
						} else {
							// Moving the placed child to this object's parent stops it from
							// following this object's later movement.
							pintinhos[currentPintinho].transform.parent = transform.parent;
							pintinhos[currentPintinho].GetComponent<PintinhoScript>().isActive = true;
							currentPintinho++;
							if (currentPintinho < pintinhos.Length) {
								pintinhos[currentPintinho].SetActive(true);	
							}
						}
					}
				} else {
					ChangeState(evStates.SHOOT);
				}

				break; 
			case evStates.SHOOT:
				timer += Time.deltaTime;
				if (timer > delayPintinhos) {
					shootRoutine(pintinhos.Length);
				}
				break;
			case evStates.ATTACK:
				timer += Time.deltaTime;
				// The leap is aimed once speed is still the zero set by PREPARE and timer has
				// passed one frame's delta; after that, speed is no longer zero.
				if (timer > Time.deltaTime && speed.Equals(Vector3.zero)) {
					// h is the time the horizontal impulse needs to cover the x distance to a
					// point 50 units right of and above the hero.
					float h = Mathf.Abs(HeroScript.player.transform.position.x+50f - transform.position.x) / speedImpulse.x;
					// Vertical speed makes y rise by dy after h seconds while gravityFactor is
					// taken off each second. For dx = 200, speedImpulse.x = 100, dy = 40 and
					// gravityFactor 50: h = 2, vy = (40 + 100) / 2 = 70, and 70·2 − 50·4/2 = 40.
					speed = new Vector3(speedImpulse.x, ((HeroScript.player.transform.position.y+50f - transform.position.y) - (-1*gravityFactor*h*h/2f))/h, 0f);
					timer = 0f;
				}
				if (!speed.Equals(Vector3.zero)) {
					transform.Translate(speed*Time.deltaTime);
					speed -= new Vector3(0f, gravityFactor, 0f) * Time.deltaTime;
				}
				break;
		}
	}

	protected override void onEnemyFixedUpdate(float deltaTime) {
		UpdateState();
		// Uses Time.deltaTime, not the deltaTime argument, for a constant drift of 60 units per
		// second toward local negative x.
		transform.Translate(new Vector3(-60f, 0f, 0f)*Time.deltaTime);
	
	}

	void shootRoutine(int numPintinhos) {
		// When the entity state is DEAD, the child at currentPintinho is also released and
		// counted, so a child still moving is launched with the rest.
		if (entityState.Equals(EntityState.DEAD) && pintinhos[currentPintinho] != null) {
			pintinhos[currentPintinho].transform.parent = transform.parent;
			pintinhos[currentPintinho].GetComponent<PintinhoScript>().isActive = true;
			numPintinhos++;
		}

		// One meeting height, drawn between 40% and 80% of the viewport height, is shared by every
		// child launched in this call.
		meetingPoint = Random.Range(Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.4f, 0f)).y, Camera.main.ViewportToWorldPoint(new Vector3(0f, 0.8f, 0f)).y);
		for (int i = 0; i < numPintinhos; i++) {
			if (pintinhos[i] != null) {
				Vector3 speed = new Vector3(Random.Range(50f, 180f), Random.Range(200f, 500f), 0f);			
				// gF makes y + vy·t − g·t²/2 equal meetingPoint at t = 3. For y = 100, vy = 300
				// and meetingPoint 300, gF = 2·(300 − 100 − 900)/9 ≈ −155.6, and its absolute
				// value is passed on.
				float gF = (2*(meetingPoint - pintinhos[i].transform.position.y - speed.y*3))/9;
				pintinhos[i].GetComponent<PintinhoScript>().setImpulse(speed);
				pintinhos[i].GetComponent<PintinhoScript>().setGravityFactor(Mathf.Abs(gF));
			}
		}
		// A dead enemy only releases its children and does not start its own leap.
		if (entityState.Equals(EntityState.DEAD)) {
			return;
		}		
		ChangeState(evStates.ATTACK);
	}

	protected override bool onCustomDead(float deltaTime) {
		switch (currentState) {
			case evStates.PREPARE:
				// Launches the children already placed; the DEAD branch in shootRoutine adds the
				// one currently moving.
				shootRoutine(currentPintinho);
				break;
			case evStates.SHOOT:
				// Only before the delayed launch has fired. Pointing currentPintinho at the last
				// child and passing its index lets the DEAD branch add that child, so every child
				// is launched.
				if (timer < delayPintinhos) {
					currentPintinho = pintinhos.Length - 1;
					shootRoutine(currentPintinho);
				}
				break;
			default:
				break;
		}		
		deadType = DeadType.FALL;
		return false;
	}
}

/*
 * Drives a form that first glides back to startPosition and then bobs up and down between the
 * camera's top and bottom edges, releasing lasers from a fixed pool. Activation and deactivateForm
 * both reset and hide every laser. changeState arms the laser timer when the attack begins.
 */
using UnityEngine;

public class RaposaFourthFormScript : RaposaFormScript {
	public enum EStates { evNone, evRetreating, evAttacking }

	public EStates currentState;
	public MegaLaserScript[] lasers;
	public float delayBetweenLasers;
	private float timer;
	public Vector3 startPosition;
	public float retreatSpeed;
	public float flySpeed;
	public bool goingUp;

	// Use this for initialization
	private void Start () {
        base.Start();
    }

    protected override void onEnemyActive() {
        foreach (MegaLaserScript la in lasers) {
            la.resetShot();
            la.gameObject.SetActive(false);
        }

        changeState(EStates.evRetreating);
    }

    public override void deactivateForm() {
        base.deactivateForm();

        foreach (MegaLaserScript la in lasers) {
            la.resetShot();
            la.gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    protected override void onEnemyUpdate(float deltaTime) {
		switch(currentState) {
			case EStates.evRetreating:
				// Moves in local space and snaps to startPosition once within 5 units, so it never
				// overshoots.
				if(Vector3.Distance(transform.localPosition, startPosition) > 5) {
					transform.localPosition = Vector3.MoveTowards(transform.localPosition, startPosition, deltaTime * retreatSpeed);
				} else {
					transform.localPosition = startPosition;
					changeState(EStates.evAttacking);
				}
				break;

			case EStates.evAttacking:
				if(goingUp) {
					// Reverses 30 world units before the top edge of the main camera's view; the
					// downward branch does the same at the bottom edge.
					if(transform.position.y + 30 < Camera.main.ViewportToWorldPoint(Vector3.one).y) {
						transform.Translate(Vector3.up * deltaTime * flySpeed);
					} else {
						goingUp = false;
					}
				} else {
					if(transform.position.y - 30 > Camera.main.ViewportToWorldPoint(Vector3.zero).y) {
						transform.Translate(Vector3.down * deltaTime * flySpeed);
					} else {
						goingUp = true;
					}
				}

				timer += deltaTime;
				if(timer > delayBetweenLasers) {
					// Launches only the first idle laser. If every laser is busy nothing fires,
					// but the timer still restarts.
					for(int i = 0; i < lasers.Length; i++) {
						if(lasers[i].currentState.Equals(BouncingLaserScript.EStates.evNone)) {
							lasers[i].gameObject.SetActive(true);
							lasers[i].init();

							break;
						}
					}

					timer = 0;
				}

				break;
		}
	}

	private void changeState(EStates newState) {
		if(!currentState.Equals(newState)) {
			currentState = newState;
			switch(currentState) {
				case EStates.evRetreating:
					break;

				case EStates.evAttacking:
					// Starting the timer at 10 fires a laser on the first attacking frame whenever
					// delayBetweenLasers is below 10.
					timer = 10;
					goingUp = true;
					break;
			}
		}
	}

    public override void difficultyUp() {
        base.difficultyUp();

        delayBetweenLasers = 1.65f;
    }
}

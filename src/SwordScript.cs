/*
 * Sword that a skeleton holds and throws. throwSword detaches it and starts ATTACK. After
 * timeAttack, RETREAT heads for where the hand is predicted to be after another timeAttack. After
 * that, WAITING snaps the sword back to the hand. Release sends it off at its current speed with
 * no return.
 */
using UnityEngine;

public class SwordScript : BaseShotScript {

	public enum evStates{NONE, WAITING, ATTACK, RETREAT, RELEASE};
	public evStates currentState;
	//Skeleton que ira lancar a espada
	public GameObject skeleton;
	// Posição de referência da mão
	public GameObject hand;
	//Velocidade atual da espda
	public Vector3 currentSpeed;
	//velocidade utilizada para definir os eixos x,y e z da espda
	public float escalarSpeed;
	//Tempo de ataque da espada
	public float timeAttack;
	public float timer;
	// determina se a espda já foi lançada uma vez
	public bool isActive;
	public GameObject spriteObject;
	public float rotationSpeed;
	bool hasStarted;

	// Use this for initialization
	void Start () {
		base.Start ();
		changeState (evStates.WAITING);
		// If currentState was already WAITING, changeState does nothing, and this line moves the
		// hand to the sword instead.
		hand.transform.position = transform.position;
	}
	void FixedUpdate () {
		if (isActive) {
			updateState ();
			spriteObject.transform.Rotate (Vector3.forward, rotationSpeed * Time.deltaTime);
		}
		// hasStarted is set the first time the sword is on screen, so a sword that starts off
		// screen is not destroyed before it enters.
		if (hasStarted && isOutOfScreen ()) {
			onDestroyShot ();
		}
		else if(hasStarted == false && !isOutOfScreen())
		{
			hasStarted = true;
		}
	}

	private void updateState (){
		switch (currentState) {

		case evStates.WAITING:
			break;
		case evStates.ATTACK:
			transform.Translate(currentSpeed * Time.deltaTime);
			timer += Time.deltaTime;
			if(timer > timeAttack){
				changeState(evStates.RETREAT);
			}
			break;
		case evStates.RETREAT:
			transform.Translate(currentSpeed * Time.deltaTime);
			timer += Time.deltaTime;
			if(timer > timeAttack){
				changeState(evStates.WAITING);
			}
			break;
		case evStates.RELEASE:
			transform.Translate(currentSpeed * Time.deltaTime);
			break;
		}
	}


	private void changeState (evStates newState) {
		if (!currentState.Equals(newState)) {
		 	currentState = newState;
			switch (currentState) {
			case evStates.WAITING:
				transform.parent = skeleton.transform;
				transform.position = hand.transform.position;
				currentSpeed = new Vector3(0,0,0);
				break;
			case evStates.ATTACK:
				AudioManagerScript.instance.playAudioReplicate1(audioClip);
				// Only the direction of the offset is used, scaled to escalarSpeed. Its x part is
				// sword minus player, and its y part is player minus sword.
				currentSpeed = new Vector3(transform.position.x - HeroScript.player.transform.position.x, HeroScript.player.transform.position.y-transform.position.y, 0).normalized * escalarSpeed;
				timer = 0;
				break;
			case evStates.RETREAT:
				float x = (transform.position.x - hand.transform.position.x)/timeAttack;
				float positionHand;
				float velocityHand;
				SkeletonScript sscript = skeleton.GetComponent<SkeletonScript>();
				positionHand = futurePositionHand(timeAttack, sscript.ground + hand.transform.localPosition.y, hand.transform.position.y, sscript.currentSpeed.y, sscript.gravityFactor);
				velocityHand= (positionHand - transform.position.y)/timeAttack;
				// Each part is a distance over timeAttack, but normalizing keeps only the
				// direction, so the speed is escalarSpeed.
				currentSpeed = new Vector3(x, velocityHand, 0).normalized * escalarSpeed;
				timer = 0;
				break;
			}
		}
	}

	public void throwSword () {
		if (!isActive) {
			isActive = true;
		}
		if (currentState.Equals (evStates.WAITING)) {
			transform.parent = transform.parent.transform.parent;
			changeState (evStates.ATTACK);
		}
	}
	private float futurePositionHand(float t, float inicial, float atual, float imp, float grav){
		SkeletonScript s = skeleton.GetComponent<SkeletonScript>();
		// This is the height after time t under constant acceleration. For example, atual 5, imp
		// 0, grav -10 and t 2 give -15, which is below inicial 0, so the landing time must be
		// solved.
		float posicao = atual + imp*t + grav*t*t/2;

		if (posicao < inicial){
			// This solves grav r²/2 + imp r + atual - inicial = 0, doubled. Negative roots clamp
			// to 0, and the smaller positive root wins. In the example, delta is 400 and the roots
			// clamp to 0 and 1, so r is 1.
			float delta = 4*imp*imp - 4*grav*(-2*(inicial-atual));
			float raizDelta = Mathf.Sqrt(delta);
			float r1 = Mathf.Clamp((((-2*imp) + raizDelta)/(2*grav)), 0 , float.MaxValue);
			float r2 = Mathf.Clamp((((-2*imp) - raizDelta)/(2*grav)),0,float.MaxValue);
			float r;
			if (r1 != r2 && r1!=0 && r2!=0) {
				r = r1 < r2 ? r1 : r2;
			} else if (r1 == 0 && r2 != 0) {
				r = r2;
			} else {
				r = r1;
			}
			// This is the time left after landing. Within timeBetweenJumps the hand stays on the
			// ground; otherwise, a new jump from the ground with jumpImpulse is simulated for the
			// remaining time.
			float tFuture = t - r;
			if (tFuture <= s.timeBetweenJumps) {
				return inicial;
			}
			else {
				return futurePositionHand(tFuture - s.timeBetweenJumps, inicial, inicial, s.jumpImpulse, s.gravityFactor);
			}
		} else {
			return posicao;
		}
	}
    public void Release () {
        changeState(evStates.RELEASE);
    }
}

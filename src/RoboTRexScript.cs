/*
 * Runs a boss enemy as a state machine, once per fixed update: it enters the screen, sweeps a
 * laser with its head while recoiling, body-slams toward the player inside a bounding box,
 * retreats, and loops back to the laser. updateState moves the body and picks transitions, and
 * changeState does the one-time setup on entry. Most transitions pass through WAIT, with the
 * target kept in nextState. The death sequence reuses currentSpeed.
 */
using UnityEngine;

public class RoboTRexScript : EnemyScript {

	/// <summary>
	/// nextState is only read by WAIT, which switches to it once its timer passes
	/// timeBetweenStates.
	/// </summary>
	public RoboTRexScript.RoboTRexStates currentState;
	public RoboTRexScript.RoboTRexStates nextState;

	/// <summary>
	/// Set by changeState on entering a state and applied each frame by every moving state,
	/// including the death sequence.
	/// </summary>
	public Vector3 currentSpeed;
	public float currentRotationSpeed;

	/// <summary>
	/// Vertical split line: a body below it starts the laser sweep with PREPARE_LASER_UP, and one
	/// at or above it starts with PREPARE_LASER_DOWN.
	/// </summary>
	private float axisY = -25;

	// Objects to eval positions
	public GameObject head;
	public GameObject arms;
	public GameObject legs;
	public GameObject body;
	public GameObject laser;

	private EntityScript headEntityScript;
	private EntityScript armsEntityScript;
	private EntityScript legsEntity;

	// Constant Variables
	public Vector3 enterSpeed;
	public float timeBetweenStates = 0.2f;
	public float factorEnterScreen;
	public float rotationSpeed;
	public float minAngle;
	public float maxAngle;
	public float rotationLaserSpeed;
	public Vector3 speedLaserRecoil;
	public float factorRecoilScreen;
	public float slamEscalarSpeed;

	public float maxPositionY;
	public float minPositionY;
	public float maxPositionX;
	public float minPositionX;

	private TRexLaserScript laserScript;

	private float timerWait;

	protected override void onEnemyInit () {
		headEntityScript = head.GetComponent<EntityScript>();
		armsEntityScript = arms.GetComponent<EntityScript>();
		legsEntity = legs.GetComponent<EntityScript>();
		laserScript = laser.GetComponent<TRexLaserScript>();

		// While currentState is still NONE this call changes nothing, so the first fixed update is
		// what moves to ENTER and runs its setup.
		changeState(RoboTRexStates.NONE);

		foreach(Animator a in rocketAnim){
			if(!a.GetBool("big")){
				a.SetBool("big", true);
			}
		}
		ActiveEnemiesScript.instance.addActiveEnemy(this);
	}

	protected override void onEnemyFixedUpdate(float deltaTime) {
		updateState(deltaTime);
	}

	private void updateState(float deltaTime){
		switch(currentState){
			case RoboTRexStates.NONE:
				changeState(RoboTRexStates.ENTER);
				break;

			case RoboTRexStates.ENTER:
				transform.Translate(deltaTime * currentSpeed);
				// Keeps moving at enterSpeed until the head check passes, then pauses before the
				// first laser sweep.
				if(headEntityScript.isOnHorizontalPositionOfScreenReverse(factorEnterScreen)){
					if(transform.position.y < axisY){
						nextState = RoboTRexStates.PREPARE_LASER_UP;
					}else{
						nextState = RoboTRexStates.PREPARE_LASER_DOWN;
					}
					changeState(RoboTRexStates.WAIT);
				}
				break;
			
			case RoboTRexStates.PREPARE_LASER_UP:
				if(trexAngle(head.transform.rotation.eulerAngles.z) > minAngle){
					// The factor 1 + (1 - hp/originalHp) speeds rotation up as health drops: full
					// hp gives 1x, 50 of 100 gives 1.5x, and 0 gives 2x.
					head.transform.Rotate(Vector3.back, currentRotationSpeed * (1f + (1f - (float)hp/(float)originalHp)) * deltaTime);
				}else{
					// Snaps the head to exactly minAngle, removing any overshoot from the last
					// rotation step.
					head.transform.rotation = Quaternion.identity;
					head.transform.Rotate(Vector3.forward, minAngle);
					changeState(RoboTRexStates.LASER_UP);
				}
				break;

			
			case RoboTRexStates.PREPARE_LASER_DOWN:
				if(trexAngle(head.transform.rotation.eulerAngles.z) < maxAngle){
					head.transform.Rotate(Vector3.forward, currentRotationSpeed * (1f + (1f - (float)hp/(float)originalHp)) * deltaTime);
				}else{
					head.transform.rotation = Quaternion.identity;
					head.transform.Rotate(Vector3.forward, maxAngle);
					changeState(RoboTRexStates.LASER_DOWN);
				}
				break;

			case RoboTRexStates.LASER_UP:
				transform.Translate(deltaTime * currentSpeed);
				// LASER_UP and LASER_DOWN swing the head back and forth between minAngle and
				// maxAngle while the body drifts at speedLaserRecoil.
				if(trexAngle(head.transform.rotation.eulerAngles.z) < maxAngle){
					head.transform.Rotate(Vector3.forward, currentRotationSpeed * (1f + (1f - (float)hp/(float)originalHp)) * deltaTime);
				}else{
					head.transform.rotation = Quaternion.identity;
					head.transform.Rotate(Vector3.forward, maxAngle);
					changeState(RoboTRexStates.LASER_DOWN);
				}
				// Checked after the angle step, so on the same frame it overrides a swap to
				// LASER_DOWN.
				if(armsEntityScript.isOutOfScreen()){
					nextState = RoboTRexStates.BODYSLAM;
					changeState(RoboTRexStates.WAIT);
				}
				break;

			case RoboTRexStates.LASER_DOWN:
				transform.Translate(deltaTime * currentSpeed);
				if(trexAngle(head.transform.rotation.eulerAngles.z) > minAngle){
					head.transform.Rotate(Vector3.back, currentRotationSpeed * (1f + (1f - (float)hp/(float)originalHp)) * deltaTime);
				}else{
					head.transform.rotation = Quaternion.identity;
					head.transform.Rotate(Vector3.forward, minAngle);
					changeState(RoboTRexStates.LASER_UP);
				}
				if(armsEntityScript.isOutOfScreen()){
					nextState = RoboTRexStates.BODYSLAM;
					changeState(RoboTRexStates.WAIT);
				}
				break;
			
			
			case RoboTRexStates.BODYSLAM:
			// isout is set when the body passes maxPositionX or leaves the vertical band, and y is
			// clamped back into the band before the switch.
			bool isout = false;
			if(transform.position.x > maxPositionX) {
				isout = true;
			}
			if(transform.position.y > maxPositionY || transform.position.y < minPositionY) {
				transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, minPositionY, maxPositionY), transform.position.z);
				isout = true;
			}
			if(isout) {
				// Leaving through the vertical band while already left of minPositionX goes
				// straight to a laser sweep; any other exit retreats first.
				if(transform.position.x < minPositionX) { 
					if(transform.position.y < axisY) {
						nextState = RoboTRexStates.PREPARE_LASER_UP;
					} else {
						nextState = RoboTRexStates.PREPARE_LASER_DOWN;
					}
				} else {
					nextState = RoboTRexStates.OFFENSIVERETREAT;
				}
				changeState(RoboTRexStates.WAIT);
			} else {
				// Slam speed grows as health drops: the factor 1.6 - 0.6*hp/originalHp is 1.0 at
				// full hp, 1.3 at half and 1.6 at zero.
				transform.Translate(deltaTime * (-0.6f * ((float)hp/(float)originalHp) + 1.6f) * currentSpeed);
			}
			break;

			case RoboTRexStates.OFFENSIVERETREAT:
			bool isbehind = false;
			// Stops once left of minPositionX or outside the vertical band, then picks the laser
			// direction by axisY.
			if(transform.position.x < minPositionX) {
				isbehind = true;
			}
			if(transform.position.y > maxPositionY || transform.position.y < minPositionY) {
				transform.position = new Vector3(transform.position.x, Mathf.Clamp(transform.position.y, minPositionY, maxPositionY), transform.position.z);
				isbehind = true;
			}
			if(isbehind) {

				if(transform.position.y < axisY) {
					nextState = RoboTRexStates.PREPARE_LASER_UP;
				} else {
					nextState = RoboTRexStates.PREPARE_LASER_DOWN;
				}
				changeState(RoboTRexStates.WAIT);
			} else {
				transform.Translate(deltaTime * currentSpeed);
			}
			break;

			case RoboTRexStates.WAIT:
				timerWait += deltaTime;
				if(timerWait > timeBetweenStates){
					changeState(nextState);
				}
				break;
		}
	}

	private void changeState(RoboTRexStates newState){
		// Re-entering the current state is ignored, so setup such as resetting timerWait or
		// unrolling the laser runs only on a real change.
		if(!currentState.Equals(newState)){
			currentState = newState;
			switch(currentState){
				case RoboTRexStates.ENTER:
					headEntityScript.setAnimationBool("head-rage", false);
					AudioManagerScript.instance.playAudio(audioClip, false);
					currentSpeed = enterSpeed;
					break;
				
				case RoboTRexStates.PREPARE_LASER_UP:
					headEntityScript.setAnimationBool("head-rage", false);

					currentRotationSpeed = rotationSpeed;
					break;
				
				case RoboTRexStates.PREPARE_LASER_DOWN:
					headEntityScript.setAnimationBool("head-rage", false);

					currentRotationSpeed = rotationSpeed;
					break;

				case RoboTRexStates.LASER_UP:
					headEntityScript.setAnimationBool("head-rage", true);

					currentSpeed = speedLaserRecoil;
					currentRotationSpeed = rotationLaserSpeed;
					// Skips unrolling when isBeingShot is already set, as when swapping between
					// LASER_UP and LASER_DOWN.
					if (!laserScript.isBeingShot) {
						laserScript.unrollLaser();
					}
					break;

				case RoboTRexStates.LASER_DOWN:
					headEntityScript.setAnimationBool("head-rage", true);

					currentSpeed = speedLaserRecoil;
					currentRotationSpeed = rotationLaserSpeed;
					if (!laserScript.isBeingShot) {
						laserScript.unrollLaser();
					}
					break;

				case RoboTRexStates.BODYSLAM:
					legsEntity.stopAnimationPlayback();
					headEntityScript.setAnimationBool("head-rage", true);

					// The direction from getBodySlamSpeed is scaled by slamEscalarSpeed here, and
					// BODYSLAM scales it by health each frame.
					currentSpeed = getBodySlamSpeed() * slamEscalarSpeed;
					AudioManagerScript.instance.playAudio(audioClip, false);
					if (laserScript.isBeingShot) {
						laserScript.rollLaser();
					}
					break;

				case RoboTRexStates.OFFENSIVERETREAT:
					legsEntity.stopAnimationPlayback();
					headEntityScript.setAnimationBool("head-rage", true);

					currentSpeed = getRetreatSpeed() * slamEscalarSpeed;
					if (laserScript.isBeingShot) {
						laserScript.rollLaser();
					}
					break;

				case RoboTRexStates.WAIT:
					// Every pause rolls the laser in and restarts the leg animation that the slam
					// and retreat stop.
					if(laserScript.isBeingShot) {
						laserScript.rollLaser();
					}
					legsEntity.startAnimationPlayback();
					headEntityScript.setAnimationBool("head-rage", false);

					timerWait = 0;
					break;
			}
		}
	}

    /// <summary>
    /// The x offset is the smaller of the player's offset and the offset to maxPositionX, and y is
    /// clamped between the offsets to minPositionY and maxPositionY. The aim point therefore stays
    /// in the band and never right of maxPositionX: with the body at x 0, maxPositionX 300 and the
    /// player at 500, x becomes 300.
    /// </summary>
    private Vector3 getBodySlamSpeed(){
        Vector3 d1 = new Vector3(maxPositionX, maxPositionY, 0) - transform.position;
        Vector3 d2 = new Vector3(maxPositionX, minPositionY, 0) - transform.position;
        Vector3 d3 = HeroScript.player.transform.position - transform.position;
        d3 = new Vector3(d3.x > d1.x ? d1.x : d3.x, Mathf.Clamp(d3.y, d2.y, d1.y), 0);
        return d3.normalized;
    }

    /// <summary>
    /// Taking the smaller x keeps the aim point at least as far left as minPositionX: with the body
    /// at 100, minPositionX -200 and the player at 0, x becomes -300 rather than -100.
    /// </summary>
    private Vector3 getRetreatSpeed(){
        Vector3 d1 = new Vector3(minPositionX, maxPositionY, 0) - transform.position;
        Vector3 d2 = new Vector3(minPositionX, minPositionY, 0) - transform.position;
        Vector3 d3 = HeroScript.player.transform.position - transform.position;
        d3 = new Vector3(d3.x < d1.x ? d3.x : d1.x, Mathf.Clamp(d3.y, d2.y, d1.y), 0);
        return d3.normalized;
    }

    /// <summary>
    /// Maps Unity's euler z in [0, 360) to (-180, 180] so that negative minAngle values compare
    /// correctly; 350 becomes -10 and 90 stays 90.
    /// </summary>
    private float trexAngle(float z){
		if(z > 180){
			return z - 360;
		}
		return z;
	}

	public enum RoboTRexStates
	{
		NONE = 0,
		ENTER = 1,
		PREPARE_LASER_UP = 2,
		PREPARE_LASER_DOWN = 3,
		LASER_UP = 4,
		LASER_DOWN = 5,
		BODYSLAM = 6,
		OFFENSIVERETREAT = 7,
		WAIT = 8
	}

	public enum deadStates{
		NONE = 0,
		RETREAT = 1, 
		WAIT_FOR_MOSES = 2,
		ATTACK = 3,
		REPULSION = 4
	}
	public RoboTRexScript.deadStates currentDeadState;

	public Animator[] rocketAnim;


	/// <summary>
	/// NONE switches to RETREAT, which drifts left until the arms are off screen and x is below
	/// -400, then sits in WAIT_FOR_MOSES. No case here leaves that state; ATTACK and REPULSION are
	/// set only through the public changeDeadState.
	/// </summary>
	protected override bool onCustomDead(float deltaTime){
		switch(currentDeadState) {
			case deadStates.NONE:
				changeDeadState(deadStates.RETREAT);
				break;

			case deadStates.RETREAT:
				if(armsEntityScript.isOutOfScreen() && transform.position.x < -400f) {
					changeDeadState(deadStates.WAIT_FOR_MOSES);
				} else {
					transform.Translate(deltaTime * currentSpeed);
				}
				break;

			case deadStates.WAIT_FOR_MOSES:
				break;

			case deadStates.ATTACK:
				transform.Translate(deltaTime * currentSpeed);

				break;

			case deadStates.REPULSION:
				// Moves in world space with position +=, so the spin from Rotate does not bend the
				// path; the object is destroyed once x is below -1500.
				transform.position += deltaTime * currentSpeed;
				transform.Rotate(new Vector3(1,0,0), 180f * deltaTime);
			
				if(transform.position.x < -1500) {
					Destroy(this.gameObject);
				}
				break;

		}
		return false;
	}

	public void changeDeadState(deadStates newState){

		if(!currentDeadState.Equals(newState)){
			currentDeadState = newState;
			switch(currentDeadState) {
				case deadStates.NONE:
					AudioManagerScript.instance.playAudio(audioClip, false);
					break;

				case deadStates.RETREAT: 
					currentSpeed = Vector3.left * slamEscalarSpeed * 0.15f;

					if(laserScript.isBeingShot) {
						laserScript.rollLaser();
					}

						legsEntity.stopAnimationPlayback();
						headEntityScript.setAnimationBool("head-rage", true);
					break;

				case deadStates.WAIT_FOR_MOSES:
					break;

				case deadStates.ATTACK:
					currentSpeed = Vector3.right * slamEscalarSpeed * 0.5f;
					break;

				case deadStates.REPULSION:
					AudioManagerScript.instance.playAudio(audioClip, false);
					currentSpeed = new Vector3(-0.5f,0.5f, 0f) * slamEscalarSpeed;
					break;
			}
		}
	}

	/// <summary>
	/// Ends the fight directly: zeroes hp, marks the entity DEAD, runs onDefeated, then notifies
	/// the delegate and the active enemy list when each exists.
	/// </summary>
	public void killIt(){
		hp = 0;
		entityState = EntityState.DEAD;
		onDefeated();
		if (enemyDelegate != null) {
			enemyDelegate.onEnemyDefeated(this);
		}
		if (ActiveEnemiesScript.instance != null) {
			ActiveEnemiesScript.instance.removeActiveEnemy(this);
		}

	}
}

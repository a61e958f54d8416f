/*
 * Drives a jumping enemy through four states. It makes a ballistic jump that tilts its sprite,
 * spins until the sprite reaches flipAngle, and rises to a height taken from the sprite's width.
 * It then retreats while its cannon fires toward the hero every delayShot seconds. changeState
 * sets speed and rotation rate on entry, and onEnemyFixedUpdate moves the enemy with the scene's
 * scroll speed and checks each state's exit condition.
 */
using UnityEngine;

public class GolfinhoScript : EnemyScript
{
    public enum EStates
    {
        evNone,
        evJumping,
        evFlipping,
        evEmerging,
        evRetreating,
    }
	public EStates currentState;

	public Vector3 speed;

	private float rotationSpeed;
	public GameObject spriteObject;

	private float timer;
	public GameObject cannonObject;
	private CannonScript cannonScript;
	public Animator sprAnim;

	//Jumping
	public Vector3 jumpingImpulse;
	public float gravityFactor;
	private float initialPositionY;
	private float initialAngleZ;
	
	//Flipping
	public float flipSpeed;
	public float flipAngle;

	//Emerging
	public Vector3 emergingSpeed;
	public float emergedPositionY;

	//Retreating
	public Vector3 retreatingSpeed;

	public float delayShot;

	public float speedShot;

	protected override void onEnemyActive()
	{
        changeState(EStates.evJumping);
		cannonScript = cannonObject.GetComponent<CannonScript>();
    }

	protected override void onEnemyFixedUpdate(float deltaTime) {
		// The shared scroll speed is applied in world x, before each state's own local movement.
		transform.position += new Vector3(EnemiesScript.instance.speed, 0f, 0f) * deltaTime;
		switch (currentState) {
			case EStates.evJumping:
				timer += deltaTime;
				transform.Translate(speed*deltaTime);
				spriteObject.transform.Rotate(Vector3.back, rotationSpeed*deltaTime);
				if (transform.position.y < initialPositionY) {
					changeState(EStates.evFlipping);
				}
				// gravityFactor is added to the y speed, so it must be negative for the jump to
				// come back below initialPositionY.
				speed = new Vector3(speed.x, speed.y+(gravityFactor*deltaTime),speed.z);
				break;
			case EStates.evFlipping:
				spriteObject.transform.Rotate(Vector3.back, rotationSpeed*deltaTime);
				float angleZ = spriteObject.transform.eulerAngles.z;
				// eulerAngles.z is reported in the 0–360 range, so flipAngle must lie in that
				// range. The rotation per step must also stay small enough not to jump over the
				// 3-degree window.
				if (Mathf.Abs(angleZ - flipAngle) < 3f) {
					// Snapping to exactly flipAngle removes the leftover error of the approximate
					// match.
					spriteObject.transform.localRotation = Quaternion.identity;
    				spriteObject.transform.Rotate(Vector3.forward, flipAngle);	
					changeState(EStates.evEmerging);
				}
				break;
			case EStates.evEmerging:
				transform.Translate(speed*deltaTime);
				if (transform.position.y > emergedPositionY) {
					changeState(EStates.evRetreating);
				}
				break;
			case EStates.evRetreating:
				transform.Translate(speed*deltaTime);
				timer += deltaTime;
				// No state resets timer on entry, so it still holds the jump time and the first
				// shot can come sooner than delayShot.
				if (timer > delayShot) {
					atiraNoPlayer(cannonObject);
					timer = 0;
				}
				break;
			default:
				break;

		}
	}

	void changeState(EStates newState) {
		if (!currentState.Equals(newState)) {
			currentState = newState;

			switch (currentState) {
				case EStates.evJumping:
					initialPositionY = transform.position.y;
					initialAngleZ = spriteObject.transform.rotation.eulerAngles.z;
					// The roots of (g/2)t² + vy·t = 0 are 0 and −2vy/g. When g < 0 < vy, x1 is the
					// positive one, the time to fall back to the start height: vy = 400 and g =
					// −800 give a = −400 and x1 = (−400 − 400)/(−800) = 1.
					Vector2 timeSolution = solveQuadraticEquation(gravityFactor/2, jumpingImpulse.y, 0);
					float jumpRiseTime = timeSolution.x;
					AudioManagerScript.instance.playAudioReplicate1(audioClip);
					
					// Over that time the sprite turns about −z by twice its starting tilt, so a
					// tilt of +θ ends near −θ.
					rotationSpeed = 2 * initialAngleZ / jumpRiseTime;
					speed = jumpingImpulse;
					break;
				case EStates.evFlipping:
					rotationSpeed = flipSpeed;
					break;
				case EStates.evEmerging:	
					sprAnim.SetTrigger("tailswim");
					speed = emergingSpeed;
					// Overwrites the public emergedPositionY with the jump's start height plus two
					// thirds of the sprite's bounds width.
					emergedPositionY = initialPositionY + (spriteObject.GetComponent<EntityScript>().getEntityBounds().width * (2.0f/3.0f));
					break;
				case EStates.evRetreating:
					speed = retreatingSpeed;
					deadCondition = DeadCondition.OUT_CAMERA;
					break;
			}
			
		}
	}


	/// <summary>
	/// Returns both roots of ax² + bx + c. A negative discriminant gives NaN from Mathf.Sqrt, and a
	/// = 0 divides by zero.
	/// </summary>
	Vector2 solveQuadraticEquation(float a, float b, float c) {
		float delta = Mathf.Pow(b,2) - 4*a*c;
		float x1 = (-b-Mathf.Sqrt(delta))/(2*a);
		float x2 = (-b+Mathf.Sqrt(delta))/(2*a);
		return new Vector2(x1, x2);
	}

	void atiraNoPlayer(GameObject obj)
    {
        GameObject hero = HeroScript.player.gameObject; //procurando o heroi
        Vector3 newPos = hero.transform.position + new Vector3(hero.GetComponent<EntityScript>().getEntityBounds().width / 2, 0f, 0f); //Criando uma nova posicao referente a posicao do heroi e adicionando a largura da metade dele em X
        Vector3 shotRelativeSpeed = newPos - obj.transform.position;
        shotRelativeSpeed = shotRelativeSpeed.normalized * speedShot;
        shotRelativeSpeed.z = 0; // forcando a profundidade em 0

        Vector3 shotRotation; // rotacao do tiro
        shotRotation.x = 0;
        shotRotation.y = 0;
        shotRotation.z = 57.295780f * Mathf.Atan2(shotRelativeSpeed.y, shotRelativeSpeed.x); //Atan2 retorna rad, em*57.295780 => retorna graus
        // The aim reaches the cannon only through shotRotation; the speed passed is speedShot
        // along local right.
        cannonScript.shot(shotRotation, Vector3.right * speedShot); //criando o tiro
    }

	public override void unregisterSounds() {}

}

/*
 * Drives one boss form through a cycle of states. Blinking hops the body through shuffled
 * blinkPositions via the blinkMovement coroutine. Each attack then teleports to the next position
 * in that order, turns the head to a start angle chosen from the player's bearing, unrolls the
 * laser, sweeps the head to finalAngle, rolls the laser up and waits. After more than maxAttacks
 * sweeps it moves to focusPosition, pauses, and charges at the player until off screen, which
 * restarts blinking. changeState does each state's entry work, and onEnemyUpdate does its
 * per-frame work.
 */
using UnityEngine;
using System.Collections;

public class RaposaFifthFormScript : RaposaFormScript {
	public enum EStates{
		evNone,
		evBlinking,
		evPreparing,
		evAttacking,
		evRetreating,
		evFocusing,
		evBodySlam
	}

	/// <summary>
	/// changeState ignores a request for the state already current, so entry work runs only on a
	/// real change.
	/// </summary>
	public EStates currentState = EStates.evNone;

	public TRexLaserScript laserScript;
	public int maxBlinking;
	public Vector3[] blinkPositions;
	/// <summary>
	/// Holds indexes into blinkPositions. The shuffle draws swap indexes from 0 to 5, so it needs
	/// at least six entries, and the attack setup handles indexes 0 to 5.
	/// </summary>
	public int[] visitOrder;
	private bool isBlinking;
	public GameObject head;
	/// <summary>
	/// Shared by preparing, retreating and focusing; preparing and retreating reset it on entry.
	/// </summary>
	public float timer;
	public TrailRenderer trail;

	/// <summary>
	/// Position in visitOrder of the current attack; it is reset to 0 for the first attack after
	/// blinking.
	/// </summary>
	private int visitOrderPosition;
	public int currentPosition;
	public int maxAttacks;
	/// <summary>
	/// Counts completed sweeps. It is reset on activation and on each blinking entry, and
	/// incremented on each retreat.
	/// </summary>
	private int numAttacks;
	public float initialHeadAngle;
	public bool clockWisePrepareRotation;
	public float preparingTime;
	public float rotationPrepareSpeed;
	public float rotationAttackSpeed;
	private bool clockWiseAttackRotation;
	public float finalAngle;

	public float retreatTime;

	public Vector3 focusPosition;
	public float focusTime;

	public float bodySlamSpeed;

	public Vector3 playerDirection;

	// Use this for initialization
	void Start () {
		base.Start ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	protected override void onEnemyActive ()
	{
		laserScript.resetShot();
		numAttacks = 0;
		// Forcing evNone first restarts the blinking of a form deactivated while it blinked.
		changeState (EStates.evNone);
		changeState (EStates.evBlinking);
		trail.enabled = true;
	}

	public override void deactivateForm ()
	{
		base.deactivateForm ();
		laserScript.rollLaser ();

	}

	protected override void onEnemyUpdate (float deltaTime)
	{
		switch (currentState) 
		{
			case EStates.evNone:
			break;
			case EStates.evBlinking:
				// Waits for blinkMovement to clear isBlinking, which it does after visiting every
				// position in visitOrder.
				if(!isBlinking)
				{
					changeState(EStates.evPreparing);
					GetComponent<Animator>().SetBool("isBlinking",false);
				}
			break;
			case EStates.evPreparing:
				timer += deltaTime;
				if(clockWisePrepareRotation)
				{
					// Turns the head until it is within two frames of rotation of
					// initialHeadAngle; at 90 degrees per second and a 0.02 s frame that is 3.6
					// degrees. The timer counts from entry, so the form then also waits out any
					// remaining preparingTime.
					if( Mathf.Abs( (head.transform.localRotation.eulerAngles.z % 360) - (initialHeadAngle % 360))  > (rotationPrepareSpeed*deltaTime*2))
					{
						head.transform.Rotate(Vector3.forward*deltaTime*rotationPrepareSpeed);
					}
					else
					{
						if(timer>preparingTime)
						{
							changeState(EStates.evAttacking);
						}
					}
				}
				else
				{
					if( Mathf.Abs( (head.transform.localRotation.eulerAngles.z % 360) - (initialHeadAngle % 360))  > (rotationPrepareSpeed*deltaTime*2))
					{
						head.transform.Rotate(Vector3.back*deltaTime*rotationPrepareSpeed);
					}
					else
					{
						if(timer>preparingTime)
						{
							changeState(EStates.evAttacking);
						}
					}
				}
			break;
			case EStates.evAttacking:
				// The sweep starts only once the laser has left its UNROLL state.
				if(!laserScript.currentState.Equals(TRexLaserScript.TRexLaserState.UNROLL))
				{
					if(clockWiseAttackRotation)
					{
						// The tolerance uses rotationAttackSpeed, the same speed the sweep turns
						// at, so the sweep cannot step past finalAngle.
						if( Mathf.Abs( (head.transform.localRotation.eulerAngles.z % 360) - (finalAngle % 360)) > (rotationAttackSpeed*deltaTime*2))
						{
							head.transform.Rotate(Vector3.forward*deltaTime*rotationAttackSpeed);
						}
						else
						{
							changeState(EStates.evRetreating);
						}
					}
					else
					{
						if( Mathf.Abs( (head.transform.localRotation.eulerAngles.z % 360) - (finalAngle % 360)) > (rotationAttackSpeed*deltaTime*2))
						{
							head.transform.Rotate(Vector3.back*deltaTime*rotationAttackSpeed);
						}
						else
						{
							changeState(EStates.evRetreating);
						}
					}
				}
			break;
			case EStates.evRetreating:
				timer += deltaTime;
				if(timer > retreatTime)
				{
					// numAttacks is incremented on entering retreat, so with maxAttacks 2 the form
					// sweeps three times before focusing.
					if(numAttacks > maxAttacks)
					{
						changeState(EStates.evFocusing);
					}
					else
					{
						changeState(EStates.evPreparing);
					}
				}
			break;

			case EStates.evFocusing:
				timer += deltaTime;
				if(timer>focusTime)
				{
					// Charges only if a player exists, because the charge direction is read from
					// it on entry; otherwise it goes straight back to blinking.
					changeState(HeroScript.player != null ? EStates.evBodySlam : EStates.evBlinking);
				}
			break;

			case EStates.evBodySlam:
				// playerDirection is fixed on entry, so the charge is a straight line that does
				// not track the player.
				transform.position += playerDirection * bodySlamSpeed * deltaTime;
				if(isOutOfScreen())
				{
					changeState(EStates.evBlinking);
				}
			break;
		}
	}

	private void changeState(EStates newState)
	{
		if(!currentState.Equals(newState))
		{
			currentState = newState;
			switch (currentState) 
			{
				case EStates.evNone:
				break;
				case EStates.evBlinking:
					GetComponent<Animator>().SetBool("isBlinking",true);
					numAttacks = 0;
					for (int i = 0; i < visitOrder.Length ; i++) 
					{
						// Integer Random.Range excludes its upper bound, so swap indexes run from
						// 0 to 5.
						int random = UnityEngine.Random.Range(0,6);
						int temp = visitOrder[i];
						visitOrder[i] = visitOrder[random];
						visitOrder[random] = temp;
					}
					// The coroutine is started by name. Its first stop is visitOrder[0], the same
					// position the first attack uses.
					StartCoroutine("blinkMovement");
					laserScript.resetShot();
				break;
				case EStates.evPreparing:
					timer = 0;
					laserScript.resetShot();
					// The first attack after blinking takes the first shuffled position; later
					// attacks step through the order, wrapping round.
					if(numAttacks != 0)
					{
						visitOrderPosition = (visitOrderPosition+1) % visitOrder.Length;
					}
					else
					{
						visitOrderPosition = 0;
					}
					currentPosition = visitOrder[visitOrderPosition];
					transform.localPosition = blinkPositions[currentPosition];
				// Each position picks the head's start angle, the sweep direction and the end
				// angle from the player's bearing, given in degrees from atan2 with 0 to the right
				// and 90 up. Without a player each position has a fixed choice. At position 0, a
				// player at 10 degrees gives a sweep from 250 back down to 160.
				switch (currentPosition) {
					case 0:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								if(angle > -25 && angle < 30)
								{
									initialHeadAngle = 250;
									clockWiseAttackRotation = false;
									finalAngle = 160;
								}
								else
								{
									initialHeadAngle = 250;
									clockWiseAttackRotation = true;
									finalAngle = 340;
								}
							}
							else
							{
								initialHeadAngle = 0;
									clockWiseAttackRotation = false;
									finalAngle = 270;
							}
						break;
					case 1:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								if(angle > -135 && angle < -45)
								{
									initialHeadAngle = 255;
									clockWiseAttackRotation = true;
									finalAngle = 355;
								}
								else if(angle <= -135 || angle > 135)
								{
									initialHeadAngle = 72;
									clockWiseAttackRotation = false;
									finalAngle = 330;
								}
								else
								{
									initialHeadAngle = 180;
									clockWiseAttackRotation = true;
									finalAngle = 280;
								}
							}
							else
							{
								initialHeadAngle = 355;
									clockWiseAttackRotation = false;
									finalAngle = 255;
							}
						break;
					case 2:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								
								if(angle < -130 || angle > 140)
								{
									initialHeadAngle = 54;
									clockWiseAttackRotation = false;
									finalAngle = 350;
								}
								else
								{
									initialHeadAngle = 350;
									clockWiseAttackRotation = false;
									finalAngle = 270;
								}
							}
							else
							{
								initialHeadAngle = 350;
									clockWiseAttackRotation = true;
									finalAngle = 54;
							}
						break;
					case 3:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								if(angle > -25 && angle < 70)
								{
									initialHeadAngle = 170;
									clockWiseAttackRotation = true;
									finalAngle = 260;
								}
								else
								{
									initialHeadAngle = 170;
									clockWiseAttackRotation = false;
									finalAngle = 0;
								}
							}
							else
							{
								initialHeadAngle = 90;
									clockWiseAttackRotation = true;
									finalAngle = 150;
							}
						break;
					case 4:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								if(angle > 60 && angle < 135)
								{
									initialHeadAngle = 75;
									clockWiseAttackRotation = true;
									finalAngle = 175;
								}
								else if ((angle > -180 && angle <= - 45)||(angle > 135 && angle < 180))
								{
									initialHeadAngle = 0;
									clockWiseAttackRotation = true;
									finalAngle = 100;
								}
								else
								{
									initialHeadAngle = 280;
									clockWiseAttackRotation = false;
									finalAngle = 180;
								}
							}
							else
							{
								initialHeadAngle = 150;
									clockWiseAttackRotation = true;
									finalAngle = 50;
							}
						break;
					case 5:
							if(HeroScript.player != null)
							{
					
								HeroScript player = HeroScript.player;
								Vector2 direction = new Vector2(player.transform.position.x - transform.position.x, player.transform.position.y - transform.position.y);
								float angle = (Mathf.Atan2(direction.y,direction.x))*Mathf.Rad2Deg;
								// Any bearing below 140 takes this branch; only 140 and above
								// reach the other one.
								if(angle < 140 || (angle < 0 && angle > -10))
								{
									initialHeadAngle = 54;
									clockWiseAttackRotation = true;
									finalAngle = 170;
								}
								else 
								{
									initialHeadAngle = 350;
									clockWiseAttackRotation = true;
									finalAngle = 70;
								}
							}
							else
							{
								initialHeadAngle = 350;
									clockWiseAttackRotation = true;
									finalAngle = 170;
							}
						break;
				}
				// Picks the shorter way round to initialHeadAngle. From 350 to 54 the gap going up
				// through 360 is 64 degrees, so it turns forward; from 300 to 250 it turns back.
				if( (head.transform.localRotation.eulerAngles.z<initialHeadAngle && (initialHeadAngle - head.transform.localRotation.eulerAngles.z < 180)) || 
					(initialHeadAngle < head.transform.localRotation.eulerAngles.z && ( head.transform.localRotation.eulerAngles.z - initialHeadAngle) > 180))
				{
					clockWisePrepareRotation = true;
				}
				else
				{
					clockWisePrepareRotation = false;
				}
				break;
				case EStates.evAttacking:
					laserScript.unrollLaser();
				break;
				case EStates.evRetreating:
					timer = 0;
					laserScript.rollLaser();
					numAttacks++;
				break;
				case EStates.evFocusing:
					// Focusing squares up the head, jumps to focusPosition and clears the trail so
					// the jump leaves no streak.
					head.transform.localRotation = Quaternion.identity;
					transform.localPosition = focusPosition;
					trail.Clear();
				break;
				case EStates.evBodySlam:
					GetComponent<Animator>().SetBool("isBlinking",true);
					// Reads the player here, which is why onEnemyUpdate enters this state only
					// when one exists.
					Vector3 playerDirection1 = HeroScript.player.transform.position - transform.position;
					playerDirection = playerDirection1.normalized;
				break;
			}
		}
	}

	IEnumerator blinkMovement(){

		isBlinking = true;
	
		// Each stop lasts 0.33 s, so six positions take about two seconds.
		for(int i=0; i<visitOrder.Length; i++)
		{
			transform.localPosition=blinkPositions[visitOrder[i]];
			yield return new WaitForSeconds(0.33f);
		}
		isBlinking = false;

		yield return null;
	}

	public override void difficultyUp ()
	{
		base.difficultyUp ();
		// With maxAttacks 0, a single sweep already exceeds it, so focusing and the charge follow
		// every attack.
		maxAttacks = 0;
	}
	
}

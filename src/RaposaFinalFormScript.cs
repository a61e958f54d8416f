/*
 * Runs the boss's last form as a repeating attack cycle: bullet waves, then an aimed machine gun
 * fired in bursts, then slug missiles, then back to waves, with an evWait pause after each attack.
 * changeState sets up each attack's counters, timer, pause length and the attack that follows it.
 * onEnemyUpdate steps the current attack each frame until its count runs out, then drops into
 * evWait. timer is shared by every state and is reset on each state change, while timer2 only
 * paces the machine-gun shots.
 */
using UnityEngine;
using ex2D.Math;

public class RaposaFinalFormScript : RaposaFormScript {
	public enum EStates { evNone, evBulletWave, evFollowingMachineGun, evSlugMissile, evWait }

	public EStates lastState, currentState, nextState;

	public GameObject waveCannonGroup;
	public CannonScript[] waveCannons;
	public float delayWave;
	private int countWaves, numWaves;
	public int minWaves, maxWaves;
	public float bulletWaveSpeed;
	public float[] rotationCaroussel;
	private int currentRotation;

	public CannonScript machineGunCannon;
	public float speedMachineGunShot;
	public float delayShot;
	private int countShots, numShots;
    public int minShots, maxShots;
    public int shotsPerBurst;
	private int countShotsBurst;
	public float delayBursts;

	public CannonScript[] slugCannons;
	public float missileSpeed;
	private int currentCannon;
	public float delayMissile;
    private float timeToNextAttack;

	private float timer, timer2;

	private void Start () {
        base.Start();

        lastState = EStates.evNone;
	}
	
	protected override void onEnemyActive() {
        changeState(EStates.evBulletWave);
    }

    protected override void onEnemyUpdate(float deltaTime) {
		switch(currentState) {
			case EStates.evBulletWave:
                // countWaves starts at 0 and a wave fires while it is at most numWaves, so
                // numWaves + 1 waves go out. With minWaves 3 and maxWaves 6, the integer
                // Random.Range gives numWaves 3 to 5, so 4 to 6 waves fire.
                if (countWaves > numWaves) {
                    changeState(EStates.evWait);
                }
                else {

                    timer += deltaTime;
                    if (timer > delayWave) {
                        foreach (CannonScript gun in waveCannons) {
                            gun.shot(gun.transform.eulerAngles, new Vector3(bulletWaveSpeed, 0, 0));
                            
                        }

                        // The carousel advances after each wave and wraps by its length: with
                        // three entries the index goes 0, 1, 2, 0.
                        currentRotation = (currentRotation + 1) % rotationCaroussel.Length;
                        waveCannonGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, rotationCaroussel[currentRotation]));
						
                        timer = 0;
                        countWaves++;
                    }
                }

				break;

			case EStates.evFollowingMachineGun:
                // As with the waves, numShots + 1 shots are fired in total, counted across all
                // bursts.
                if (countShots > numShots) {
                    changeState(EStates.evWait);
                }
                else {

                    timer2 += deltaTime;
                    // timer2 keeps growing during the pause between bursts. When delayBursts
                    // exceeds delayShot, the first shot of the next burst therefore fires on the
                    // first frame after the pause.
                    if (countShotsBurst < shotsPerBurst) {
                        if (timer2 > delayShot) {
                            shotOnPlayer(deltaTime);
                            
                            timer2 = 0;
                            countShots++;
                            countShotsBurst++;
                        }
                    }
                    else {
                        timer += deltaTime;
                        if (timer > delayBursts) {
                            countShotsBurst = 0;
                            timer = 0;
                        }
                    }
				}
				break;

			case EStates.evSlugMissile:
				// Fires each slug cannon once, in array order, one every delayMissile seconds; an
				// empty array goes straight to evWait.
				if(currentCannon < slugCannons.Length) {

					timer += deltaTime;
					if(timer > delayMissile) {
						slugCannons[currentCannon].shotWithSpeed(new Vector3(missileSpeed, 0, 0));

						currentCannon++;
						timer = 0;
					}
				} else {
					changeState(EStates.evWait);
				}
				break;

			case EStates.evWait:
				timer += deltaTime;
				// The pause is skipped when the queued attack is the one that ran just before;
				// otherwise it lasts timeToNextAttack seconds.
				if (nextState.Equals(lastState)) {
					changeState(nextState);
				}
				else if (timer > timeToNextAttack) {
					changeState(nextState);
				}
				break;
		}
	}

	private void changeState(EStates newState) {
		// A request for the current state does nothing, so counters are not reset in the middle of
		// an attack.
		if(!currentState.Equals(newState)) {
			lastState = currentState;
			currentState = newState;
			switch(currentState) {
				case EStates.evBulletWave:
					timer = 0;
                    numWaves = Random.Range(minWaves, maxWaves);
                    currentRotation = 0;
                    countWaves = 0;
                    waveCannonGroup.transform.localRotation = Quaternion.Euler(new Vector3(0, 180, rotationCaroussel[currentRotation]));
                    // Pause lengths after each attack: 6 seconds after waves, 4 after the machine
                    // gun and 5 after missiles.
                    timeToNextAttack = 6;
                    nextState = EStates.evFollowingMachineGun;
					break;

				case EStates.evFollowingMachineGun:
					machineGunCannon.delay = 0;
                    numShots = Random.Range(minShots, maxShots);
					timer = 0;
                    countShots = 0;
                    countShotsBurst = 0;
                    timeToNextAttack = 4;
                    nextState = EStates.evSlugMissile;
					break;

				case EStates.evSlugMissile:
                    timeToNextAttack = 5;
                    nextState = EStates.evBulletWave;
                    currentCannon = 0;
					timer = 0;
					break;

				case EStates.evWait:
					timer = 0;
					break;
			}
		}
	}

	private void OnDrawGizmos() {
		Gizmos.color = Color.red;
		foreach(CannonScript ca in waveCannons) {
		}
	}

	/// <summary>
	/// Aims at the player's position shifted right by half its bounds width, measured from the
	/// machine-gun cannon.
	/// </summary>
	private void shotOnPlayer(float deltaTime) {
        GameObject player = HeroScript.player.gameObject;
        Vector3 pos = player.transform.position + new Vector3(player.GetComponent<EntityScript>().getEntityBounds().width / 2.0f, 0, 0);
        Vector3 dir = pos - machineGunCannon.transform.position;
        dir = dir.normalized * speedMachineGunShot;
        dir.z = 0;

        Vector3 angle = Vector3.zero;
        angle.x = 0;
        angle.y = 0;
        // Atan2 gives the aim angle in degrees around z. A player straight to the left at the same
        // height gives dir (-d, 0) and 180 degrees.
        angle.z = Mathf.Rad2Deg * Mathf.Atan2(dir.y, dir.x);

        // The integer Random.Range adds a spread of -5 to 4 degrees, because its upper bound is
        // exclusive.
        angle.z += Random.Range(-5, 5);

        machineGunCannon.shot(angle, Vector3.right * speedMachineGunShot);
    }
}

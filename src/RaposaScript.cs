/*
 * Runs the boss fight as a state machine: a power-up roulette, an entrance while the life bar
 * fills, five forms taken in order as hp drops, random switching between those forms, and then a
 * final form. At most one of raposaForms is shown at a time. Each switch records the old form's
 * position, hides and deactivates every form, shows and activates the new one at that spot with an
 * explosion, and swaps it in ActiveEnemiesScript. The fifth form is registered through its head's
 * ChildCollider rather than itself, so every add and remove must pick the matching object. Defeat
 * hands off to EndingSceneScript, and FadeOut ends the explosions.
 */
using System.Collections;
using UnityEngine;

public class RaposaScript : EnemyScript {
	public enum EStates { evNone, evRoulette, evPresentation, evFirstForm, evSecondForm, evThirdForm, evFourthForm, evFifthForm,
						  evFormAttack, evFinalForm, evWait }

    public EStates currentState;
	public EnemyScript[] raposaForms;
	public EnemyScript finalForm;
	public System.Collections.ArrayList availableForms;
	/// <summary>
	/// currentForm indexes raposaForms. The fixed sequence steps it from 0 to 4, so at least five
	/// forms are needed, and the cases in evFormAttack cover exactly those indices.
	/// </summary>
	public int currentForm;
	public float enterSpeed;
	public float timeBetweenForms;
	private float timer;

	private bool _isOnPresentation;

    public GameObject lifeBar;
    private LifeBarScript darkHeroLifeBar;

    public GameObject explosionForm;
    public GameObject explosionPrefab;
    public BossExplosionScript bossExplosion;

    public GameObject roulette;
    public GameObject roulette_finished;
    private GameObject chosen_roulette;


	    // Use this for initialization
	private void Start () {
		base.Start();
		
		currentForm = 0;
		availableForms = new System.Collections.ArrayList();
		availableForms.Add(currentForm);

		finalForm.isActive = false;
		finalForm.gameObject.SetActive(false);

        // The life bar is created far off screen at x -2000, fills at five times its prefab rate,
        // tracks this entity and stays disabled until the presentation starts.
        GameObject g = Instantiate(lifeBar, new Vector3(-2000, 0, 0), Quaternion.identity) as GameObject;
        darkHeroLifeBar = g.GetComponent<LifeBarScript>();
        darkHeroLifeBar.fillRate *= 5f;
        darkHeroLifeBar.entityOwner = this.GetComponent<EntityScript>();

        darkHeroLifeBar.enabled = false;

        // Players who have finished the game get the alternate roulette, and the unused one is
        // hidden.
        if (GamePersistenceScript.hasFinishedGame()) {
            chosen_roulette = roulette_finished;
            roulette.gameObject.SetActive(false);
        } else {
            chosen_roulette = roulette;
            roulette_finished.gameObject.SetActive(false);
        }

        changeState(EStates.evRoulette);
    }
	
	// Update is called once per frame
	protected override void onEnemyUpdate(float deltaTime) {
		switch(currentState) {
            case EStates.evRoulette:
                // The roulette is over once the chosen_roulette reference compares equal to null,
                // as a destroyed Unity object does. Over the following frames, controls are
                // unpaused, then the player walks to (-450, 0, 0) at its own speed and is snapped
                // there once within 1 unit before the entrance begins.
                if (chosen_roulette == null) {
                    if (HeroScript.player.isPausedControls) {
                        HeroScript.player.isPausedControls = false;
                    }
                    else if (Vector3.Distance(HeroScript.player.transform.position, new Vector3(-450, 0, 0)) > 1) {
                        HeroScript.player.transform.position = Vector3.MoveTowards(HeroScript.player.transform.position, new Vector3(-450, 0, 0), HeroScript.player.speed * deltaTime);
                    }
                    else {
                        HeroScript.player.transform.position = new Vector3(-450, 0, 0);
                        changeState(EStates.evPresentation);
                    }
                }
                break;

			case EStates.evPresentation:
				// Both conditions must hold: the life bar has finished filling and the boss's x is
				// below 342. Until then it keeps translating along its local right axis while x is
				// above 342.
				if(darkHeroLifeBar.isFilled()) {
					if(transform.position.x < 342) {
						_isOnPresentation = false;
						changeState(EStates.evFirstForm);
					}
				}

				if(transform.position.x > 342) {
					transform.Translate(Vector3.right * enterSpeed * deltaTime);
				}

				break;

			case EStates.evWait:
				break;

			case EStates.evFirstForm:
				// Each fixed form lasts for 7 percent of hp. Crossing 93, 86, 79 and 72 moves to
				// the next form, and crossing 65 begins random switching.
				if(percentHp <= 93) {
					changeState(EStates.evSecondForm);
				}

				break;

			case EStates.evSecondForm:
				if(percentHp <= 86) {
					changeState(EStates.evThirdForm);
				}

				break;

			case EStates.evThirdForm:
				// The third form is only replaced when it is not in its evAttacking state, so this
				// switch can happen well below 79 percent.
				if(percentHp <= 79 && !raposaForms[currentForm].GetComponent<RaposaThirdFormScript>().currentState.Equals(RaposaThirdFormScript.EStates.evAttacking)) {
					changeState(EStates.evFourthForm);
				}

				break;

			case EStates.evFourthForm:
				if(percentHp <= 72) {
					changeState(EStates.evFifthForm);
				}

				break;

			case EStates.evFifthForm:
				if(percentHp <= 65) {
					changeState(EStates.evFormAttack);
				}

				break;

			case EStates.evFormAttack:
				// Below 35 percent the final form takes over; until then the forms swap at random.
				if(percentHp <= 35) {
					changeState(EStates.evFinalForm);
				}

				timer += deltaTime;

				// Forms 0, 1 and 3 swap after timeBetweenForms seconds. Form 2 must also be in its
				// evEntering state, and form 4 swaps as soon as it reaches evFocusing, with no
				// timer.
				switch(currentForm) {
					case 0:
					case 1:
					case 3:
						if(timer > timeBetweenForms) {
							changeForm();
							timer = 0;
						}

						break;

					case 2:
						if(raposaForms[currentForm].GetComponent<RaposaThirdFormScript>().currentState.Equals(RaposaThirdFormScript.EStates.evEntering)) {
							if(timer > timeBetweenForms) {
								changeForm();
								timer = 0;
							}
						}

						break;

					case 4:
						if(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>().currentState.Equals(RaposaFifthFormScript.EStates.evFocusing)) {
							changeForm();
							timer = 0;
						}

						break;
				}

				break;

			case EStates.evFinalForm:

				break;
		}
	}

    /// <summary>
    /// On defeat, every form and the final form stop and enemy projectiles are cleared. A CUSTOM
    /// death also spawns the boss explosion as a child at the boss's origin. The ending scene then
    /// starts, with its freeTsuruPool start position set to this boss's position.
    /// </summary>
    protected override void onDefeated() {
        base.onDefeated();

        foreach (EnemyScript e in raposaForms) {
            e.GetComponent<RaposaFormScript>().deactivateForm();
            e.gameObject.SetActive(false);
        }

        finalForm.isActive = false;

        ProjectileManagerScript.instance.stopAllEnemyProjectiles();

        if (deadType == DeadType.CUSTOM) {
            GameObject g = Instantiate(explosionPrefab);
            bossExplosion = g.GetComponent<BossExplosionScript>();
            bossExplosion.entity = this.gameObject;

            g.transform.parent = this.transform;
            g.transform.localPosition = Vector3.zero;
        }

        EndingSceneScript.instance.StartEndingScene();
        EndingSceneScript.instance.freeTsuruPool.startPosition = transform.position;
        EndingSceneScript.instance.raposa = this;

        darkHeroLifeBar.gameObject.SetActive(false);
    }

	public bool isOnPresentation() {
		// Also true when this component or its object is inactive or disabled, not only during the
		// entrance.
		return _isOnPresentation || !isActiveAndEnabled;
	}

	private void changeState(EStates newState) {
		if(!currentState.Equals(newState)) {
			currentState = newState;

			switch(currentState) {
                case EStates.evRoulette:
                    // The roulette is detached, centred at the world origin and stopped. While it
                    // runs, the player can move but cannot fire.
                    chosen_roulette.transform.parent = null;
                    chosen_roulette.transform.position = Vector3.zero;
                    chosen_roulette.GetComponent<PowerUpRouletteScript>().speed = Vector3.zero;
                    chosen_roulette.SetActive(true);
                    HeroScript.player.isPausedControls = false;
                    HeroScript.player.isPausedCannon = true;

                    foreach (EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
                        e.gameObject.SetActive(false);
                    }
                    break;

				case EStates.evPresentation:
                    darkHeroLifeBar.enabled = true;
                    // fillHPBar starts filling toward hp, and evPresentation waits on isFilled
                    // before the fight begins.
                    darkHeroLifeBar.fillHPBar(hp);

                    _isOnPresentation = true;
					Vector3 firstFormPos = raposaForms[currentForm].transform.position;

                    foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
                        e.gameObject.SetActive(false);
                    }

                    HeroScript.player.isPausedControls = true;
					// Form 0 is only shown here; setEnemyActive is not called on it until
					// evFirstForm.
					raposaForms[currentForm].gameObject.SetActive(true);
					break;

				case EStates.evFirstForm:

                    HeroScript.player.isPausedControls = false;
                    HeroScript.player.isPausedCannon = false;

                    raposaForms[currentForm].setEnemyActive();
					Vector3 firstForm = raposaForms[currentForm].transform.position;

                    if (explosionForm != null) {
                        GameObject exp = Instantiate(explosionForm, firstForm, Quaternion.identity) as GameObject;
                        exp.GetComponent<ShotExplosionScript>().Activate();
                    } 

					ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm]);

					break;
				
				case EStates.evSecondForm:
					// The next four states repeat the same hand-off: the new form appears where
					// the old one stood, and a PlayerPrefs flag whose number equals the new
					// currentForm is set to 1.
					Vector3 secondPos = raposaForms[currentForm].transform.position;
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
						e.gameObject.SetActive(false);
					}

					ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm]);

					currentForm++;

					raposaForms[currentForm].gameObject.SetActive(true);
					raposaForms[currentForm].setEnemyActive();
					raposaForms[currentForm].transform.position = secondPos;

                    GameObject expSecond = Instantiate(explosionForm, secondPos, Quaternion.identity) as GameObject;
                    expSecond.GetComponent<ShotExplosionScript>().Activate();

					ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm]);

                    PlayerPrefs.SetInt("EntryRaposa1", 1);

					break;

				case EStates.evThirdForm:
					Vector3 lastPos = raposaForms[currentForm].transform.position;
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
						e.gameObject.SetActive(false);
					}

					ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm]);

					currentForm++;

					raposaForms[currentForm].gameObject.SetActive(true);
					raposaForms[currentForm].setEnemyActive();
					raposaForms[currentForm].transform.position = lastPos;

                    GameObject expThird = Instantiate(explosionForm, lastPos, Quaternion.identity) as GameObject;
                    expThird.GetComponent<ShotExplosionScript>().Activate();

                    ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm]);

                    PlayerPrefs.SetInt("EntryRaposa2", 1);

                    break;

				case EStates.evFourthForm:
					Vector3 fourthPos = raposaForms[currentForm].transform.position;
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
						e.gameObject.SetActive(false);
					}

					ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm]);

					currentForm++;

					raposaForms[currentForm].gameObject.SetActive(true);
					raposaForms[currentForm].setEnemyActive();
					raposaForms[currentForm].transform.position = fourthPos;

                    GameObject expFourth = Instantiate(explosionForm, fourthPos, Quaternion.identity) as GameObject;
                    expFourth.GetComponent<ShotExplosionScript>().Activate();

                    ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm]);

                    PlayerPrefs.SetInt("EntryRaposa3", 1);

                    break;

				case EStates.evFifthForm:
					Vector3 fifthPos = raposaForms[currentForm].transform.position;
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
						e.gameObject.SetActive(false);
					}

					ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm]);

					currentForm++;

					raposaForms[currentForm].gameObject.SetActive(true);
					raposaForms[currentForm].setEnemyActive();
					raposaForms[currentForm].transform.position = fifthPos;

                    GameObject expFifth = Instantiate(explosionForm, fifthPos, Quaternion.identity) as GameObject;
                    expFifth.GetComponent<ShotExplosionScript>().Activate();

					// The fifth form is registered through its head's ChildCollider, matching the
					// removal in changeForm.
					ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>().head.GetComponent<ChildCollider>());

                    PlayerPrefs.SetInt("EntryRaposa4", 1);

					break;

				case EStates.evFormAttack:
					// difficultyUp runs once per form here, because changeState ignores repeated
					// requests for the same state. changeForm then leaves form 4 for a random
					// other form.
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
                        e.gameObject.SetActive(false);
                        e.GetComponent<RaposaFormScript>().difficultyUp();
					}

                    PlayerPrefs.SetInt("EntryRaposa5", 1);

					changeForm();

					break;

				case EStates.evFinalForm:
					foreach(EnemyScript e in raposaForms) {
                        e.GetComponent<RaposaFormScript>().deactivateForm();
						e.gameObject.SetActive(false);
					}

					// The active-enemy list is emptied directly, so that only the final form is in
					// it.
					ActiveEnemiesScript.instance.arrayActEnemies.Clear();

					finalForm.gameObject.SetActive(true);
					finalForm.setEnemyActive();

					ActiveEnemiesScript.instance.addActiveEnemy(finalForm);
					break;

				case EStates.evWait:
					break;
			}
		}
	}

	/// <summary>
	/// Draws again until the index differs from currentForm, so raposaForms needs at least two
	/// entries or the loop never ends. With five forms, the result is one of the other four.
	/// </summary>
	private int getNextForm() {
		int max = raposaForms.Length;
		int tmp = Random.Range(0, max);

		while (tmp == currentForm) {
			tmp = Random.Range(0, max);
		}

		return tmp;
	}

	/// <summary>
	/// The old form's position is read first so the new one appears at the same spot. Both the
	/// removal and the addition check for RaposaFifthFormScript to pick the head collider.
	/// </summary>
	private void changeForm() {
		Vector3 callPos = raposaForms[currentForm].transform.position;
		foreach(EnemyScript e in raposaForms) {
            e.GetComponent<RaposaFormScript>().deactivateForm();
			e.gameObject.SetActive(false);
		}

		if(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>() != null) {
			ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>().head.GetComponent<ChildCollider>());
		} else {
			ActiveEnemiesScript.instance.removeActiveEnemy(raposaForms[currentForm]);
		}

		currentForm = getNextForm();

		raposaForms[currentForm].gameObject.SetActive(true);
		raposaForms[currentForm].transform.position = callPos;
		raposaForms[currentForm].setEnemyActive();

        GameObject exp = Instantiate(explosionForm, callPos, Quaternion.identity) as GameObject;
        exp.GetComponent<ShotExplosionScript>().Activate();

		if(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>() != null) {
			ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm].GetComponent<RaposaFifthFormScript>().head.GetComponent<ChildCollider>());
		} else {
			ActiveEnemiesScript.instance.addActiveEnemy(raposaForms[currentForm]);
		}
	}

    protected override bool onCustomDead(float deltaTime) {
        
        // The custom death reports the ending scene's hasFinished flag as its result.
        return EndingSceneScript.instance.hasFinished;
    }

    /// <summary>
    /// Needs bossExplosion, which onDefeated creates for a CUSTOM death. Once alpha reaches 0 or
    /// below, the final form is hidden and the explosions are told to end.
    /// </summary>
    public void FadeOut(float alpha) {
        bossExplosion.alpha = alpha;
        
        if (alpha <= 0) {
            finalForm.gameObject.SetActive(false);

            bossExplosion.SetEndExplosions();
        }
    }
}

/*
 * Scripted tutorial that walks a demo hero through moving, shooting, charging and a mega shot,
 * changing the text at each step, then activates the first stage. Start loads Stage_01
 * asynchronously with activation held back, so the last step or any key press only has to allow
 * activation. FixedUpdate runs the current state's timed actions through updateState. changeState
 * does each state's one-time setup and resets the shared timer.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using exSpriteBehaviours;

public class TutorialScript : MonoBehaviour {

	public evStates currentState;

	public AudioClip sucess;

	/// <summary>
	/// Seconds spent in the current state; changeState resets it.
	/// </summary>
	private float timer;
	public float timeBetweenStates;
	/// <summary>
	/// Starts at -1 so the first real state change shows firstText.
	/// </summary>
	public int indexMainString;
	private int moveCount = 0;
	private float timerShoot;
	private int numberShots = 0;

	public GameObject shadowGameObject;
	public GameObject heroTutorial;
	public exSpriteFont tutorialText;
	public GameObject[] enemies;

	public bool isLoadingStage = false;

	public string firstText;
	public string secondText;
	public string thirdText;
	public string fourthText;
	public string fifthText;
	public string sixthText;

	private bool hasMegaShooted; 

	/// <summary>
	/// Held from Start, so the scene switch happens only once allowSceneActivation is set.
	/// </summary>
	AsyncOperation asyncLoadLevel = null; 

	void Start () {
		indexMainString = -1;
		changeState(evStates.START);
		ShadowManagerScript.shadowPrefab = shadowGameObject; 

		asyncLoadLevel = SceneManager.LoadSceneAsync("Stage_01",  LoadSceneMode.Single);
		asyncLoadLevel.allowSceneActivation = false;

	}
	
	void FixedUpdate () {
		updateState();
	}

	void Update() {
		// Any key skips straight to END, which lets the preloaded stage activate.
		if(Input.anyKeyDown) {
			changeState(evStates.END);
		}
	}
	
	public void changeState(evStates newState) {
		if(!currentState.Equals(newState)){ 
			currentState = newState;
			
			// Each real change advances the text index up to 6, so START shows the first text and
			// BEFORE_END the sixth; index 6 matches no text.
			if (indexMainString <= 5){ 
				indexMainString++;
				updateSpecialObjectswithText();
			}

			timer = 0f;
			switch(currentState) {
			case evStates.START:
				
				break;
				
			case evStates.MOVE:
				moveCount = 0;

				break;
				
			case evStates.SHOOT:

				enemies[0].GetComponent<Collider>().isTrigger = true;
				timerShoot = 0f;
				AudioManagerScript.instance.playAudio(sucess, false);
				numberShots = 0;

				break; 

			case evStates.CHARGE:
				AudioManagerScript.instance.playAudio(sucess, false);

				// Activates each child of "Enemy" and flags its CigarraTipo1 active so it starts
				// moving.
				for (int i = 0; i < transform.Find("Enemy").transform.childCount; i++) {

					transform.Find("Enemy").transform.GetChild(i).gameObject.SetActive(true);
					transform.Find("Enemy").transform.GetChild(i).GetComponent<CigarraTipo1>().isActive = true;
				}


				break;

			case evStates.MEGASHOOT:
				AudioManagerScript.instance.playAudio(sucess, false);
				hasMegaShooted = false; 
				break;
				
			case evStates.END:
				asyncLoadLevel.allowSceneActivation = true;
				AudioManagerScript.instance.playAudio(sucess, false);

			break;


			}
		}
	}
	
	public void updateState() {
		switch(currentState) {
		case evStates.START:
			changeState(evStates.MOVE);
			break;
			
		case evStates.MOVE:
			
			timer += Time.deltaTime;
			// After one second, each quarter second moves the hero another way: right until 1.25,
			// down until 1.5, left until 1.75, up until 2, switching animation at each step. speed
			// is applied per fixed step, not scaled by time; then it waits for timeBetweenStates.
			if(timer > 1) {
				switch(moveCount) {
				case 0:
				heroTutorial.transform.Translate(Vector3.right * heroTutorial.GetComponent<HeroTutorialScript>().speed);
					
					if (timer > 1.25){
						moveCount += 1;
						heroTutorial.GetComponent<exSpriteAnimation>().Play("descendo");
					}
					break;
				case 1:
					heroTutorial.transform.Translate(Vector3.down * heroTutorial.GetComponent<HeroTutorialScript>().speed);
					
					if (timer > 1.5){
						moveCount += 1;
						heroTutorial.GetComponent<exSpriteAnimation>().Play("voando");
					}
					break;
				case 2:
					heroTutorial.transform.Translate(Vector3.left * heroTutorial.GetComponent<HeroTutorialScript>().speed);
					
					if (timer > 1.75){
						moveCount += 1;
						heroTutorial.GetComponent<exSpriteAnimation>().Play("subindo");
					}
					break;
				case 3:
					heroTutorial.transform.Translate(Vector3.up * heroTutorial.GetComponent<HeroTutorialScript>().speed);
					
					if (timer > 2){
						moveCount += 1;
						heroTutorial.GetComponent<exSpriteAnimation>().Play("voando");
					}
					break;
				default:
					if(timer > timeBetweenStates) {
						changeState(evStates.SHOOT);
					}
					break;
				}
			}
			break;
			
		case evStates.SHOOT:
			timerShoot += Time.deltaTime;
			timer += Time.deltaTime;
			
			if(timer > timeBetweenStates) {
				changeState(evStates.CHARGE);
			}
			// Up to three shots, one per second in this state; e.g. with timeBetweenStates 2.5
			// only two fire before CHARGE.
			if (timerShoot > 1f && numberShots < 3) {
				numberShots += 1;
				heroTutorial.GetComponent<HeroTutorialScript>().shoot();
				timerShoot = 0f;
			}
			
			break; 

		case evStates.CHARGE:
			timer += Time.deltaTime;

			// Once the second child's x drops below 353, every enemy's speedx is zeroed so they
			// stop; this needs at least two children.
			if(transform.Find("Enemy").transform.GetChild(1).transform.position.x < 250 + 103) {
				for (int i = 0; i < transform.Find("Enemy").transform.childCount; i++) {

						transform.Find("Enemy").transform.GetChild(i).GetComponent<CigarraTipo1>().speedx = 0;  
				}
			}

			// Charge is requested again whenever the hero is not charging.
			if (!heroTutorial.GetComponent<HeroTutorialScript>().isCharging) {
				heroTutorial.GetComponent<HeroTutorialScript>().Charge();
			}

			if(timer > timeBetweenStates) {
				changeState(evStates.MEGASHOOT);
			}
			break; 

		case evStates.MEGASHOOT:

			timer += Time.deltaTime;

			// Fires once per entry into this state, since changeState clears hasMegaShooted.
			if(!hasMegaShooted) {
				heroTutorial.GetComponent<HeroTutorialScript>().MegaShoot();
				hasMegaShooted = true;
			} 

			if(timer > timeBetweenStates) {
				changeState(evStates.BEFORE_END);
			}
			break;

		case evStates.BEFORE_END:
			timer += Time.deltaTime;

			// isLoadingStage keeps activation from being set again on later frames.
			if(timer > timeBetweenStates && !isLoadingStage) {
				asyncLoadLevel.allowSceneActivation = true;
				isLoadingStage = true;
			}
		break;
			
		}
	}
	
	/// <summary>
	/// Shows the text for indexMainString; indices outside 0 to 5 leave it unchanged.
	/// </summary>
	public void updateSpecialObjectswithText() {
		switch(indexMainString){
		case 0:
			tutorialText.text = firstText;
			break;
		case 1:
			tutorialText.text = secondText;
			break;
			
		case 2:
			tutorialText.text = thirdText;
			break;

			case 3:
			tutorialText.text = fourthText;
			break;

			case 4:
			tutorialText.text = fifthText;
			break;

			case 5:
			tutorialText.text = sixthText;
			break;
			
		default:
			break;

		}
	}
	
	/// <summary>
	/// NONE comes first so it is the default, which makes Start's change to START a real change.
	/// </summary>
	public enum evStates {
		NONE,
		START,
		MOVE,
		SHOOT,
		CHARGE,
		MEGASHOOT, 
		BEFORE_END,
		END
	}
}

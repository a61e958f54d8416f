/*
 * Runs the wish choice screen. After a ten-second wait the player picks an extra heart or an extra
 * life with the joystick, the confirm button or the mouse. The choice updates the counter, calls
 * WishManagerScript, then fades the music over five seconds. Meanwhile the next scene loads in the
 * background: NewHighScore when RankManagerScript.currentRecord is not negative, MainScreen
 * otherwise. It is activated only after that fade sets isDone.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class WishScreenScript : ClickDelegateScript 
{
	public GameObject heartLabel;
	public GameObject lifeLabel;

	public GameObject seletor;

	public GameObject optionsGameObject;
	public GameObject wishLabel;

	public bool selectedHeart;

	public AudioSource musicAudio;
	private AudioSource audioSource;
	public AudioClip cursorClip;
	public AudioClip confirmClip;

	public LightCasterScript lightCaster;

	public exSpriteFont heartCountLabel;
	public exSpriteFont lifeCountLabel;
	public GameObject fade;
	public GameObject fadeOut;

	/// <summary>
	/// finished blocks further choices, ready opens input after the intro wait, and isDone lets the
	/// preloaded scene activate.
	/// </summary>
	bool finished;
	bool ready;
	bool isDone;

	int extraHearts;
	int extraLifes;

	// Use this for initialization
	void Start () 
	{
		GamePersistenceScript persistence = new GamePersistenceScript();
		extraHearts = persistence.extraHearts;
		extraLifes = persistence.extraLifes;
		heartCountLabel.text = string.Format("{0:00}", extraHearts);
		lifeCountLabel.text = string.Format("{0:00}", extraLifes);
		optionsGameObject.SetActive(false);
		wishLabel.SetActive(false);
		fadeOut.SetActive(true);

		audioSource = GetComponent<AudioSource>();

		lightCaster.changeFlareColor(new Color(1, 1, 1, 0f), 0.25f, 1);

		// Both coroutines run together, so the next scene loads while the player is still
		// choosing.
		StartCoroutine(getReadyCoroutine());
		StartCoroutine(loadNextScreen());
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (finished || !ready)
		{
			return;
		}
		int horiz = InputMenuScript.joystickHorizontalAxis();
		bool choosen = InputMenuScript.confirmedMenuButton();

		// Any horizontal input toggles between the two options, whatever its direction.
		if(horiz != 0)
		{
			if(selectedHeart)
			{
				this.selectLife();
			}
			else
			{
				this.selectHeart();
			}
		}

		if(choosen)
		{
			if(selectedHeart)
			{
				this.chooseHeart();
			}
			else
			{
				this.chooseLife();
			}
		}
	}

	IEnumerator loadNextScreen()
	{
		AsyncOperation asyncLoad = null;
		int rank = RankManagerScript.currentRecord();
		if (rank >= 0)
		{
			asyncLoad = SceneManager.LoadSceneAsync("NewHighScore", LoadSceneMode.Single);
		}
		else
		{
			asyncLoad  = SceneManager.LoadSceneAsync("MainScreen", LoadSceneMode.Single);
		}
		// Holding activation keeps the loaded scene from replacing this one; while it is held
		// Unity does not report the load as done, so setting isDone is what ends the loop.
		asyncLoad.allowSceneActivation = false;
		while (!asyncLoad.isDone && !isDone)
		{
			yield return null;
		}
		asyncLoad.allowSceneActivation = true;
	}


	IEnumerator getReadyCoroutine() {

		yield return new WaitForSeconds(10f);
		ready = true;
		optionsGameObject.SetActive(true);
		wishLabel.SetActive(true);
		this.selectHeart();

	}

	public void selectHeart()
	{
		// The guard keeps the cursor sound from replaying when the heart is already selected,
		// since mouseOver may call this repeatedly.
		if(!selectedHeart)
		{
			lifeLabel.GetComponent<exSpriteFont>().botColor = Color.white;
			lifeLabel.GetComponent<exSpriteFont>().topColor = Color.white;
			heartLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
			heartLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;
			seletor.transform.localPosition = heartLabel.transform.localPosition + Vector3.forward;
			selectedHeart = true;
			
			audioSource.clip = cursorClip;
			audioSource.Play();
		}
	}

	public void selectLife()
	{
		if(selectedHeart)
		{
			lifeLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
			lifeLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;
			heartLabel.GetComponent<exSpriteFont>().botColor = Color.white;
			heartLabel.GetComponent<exSpriteFont>().topColor = Color.white;
			seletor.transform.localPosition = lifeLabel.transform.localPosition + Vector3.forward;
			selectedHeart = false;
			
			audioSource.clip = cursorClip;
			audioSource.Play();
		}
	}

	public override void clicked (ClicklableObjectScript sender)
	{
		if (finished) return;
		if(sender.gameObject == this.heartLabel)
		{
			this.chooseHeart();
		}
		else if(sender.gameObject == this.lifeLabel)
		{
			this.chooseLife();
		}
	}

	/// <summary>
	/// Unlike clicked, hovering still moves the highlight after a choice is made.
	/// </summary>
	public override void mouseOver (ClicklableObjectScript sender)
	{
		if(sender.gameObject == this.heartLabel)
		{
			this.selectHeart();
		}
		else if(sender.gameObject == this.lifeLabel)
		{
			this.selectLife();
		}
	}


	public void chooseLife()
	{
		
		audioSource.clip = confirmClip;
		audioSource.Play();
		// Setting finished stops Update and clicked from reaching a second choice.
		finished = true;
		extraLifes++;
		lifeCountLabel.text = string.Format("{0:00}", extraLifes);
		WishManagerScript.addExtraLife();
		finishScreen();
	}
	
	public void chooseHeart()
	{
		
		audioSource.clip = confirmClip;
		audioSource.Play();
		finished = true;
		extraHearts++;
		heartCountLabel.text = string.Format("{0:00}", extraHearts);
		WishManagerScript.addExtraHeart();
		finishScreen();
	}



	IEnumerator finishCoroutine() {
		yield return new WaitForSeconds(2f);
		fade.SetActive(true);
		// Music volume drops by one per second over five seconds, so full volume reaches zero
		// after one second and the rest is a wait before isDone.
		float timer = 5.0f;
		while (timer >= 0) {
			musicAudio.volume -= Time.deltaTime;
			timer -= Time.deltaTime;
			yield return null;
		}
		isDone = true;
	}


	public void finishScreen()
	{
		StartCoroutine( finishCoroutine() );
	}
}

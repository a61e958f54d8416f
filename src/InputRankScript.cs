/*
 * Three-letter name entry for a new high score. DragableAlphaScript supplies a scrolling index
 * that is wrapped into the 64 characters of alphaString and written into the current letter slot.
 * Confirm moves through slots 0 to 2 and back moves down, with buttonLatency between presses.
 * Confirming the last slot saves the name through RankManagerScript. After timeToDisapear the rank
 * prefab replaces the GUI, and the next key press loads nextScene.
 */
using UnityEngine;

public class InputRankScript : MonoBehaviour {
	public GameObject[] letters;
	public GameObject alphabet;
	public int currentLetter;
	public int currentAlphaIndex;

	public AudioClip selectAudioClip;
	public AudioClip cursorAudioClip;

	public GameObject buttonsGameObject;

	public bool endInput;
	public float timeToDisapear;
	public float currentTime;

	public GameObject rankPrefab;

	public bool canEndScene;

	public string nextScene;
	
	public GameObject guiGameObject;

	public GameObject numberNewRank;

	/// <summary>
	/// Exactly 64 characters, which is why indices are wrapped modulo 64 in Update.
	/// </summary>
	static public string alphaString = "ABCDEFGHIJKLMNOPQRSTUVWXYZ. abcdefghijklmnopqrstuvwxyz1234567890";

	public float buttonLatency;
	/// <summary>
	/// Counts down each frame. Confirm and back are ignored while it is positive, and every
	/// accepted press resets it to buttonLatency.
	/// </summary>
	float buttonTimer;

	// Use this for initialization
	void Start () {
		exSpriteFont sprite = this.numberNewRank.GetComponent<exSpriteFont>();
		// The record index is shown 1-based, so index 0 displays as rank 1. The same index is
		// stored for highlighting in the ranking.
		sprite.text = ""+(RankManagerScript.currentRecord() +1);
		RankManagerScript.rankToHighLight = RankManagerScript.currentRecord();
	}

	// Update is called once per frame
	void Update () {
		if ( endInput){
			if ( this.currentTime > this.timeToDisapear ){
				if ( !this.canEndScene ){
					// Runs once, when the timer first passes timeToDisapear. The field is
					// overwritten with the spawned instance, and canEndScene makes any key load
					// the next scene on later frames.
					rankPrefab = (GameObject) Instantiate(this.rankPrefab,Vector3.zero, Quaternion.identity);
					Destroy(this.guiGameObject);
					this.canEndScene = true;
				}
				else if ( Input.anyKey  ) {
					UnityEngine.SceneManagement.SceneManager.LoadScene(this.nextScene);
				}
			}
			else {
				this.currentTime += Time.deltaTime;
			}
			return;
		}

		DragableAlphaScript dragable = alphabet.GetComponent<DragableAlphaScript>();
		int index = dragable.letterIndex;
		// Example: -1 gives floor(-1/64) = -1, so the index is -1 + 64 = 63. An index of 70 gives
		// floor(70/64) = 1, so 70 - 64 = 6. Indices from 0 to 63 pass through unchanged.
		if ( dragable.letterIndex < 0 ) {
			int values = Mathf.FloorToInt(dragable.letterIndex/64f);
			index = dragable.letterIndex - values*64;
		}
		if ( dragable.letterIndex > 63) {
			int values = Mathf.FloorToInt(dragable.letterIndex/64f);
			index = dragable.letterIndex - values*64;
		}
		if ( index != this.currentAlphaIndex)
		{
			// The cursor sound starts only when nothing is playing, so fast scrolling does not
			// restart it each frame.
			if ( !this.GetComponent<AudioSource>().isPlaying)
			{
				if ( this.GetComponent<AudioSource>().clip != this.cursorAudioClip)
				{
					this.GetComponent<AudioSource>().clip = this.cursorAudioClip;
				}
				this.GetComponent<AudioSource>().Play();
			}

			this.currentAlphaIndex = index;
			exSpriteFont sprite = letters[this.currentLetter].GetComponent<exSpriteFont>();
			sprite.text = "" + alphaString.Substring(this.currentAlphaIndex, 1);
		}

		// Back comes from the menu input or from releasing Backspace.
		bool confirmed = InputMenuScript.confirmedMenuButton();

		bool back = InputMenuScript.backMenuButton();
		if ( !back)
		{
			back = Input.GetKeyUp(KeyCode.Backspace);
		}

		if ( this.buttonTimer > 0){
			this.buttonTimer -= Time.deltaTime;
		}

		if ( confirmed && this.buttonTimer <= 0f)
		{
			this.nextLetter();
		}

		if ( back && this.buttonTimer <= 0f)
		{
			this.backLetter();
		}


	}

	public void nextLetter()
	{
		// Moving to a new slot sends that slot's current character index to the alphabet. The next
		// scroll then continues from the letter already shown there.
		if ( this.currentLetter == 0 )
		{
			this.GetComponent<AudioSource>().clip = this.selectAudioClip;
			this.GetComponent<AudioSource>().Play();
			this.turnOffAllLetters();

			this.letters[1].GetComponent<FlashTextScript>().flashing = true;
			currentLetter = 1;
			exSpriteFont sprite = letters[this.currentLetter].GetComponent<exSpriteFont>();
			// Only the first character of the slot's text is looked up. string.IndexOf returns -1
			// if it is not in alphaString.
			int value = alphaString.IndexOf(sprite.text.ToCharArray()[0] );
			this.alphabet.GetComponent<DragableAlphaScript>().sincronizeLetter(value);
		}
		else if ( this.currentLetter == 1 )
		{
			this.GetComponent<AudioSource>().clip = this.selectAudioClip;
			this.GetComponent<AudioSource>().Play();
			this.turnOffAllLetters();
			
			this.letters[2].GetComponent<FlashTextScript>().flashing = true;
			currentLetter = 2;
			exSpriteFont sprite = letters[this.currentLetter].GetComponent<exSpriteFont>();
			int value = alphaString.IndexOf(sprite.text.ToCharArray()[0] );
			this.alphabet.GetComponent<DragableAlphaScript>().sincronizeLetter(value);
		}
		else if ( this.currentLetter == 2 )
		{
			this.GetComponent<AudioSource>().clip = this.selectAudioClip;
			this.GetComponent<AudioSource>().Play();

			this.letters[2].GetComponent<FlashTextScript>().flashing = false;
			this.buttonsGameObject.SetActive(false);
			this.alphabet.SetActive(false);
			this.endInput = true;

			// The name is the concatenated text of the three slots, normally three characters.
			string name = this.letters[0].GetComponent<exSpriteFont>().text;
			name += this.letters[1].GetComponent<exSpriteFont>().text;
			name += this.letters[2].GetComponent<exSpriteFont>().text;

			RankManagerScript.setRank(name);
		}
		this.buttonTimer = this.buttonLatency;
	}

	public void turnOffAllLetters()
	{
		for ( int i = 0; i < this.letters.Length; i++)
		{
			this.letters[i].GetComponent<FlashTextScript>().flashing = false;
		}
	}

	public void backLetter()
	{
		// On the first slot, back has no effect apart from resetting the button timer below.
		if ( this.currentLetter == 0 )
		{
			//Nao faz nada
		}
		else if ( this.currentLetter == 1 )
		{
			this.turnOffAllLetters();
			
			this.letters[0].GetComponent<FlashTextScript>().flashing = true;
			currentLetter = 0;
			exSpriteFont sprite = letters[this.currentLetter].GetComponent<exSpriteFont>();
			int value = alphaString.IndexOf(sprite.text.ToCharArray()[0] );
			this.alphabet.GetComponent<DragableAlphaScript>().sincronizeLetter(value);
		}
		else if ( this.currentLetter == 2 )
		{
			this.turnOffAllLetters();
			
			this.letters[1].GetComponent<FlashTextScript>().flashing = true;
			currentLetter = 1;
			exSpriteFont sprite = letters[this.currentLetter].GetComponent<exSpriteFont>();
			int value = alphaString.IndexOf(sprite.text.ToCharArray()[0] );
			this.alphabet.GetComponent<DragableAlphaScript>().sincronizeLetter(value);
		}
		this.buttonTimer = this.buttonLatency;
	}
}

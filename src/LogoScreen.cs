using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Splash screen: fade out, hold for up to 3 seconds or until a key press, fade in, then load
/// SceneToLoad.
/// </summary>
public class LogoScreen : MonoBehaviour
{
		public LogoScreenState state;

		//fadeintexture
		public GameObject fadeTexture;
		public float speedFade;
		public float fadeSpeed;
		//where I'm going to instatiatte fade
		public GameObject fadeInFadeOut;
		//private references
		private GameObject fadeIn;
		private GameObject fadeOut;
		public FadeInOutScript fadeInOutObj;
		//both scenes will be the same, so i'll pretty much need just one field
		public string SceneToLoad;
		//time screen will stay on 
		public float timeForGameOverOut;


		//LogoScreen's states
		public enum LogoScreenState
		{
				ENTER_SCREEN,
				ON_SCREEN,
				OUT_SCREEN,
				END_SCREEN,}
		;

		// Use this for initialization
		void Start ()
		{
				speedFade = 3;
				fadeOut = (GameObject)Instantiate (fadeInFadeOut);
				fadeInOutObj = fadeOut.GetComponent<FadeInOutScript> ();
				fadeInOutObj.fadeType = FadeInOutScript.FadeType.FADE_OUT;
		}
	
		// Update is called once per frame
		void Update ()
		{
				//handle the animation of the logo screen
				switch (state) {
				//animation beggining of the logo screen
				case LogoScreenState.ENTER_SCREEN:
						if (fadeInOutObj.hasEndFade) {
								state = LogoScreenState.ON_SCREEN;
								// This fade is destroyed by hand because willAutoDestroy is not
								// set here, unlike on the game-over screen.
								fadeInOutObj.destroyMe ();	
						}
						break;
				case LogoScreenState.ON_SCREEN:
						// This is a time counter despite its name; a non-zero inspector value
						// shortens the 3-second hold.
						timeForGameOverOut += Time.deltaTime;
						if (Input.anyKeyDown || timeForGameOverOut >= 3f) {
								//instantiate the fadeinout
								fadeIn = (GameObject)Instantiate (fadeInFadeOut);
								fadeInOutObj = fadeIn.GetComponent<FadeInOutScript> ();
								fadeInOutObj.fadeType = FadeInOutScript.FadeType.FADE_IN;
								fadeInOutObj.speed = fadeSpeed;
								state = LogoScreenState.OUT_SCREEN;
						}
						break;
				//fadeout
				case LogoScreenState.OUT_SCREEN:
						if (fadeInOutObj.hasEndFade) {
								state = LogoScreenState.END_SCREEN;
						}
						break;
				//calls the menu screen
				case LogoScreenState.END_SCREEN:
						
						// Runs every frame until the scene changes, so LoadScene may be called
						// more than once.
						SceneManager.LoadScene (SceneToLoad);
						break;

				default:
						break;
				}
		}
}

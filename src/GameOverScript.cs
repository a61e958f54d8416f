using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Screen state machine shown after a game ends: fade out, optional score summary, fade in, then
/// save the campaign score and pick the next scene.
/// </summary>
public class GameOverScript : MonoBehaviour
{
		//time 
		public float timer;
		//where I'm going to instatiatte fade
		public GameObject fadeInFadeOut;
		//private references
		private GameObject fadeIn;
		private GameObject fadeOut;
		public FadeInOutScript fadeInOutObj;
		public GameOverState state;
		//time between changes fot ON_ENTER RANK SCORE and ON_EXIT_RANK_SCORE
		public float speedFade;
		public float fadeSpeed;
		public float maxTimeToGameOverOut;
		//obj summary score
		public bool hasScore;
		public GameObject screenScore;
		//fb score
		public GameObject fbScreenScore;
		//endStage after rankScreen
		public GameObject endStageTitle;
		public GameObject screenScoreEndStageTitle;
		// Game Over Screen's states
		public enum GameOverState
		{
				ENTER_GAME_OVER,
				ON_SUMMARY_SCORE,
				ON_GAME_OVER,
				ON_FB_SCORE,
				OUT_GAME_OVER,
				END_GAME_OVER}
		;

		void Start ()
		{
				timer = 0;
				speedFade = 7;
				// This fade object is kept in fadeInOutObj so ENTER_GAME_OVER can cut it short on
				// confirm; it removes itself when finished.
				fadeOut = (GameObject)Instantiate (fadeInFadeOut);
				fadeInOutObj = fadeOut.GetComponent<FadeInOutScript> ();
				fadeInOutObj.fadeType = FadeInOutScript.FadeType.FADE_OUT;
				fadeInOutObj.willAutoDestroy = true;
		}

		// Update is called once per frame
		void Update ()
		{

				switch (state) {
				//animation beggining of the rankingscore and fadeOut 
				case GameOverState.ENTER_GAME_OVER:
						timer += Time.deltaTime;
						// Read once here, since confirmedMenuButton is a key-up check and is true
						// only on the frame of release.
						bool won = InputMenuScript.confirmedMenuButton ();
						if (won) {
								fadeInOutObj.forceEnd = true;	
						}
						// Leaves after a confirm or after 5 seconds, whichever comes first; timer
						// is reset so the summary state counts from zero.
						if (won || timer > 5) {
								state = GameOverState.ON_SUMMARY_SCORE;
								// who aplause and shows the ammount of per shot and per hit
								if (hasScore) {
										screenScore.SetActive (true);
										screenScoreEndStageTitle.SetActive (false);
								}
								timer = 0;
						}
						break;
								
				case GameOverState.ON_SUMMARY_SCORE:
						timer += Time.deltaTime;
						if (hasScore) {
								// With a score screen, control waits on that screen finishing;
								// maxTimeToGameOverOut is used only when hasScore is false.
								if (screenScore.GetComponent<EndStageScreenScript> ().hasFinished ()) {
										state = GameOverState.ON_GAME_OVER;
								}
						} else {
								if (InputMenuScript.confirmedMenuButton () || timer >= maxTimeToGameOverOut) {
										fadeIn = (GameObject)Instantiate (fadeInFadeOut);
										fadeInOutObj = fadeIn.GetComponent<FadeInOutScript> ();
										fadeInOutObj.fadeType = FadeInOutScript.FadeType.FADE_IN;
										fadeInOutObj.speed = fadeSpeed;
										state = GameOverState.OUT_GAME_OVER;
								}
						}
								
						break;

				// Runs for a single frame: it starts the closing fade and moves on, so only one
				// fade object is created.
				case GameOverState.ON_GAME_OVER:
						//instantiate the fadeinout
						fadeIn = (GameObject)Instantiate (fadeInFadeOut);
						fadeInOutObj = fadeIn.GetComponent<FadeInOutScript> ();
						fadeInOutObj.fadeType = FadeInOutScript.FadeType.FADE_IN;	
						fadeInOutObj.speed = fadeSpeed;
						state = GameOverState.OUT_GAME_OVER;
						break;

				// Nothing shown here enters this state; when it is reached, it waits for the score
				// screen and then goes to the closing fade.
				case GameOverState.ON_FB_SCORE:
						if (fbScreenScore.GetComponent<FacebookScoreScript> ().hasDone) {
								state = GameOverState.OUT_GAME_OVER;
						}
						break;
				//transition of the rank score and gameover
				case GameOverState.OUT_GAME_OVER:
						// A confirm here skips the rest of the closing fade, but the scene still
						// changes only once hasEndFade is set.
						if (InputMenuScript.confirmedMenuButton ()) {
								fadeInOutObj.forceEnd = true;	
						}
						if (fadeInOutObj.hasEndFade) {
								state = GameOverState.END_GAME_OVER;
						}
						break;

				//calls the menu screen
				case GameOverState.END_GAME_OVER:
						//acresenta os pontos do campaign final no total de pontos do player
						CampaignScript c = GamePersistenceScript.getCurrentCampaign ();
						// The campaign score is saved before any scene load, so it is kept
						// whichever scene comes next.
						GamePersistenceScript persistence = new GamePersistenceScript ();
						persistence.origamiCount += c.getTotalScore ();
						persistence.saveAll ();
						//check if the player should earn a wish or not
						if (WishManagerScript.hasEarnWish ()) {
								SceneManager.LoadScene ("WishScreen");
						} else {

								//let's test the high string
								int index = RankManagerScript.currentRecord ();
								// A negative index means the score made no record, so the game
								// goes back to the main menu.
								if (index >= 0) {
										SceneManager.LoadScene ("NewHighScore");		
								} else {
										SceneManager.LoadScene ("MainScreen");		
								}
						}
						break;

				default:
						break;
				}
		}
}

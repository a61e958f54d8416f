/*
 * Fills three sprite-font labels: the title and subtitle from inspector strings once at Start, and
 * the credit count whenever setCreditsCount is called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class IntroStageScript : MonoBehaviour
{
		//titleText
		public string stageTitleText;
		//subtitleText
		public string stageSubtitleText;
		//numOfCredits
		public int numOfCredits;
		
		public exSpriteFont titleSpriteFont;

		public exSpriteFont subTitleSpriteFont;

		public exSpriteFont creditsCountSpriteFont;

		// Use this for initialization
		void Start ()
		{
				titleSpriteFont.text = stageTitleText;
				subTitleSpriteFont.text = stageSubtitleText;
		}

		public void setCreditsCount (int count)
		{
				// Pads to two digits: 7 shows as "07", and 123 stays "123".
				creditsCountSpriteFont.text = string.Format ("{0:00}", count);
		}
}

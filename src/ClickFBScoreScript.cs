/*
 * Drives the menu on the end-of-stage score screen. ClicklableObjectScript instances call back
 * into this delegate with click and hover events, and it matches the sender's game object against
 * the wired label, button and selector objects. A hover switches between the friends and general
 * ranking tabs, or highlights one of the continue, share and repeat options. A click either sets
 * the score manager's done flag, restarts the stage, or posts the last session's score and medals
 * to the hosting web page. The FacebookScoreScript on the same object must be found in Start
 * before any event arrives.
 */
using UnityEngine;

public class ClickFBScoreScript : ClickDelegateScript {
	/// <summary>
	/// Fetched from the same game object in Start. Every click and hover handler dereferences it
	/// without a check.
	/// </summary>
	FacebookScoreScript fbScoreManager;
	public GameObject friendsLabel;
	/// <summary>
	/// The friends and general selectors act as a pair of tabs: mouseOver keeps exactly one of them
	/// active. The continue, share and repeat selectors mark the single highlighted option.
	/// </summary>
	public GameObject friendsSeletor;
	
	public GameObject generalLabel;
	public GameObject generalSeletor;

	public GameObject continueLabel;
	public GameObject continueButton;
	public GameObject continueSeletor;

	public GameObject shareLabel;
	public GameObject shareButton;
	public GameObject shareSeletor;
	
	public GameObject repeatLabel;
	public GameObject repeatButton;
	public GameObject repeatSeletor;

	void Start () {
		this.fbScoreManager = GetComponent<FacebookScoreScript>();
	}

	public void changeTopRank(ClicklableObjectScript sender) {

	}
	
	public override void clicked (ClicklableObjectScript sender)
	{

		// The label and the button sprite of an option both trigger the same action, so either one
		// can be hit.
		if ( sender.gameObject == continueLabel || sender.gameObject == continueButton){

			// Only raises the flag on the score manager. Nothing else happens here, so whatever
			// reads hasDone decides the next step.
			this.fbScoreManager.hasDone = true;
		}
		else if ( sender.gameObject == repeatLabel || sender.gameObject == repeatButton)
		{
			MainStageScript.instance.restartStage();
		}
		else if ( sender.gameObject == shareLabel || sender.gameObject == shareButton)
		{

			// Example: totalCounts 1250 with the score and master medals but not the combo medal
			// gives "1250" and "101". The medal string always has three characters, in score,
			// combo, master order.
			string scoresToShare = "" + this.fbScoreManager.lastSession.totalCounts;
			string medalsToShare = "";


			if ( this.fbScoreManager.lastSession.hasScoreMedal) medalsToShare += "1";
			else medalsToShare += "0";

			if ( this.fbScoreManager.lastSession.hasComboMedal) medalsToShare += "1";
			else medalsToShare += "0";

			if ( this.fbScoreManager.lastSession.hasMasterMedal) medalsToShare += "1";
			else medalsToShare += "0";

			
			// Application.ExternalCall invokes the JavaScript function postOnWall on the page
			// hosting the web player, passing both strings as arguments.
			Application.ExternalCall("postOnWall",scoresToShare,medalsToShare);

		}
	}

	/// <summary>
	/// Resets only the three bottom options to white with their selectors hidden. The friends and
	/// general tabs are left untouched.
	/// </summary>
	public void clearOptions()
	{
		continueSeletor.SetActive(false);
		shareSeletor.SetActive(false);
		repeatSeletor.SetActive(false);
		
		continueLabel.GetComponent<exSpriteFont>().botColor = Color.white;
		continueLabel.GetComponent<exSpriteFont>().topColor = Color.white;
		continueButton.GetComponent<exSprite>().color = Color.white;
		
		shareLabel.GetComponent<exSpriteFont>().botColor = Color.white;
		shareLabel.GetComponent<exSpriteFont>().topColor = Color.white;
		shareButton.GetComponent<exSprite>().color = Color.white;
		
		repeatLabel.GetComponent<exSpriteFont>().botColor = Color.white;
		repeatLabel.GetComponent<exSpriteFont>().topColor = Color.white;
		repeatButton.GetComponent<exSprite>().color = Color.white;
	}
	
	public override void mouseOver (ClicklableObjectScript sender)
	{
		if ( sender.gameObject == friendsLabel){
			// Hovering the tab that is already selected does nothing, so the ranking refresh runs
			// only when the view actually switches tabs.
			if ( !friendsSeletor.activeInHierarchy )
			{
				fbScoreManager.updateFriendsTopRank();

				friendsLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
				friendsLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;

				generalLabel.GetComponent<exSpriteFont>().botColor = Color.white;
				generalLabel.GetComponent<exSpriteFont>().topColor = Color.white;
			
				generalSeletor.SetActive(false);
				friendsSeletor.SetActive(true);
			}
		}
		else if ( sender.gameObject == generalLabel){
			if ( ! generalSeletor.activeInHierarchy )
			{
				fbScoreManager.updateGeneralTopRank();

				generalLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
				generalLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;	

				friendsLabel.GetComponent<exSpriteFont>().botColor = Color.white;
				friendsLabel.GetComponent<exSpriteFont>().topColor = Color.white;

				generalSeletor.SetActive(true);
				friendsSeletor.SetActive(false);
			}
		}
		else if ( sender.gameObject == continueLabel || sender.gameObject == continueButton)
		{
			// Clearing first ensures that only one option stays yellow and only one selector is
			// visible.
			clearOptions();
			continueLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
			continueLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;
			continueButton.GetComponent<exSprite>().color = Color.yellow;
			
			continueSeletor.SetActive(true);
		}
		else if ( sender.gameObject == shareLabel || sender.gameObject == shareButton)
		{
			clearOptions();
			shareLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
			shareLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;
			shareButton.GetComponent<exSprite>().color = Color.yellow;
			
			shareSeletor.SetActive(true);
		}
		else if ( sender.gameObject == repeatLabel || sender.gameObject == repeatButton)
		{
			clearOptions();
			repeatLabel.GetComponent<exSpriteFont>().botColor = Color.yellow;
			repeatLabel.GetComponent<exSpriteFont>().topColor = Color.yellow;
			repeatButton.GetComponent<exSprite>().color = Color.yellow;
			
			repeatSeletor.SetActive(true);
		}
		else
		{
			// Hovering any other sprite routed to this delegate drops the option highlight.
			clearOptions();
		}
	}
	
	
}

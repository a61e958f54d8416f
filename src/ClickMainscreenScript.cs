/*
 * Routes click and hover events from the main menu's clickable sprites to the MainScreenScript on
 * the same object. It compares the sender against that script's button objects and calls the
 * matching pressed or select method.
 */
using UnityEngine;

public class ClickMainscreenScript : ClickDelegateScript {
	public MainScreenScript mainscreen;

	// Use this for initialization
	void Start () {
		// Overwrites whatever reference was assigned in the inspector with the component found on
		// this game object.
		mainscreen = this.GetComponent<MainScreenScript>();
	}

	public override void clicked (ClicklableObjectScript sender)
	{

		if ( sender.gameObject == mainscreen.about){
			mainscreen.pressedAbout();
		}
		else if ( sender.gameObject == mainscreen.newGame)
		{
			mainscreen.pressedNewGame();
			// After the new game action, the new game entry is also marked as selected.
			mainscreen.selectNewGame();
		}
		else if ( sender.gameObject == mainscreen.controls)
		{
			mainscreen.pressedControls();
		}
		else if ( sender.gameObject == mainscreen.scores)
		{
			mainscreen.pressedScores();
		}
		else if ( sender.gameObject == mainscreen.settings)
		{
			mainscreen.pressedSettings();
		}
		else if ( sender.gameObject == mainscreen.book)
		{
			mainscreen.pressedBook();
		}
	}

	public override void mouseOver (ClicklableObjectScript sender)
	{
		if ( sender.gameObject == mainscreen.about){
			mainscreen.selectAbout();
		}
		else if ( sender.gameObject == mainscreen.newGame)
		{
			mainscreen.selectNewGame();
		}
		else if ( sender.gameObject == mainscreen.controls)
		{
			mainscreen.selectControls();
		}
		else if ( sender.gameObject == mainscreen.scores)
		{
			mainscreen.selectScores();
		}
		else if ( sender.gameObject == mainscreen.settings)
		{
			mainscreen.selectSetup();
		}
		else if ( sender.gameObject == mainscreen.book)
		{
			mainscreen.selectBook();
		}
	}

	/// <summary>
	/// Leaving a button changes nothing, so the last hovered entry stays selected.
	/// </summary>
	public override void mouseOut (ClicklableObjectScript sender)
	{
	
	}
}

/*
 * Forwards click and hover events from the origami book screen to OrigamiBookManagerScript.
 * Navigation buttons are matched by reference. Anything else is searched for among the manager's
 * entries, and its index is passed on.
 */
using UnityEngine;

public class ClickOrigamiBookScript : ClickDelegateScript {
	public OrigamiBookManagerScript origamiBookManager;

	/// <summary>
	/// Remembers the last object a hover was handled for. The entry sprites report hover every
	/// frame, so this keeps Select calls from repeating.
	/// </summary>
	public GameObject lastHoveredObject;

	// Use this for initialization
	void Start () {
		this.origamiBookManager = GetComponent<OrigamiBookManagerScript>();
		this.lastHoveredObject = null;
	}
	
	public override void clicked (ClicklableObjectScript sender)
	{
		if ( sender.gameObject == this.origamiBookManager.backMenuButton)
		{
			this.origamiBookManager.pressedBackToMainMenu();
		}
		else if ( sender.gameObject == this.origamiBookManager.upSelect)
		{
			this.origamiBookManager.pressedPreviousEntries();
		}
		else if ( sender.gameObject == this.origamiBookManager.downSelect)
		{
			this.origamiBookManager.pressedNextEntries();
		}
		else if ( sender.gameObject == this.origamiBookManager.actionButton)
		{
			this.origamiBookManager.pressedActionButton();
		}
		else
		{
			// Linear search through the entries. The first entry whose game object matches
			// receives the press, and a sender that matches none is ignored.
			for ( int i = 0; i < origamiBookManager.entries.Length; i++)
			{
				if ( sender.gameObject == origamiBookManager.entries[i].gameObject){
					origamiBookManager.pressedEntry(i);
					break;
				}
			}
		}
	}

	public override void mouseOver (ClicklableObjectScript sender)
	{
		// Repeated hover reports for the same object stop here, so each Select method runs once
		// per change of hovered object.
		if ( sender.gameObject == this.lastHoveredObject) return;

		if ( sender.gameObject == this.origamiBookManager.backMenuButton)
		{
			this.origamiBookManager.SelectBackMenu();
		}
		else if ( sender.gameObject == this.origamiBookManager.upSelect)
		{
			this.origamiBookManager.SelectPreviousPage();
		}
		else if ( sender.gameObject == this.origamiBookManager.downSelect)
		{
			this.origamiBookManager.SelectNextPage();
		}
		else if ( sender.gameObject == this.origamiBookManager.actionButton)
		{
			this.origamiBookManager.SelectActionButton();
		}
		else
		{
			for ( int i = 0; i < origamiBookManager.entries.Length; i++)
			{
				if ( sender.gameObject == origamiBookManager.entries[i].gameObject){
					origamiBookManager.SelectEntry(i,true);
					break;
				}
			}
		}

		// Recorded even when the sender matched nothing, so a later hover back onto the previous
		// object is handled again.
		lastHoveredObject = sender.gameObject;


	}
}

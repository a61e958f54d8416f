/*
 * Entry variant that relies on Unity's collider mouse callbacks instead of the base polling.
 */
using UnityEngine;

public class ClicklableOrigamiEntryScript : ClicklableObjectScript {

	// Update is called once per frame
	void Update () {
		base.Update();
	}

	protected override bool hasTouched(Vector3 point)
	{
		// Returning false means base Update never reports a click or hover. OnMouseOver fires
		// every frame while over the collider, and OnMouseDown fires on press.
		return false;
	}

	void OnMouseOver()
	{
		clicklableDelegate.GetComponent<ClickDelegateScript>().mouseOver(this);
	}

	void OnMouseDown()
	{
		clicklableDelegate.GetComponent<ClickDelegateScript>().clicked(this);
	}
}

/*
 * Base clickable sprite. Each frame it tests the mouse's world position against its own bounds and
 * reports to the ClickDelegateScript on clicklableDelegate. Subclasses replace hasTouched to
 * change the hit test.
 */
using UnityEngine;

public class ClicklableObjectScript : MonoBehaviour {
	public GameObject clicklableDelegate;
	bool mouseOver;
	// Use this for initialization
	void Start () {
		this.mouseOver = false;
	}

	public Vector3 getUserClick()
	{
		// Casting to Vector2 drops the depth, so the returned point has z equal to 0.
		Vector2 mouse = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		return mouse;
	}

	virtual protected bool hasTouched(Vector3 point)
	{
		// The sprite's bounding rect is local, so the point is shifted by the object's position
		// before the test.
		return GetComponent<exSpriteBase>().boundingRect.Contains(point - this.transform.position);
	}

	// Update is called once per frame
	public void Update () {
		// A click is reported on the frame the left button is released over the sprite. On that
		// frame the hover state is not updated.
		if (Input.GetMouseButtonUp(0)){
			Vector3 point = this.getUserClick();
			bool touched = this.hasTouched(point);
			if ( touched ) clicklableDelegate.GetComponent<ClickDelegateScript>().clicked(this);
		}
		else {
			Vector3 point = this.getUserClick();
			bool touched = this.hasTouched(point);
			
			if ( touched ) {
				// The mouseOver flag turns continuous hovering into single enter and exit events:
				// mouseOver fires once on entry, mouseOut once on leaving.
				if ( !this.mouseOver )
				{
					clicklableDelegate.GetComponent<ClickDelegateScript>().mouseOver(this);
					this.mouseOver = true;
				}
			}
			else
			{
				if ( this.mouseOver ) {
					clicklableDelegate.GetComponent<ClickDelegateScript>().mouseOut(this);
					this.mouseOver = false;
				}
			}
		}
	}

}

/*
 * Clickable whose hit test uses the renderer's world-space bounds instead of the sprite rect.
 */
using UnityEngine;

public class ClicklableSpriteScript : ClicklableObjectScript {

	// Update is called once per frame
	void Update () {
		base.Update ();
	}

	public bool hardCheck(Vector3 point)
	{
		// Only x and y are compared, and the bounds edges count as inside.
		Vector3 max = GetComponent<Renderer>().bounds.max;
		Vector3 min = GetComponent<Renderer>().bounds.min;
		
		if (max.x >= point.x && min.x <= point.x && max.y >= point.y && min.y <= point.y) return true;
		return false;
	}

	protected override bool hasTouched(Vector3 point)
	{
		return this.hardCheck(point);
	}


}

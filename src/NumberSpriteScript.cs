/*
 * Number display that writes to an exSpriteFont instead of a GUIText, with no shadow handling.
 */
using UnityEngine;

public class NumberSpriteScript : NumberTextScript {
	

	public void FixedUpdate()
	{
		base.FixedUpdate();

	}
		
	public override void setNewText(int newValue)
	{
		exSpriteFont sprite = this.GetComponent<exSpriteFont>();

		// Any non-empty format gives a three-digit zero-padded value, for example 7 shown as 007.
		if ( format != "")
		{
			sprite.text = string.Format("{0:000}", newValue);

		}
		else
		{
			sprite.text = "" + newValue.ToString();
		}
	}
	
}

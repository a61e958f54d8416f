/*
 * Debug display for the first four joystick buttons: each frame it tints sprite bot0 to bot3 red
 * while JoystickButton0 to 3 is held and white otherwise.
 */
using UnityEngine;
using exSpriteBehaviours;
using exSpriteWorkbench;
using exSpriteFSM;
using exSpriteUI;

public class OuyaControlScript: MonoBehaviour
{
	public exSprite bot0; 
	public exSprite bot1; 
	public exSprite bot2;
	public exSprite bot3; 
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		 
		// GetKey is true on every frame the button stays down, so the tint follows the hold, not
		// the press.
		if(Input.GetKey (KeyCode.JoystickButton0))
			bot0.color = Color.red;
		else
			bot0.color = Color.white;

		if(Input.GetKey (KeyCode.JoystickButton1))
			bot1.color = Color.red;
		else
			bot1.color = Color.white;

		if(Input.GetKey (KeyCode.JoystickButton2))
			bot2.color = Color.red;
		else
			bot2.color = Color.white;

		if(Input.GetKey (KeyCode.JoystickButton3))
			bot3.color = Color.red;
		else
			bot3.color = Color.white;
		
	}
}

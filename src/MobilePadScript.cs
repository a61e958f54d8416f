/*
 * Holds references to the mobile fire button and the two touch pad variants.
 */
using UnityEngine;

public class MobilePadScript : MonoBehaviour {
	public TouchableSpriteScript fireButton;
	public CustomTouchPadScritpt noTouchPad;
	public CustomTouchPadScritpt circlePad;
}

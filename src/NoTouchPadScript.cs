/*
 * Touch pad variant that turns axis into a discrete direction. Start destroys its own game object,
 * so it only exists for its first frame.
 */
using UnityEngine;

public class NoTouchPadScript : CustomTouchPadScritpt {
	static float LIMIAR_AXIS = 0.9f;
	public TouchableSpriteScript ATouchable;
	public TouchableSpriteScript BTouchable;
	public Vector2 lastMove;
	public Vector2 delta;

	public Vector2 discreteAxis{
		get {
			float x = 0;
			float y = 0;
			// Each component becomes 1 or -1 only beyond 0.9 in magnitude. Example: axis (0.95,
			// 0.31) gives (1, 0), and a diagonal such as (0.71, 0.71) gives (0, 0).
			if ( this.axis.x > NoTouchPadScript.LIMIAR_AXIS )
			{
				x = 1;
			}
			else if ( this.axis.x < -NoTouchPadScript.LIMIAR_AXIS )
			{
				x = -1;
			}
						
			if ( this.axis.y > NoTouchPadScript.LIMIAR_AXIS )
			{
				y = 1;
			}
			else if ( this.axis.y < -NoTouchPadScript.LIMIAR_AXIS)
			{
				y = -1;
			}

			return new Vector2(x,y);
			

		}
	}
	void Start()
	{
		this.lastMove = Vector2.zero;
		// Destroys the whole game object, not just this component.
		Destroy(this.gameObject);
	}

	void Update () {
		
	}
}

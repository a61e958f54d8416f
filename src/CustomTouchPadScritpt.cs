/*
 * On-screen virtual stick for touch input. A touch that begins near the sprite claims it by finger
 * id. While it moves, the sprite follows within maxOffset in viewport units of where the touch
 * began, and axis holds the normalized direction from the finger back to that start. On release
 * the sprite snaps home and axis returns to zero.
 */
using UnityEngine;

public class CustomTouchPadScritpt : TouchableSpriteScript {
	public Vector2 initialPosition;
	/// <summary>
	/// Home position in viewport coordinates, captured once in Start and restored by goBack.
	/// </summary>
	public Vector2 resetPosition;
	public float maxOffset;
	public bool onAction;
	public Vector2 axis;
	/// <summary>
	/// Finger id of the touch that owns the pad, or -1 when none does.
	/// </summary>
	int touchId;

	exViewportPosition viewPortPosition{
		get { return GetComponent<exViewportPosition>(); }
	}

	exSprite sprite{
		get {return GetComponent<exSprite>(); }
	}


	
	// Use this for initialization
	void Start () {
		this.initialPosition = new Vector2(this.viewPortPosition.x, this.viewPortPosition.y);
		this.resetPosition = new Vector2(this.viewPortPosition.x, this.viewPortPosition.y);
		this.axis = Vector2.zero;
		this.touchId = -1;
		startedAspect = false;
	}

	void touchBegan(Touch touch)
	{
		Vector2 touchInWorld = Camera.main.ScreenToWorldPoint(touch.position) - transform.position;
		Rect rect = GetComponent<exSprite>().boundingRect;
		float offset = rect.width*0.5f;
		// The hit area grows by half the sprite width on every side. Example: a rect 2 wide
		// becomes 4 wide and 2 units taller. A touch that begins inside it takes ownership, even
		// from a finger already holding the pad.
		Rect largerRect = new Rect(rect.x-offset, rect.y-offset,rect.width+2*offset,rect.height+2*offset);
		if (largerRect.Contains(touchInWorld))
		{
			this.touchId = touch.fingerId;
			Vector3 inZeroToOne = Camera.main.ScreenToViewportPoint(touch.position);
			this.initialPosition = inZeroToOne;
			this.onAction = true;
		}
	}

	void touchMoved(Touch touch)
	{
		if (touch.fingerId != this.touchId) return;
		
		Vector3 inZeroToOne = Camera.main.ScreenToViewportPoint(touch.position);

		// Both coordinates are clamped to a square of half-size maxOffset around the start point,
		// so the sprite cannot drift further than that.
		float newX = Mathf.Clamp(inZeroToOne.x, this.initialPosition.x - this.maxOffset, this.initialPosition.x+this.maxOffset);
		float newY = Mathf.Clamp(inZeroToOne.y, this.initialPosition.y - this.maxOffset, this.initialPosition.y+this.maxOffset);
		
		this.viewPortPosition.x = newX;
		this.viewPortPosition.y = newY;

		Vector2 fingerCurrent = new Vector2(newX, newY);
	
		// The difference is start minus finger, so axis points opposite the drag. Example: start
		// (0.5, 0.5), finger clamped to (0.55, 0.5) gives diff (-0.05, 0) and axis (-1, 0). With
		// no movement, diff is zero and axis is zero.
		Vector2 diff = this.initialPosition - fingerCurrent;
		this.axis = diff.normalized;
	}

	void touchEnded(Touch touch)
	{
		if (touch.fingerId != this.touchId) return;
		this.touchId = -1;
		this.onAction = false;
		this.goBack();
	}
	// Update is called once per frame
	void Update () {
		if ( !startedAspect )
		{
			this.sprite.scale = new Vector2( 1.6f / MainStageScript.OLD_ASPECT, 1);
			this.startedAspect = true;
		}

		// Stationary is handled like Moved so axis is recomputed every frame the finger is held.
		// Canceled releases the pad just like Ended.
		foreach (Touch touch in Input.touches)
		{
			switch (touch.phase)
			{
			case TouchPhase.Began:
				this.touchBegan( touch );
				break;
			case TouchPhase.Moved:
				if (this.onAction) this.touchMoved(touch);
				break;
			case TouchPhase.Stationary:
				if (this.onAction) this.touchMoved(touch);
				break;
			case TouchPhase.Ended:
				if (this.onAction) this.touchEnded(touch);
				break;
			case TouchPhase.Canceled:
				if (this.onAction) this.touchEnded(touch);
				break;
			default:
				break;
			}
		}

		if ( this.onAction)
		{
			// Opacity is 0.54 while held and 0.27 otherwise. The comparison skips reassigning the
			// color when it is already correct.
			if ( this.sprite.color.a != 0.54f) this.sprite.color = new Color(1,1,1, 0.54f);
		}
		else
		{
			if ( this.sprite.color.a != 0.27f) this.sprite.color = new Color(1,1,1,0.27f);
		}


	}

	void goBack(){
		this.axis = Vector2.zero;
		this.viewPortPosition.x = this.resetPosition.x;
		this.viewPortPosition.y = this.resetPosition.y;
	}


	  
}

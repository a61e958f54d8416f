/*
 * Shows one letter of a strip texture by shifting the material's horizontal texture offset in
 * steps of letterPercentSize. A mouse drag inside the sprite scrolls the offset freely and tracks
 * the nearest letter in letterIndex. Releasing the button, the arrow keys or the joystick snap the
 * offset to letterIndex through reposition.
 */
using UnityEngine;

public class DragableAlphaScript : BaseSprite {
	public bool isDragging=false;
	public Vector2 lastPointPosition;
	public float speed;
	private Vector2 lastOffset;
	public float letterPercentSize;
	public int letterIndex;
	
	// Use this for initialization
	void Start () {
		lastOffset=gameObject.GetComponent<Renderer>().material.mainTextureOffset;
	}
	
	private Vector2 getClick(){
		return Input.mousePosition;
	}
	
	private bool isClicking(){
		return Input.GetMouseButton(0);
	}
	
	// Update is called once per frame
	void Update () {
		if(isClicking()){
			
			var position = (Vector2)((Vector2)Camera.main.ScreenToWorldPoint(getClick()) - (Vector2)transform.position);
			// A press outside the sprite ends Update here, so keys and joystick are not read in
			// that frame.
			if(!sprite.boundingRect.Contains(position)){ return; }
			
			if(isDragging){
				Vector2 posAtual=getClick();
				Vector2 currentMovement=(lastPointPosition-posAtual);

				// The pixel delta becomes a fraction of the screen width: a 96-pixel drag to the
				// left on a 960-pixel screen gives +0.1, which is added to the offset.
				currentMovement = Camera.main.ScreenToViewportPoint(currentMovement);
				
				MoveTexture(currentMovement.x);
				
				// Offset 0.11 with letterPercentSize 0.04 gives 2.75, which rounds to letter 3.
				letterIndex = Mathf.RoundToInt(lastOffset.x / letterPercentSize);
			}
			lastPointPosition=getClick();
			isDragging=true;
		}else{
			reposition();
			isDragging=false;
		}
		
		float hor = InputMenuScript.joystickHorizontalAxis();

		var isMovingLeft  = hor < 0 || Input.GetKeyDown(KeyCode.LeftArrow);
		var isMovingRight = hor > 0 || Input.GetKeyDown (KeyCode.RightArrow);

		if(isMovingLeft){
			letterIndex--;
			reposition();
		}else if(isMovingRight){
			letterIndex++;
			reposition();
		}
	}

	public float GetPercentSpeed(float speed){
		return speed / this.sprite.width;
	}

	public void sincronizeLetter(int letterIndex){
		this.letterIndex = letterIndex;
		reposition ();
	}

	public void reposition(){
		lastPointPosition=Vector2.zero;
		Vector2  desiredOffset=new Vector2(letterIndex*letterPercentSize,lastOffset.y);
		gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",desiredOffset);
		lastOffset=desiredOffset;
	}
	
	public void MoveTexture(float speed){
		lastOffset+=Vector2.right*speed;
		gameObject.GetComponent<Renderer>().material.SetTextureOffset("_MainTex",lastOffset);
	}
}

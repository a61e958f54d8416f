/*
 * Horizontal 0 to 1 slider. value is changed by dragging the header sprite or, while isSelected,
 * by arrow keys or the joystick axis. The header position and the clip width are rebuilt from
 * value every frame.
 */
using UnityEngine;

public class SliderScript : MonoBehaviour {
	public float value;
	public GameObject header;

	public GameObject boxSlider;
	
	public exClipping clip;
	public bool isSelected;

	public bool isDragging;
	public bool isActive;
	public float ratio;

	/// <summary>
	/// The track length is the clip width read at Start. The header x for value 0 is that length to
	/// the left of the header's starting position, so the header is expected to start at the full
	/// end.
	/// </summary>
	float maxWidth;
	float minHeaderX;

	public Vector2 lastPointPosition;
	exSprite headerSprite;

	public AudioSource audioSource;

	// Use this for initialization
	void Start () {
		this.maxWidth = this.clip.width;
		this.minHeaderX = this.header.transform.position.x - this.maxWidth;
		headerSprite = header.GetComponent<exSprite>();
	}

	Vector2 getClick(){
		return Input.mousePosition;
	}

	bool isClicking()
	{
		return Input.GetMouseButton(0);
	}

	public void reposition()
	{
		this.lastPointPosition = Vector2.zero;
	}
	
	// Update is called once per frame
	void Update () {
		// isActive survives one extra frame after release. On the release frame isDragging is
		// still true, and it is cleared only at the start of the following Update.
		if ( !isDragging && isActive){
			isActive = false;	
		}

		if (this.isClicking() ){
			Vector2 point = Camera.main.ScreenToWorldPoint(this.getClick()) - this.header.transform.position;
			// A press must begin on the header. Once dragging, the pointer may leave the header
			// and still move it.
			if ( !this.headerSprite.boundingRect.Contains(point) &&  !this.isDragging){
				return;
			}

			if ( this.isDragging ) {
					Vector2 currentPosition = Camera.main.ScreenToWorldPoint(this.getClick());
					Vector2 lastMove = this.lastPointPosition - currentPosition;

					// value moves by horizontal pointer travel divided by track length. Example:
					// maxWidth 4 and a drag of 1 world unit to the right adds 0.25, clamped to the
					// range 0 to 1.
					this.value -= lastMove.x/maxWidth;
					this.value = this.value > 1 ? 1 : this.value;
					this.value = this.value < 0 ? 0 : this.value;
			}
			this.lastPointPosition = Camera.main.ScreenToWorldPoint(this.getClick());
			this.isDragging = true;
			this.isActive = true;

		}
		else{
			this.reposition();
			this.isDragging = false;
		}

		if ( this.isSelected ){
			float inputAxis = InputMenuScript.joystickHorizontalAxis();
			// Arrow keys override the joystick reading with a full step for that frame. Each step
			// adds ratio times the input.
			if ( Input.GetKeyDown(KeyCode.RightArrow) ) {
				inputAxis = 1;
			}
			else if ( Input.GetKeyDown(KeyCode.LeftArrow) ){
				inputAxis = -1;
			}
		
			if ( !Equals(inputAxis,0f) && this.audioSource ) this.audioSource.Play();

			
			this.value += inputAxis*this.ratio;
			this.value = this.value > 1 ? 1 : this.value;
			this.value = this.value < 0 ? 0 : this.value;

		}

		// The clip shows the filled part of the slider, and the header moves to the matching
		// position.
		this.clip.width = this.value*this.maxWidth;
		this.header.transform.position = new Vector3(this.minHeaderX+this.value*this.maxWidth, this.header.transform.position.y, this.header.transform.position.z);

	}
	

	
	/// <summary>
	/// Tests the header's rect first and then the slider box's, each relative to that object's own
	/// position.
	/// </summary>
	public bool hasClicked()
	{
		Vector2 point = Camera.main.ScreenToWorldPoint(this.getClick()) - this.header.transform.position;
		exSprite sliderSprite = this.boxSlider.GetComponent<exSprite>();
		if ( this.headerSprite.boundingRect.Contains(point ) ) return true;
		point = Camera.main.ScreenToWorldPoint(this.getClick()) - sliderSprite.transform.position;
		if ( sliderSprite.boundingRect.Contains(point ) ) return true;

		return false;
					
	}
	
	public bool hasActive()
	{
		return this.isActive;
	}
}

/*
 * Tests the mouse pointer against this object's exSprite bounding rect, measured relative to the
 * transform position. Update checks every frame for a button release and stores the outcome in
 * isTouched. hasTouch and getTouchPosition answer on demand, for a held button or for the current
 * pointer.
 */
using UnityEngine;

public class TouchableSpriteScript : MonoBehaviour {
	public bool isTouched;
	public bool startedAspect;
	// Use this for initialization
	void Start () {
		startedAspect = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		touched ();
	}
	
	public bool touched(){

		
		if (Input.GetMouseButtonUp (0)) {
			Vector2 touchedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);		
			// isTouched is written only on the frame the left button is released, so it keeps its
			// last value between releases.
			isTouched = (((exPlane)GetComponent<exSprite>()).boundingRect.Contains(touchedPosition - (Vector2)this.transform.position));
			
		}		
		return false;
	}
	
	public bool hasTouch(){
		Vector2 touchedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if (Input.GetMouseButton (0)) {
			if(((exPlane)GetComponent<exSprite>()).boundingRect.Contains(touchedPosition - (Vector2)this.transform.position)){
				return true;
                
			}
		}
		
		
		return false;
	}
	public bool hasTouch(Touch touch){
		Vector2 touchedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		
		if (Input.GetMouseButton (0)) {
			if(((exPlane)GetComponent<exSprite>()).boundingRect.Contains(touchedPosition - (Vector2)this.transform.position)){
				return true;
                
			}
		}
		
		
		return false;
	}
	
	public Vector2 getTouchPosition(){
		Vector2 touchedPosition = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		if(((exPlane)GetComponent<exSprite>()).boundingRect.Contains(touchedPosition - (Vector2)this.transform.position)){
			return Camera.main.ScreenToWorldPoint(Input.mousePosition);
		}else{
			// Outside the bounds the caller gets Vector2.zero, the same value as a hit exactly at
			// the world origin.
			return Vector2.zero;
		}
	}
}

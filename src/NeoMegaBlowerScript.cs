/*
 * Wider blast variant that keeps the base setup and collision handling but replaces the scale and
 * state logic. The spiral sprite shrinks only horizontally and is hidden below 0.1 x scale. ATTACK
 * begins when that scale reaches 0, not after a distance test. The unroll distance is capped, and
 * the edge clip is measured from the edge object's clip rect origin.
 */
using UnityEngine;

public class NeoMegaBlowerScript : NeoBlowerScript {
	
	// Use this for initialization
	public NeoMegaBlowerScript () {}
	
	public override void updateScale(float i){
		Vector3 scale = spiralSprite.transform.localScale;
		// Only x changes, clamped to 0..1, so the spiral flattens instead of shrinking evenly.
		scale = new Vector3 (Mathf.Clamp (scale.x + i, 0.0f, 1.0f), scale.y, scale.z);
		spiralSprite.transform.localScale = scale;
	}
	
	public override void updateState (float deltaTime) {
		switch (currentState) {
		case evStates.NONE:
			break;
		case evStates.ATTACK:
			timer += deltaTime;
			if(timer > attackDuration){
				changeState(evStates.ROLL);
			}
			break;
		case evStates.ROLL:
			spiralObject.transform.Translate (new Vector3 (-unfoldingSpeed, 0, 0) * deltaTime);
			clippingObject.rectBounds.width = minWidth + spiralObject.transform.localPosition.x;	
			spiralSprite.transform.localPosition = new Vector3(clippingObject.rectBounds.width - minWidth, spiralSprite.transform.localPosition.y, spiralSprite.transform.localPosition.z);
			bodyObject.GetComponent<BoxCollider>().size = new Vector3(Mathf.Clamp(spiralObject.transform.localPosition.x, 0.0f, 800),
			                                                          bodyObject.GetComponent<BoxCollider>().size.y,
			                                                          bodyObject.GetComponent<BoxCollider>().size.z);
			bodyObject.GetComponent<BoxCollider>().center = new Vector3(Mathf.Clamp(-bodySpriteWidth/2 + minWidth + spiralObject.transform.localPosition.x/2, -1000, 11),
			                                                            bodyObject.GetComponent<BoxCollider>().center.y,
			                                                            bodyObject.GetComponent<BoxCollider>().center.z);
			updateScale(scalingSpeed * deltaTime);
			// While rolling back, the sprite reappears once its x scale has grown past 0.1.
			if(!spiralSprite.GetComponent<SpriteRenderer>().enabled){
				if(spiralSprite.transform.localScale.x > 0.1f){
					spiralSprite.GetComponent<SpriteRenderer>().enabled = true;
				}
			}
			if(spiralObject.transform.localPosition.x <= 0) {
				spiralObject.transform.localPosition = new Vector3(0, 0, -0.1f);
				clippingObject.rectBounds.width = minWidth;
				onDestroyShot ();
			}
			
			if(clippingEdgeObject.rectBounds.width > 0) {
				float val = clippingEdgeObject.rectBounds.width;
				val = Mathf.Clamp(val - unfoldingSpeed * deltaTime, 0, 600);
				clippingEdgeObject.rectBounds.width = val;	
			}
			else if (edgeCollider.enabled){
				edgeCollider.enabled = false;
			}
			break;
		case evStates.UNROLL:
			spiralObject.transform.Translate (new Vector3 (unfoldingSpeed, 0, 0) * deltaTime);
			// Clamping right after the move keeps the spiral within local x 0..949, however far
			// one frame would carry it.
			spiralObject.transform.localPosition = new Vector3(Mathf.Clamp(spiralObject.transform.localPosition.x, 0.0f, 949),
			                                                   spiralObject.transform.localPosition.y, 
			                                                   spiralObject.transform.localPosition.z);
			clippingObject.rectBounds.width = minWidth + spiralObject.transform.localPosition.x;		
			spiralSprite.transform.localPosition = new Vector3(clippingObject.rectBounds.width - minWidth, spiralSprite.transform.localPosition.y, spiralSprite.transform.localPosition.z);
			
			bodyObject.GetComponent<BoxCollider>().size = new Vector3(Mathf.Clamp(spiralObject.transform.localPosition.x, 0.0f, 800),
			                                                          bodyObject.GetComponent<BoxCollider>().size.y,
			                                                          bodyObject.GetComponent<BoxCollider>().size.z);
			
			bodyObject.GetComponent<BoxCollider>().center = new Vector3(Mathf.Clamp(-bodySpriteWidth/2 + minWidth + spiralObject.transform.localPosition.x/2, -1000, 11),
			                                                            bodyObject.GetComponent<BoxCollider>().center.y,
			                                                            bodyObject.GetComponent<BoxCollider>().center.z);

			updateScale(-scalingSpeed * deltaTime);
			// The sprite is hidden below 0.1 x scale. For example, at scalingSpeed 0.5 starting
			// from scale 1, this happens after about 1.8 seconds.
			if(spiralSprite.GetComponent<SpriteRenderer>().enabled){
				if(spiralSprite.transform.localScale.x < 0.1f){
					spiralSprite.GetComponent<SpriteRenderer>().enabled = false;
				}
			}
			// An x scale of 0 starts ATTACK. This check runs before the edge test below, so the
			// forced 0 at the end of this case takes effect on the next frame.
			if(spiralSprite.transform.localScale.x <= 0f){
				changeState(evStates.ATTACK);
				
			} else if (spiralObject.transform.position.x > edgeObject.transform.position.x + clippingEdgeObject.rectBounds.x){
				// The edge clip width is the spiral's distance past the edge object's position
				// plus the clip rect's x.
				clippingEdgeObject.rectBounds.width = spiralObject.transform.position.x  - (edgeObject.transform.position.x + clippingEdgeObject.rectBounds.x) ;
				
				if(!edgeCollider.enabled){
					edgeCollider.enabled = true;
				}				
			}

			// Once the sprite is past the edge's center by half the edge width, its x scale is
			// forced to 0, which starts ATTACK on the next update.
			if(spiralSprite.transform.position.x > edgeObject.transform.position.x + edgeSpriteWidth/2){
				spiralSprite.transform.localScale = new Vector3(0f, 1f, 1f);
			}
			break;
		}
	}
}

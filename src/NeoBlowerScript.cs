/*
 * Blast shot that unrolls from the cannon, holds, and rolls back. Each shot update first pins the
 * object to the player plus offsetToPlayer, then runs the state machine. UNROLL moves the spiral
 * outward, widens the body clip and body collider with it, and shrinks the spiral sprite. Once the
 * spiral is past the body and edge widths, the state becomes ATTACK, which waits attackDuration.
 * ROLL, entered on timeout or on an enemy hit, reverses these steps and destroys the shot when the
 * spiral returns to x 0. onPrepareShot restores the starting layout.
 */
using UnityEngine;
using System.Collections;

public class NeoBlowerScript : BaseShotScript {

	public enum evStates {NONE, UNROLL, ATTACK, ROLL};
	public evStates currentState;
	//Velocidade em que o sopro está aumentando e diminuindo
	public float unfoldingSpeed;
	public float scalingSpeed;
	//espiral que sai do canhão
	public GameObject spiralObject;
	public GameObject spiralSprite;
	//Sprite que sai do cenhão
	public GameObject bodyObject;
	//Borda do sopro
	public GameObject edgeObject;
	//Corte dos dois Objetos
	public SpriteClipperScript clippingObject;
	public SpriteClipperScript clippingEdgeObject;
	protected Collider edgeCollider;
	//Tamanho da largura do Sprite
	protected float bodySpriteWidth;
	protected float edgeSpriteWidth;
	//offset do objeto em relação ao player
	public Vector3 offsetToPlayer;
	protected Vector3 startSpiralPosition;
	protected Rect edgeClipperRect;
	//Tempo de duração que o sopro ataca o inimigo
	public float attackDuration;
	protected float timer;
	protected float minWidth = 44;
	// Use this for initialization
	private void Start () {
		init ();
	}

	public override void init () {
		base.init ();
		edgeSpriteWidth = edgeObject.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		bodySpriteWidth = bodyObject.GetComponent<SpriteRenderer> ().sprite.bounds.size.x;
		// The second BoxCollider on the body serves as the edge collider. It is enabled during
		// UNROLL once the spiral passes the body, and disabled when the edge clip closes in ROLL.
		edgeCollider = bodyObject.GetComponents<BoxCollider> () [1];
		startSpiralPosition = spiralObject.transform.localPosition;
		edgeClipperRect = clippingEdgeObject.rectBounds;
		onPrepareShot ();
		dh = new System.Collections.ArrayList ();
	}

	public override void onPrepareShot(){
		base.onPrepareShot ();
		
		edgeCollider.enabled = false;
		clippingObject.rectBounds.width = spiralObject.transform.localPosition.x;
		// The scale rate spreads the spiral's shrink from 1 to 0 over the body width plus the edge
		// width. For example, speed 300 over widths 500 and 100 gives 0.5 per second, or two
		// seconds of travel.
		scalingSpeed = unfoldingSpeed / (bodySpriteWidth + edgeSpriteWidth);
		spiralObject.transform.localPosition = startSpiralPosition;
		spiralSprite.transform.localScale = Vector3.one;
		clippingEdgeObject.rectBounds = edgeClipperRect;
		if (enemiesCollided != null) {
			enemiesCollided.Clear();
		}
		changeState (evStates.UNROLL);
	}

	protected void changeState (evStates newState) {
		if (!newState.Equals (currentState)) {
			currentState = newState;
			switch (currentState) {
			case evStates.NONE:
				break;
			case evStates.ROLL:
				break;
			case evStates.ATTACK:
				timer = 0;
				break;
			case evStates.UNROLL:
				break;
			}
		}
	}

	public virtual void updateScale(float i){
		Vector3 scale = spiralSprite.transform.localScale;
		scale = new Vector3 (Mathf.Clamp (scale.x + i, 0.0f, 1.0f), Mathf.Clamp (scale.y + i, 0.0f, 1.0f), scale.z);
		spiralSprite.transform.localScale = scale;
	}

	public virtual void updateState (float deltaTime) {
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
			// The body clip width is minWidth plus the spiral's local x. The spiral sprite is
			// placed at that width minus minWidth, which equals the spiral's x.
			clippingObject.rectBounds.width = minWidth + spiralObject.transform.localPosition.x;	
			spiralSprite.transform.localPosition = new Vector3(clippingObject.rectBounds.width - minWidth, spiralSprite.transform.localPosition.y, spiralSprite.transform.localPosition.z);
			// The body collider width follows the spiral's x, clamped to 0..800. Its center x is
			// -bodySpriteWidth/2 + minWidth + x/2, capped at 11.
			bodyObject.GetComponent<BoxCollider>().size = new Vector3(Mathf.Clamp(spiralObject.transform.localPosition.x, 0.0f, 800),
			                                                          bodyObject.GetComponent<BoxCollider>().size.y,
			                                                          bodyObject.GetComponent<BoxCollider>().size.z);
			bodyObject.GetComponent<BoxCollider>().center = new Vector3(Mathf.Clamp(-bodySpriteWidth/2 + minWidth + spiralObject.transform.localPosition.x/2, -1000, 11),
			                                                            bodyObject.GetComponent<BoxCollider>().center.y,
			                                                            bodyObject.GetComponent<BoxCollider>().center.z);
			updateScale(scalingSpeed * deltaTime);
			
			// Back at the cannon, the spiral snaps to x 0, the clip closes to minWidth, and the
			// shot ends.
			if(spiralObject.transform.localPosition.x <= 0) {
				spiralObject.transform.localPosition = new Vector3(0, 0, -0.1f);
				clippingObject.rectBounds.width = minWidth;
				onDestroyShot ();
			}
			
			// The edge clip closes at unfoldingSpeed, and its collider is turned off once the
			// width reaches 0.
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
			clippingObject.rectBounds.width = minWidth + spiralObject.transform.localPosition.x;		
			spiralSprite.transform.localPosition = new Vector3(clippingObject.rectBounds.width - minWidth, spiralSprite.transform.localPosition.y, spiralSprite.transform.localPosition.z);
			
			bodyObject.GetComponent<BoxCollider>().size = new Vector3(Mathf.Clamp(spiralObject.transform.localPosition.x, 0.0f, 800),
			                                                          bodyObject.GetComponent<BoxCollider>().size.y,
			                                                          bodyObject.GetComponent<BoxCollider>().size.z);
			
			bodyObject.GetComponent<BoxCollider>().center = new Vector3(Mathf.Clamp(-bodySpriteWidth/2 + minWidth + spiralObject.transform.localPosition.x/2, -1000, 11),
			                                                            bodyObject.GetComponent<BoxCollider>().center.y,
			                                                            bodyObject.GetComponent<BoxCollider>().center.z);

			updateScale(-scalingSpeed * deltaTime);

			// ATTACK needs two things: the spiral past the body's right edge plus a full edge
			// width, and an edge clip already wider than that width. The branch below is what
			// widens the clip as the spiral travels.
			if(spiralObject.transform.position.x > bodyObject.transform.position.x +  bodySpriteWidth/2 + edgeSpriteWidth
			   && clippingEdgeObject.rectBounds.width > edgeSpriteWidth){				   

				changeState(evStates.ATTACK);

			} else if (spiralObject.transform.position.x > bodyObject.transform.position.x +  bodySpriteWidth/2){
				// Past the body's right edge, the edge clip width equals how far the spiral has
				// moved beyond that edge.
				clippingEdgeObject.rectBounds.width = spiralObject.transform.position.x  - (bodyObject.transform.position.x + bodySpriteWidth/2);

				if(!edgeCollider.enabled){
					edgeCollider.enabled = true;
				}

			}

			break;
		}
	}

	protected override void onShotUpdate (float deltaTime) {
		// Moving to the player's position each frame keeps the blast attached to the hero while it
		// runs.
		transform.position = HeroScript.player.transform.position + offsetToPlayer;
    
		updateState (deltaTime);
	}

	public override bool realizeCollision (Collider collider) {
		if (collider != null) {
			EntityScript em = collider.gameObject.GetComponent<EntityScript> ();
			// Any enemy hit switches straight to ROLL; the method returns true in every case.
			if(em is EnemyScript) {
				changeState(evStates.ROLL);
			}
		}
		return true;

	}

	public override void onDestroyShot () {
		dh.Clear ();
		bodyObject.GetComponent<TiroFilhoScript> ().enemiesCollided.Clear ();
		base.onDestroyShot ();
	}
}

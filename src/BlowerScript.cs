/*
 * Drives a spiral weapon, held at offsetToPlayer from the player, that unrolls, then rolls back
 * and recycles itself. onPrepareShot starts UNROLL. Each update moves the spiral sprite along its
 * local x, sets both clippers' width to the spiral's x, resizes the box collider and scales the
 * spiral. When the spiral passes the end of the body and edge sprites, ATTACK calls onAttack,
 * which here switches straight to ROLL, and touching an enemy also forces ROLL. ROLL ends once the
 * spiral is back at its start, and then onDestroyShot clears both hit lists and recycles the shot.
 */
using System.Collections;
using UnityEngine;

public class BlowerScript : BaseShotScript {

	public enum BlowerState
	{
		NONE,
		UNROLL,
		ATTACK,
		ROLL
	}

	public BlowerState currentState;
	public float unfoldingSpeed;
	public float scalingSpeed;
	public TiroFilhoScript bodyChildShot;
	public SpriteRenderer spiralSprite;
	public BoxCollider bodyCollider;
	public GameObject edgeObject;
	public SpriteClipperScript bodyClipper;
	public SpriteClipperScript edgeClipper;
	public Vector3 offsetToPlayer;

	/// <summary>
	/// The spiral's local position, captured in init. ROLL ends at this position and resetShot puts
	/// the spiral back here.
	/// </summary>
	protected Vector3 startSpiralPosition;
	/// <summary>
	/// World point of the viewport's top-right corner at depth 1. updateBoxCollider uses it so the
	/// collider never reaches past the screen's right edge.
	/// </summary>
	public Vector3 limitPosition;

	//Reseta os valores iniciais do objeto
	public override void resetShot()
	{
		base.resetShot();

		// dh is only created in Start or init, so a reset before either of them skips the clears.
		if(this.dh != null)
		{
			this.dh.Clear();
			this.bodyChildShot.enemiesCollided.Clear();
		}
        
		this.transform.parent = ProjectileManagerScript.instance.transform;
		this.changeState(BlowerState.NONE);
		this.spiralSprite.transform.localPosition = startSpiralPosition;
		spiralSprite.transform.localScale = new Vector2(1, 1);
		// The collider starts again as wide as the spiral's start x and is centred at half that,
		// so it spans from the local origin to the spiral.
		this.bodyCollider.size = new Vector3(this.spiralSprite.transform.localPosition.x, this.bodyCollider.size.y, this.bodyCollider.size.z);
		this.bodyCollider.center = new Vector3(this.spiralSprite.transform.localPosition.x/2, this.bodyCollider.center.y, this.bodyCollider.center.z);
	}

    public override void init()
	{
		base.init();
		// onPrepareShot does not move the spiral, so the start position recorded next is still the
		// prefab's position.
		this.onPrepareShot();
		this.startSpiralPosition = this.spiralSprite.transform.localPosition;
		this.dh = new ArrayList();
		this.limitPosition = Camera.main.ViewportToWorldPoint(Vector3.one);
	}

	public override void onPrepareShot()
	{
		base.onPrepareShot();
		this.bodyClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
		this.edgeClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
		// Scale change per second. For example, an unfoldingSpeed of 400 gives 0.5, so the spiral
		// shrinks from 1 to 0 in two seconds of UNROLL.
		this.scalingSpeed = this.unfoldingSpeed/800;
		this.transform.localPosition = this.offsetToPlayer;
        this.changeState(BlowerState.UNROLL);
    }

	protected virtual void changeState(BlowerState newState)
	{
		if(!newState.Equals(this.currentState))
		{
			this.currentState = newState;
		}
	}

	protected virtual void updateScale(float i)
	{
		// Adds i per second to both axes and clamps each to 0..1, so a negative i shrinks the
		// spiral.
		Vector2 randomScale = this.spiralSprite.transform.localScale;
		randomScale = new Vector2(Mathf.Clamp(randomScale.x + i*Time.deltaTime,0,1), 
									Mathf.Clamp(randomScale.y + i*Time.deltaTime,0,1));
		this.spiralSprite.transform.localScale = randomScale;
	}

	private void updateBoxCollider()
	{
		// The width reaches the spiral's right side: its local x plus the sprite width, for
		// example 3 + 1 = 4.
		float newX = this.spiralSprite.transform.localPosition.x + this.spiralSprite.sprite.bounds.size.x;

		// If the spiral's world right edge is past limitPosition, the width is cut to the limit's
		// x in this object's local space.
		if(this.spiralSprite.transform.position.x + this.spiralSprite.sprite.bounds.size.x> this.limitPosition.x)
		{
			newX = this.transform.InverseTransformPoint(this.limitPosition).x;
		}

		this.bodyCollider.size = new Vector3(newX, this.bodyCollider.size.y, this.bodyCollider.size.z);

		// Centring at half the width keeps the box's left face at local x 0.
		this.bodyCollider.center = new Vector3(newX/2, this.bodyCollider.center.y, this.bodyCollider.center.z);
	}

	protected void updateState()
	{
		switch(currentState)
		{
			case BlowerState.NONE:
			{
				
			}break;
			case BlowerState.ROLL:
			{
				// Moves the spiral back toward the player and grows it again toward scale 1.
				this.spiralSprite.transform.Translate(new Vector3(-this.unfoldingSpeed,0,0)*Time.deltaTime);
				this.bodyClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
				this.edgeClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
				this.updateBoxCollider();
				this.updateScale(this.scalingSpeed);


				//Se a arma chegou ao fim, destrua
				if(this.spiralSprite.transform.localPosition.x <= this.startSpiralPosition.x)
				{
					// Snaps the spiral to the start x, with y 0 and z -1, and matches the clippers
					// before recycling.
					this.spiralSprite.transform.localPosition = new Vector3(this.startSpiralPosition.x, 0, -1);
					this.bodyClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
					this.edgeClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
					this.onDestroyShot();
				} 

			}break;
			case BlowerState.UNROLL:
			{
				this.spiralSprite.transform.Translate(new Vector3(this.unfoldingSpeed,0,0)*Time.deltaTime);
				this.bodyClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
				this.edgeClipper.rectBounds.width = this.spiralSprite.transform.localPosition.x;
				this.updateBoxCollider();
				this.updateScale(-this.scalingSpeed);

				// Far end of the blade: the collider's world x plus the body width and the edge
				// sprite width, minus the spiral width, so the spiral stops as it reaches the
				// edge.
				float limit = this.bodyCollider.transform.position.x + this.bodyClipper.spriteRenderer.bounds.size.x 
					+ this.edgeClipper.spriteRenderer.sprite.bounds.size.x - this.spiralSprite.sprite.bounds.size.x;
				if(this.spiralSprite.transform.position.x > limit)
				{
					this.changeState(BlowerState.ATTACK);
				}

			}break;
			case BlowerState.ATTACK:
			{
				this.updateBoxCollider();
                // onAttack is virtual. The base version switches to ROLL, which takes effect on
                // the next update.
                this.onAttack();
			}break;
		}
	}

	public override void onDestroyShot()
	{
		this.dh.Clear();
		this.bodyChildShot.enemiesCollided.Clear();
		base.onDestroyShot();
	}

	protected override void onShotUpdate (float deltaTime)
	{
		// Follows the player on every update, so HeroScript.player must exist while the shot is
		// live.
		this.transform.position = HeroScript.player.transform.position + this.offsetToPlayer;
		this.updateState();
	}

	public override bool realizeCollision (Collider collider)
	{
		//Se a colisao foi com o perseguidor
		if ( collider != null &&  collider.gameObject.GetComponent<EntityScript>() is EnemyScript) 
		{
			// Any contact with an enemy makes the blade retract. The collision is reported handled
			// either way.
			this.changeState(BlowerState.ROLL);
		}

		return true;
	}
    /// <summary>
    /// Same check for a bare object, but it returns false when the object is not an enemy, so
    /// callers can tell the cases apart.
    /// </summary>
    public bool realizeCollision(GameObject obj)
    {
        if (obj != null && obj.GetComponent<EntityScript>() is EnemyScript)
        {
            this.changeState(BlowerState.ROLL);
            return true;
        }
        return false;
    }
	protected virtual void onAttack()
    {
        this.changeState(BlowerState.ROLL);
    }
}

/*
 * Moves a butterfly enemy through ENTER, FOLLOW, SPIRAL and EXIT around a target object attached
 * to the player. getPlayer finds the target, borboletaUpdate checks it on each physics step and
 * runs updateState, and changeState sets the speed and parenting as each state is entered. On
 * death it plays a falling animation and returns to its first parent.
 */
using UnityEngine;

public class BorboletaScript : EnemyScript
{
	public enum evStates {
		NONE,
		ENTER,
		FOLLOW,
		SPIRAL,
		EXIT
	}

	public evStates currentState; 

	public float distanciaSpiral;
	public float speedSpiral;

	public float distanciaSaida; 
	public float speedSaida;

	public GameObject lider;

	public float speed;
	protected bool hasTarget;

	protected Transform firstParent;

	public GameObject marcaAlvo;
	public EntityScript spriteEntity;

	protected override void onEnemyInit()
	{
		changeState(evStates.ENTER);
		getPlayer();
		this.hasTarget = false;
		this.firstParent = this.transform.parent;
	}

	public void getPlayer ()
	{
		// A target is found only while the player exists and is active. An existing
		// AlvoBorboletaScript child becomes both lider and marcaAlvo; otherwise marcaAlvo is moved
		// under the player and the child target is recentred.
		if(HeroScript.player != null)
		{
			if(HeroScript.player.gameObject.activeSelf.Equals(true))
			{
				if(HeroScript.player.transform.GetComponentInChildren<AlvoBorboletaScript>() != null)
				{
					lider = HeroScript.player.transform.GetComponentInChildren<AlvoBorboletaScript>().gameObject;
					this.marcaAlvo = this.lider;
					hasTarget = true;
				}
				else
				{
					marcaAlvo.transform.parent = HeroScript.player.transform;
					HeroScript.player.transform.GetComponentInChildren<AlvoBorboletaScript>().transform.localPosition = Vector3.zero;
					hasTarget = true;
				}
				
			}
		}
	}

	protected void borboletaUpdate ()
	{
		// A target that was found and later destroyed sends the butterfly to EXIT.
		if(hasTarget && marcaAlvo == null)
		{
			changeState(evStates.EXIT);
		}
		if(!hasTarget)
		{
			getPlayer();
		}
		updateState ();
	}
	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		borboletaUpdate();
	}

	public void changeState (evStates newState)
	{
		if (!currentState.Equals (newState) ) 
		{
			currentState = newState;
			switch (currentState) 
			{
				case evStates.ENTER:
					// ENTER and FOLLOW use fixed speeds; SPIRAL and EXIT take their speeds from
					// fields.
					speed = 135;
					break;
				case evStates.FOLLOW:
					speed = 150;
					break;
				case evStates.SPIRAL:
					// Parenting to the target carries the butterfly with the target's movement and
					// rotation; it first turns to face the target.
					this.transform.parent = lider.transform;
					Vector3 dir;
					dir = (lider.transform.position - transform.position).normalized;
					transform.right = dir;
					this.correctSprite();
					speed = this.speedSpiral;
					break;
				case evStates.EXIT:
					this.transform.parent = this.firstParent;
					speed = speedSaida;
					transform.rotation = Quaternion.identity;
					transform.Rotate (Vector3.up,180);
					this.GetComponentInChildren<SpriteRenderer>().gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
					this.deadCondition = DeadCondition.OUT_CAMERA;
					break;
			}
		}
	}
	public void updateState ()
	{
		switch(currentState) 
		{
			case evStates.ENTER:
				faceObjectinX(this.lider.transform);
				transform.Translate(Vector3.right * speed * Time.deltaTime);
				// ENTER ends once the butterfly is left of the world x at viewport 0.75, three
				// quarters of the way across the screen.
				if(transform.position.x < Camera.main.ViewportToWorldPoint(new Vector3(0.75f,0,0)).x)
				{
					changeState(evStates.FOLLOW);
				}

				break;
			case evStates.FOLLOW:

				if(Vector3.Distance(transform.position, lider.transform.position) < this.distanciaSpiral)
				{
					changeState(evStates.SPIRAL);
				}
				Vector3 dir = (transform.position - lider.transform.position).normalized;
				dir.y *= -1;

				transform.Translate(dir * speed * Time.deltaTime);

				break;
			case evStates.SPIRAL:

				transform.Translate(Vector3.right * speed * Time.deltaTime);
				this.correctSprite();
				// SPIRAL ends within distanciaSaida of the target when the butterfly is also
				// within 5 units of its height and to its right, or at any time once the player is
				// dead.
				if((Vector3.Distance(transform.position, lider.transform.position) < this.distanciaSaida && 
					 (Mathf.Abs(transform.position.y - lider.transform.position.y) < 5
					   && transform.position.x > lider.transform.position.x)) || 
					 	HeroScript.player.entityState.Equals(EntityScript.EntityState.DEAD) 
					 )
				{
					changeState(evStates.EXIT);
				}
				break;
			case evStates.EXIT:
					transform.Translate(Vector3.right * speed * Time.deltaTime);
				break;
		}
		// z is reset to 0 after every move.
		transform.position = new Vector3(transform.position.x,transform.position.y,0);
	}

	public void faceObjectinX(Transform target)
	{
		// Turns 180 degrees about y when facing away from the target, either near 0 degrees with
		// the target to the left or near 180 with it to the right, within 5 degrees.
		if((transform.position.x > target.position.x && (transform.eulerAngles.y > 355.0f || transform.eulerAngles.y < 005.0f)) || 
		   (transform.position.x < target.position.x && transform.eulerAngles.y > 175.0f && transform.eulerAngles.y < 185.0f))
		{
			transform.Rotate (Vector3.up,180);
		}
	}
	public void correctSprite()
	{
		// Only the child sprite is flipped; the movement direction is left untouched.
		if(transform.position.x > lider.transform.position.x)
		{
			this.GetComponentInChildren<SpriteRenderer>().gameObject.transform.eulerAngles = new Vector3(0, 180, 0);
		} else 
		{
			GetComponentInChildren<SpriteRenderer>().gameObject.transform.rotation = Quaternion.identity;
		}

	}

	protected override bool onCustomDead(float deltaTime)
	{
		this.spriteEntity.playAnimation("BorboletaDyingAnimation");
		this.transform.parent = firstParent;
		this.deadType = DeadType.FALL;
		return false;
	}
}

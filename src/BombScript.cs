/*
 * Bomb that flies in an arc under gravity until any collision. It then hides itself, turns on its
 * explosion child and lets it animate for timeExplosion seconds before that child's onDestroyShot
 * runs. init and onPrepareShot restore the same starting state: speed, visible sprite, enabled
 * collider and an inactive, re-initialised explosion. Leaving the screen recycles the bomb in
 * either phase.
 */
using System.Collections;
using UnityEngine;

public class BombScript : BaseShotScript
{
	public Vector3 startSpeed;
	public float gravity;
	public bool exploding;
	public float timeExplosion;
	protected float timerExplosion;
	public GameObject bombExplosionObject;
	public GameObject spriteObject;
	public float rotationSpeed;
	// Use this for initialization
	private void Start () 
	{
		base.Start();
		dh = new ArrayList();
	}

    public override void init()
    {
        base.init();
        this.speed = this.startSpeed;
        this.exploding = false;
        this.gameObject.SetActive(true);
        if (this.spriteObject != null)
        {
            this.spriteObject.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

        this.GetComponent<Collider>().enabled = true;
        this.bombExplosionObject.GetComponent<ConfeteExplosionScript>().init();
        this.bombExplosionObject.SetActive(false);
        if (this.spriteObject != null)
        {
            this.spriteObject.transform.rotation = Quaternion.identity;
        }
        this.timerExplosion = 0f;
    }

    public override void onPrepareShot()
    {
        base.onPrepareShot();

        this.speed = this.startSpeed;
        this.exploding = false;
        this.gameObject.SetActive(true);
        if (this.spriteObject != null)
        {
            this.spriteObject.GetComponent<SpriteRenderer>().enabled = true;
        }
        else
        {
            GetComponent<SpriteRenderer>().enabled = true;
        }

        this.GetComponent<Collider>().enabled = true;
        this.bombExplosionObject.GetComponent<ConfeteExplosionScript>().init();
        this.bombExplosionObject.SetActive(false);
        if (this.spriteObject != null)
        {
            this.spriteObject.transform.rotation = Quaternion.identity;
        }
        this.timerExplosion = 0f;
    }

    protected override void onShotUpdate (float deltaTime)
	{
		//Gira o sprite filho, se tiver
		if(this.spriteObject != null)
		{
			// Spins the sprite by rotationSpeed degrees per update, not scaled by time.
			this.spriteObject.transform.Rotate(Vector3.forward, rotationSpeed);
		}

		if(!exploding)
		{
			this.transform.Translate(this.speed * deltaTime);
            // Gravity bends the path. For example, with speed.y 5 and gravity -10, speed.y reaches
            // 0 after half a second and the bomb then falls.
            this.speed.y += this.gravity * deltaTime;
        }

		//Senao, tenha sua explosao
		else
		{
			this.timerExplosion += deltaTime;

			// Once the timer passes the limit, this runs on every update, not just once.
			if(this.timerExplosion > this.timeExplosion)
			{
				this.bombExplosionObject.GetComponent<TiroFilhoScript>().onDestroyShot();
				this.bombExplosionObject.GetComponent<Animator>().enabled = false;
			}
		}


		if(isOutOfScreen())
		{
			// Calls the base recycle directly, skipping this class's dh clear.
			base.onDestroyShot();
		}
	}

	public override bool realizeCollision (Collider collider)
	{
		// Ignores what was hit, even a null collider. activateExplosion itself guards against
		// repeats.
		this.activateExplosion();
		return true;

		
	}

	public override void onDestroyShot ()
	{
		if(this.dh != null)
		{
			this.dh.Clear();
		}

		base.onDestroyShot ();
	}

	protected void activateExplosion()
	{
		// exploding limits this to the first hit, and it is reset only in init and onPrepareShot.
		if(!exploding)
		{
			this.bombExplosionObject.SetActive(true);
			this.exploding = true;

			if(this.spriteObject != null)
			{
				this.spriteObject.GetComponent<SpriteRenderer>().enabled = false;
				// When a separate sprite object is used, the shadow belongs to that object's own
				// entity.
				this.spriteObject.GetComponent<EntityScript>().shadowObject.SetActive(false);
			}
			else
			{
				GetComponent<SpriteRenderer>().enabled = false;
				shadowObject.SetActive(false);
			}

			// Turning off the collider stops further hits while the explosion plays.
			GetComponent<Collider> ().enabled = false;

			this.bombExplosionObject.GetComponent<Animator>().enabled = true;
		}
	}
}

/*
 * Base enemy behaviour. Start fixes the team and records the starting hp, then calls the init
 * hooks. Each physics step runs proccessEnemy, which finishes dead enemies through dieEnemy,
 * blocks inactive ones, and deletes enemies that leave the screen as set by deadCondition. It then
 * calls the per-step hooks. Contacts from the enemy's own triggers or a ChildCollider reach
 * onCollisionWithGameObject, which applies shot damage, flashes, and on defeat credits bonus,
 * notifies enemyDelegate and leaves the active list.
 */
using UnityEngine;
using System.Collections;

public class EnemyScript : EntityScript
{
    /// <summary>
    /// When not empty, defeat writes 1 under this PlayerPrefs key.
    /// </summary>
    public string entryName;

    /// <summary>
    /// Gates trigger contacts and the per-step hooks; setEnemyActive sets it.
    /// </summary>
    public bool isActive;

    /// <summary>
    /// Chooses the off-screen test in proccessEnemy that deletes the enemy without a defeat. NONE
    /// matches no case and never deletes. AFTER_CAMERA and OUT_X_RIGHT share the left-of-screen
    /// test, and BEFORE_CAMERA and OUT_X_LEFT share the right-of-screen test.
    /// </summary>
    public enum DeadCondition
    {
        NONE,
        ABOVE_CAMERA,
        BELLOW_CAMERA,
        AFTER_CAMERA,
        BEFORE_CAMERA,
        OUT_CAMERA,
        OUT_X_LEFT,
        OUT_X_RIGHT
    }
    public DeadCondition deadCondition;

    public GameObject deathSound;

    public AudioClip audioClip;

    /// <summary>
    /// Bonus credited to the defeating shot; Start turns 0 into 1.
    /// </summary>
    public int extraBonus;
    /// <summary>
    /// Start resets this to zero before onEnemyInit, so only hooks or later code can give it a
    /// value.
    /// </summary>
    public Vector3 bonusShowOffset;

    /// <summary>
    /// Copied from hp in Start; reset restores hp from it.
    /// </summary>
    public int originalHp;

    public EnemyDelegateScript enemyDelegate;

    /// <summary>
    /// ON_TOUCH_SHOT skips damage while invulnerable. ON_TOUCH_SHOT_AND_HERO subtracts shot damage
    /// regardless of state.
    /// </summary>
    public enum DamageType
    {
        ON_TOUCH_SHOT,
        ON_TOUCH_SHOT_AND_HERO
    };
    public DamageType damageType;

    /// <summary>
    /// Picks how dieEnemy finishes a dead enemy; EXPLOSION takes the default branch.
    /// </summary>
    public enum DeadType
    {
        FALL,
        EXPLOSION,
        CUSTOM
    }
    public DeadType deadType;

    public float percentHp
    {
        get
        {
            // Example: hp 3 with originalHp 12 gives 25.
            return ((float)this.hp / (float)this.originalHp) * 100.0f;
        }
    }

    /// <summary>
    /// Team, bonus offset, extraBonus and originalHp are set before onEnemyInit, so subclass hooks
    /// see them and may override them.
    /// </summary>
    public void Start()
    {
        base.Start();
        this.team = TeamType.ENEMIES;
        this.bonusShowOffset = Vector3.zero;

        this.extraBonus = (this.extraBonus == 0) ? 1 : this.extraBonus;

        this.originalHp = this.hp;

        // The collider stays solid until proccessEnemy finds the enemy active or invulnerable.
        if (this.GetComponent<Collider>() != null)
        {
            this.GetComponent<Collider>().isTrigger = false;
        }

        this.onEnemyInit();

        this.onEnemyInited();
    }

    /// <summary>
    /// Contacts count only after activation.
    /// </summary>
    public void OnTriggerEnter(Collider obj)
    {
        if (this.isActive)
        {
            this.onCollisionWithGameObject(obj.gameObject);
        }
    }

    public void OnTriggerStay(Collider obj)
    {
        if (this.isActive)
        {
            this.onCollisionWithGameObject(obj.gameObject);
        }
    }

    public void Update()
    {
        // Dead or inactive enemies skip base Update. For live enemies proccessEnemy also runs
        // here, so off-screen checks happen in both update loops.
        if (this.entityState == EntityState.DEAD || !this.proccessEnemy())
        {
            return;
        }

        base.Update();
    }

    public new void FixedUpdate()
    {
        // Runs every physics step, even for dead or inactive enemies.
        base.FixedUpdate();

        // Running this while dead is what drives dieEnemy.
        if (!this.proccessEnemy())
        {
            return;
        }

        // Both hooks receive the same step length, since Unity's Time.deltaTime inside FixedUpdate
        // is the fixed timestep.
        this.onEnemyFixedUpdate(Time.deltaTime);
        this.onEnemyUpdate(Time.deltaTime);
    }

    protected virtual void onEnemyInit()
    {

    }

    protected virtual void onEnemyInited()
    {

    }

    protected virtual void onEnemyFixedUpdate(float deltaTime)
    {

    }

    protected virtual void onEnemyUpdate(float deltaTime)
    {

    }

	/// <summary>
	/// Called each physics step while dead with DeadType.CUSTOM. Returning true finishes removal,
	/// and the base version finishes at once.
	/// </summary>
	protected virtual bool onCustomDead(float deltaTime)
	{
		return true;
	}

    public virtual void onCollisionWithAllies(GameObject colliderGameObject)
    {

    }

    public virtual void onCollisionWithHero()
    {

    }

    public virtual void onCollisionWithHeroShot()
    {

    }

    protected virtual void onEnemyActive()
    {

    }

	/// <summary>
	/// Writes through PlayerPrefs directly, not through DataGatewayScript.
	/// </summary>
	protected virtual void onDefeated()
	{
        if(!this.entryName.Equals(string.Empty))
        {
            PlayerPrefs.SetInt(this.entryName, 1);
        }
	}

	protected virtual void onVanished()
	{
		
	}

	protected virtual void onEndFlashing()
	{
		
	}

	public virtual void unregisterSounds()
	{
		
	}

	public virtual void getGrabbed()
	{
		
	}

	public virtual void throwGrabbed(Vector3 speed)
	{
		
	}

    public virtual void initedByMimic()
    {

    }

    /// <summary>
    /// Returns false when dead, after advancing the death handling, or when inactive. It returns
    /// true otherwise, including on the step that deletes an off-screen enemy.
    /// </summary>
    protected bool proccessEnemy()
    {
        if(this.entityState == EntityState.INVULNERABLE)
        {
            // Invulnerable enemies get a trigger collider even before activation.
            if(this.GetComponent<Collider>() && !this.GetComponent<Collider>().isTrigger)
            {
                this.GetComponent<Collider>().isTrigger = true;
            }
        }
        if (this.entityState == EntityState.DEAD)
        {
            this.dieEnemy();
            return false;
        }

        if (!this.isActive)
        {
            return false;
        }

        // Once active, the collider becomes a trigger so contacts arrive through OnTriggerEnter
        // and OnTriggerStay.
        if (this.GetComponent<Collider>() != null && this.isActive && !this.GetComponent<Collider>().isTrigger)
        {
            this.GetComponent<Collider>().isTrigger = true;
        }

		// Off-screen deletion only leaves the active list and unregisters sounds. Unlike dieEnemy,
		// it never calls onVanished or the delegate.
		switch(this.deadCondition)
		{
		case DeadCondition.ABOVE_CAMERA:
			if(this.isOverScreen())
			{
                ActiveEnemiesScript.instance.removeActiveEnemy(this);
                this.unregisterSounds();
				GameObject.Destroy(this.gameObject);
			}
			break;
		
		case DeadCondition.BELLOW_CAMERA:
			if(this.isUnderScreen())
            {
                ActiveEnemiesScript.instance.removeActiveEnemy(this);
                this.unregisterSounds();
				GameObject.Destroy(this.gameObject);
			}
			break;

		case DeadCondition.AFTER_CAMERA:
		case DeadCondition.OUT_X_RIGHT:
			if(this.isOnTheLeftOfTheScreen())
            {
                ActiveEnemiesScript.instance.removeActiveEnemy(this);
                this.unregisterSounds();
				GameObject.Destroy(this.gameObject);
			}
			break;

		case DeadCondition.BEFORE_CAMERA:
		case DeadCondition.OUT_X_LEFT:
			if(this.isOnTheRightOfScreen())
            {
                ActiveEnemiesScript.instance.removeActiveEnemy(this);
                this.unregisterSounds();
				GameObject.Destroy(this.gameObject);
			}
			break;

		case DeadCondition.OUT_CAMERA:
			if(this.isOutOfScreen())
            {
                ActiveEnemiesScript.instance.removeActiveEnemy(this);
                this.unregisterSounds();
				GameObject.Destroy(this.gameObject);
			}
			break;
		}

        return true;
    }

    bool enemyHasVanished()
    {
        // A faded sprite, alpha below 0.4, counts as gone for the FALL death.
        if(this.getSpriteColor().a < 0.4f)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Restores starting hp, white colour, shadow and a neutral state.
    /// </summary>
    public virtual void reset()
    {
        this.reinitShadow();
        this.hp = this.originalHp;
        this.setSpriteColor(Color.white);
        this.entityState = EntityState.NONE;
    }

    /// <summary>
    /// Final removal step, called by dieEnemy only after sounds, the delegate and onVanished have
    /// run.
    /// </summary>
    protected virtual void removeEnemy()
    {
        GameObject.Destroy(this.gameObject);
    }

    /// <summary>
    /// Every branch waits for its own end condition, then unregisters sounds, tells the delegate,
    /// calls onVanished and removes the enemy. FALL plays deadAnimation every step until the enemy
    /// is off screen or faded. CUSTOM waits on onCustomDead. Other types wait until the enemy is
    /// off screen.
    /// </summary>
    void dieEnemy()
    {
		switch(this.deadType)
		{

		case DeadType.FALL:
			this.deadAnimation();
			if(this.isOutOfScreen() || this.enemyHasVanished())
            {
                this.unregisterSounds();

                if (this.enemyDelegate != null)
                {
                    this.enemyDelegate.onEnemyVanished(this);
                }

                this.onVanished();
                this.removeEnemy();
            }
			break;

		case DeadType.CUSTOM:
			if(this.onCustomDead(Time.deltaTime))
			{
                this.unregisterSounds();

                if (this.enemyDelegate != null)
                {
                    this.enemyDelegate.onEnemyVanished(this);
                }

                this.onVanished();
                this.removeEnemy();
            }
			break;

		default:
			if(this.isOutOfScreen())    
			{
                this.unregisterSounds();

                if (this.enemyDelegate != null)
                {
                    this.enemyDelegate.onEnemyVanished(this);
                }

                this.onVanished();
                this.removeEnemy();
            }
			break;
		}
    }

	IEnumerator quickFlashCoroutine()
	{
		// One random colour is held for 0.15 s of frame time, then white is restored before
		// onEndFlashing.
		Color randomColor = EntityScript.getSaturedRandomColor();
		float timeFlashing = 0.0f;

        while (timeFlashing < 0.15f)
        {
            this.setSpriteColor(randomColor);
            timeFlashing += Time.deltaTime;
            yield return null;
        }

        this.setSpriteColor(Color.white);
        this.onEndFlashing();
    }

    public void flash()
    {
        this.StartCoroutine(this.quickFlashCoroutine());
    }

    /// <summary>
    /// Activates the GameObject before notifying, so the delegate and hook see a live enemy.
    /// </summary>
    public virtual void setEnemyActive()
    {
        this.gameObject.SetActive(true);
        this.isActive = true;

        if (this.enemyDelegate != null)
        {
            this.enemyDelegate.onEnemyActive(this);
        }

        this.onEnemyActive();
    }

    public virtual void onCollisionWithGameObject(GameObject colliderGameObject)
    {
        // Dead enemies, non-entities and same-team entities are ignored; only BaseShotScript
        // entities get past the next check.
        if(this.entityState == EntityState.DEAD)
        {
            return;
        }

        EntityScript entity = colliderGameObject.GetComponent<EntityScript>();
        if(entity == null)
        {
            return;
        }

        if(entity.team.Equals(this.team))
        {
            return;
        }
        if(entity is BaseShotScript)
        {
            BaseShotScript shot = entity as BaseShotScript;

            // Called for every hit, before the repeat-hit check.
            shot.realizeCollision(this.gameObject.GetComponent<Collider>());

            // Solid shots, bombs and blowers record which enemies they hit, and a shot already
            // holding this enemy returns before any damage. Most types then start
            // removeEnemyFromCollidedEnemies by name so they can hit again later. BolotaShotScript
            // and ConfeteExplosionScript keep the entry with no removal started.
            if (shot.isSolid || shot is BombScript || shot is BlowerScript)
			{
                if(shot.isShotingTheSameEnemy(this.gameObject))
                {
                    return;
                }

                if (shot is BumerangueShotScript)
				{
					shot.addEnemyToCollidedEnemies(this.gameObject);
					shot.StartCoroutine("removeEnemyFromCollidedEnemies", this.gameObject);
				}
				else if (shot is MasterShurikenScript)
				{
					shot.addEnemyToCollidedEnemies(this.gameObject);
					shot.StartCoroutine("removeEnemyFromCollidedEnemies", this.gameObject);
                }
                else if (shot is BolotaShotScript)
                {
                    shot.addEnemyToCollidedEnemies(this.gameObject);
                }
                else if (shot is ConfeteExplosionScript)
                {
                    shot.addEnemyToCollidedEnemies(this.gameObject);
                }
                else if(shot is MegaMissileScript)
                {
                    shot.addEnemyToCollidedEnemies(this.gameObject);
                    shot.StartCoroutine("removeEnemyFromCollidedEnemies", this.gameObject);
                }
                else if(shot is MegaBlowerScript)
                {
                    shot.addEnemyToCollidedEnemies(this.gameObject);
                    shot.StartCoroutine("removeEnemyFromCollidedEnemies", this.gameObject);
                }
                else
				{
					shot.addEnemyToCollidedEnemies(this.gameObject);
					shot.StartCoroutine("removeEnemyFromCollidedEnemies", this.gameObject);
				}
			}

			switch(this.damageType)
			{
			case DamageType.ON_TOUCH_SHOT:
				if(shot != null)
				{
					if(this.entityState != EntityState.INVULNERABLE)
                    {
                        // The int cast drops any fractional part, so 2.7 deals 2.
                        this.hp -= (int)shot.dano;
                    }
					this.onCollisionWithHeroShot();
				}
				break;

			case DamageType.ON_TOUCH_SHOT_AND_HERO:
				HeroScript hero = HeroScript.player;

				if(shot != null)
				{
					this.hp -= (int)shot.dano;
				}
				else if(hero != null)
				{
					this.hp--;
				}
				break;
			}

			// The order matters. The state becomes DEAD before onDefeated and the delegate, so the
			// guard at the top rejects further hits. Stage enemy count and pacifism change only on
			// real stages.
			if(this.hp <= 0)
			{
                this.flash();
                shot.addCountToBonus(this.extraBonus, this.transform.position + this.bonusShowOffset);

                if (MainStageScript.instance != null && !MainStageScript.instance.stage.notAnActualStage)
                {
                    MainStageScript.instance.addEnemyCount(1);
                    this.disablePacifism();
                }

				this.entityState = EntityState.DEAD;
				this.onDefeated();
                if (this.enemyDelegate != null)
                {
                    this.enemyDelegate.onEnemyDefeated(this);
                }

                if (ActiveEnemiesScript.instance != null)
                {
                    ActiveEnemiesScript.instance.removeActiveEnemy(this);
                }
			}
			else
			{
				this.flash();
			}

			// Non-solid shots are destroyed on hit unless the enemy is invulnerable.
			if(!shot.isSolid)
			{
                if (!this.entityState.Equals(EntityState.INVULNERABLE))
                {
                    shot.onDestroyShot();
                }
                else if(HeroScript.player.gameObject == colliderGameObject)
                {
                    this.onCollisionWithHero();
                }
			}
        }
    }

    /// <summary>
    /// Any counted kill zeroes the stage's pacifism value; subclasses can override this.
    /// </summary>
    protected virtual void disablePacifism()
    {
        MainStageScript.instance.pacifism = 0;
    }
}

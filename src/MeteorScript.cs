/*
 * Runs a drifting meteor that flies toward a marker object and splits into child meteors when
 * destroyed. Activation measures the vector to the `direction` marker and uses it to set a fixed
 * local velocity and a spin rate. Each update moves the root and spins only the sprite child, and
 * flags the meteor out of camera once it is far from the origin. On defeat, each child meteor is
 * re-aimed, detached and activated. Shots from a TRexLaserScript parent take a separate damage
 * path on splittable meteors; all other shots go through the base class.
 */
using UnityEngine;

public class MeteorScript : EnemyScript
{
    /// <summary>
    /// Marker object; the offset from this meteor to it sets both travel direction and speed.
    /// </summary>
    public GameObject direction;
    public float speedMultiplier;
    public float rotationMultiplier;
    Vector3 speed;
    float rotation;
    public GameObject spriteObject;

    /// <summary>
    /// Child meteors activated in onDefeated; an empty array gives a meteor that doesn't split and
    /// that skips the laser damage path.
    /// </summary>
    public GameObject[] subMeteorsObjects;
    MeteorScript[] subMeteors;
    protected override void onEnemyInit()
    {
        base.onEnemyInit();
        Vector3 dir = direction.transform.position - transform.position;
        // Speed grows with the marker's distance: a marker 200 units away with speedMultiplier 0.5
        // gives 100 units per second.
        speed = dir * speedMultiplier;
        // Random.Range(-3, 3) on ints returns -3 to 2, and Mathf.Sign maps 0 to 1, so each spin
        // direction comes up 3 times in 6.
        rotation = Mathf.Sign(Random.Range(-3, 3)) * dir.magnitude * rotationMultiplier * speedMultiplier;
        // Moving right (dir.x > 0) selects OUT_X_LEFT, otherwise OUT_X_RIGHT; a dir.x of exactly 0
        // falls to OUT_X_RIGHT.
        deadCondition = (dir.x > 0) ? DeadCondition.OUT_X_LEFT : DeadCondition.OUT_X_RIGHT;

        // Component lookups are cached here so onDefeated can reach the children directly.
        subMeteors = new MeteorScript[subMeteorsObjects.Length];
        for (int i = 0; i < subMeteorsObjects.Length; ++i)
        {
            subMeteors[i] = subMeteorsObjects[i].GetComponent<MeteorScript>();
        }
    }

    protected override void onEnemyActive()
    {
        base.onEnemyActive();
        Vector3 dir = direction.transform.position - transform.position;
        speed = dir * speedMultiplier;
        rotation = Mathf.Sign(Random.Range(-3, 3)) * dir.magnitude * rotationMultiplier * speedMultiplier;
        deadCondition = (dir.x > 0) ? DeadCondition.OUT_X_LEFT : DeadCondition.OUT_X_RIGHT;

        subMeteors = new MeteorScript[subMeteorsObjects.Length];
        for (int i = 0; i < subMeteorsObjects.Length; ++i)
        {
            subMeteors[i] = subMeteorsObjects[i].GetComponent<MeteorScript>();
        }
    }

    protected override void onEnemyUpdate(float deltaTime)
    {
        base.onEnemyUpdate(deltaTime);
        // Translate works in local space, which is why the spin is applied to spriteObject and not
        // to this transform: rotating the root would bend the path.
        transform.Translate(speed * deltaTime);
        // While EnemiesScript reports a pause, the meteor also shifts left at that instance's
        // speed.
        if (EnemiesScript.instance.isPaused == true)
        {
            transform.position += new Vector3(-EnemiesScript.instance.speed * deltaTime, 0, 0);
        }

        spriteObject.transform.Rotate(Vector3.forward, rotation);

        // Anything more than 1500 units from the world origin is marked OUT_CAMERA, whatever exit
        // side was chosen at activation.
        if (Vector3.Distance(transform.position, Vector3.zero) > 1500)
        {
            deadCondition = DeadCondition.OUT_CAMERA;
        }

        
    }

    protected override void onDefeated()
    {
        base.onDefeated();
        for (int i = 0; i < subMeteors.Length; ++i)
        {
            // Each child's marker keeps its own direction but takes this meteor's marker length,
            // e.g. parent marker (300,0,0) and child marker (0,4,3) give the child (0,240,180).
            Vector3 dir = direction.transform.localPosition;
            float mag = dir.magnitude;
            subMeteors[i].direction.transform.localPosition = subMeteors[i].direction.transform.localPosition / subMeteors[i].direction.transform.localPosition.magnitude * mag;
            // Reparenting to this meteor's parent keeps the children in the scene hierarchy
            // independent of this meteor.
            subMeteors[i].transform.parent = this.transform.parent;
            subMeteors[i].setEnemyActive();
        }
    }

    public override void onCollisionWithGameObject(GameObject colliderGameObject)
    {
        // Once dead, further hits are ignored; the laser path below sets DEAD before calling
        // onDefeated, so later hits stop here.
        if (this.entityState == EntityState.DEAD)
        {
            return;
        }

        BaseShotScript shotScript = colliderGameObject.GetComponent<BaseShotScript>();
        if (shotScript != null)
        {
            // The custom path needs all three: a TiroFilhoScript shot, at least one child meteor,
            // and a shot parent carrying TRexLaserScript.
            if (shotScript as TiroFilhoScript != null && subMeteorsObjects.Length > 0)
            {
                TiroFilhoScript filhoScript = colliderGameObject.GetComponent<TiroFilhoScript>();
                if (filhoScript != null && filhoScript.parent != null && filhoScript.parent.GetComponent<TRexLaserScript>() != null)
                {
                    shotScript.realizeCollision(this.gameObject.GetComponent<Collider>());
                    shotScript.playDamageSoud();
                    switch (damageType)
                    {
                        case DamageType.ON_TOUCH_SHOT:
                            if (shotScript != null)
                            {
                                if (this.entityState != EntityState.INVULNERABLE)
                                {
                                    // The damage is truncated to int, so a dano of 2.7 removes 2
                                    // hp.
                                    hp = hp - (int)shotScript.dano;
                                }
                                onCollisionWithHeroShot();
                            }

                            break;
                        case DamageType.ON_TOUCH_SHOT_AND_HERO:
                            HeroScript h = HeroScript.player;
                            if (shotScript != null)
                            {
                                // Unlike ON_TOUCH_SHOT, this case subtracts damage even while
                                // INVULNERABLE.
                                hp = hp - (int)shotScript.dano;
                            }
                            else if (h != null)
                            {
                                hp--;
                            }
                            break;
                    }

                    if (hp <= 0)
                    {
                        flash();
                        this.entityState = EntityState.DEAD;
                        this.onDefeated();
                        if (enemyDelegate != null)
                        {
                            enemyDelegate.onEnemyDefeated(this);
                        }
                        if (ActiveEnemiesScript.instance != null)
                        {
                            ActiveEnemiesScript.instance.removeActiveEnemy(this);
                        }
                    }
                    else
                    {
                        flash();
                    }

                    // A non-solid shot is destroyed on impact unless the meteor is invulnerable,
                    // in which case it keeps flying.
                    if (!shotScript.isSolid && !this.entityState.Equals(EntityState.INVULNERABLE))
                    {
                        shotScript.onDestroyShot();
                    }
                }
                else
                {
                    base.onCollisionWithGameObject(colliderGameObject);
                }
            }
            else
            {
                base.onCollisionWithGameObject(colliderGameObject);
            }
        }
        else if (HeroScript.player.gameObject == colliderGameObject)
        {
            this.onCollisionWithHero();
        }
    }

    void OnDrawGizmos()
    {
        // Draws the aim line to the marker in the editor's scene view.
        Gizmos.DrawLine(transform.position, direction.transform.position);
    }

    protected override void postSyncShadow()
    {
        // Places the shadow exactly on the meteor.
        shadowObject.transform.position = this.transform.position;
    }

    /// <summary>
    /// The empty override keeps the base class's version from running for meteors.
    /// </summary>
    protected override void disablePacifism()
    {
        //do nothing
    }
}

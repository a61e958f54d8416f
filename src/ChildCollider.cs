/*
 * Extra collider on a child of an enemy. It copies the parent enemy's team at start and forwards
 * every trigger contact to the parent's collision handling. Once the parent is dead it deletes
 * itself if it has no sprite, and otherwise it switches its collider off.
 */
using UnityEngine;

public class ChildCollider : EntityScript {

	public EnemyScript parentEntity;

    // Use this for initialization
    void Start()
    {
        base.Start();
        // The parent transform must exist and carry an EnemyScript, because the next line reads
        // the team through it.
        this.parentEntity = this.transform.parent.GetComponent<EnemyScript>();
        this.team = this.parentEntity.team;
    }

    public new void FixedUpdate()
    {
        base.FixedUpdate();

        // Only invisible helper objects, with neither an exSprite nor a SpriteRenderer, are
        // destroyed when the parent dies. Visible children stay and only lose their collider
        // below.
        if (this.parentEntity.entityState == EntityState.DEAD && this.GetComponent<exSprite>() == null
            && this.GetComponent<SpriteRenderer>() == null)
        {
            Destroy(this.gameObject);
            return;
        }

        if(this.transform.parent.GetComponent<EntityScript>().entityState == EntityState.DEAD)
        {
            this.GetComponent<Collider>().enabled = false;
        }
    }

    void OnTriggerEnter(Collider obj)
	{
		// Uses Unity's object truthiness, so a destroyed parent stops receiving forwarded
		// contacts.
		if (this.parentEntity)
        {
            this.parentEntity.onCollisionWithGameObject(obj.gameObject);
		}
	}

	void OnTriggerStay(Collider obj)
	{
		if (this.parentEntity)
        {
            this.parentEntity.onCollisionWithGameObject(obj.gameObject);
		}
	}
}

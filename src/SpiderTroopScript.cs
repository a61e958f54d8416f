/*
 * Moves a pooled troop spider along web routes supplied by its boss and asks for a new random
 * route when the current one runs out; while isLeaving it heads for its exit instead.
 */
using UnityEngine;
using al;
using ex2D;
using ex2D.Detail;
public class SpiderTroopScript : BaseSpiderScript {

    public SpiderBossScript bossSpider;

    public bool isLeaving;
    
    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        if (!isLeaving)
        {
            lookAt(nextStep);

            if (move() && path.Count == 0)
            {
                path = bossSpider.randomDirection(this);
                if (path.Count > 0)
                {
                    nextStep = points[(int)path[0]];
                }
            }


            transform.position = new Vector3(transform.position.x, transform.position.y, 1);
        }
        else
        {
            lookAt(nextStep);
            move();
        }
    }

    protected override void removeEnemy()
    {
        ActiveEnemiesScript.instance.removeActiveEnemy(this);
        // Parks the troop beyond the top-right corner and deactivates it, ready for summonTroops
        // to reuse.
        transform.position = (Vector2)Camera.main.ViewportToWorldPoint(Vector3.one) + 2*bounds;
        gameObject.SetActive(false);
    }

    public override void reset()
    {
        base.reset();
    }
}

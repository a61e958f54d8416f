/*
 * Rotating, growing shield made of the spriteObjects pieces: initAnimation activates the
 * EnemyScript of every piece that has a BoxCollider, and FixedUpdate spins and scales the shield
 * up to maxScale, destroying it once every piece has been destroyed.
 */
using UnityEngine;

public class DarkTsuruShieldScript : GiantShieldScript {

    
    public override void initAnimation()
    {
        base.initAnimation();
        adjustBoxCollider();
    }

    void adjustBoxCollider()
    {
        foreach (GameObject obj in spriteObjects)
        {
            BoxCollider boxCollider = obj.GetComponent<BoxCollider>();
            if (boxCollider == null)
            {
                continue;
            }
            SpriteRenderer spriteRenderer = obj.GetComponent<SpriteRenderer>();
            // A piece with a BoxCollider must also carry an EnemyScript.
            EnemyScript enemyScript = obj.GetComponent<EnemyScript>();

            enemyScript.setEnemyActive();
            
        }
    }
    private void FixedUpdate()
    {
        // 57.29578 converts rotateSpeed from radians to the degrees Rotate expects.
        transform.Rotate(Vector3.forward, Time.deltaTime *  rotateSpeed * 57.295780f);

        if (isGrowing)
        {
            transform.localScale += new Vector3(1, 1, 0) * scaleSpeed * Time.deltaTime;
            if (transform.localScale.x > maxScale)
            {
                isGrowing = false;
            }
        }

        bool destroy = true;
        foreach(GameObject obj in spriteObjects)
        {
            if(obj != null)
            {
                destroy = false;
            }
        }
        if (destroy)
        {
            Destroy(gameObject);
        }
    }
}

/*
 * Moves an enemy along a wave. Each update swings its z rotation back and forth between +maxAngle
 * and -maxAngle at velAngle degrees per second, then steps it against its facing direction, scaled
 * per axis by speedx and speedy. updateRotacao reads the angle captured just before it and sets
 * the sign of velAngle, so the turn direction is settled before the rotation is applied.
 */
using UnityEngine;

public class Onda : EnemyScript {

    public float speedx, speedy, velAngle;
    private float realVelAngle, actualangle, oriactualAngle;
    public float maxAngle;
    /// <summary>
    /// True while the angle from eulerAnglestoOriAngles rises toward maxAngle. A negative velAngle
    /// lowers z, and that is what drives the rise.
    /// </summary>
    private bool subindo;

    protected override void onEnemyInit()
    {
        // Starts at a signed z of -maxAngle, which eulerAnglestoOriAngles reads as maxAngle, the
        // upper end of the swing.
        this.transform.Rotate (new Vector3(0f, 0f, -maxAngle));
        subindo = true;
    }

    protected override void onEnemyUpdate(float deltaTime)
    {
        actualangle = transform.eulerAngles.z;
        updateRotacao ();
        transform.Rotate (new Vector3 (0, 0, velAngle * deltaTime));
        // 0.017453292 converts degrees to radians, and the trailing negative factor makes the step
        // run against the facing direction.
        transform.position += new Vector3(speedx*Mathf.Cos(0.017453292f*transform.eulerAngles.z),speedy*Mathf.Sin(0.017453292f*transform.eulerAngles.z), 0f)*-Time.deltaTime;
        
    }

    public void updateRotacao()
    {
        oriactualAngle = eulerAnglestoOriAngles(actualangle);
        if (subindo)
        {
            if (oriactualAngle >= maxAngle)
            {
                subindo = false;
                velAngle *= -1;
            }
            else
            {
                if (velAngle >=0f)
                    velAngle *= -1;   
            }
        }
        else
        {
            // On reaching -maxAngle only the flag flips. On the next call velAngle is still
            // positive, so the rising branch negates it.
            if (oriactualAngle <= -maxAngle)
            {
                subindo = true;
            }
            else
            {
                if (velAngle <0f)
                    velAngle *= -1;
            }
        }

        


    }

    /// <summary>
    /// Negates Unity's 0..360 z angle and wraps it into -180..180. For example, 10 becomes -10, and
    /// 350 becomes -350 and then 10.
    /// </summary>
    public float eulerAnglestoOriAngles(float angle)
    {
        angle *= -1f;
        if (angle < -180f)
            angle += 360f;

        return angle;
    }
    /// <summary>
    /// True once the enemy is more than 50 world units left of the camera's left viewport edge.
    /// </summary>
    private bool atrasDaTela()
    {
        if (transform.position.x < Camera.main.ViewportToWorldPoint(new Vector3(0f, 0f, 0f)).x - 50f)
        {
            return true;
        }
        return false;
    }

    private void isDead()
    {
        if (atrasDaTela() || hp <= 0)
        {
            Destroy(gameObject);
        }
    }
}

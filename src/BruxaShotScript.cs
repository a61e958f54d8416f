/*
 * Drives a spinning shot bound to the object in bruxa. It grows in place, waves up and down, then
 * weaves around the player until bruxa's EntityScript reports DEAD, after which it shrinks and
 * destroys itself. onPrepareShot must run first: it rescales waveSpeed, shrinks the object,
 * disables the collider and enters GROWING. Each frame onShotUpdate hands off to updateState,
 * which moves the shot by the inherited speed and calls changeState, whose entry setup runs only
 * when the phase differs.
 */
using UnityEngine;

public class BruxaShotScript : BaseShotScript {
    public enum evStates
    {
        NONE,
        GROWING,
        WAVE_UP,
        WAVE_DOWN,
        FOLLOW,
        VANISHING
    }
    public evStates currentState = evStates.NONE;

    public float factorGrowth;
    public float rotationGrowth;
    public Vector3 waveSpeed;
    public float waveDeaccel;

    public float escalarFollowSpeed;
    public float distance2Follow;
    public Vector3 followOffset;
    public float speedRotation;

    public GameObject spriteObject;

    private float timer;
    public float followOffsetDelay;
    public GameObject bruxa;
	

    /// <summary>
    /// waveSpeed keeps its direction but takes escalarFollowSpeed as its length; a zero vector
    /// stays zero after normalizing.
    /// </summary>
    public override void onPrepareShot()
    {
        waveSpeed = waveSpeed.normalized * escalarFollowSpeed;

        transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
        GetComponent<Collider>().enabled = false;

        changeState(evStates.GROWING);
    }



    protected override void onShotUpdate(float deltaTime)
    {
        updateState(deltaTime);
    }

    void updateState(float deltaTime)
    {
        switch(currentState)
        {
            case evStates.NONE:
                break;
            case evStates.GROWING:
                {
                    
                    checkBruxa();
                    

                    bool b = false;

                    // Grows until either axis reaches 1. Example: with factorGrowth 0.9 the scale
                    // goes from 0.1 to 1 in about one second.
                    if(transform.localScale.x<1 && transform.localScale.y <1)
                    {
                        transform.localScale += new Vector3(factorGrowth, factorGrowth, 0)*deltaTime;                        
                        
                    }
                    else
                    {
                        b = true;
                    }

                    spriteObject.transform.Rotate(Vector3.right,rotationGrowth*deltaTime);

                    if(b)
                    {
                        
                        // Once grown, the shot keeps spinning until the sprite's z angle is within
                        // 5 degrees of 0. It then snaps scale and rotation and waves toward world
                        // y = 0: downward from above, upward from below.
                        if(spriteObject.transform.rotation.eulerAngles.z > 355 || spriteObject.transform.rotation.eulerAngles.z < 5)
                        {
                            transform.localScale = Vector3.one;
                            spriteObject.transform.rotation = Quaternion.identity;
                            if (transform.position.y > 0)
                            {
                                changeState(evStates.WAVE_DOWN);
                            }
                            else
                            {
                                changeState(evStates.WAVE_UP);
                            }
                        }
                        
                    }

                    
                }
                break;
            case evStates.WAVE_UP:
                {
                    checkBruxa();

                    // speed.y falls by waveDeaccel per second, and the phase flips to WAVE_DOWN
                    // once it drops below 1. A player closer than distance2Follow triggers FOLLOW,
                    // but a flip in the same frame overrides it. Example: with speed.y 50 and
                    // waveDeaccel 100, the flip comes after about half a second.
                    spriteObject.transform.Rotate(Vector3.forward, speedRotation*deltaTime);

                    transform.Translate(speed * deltaTime);
                    speed.y -= waveDeaccel * deltaTime;

                    if (Vector3.Distance(transform.position, HeroScript.player.transform.position) < distance2Follow)
                    {
                        changeState(evStates.FOLLOW);
                    }

                    if (speed.y < 1 )
                    {
                        changeState(evStates.WAVE_DOWN);
                    }
                }
                break;
            case evStates.WAVE_DOWN:
                {
                    checkBruxa();

                    // Mirrors WAVE_UP: entry negates the y speed, it rises by waveDeaccel per
                    // second, and WAVE_UP takes over once it passes 0 and resets speed to
                    // waveSpeed.
                    spriteObject.transform.Rotate(Vector3.forward, speedRotation * deltaTime);

                    transform.Translate(speed * deltaTime);
                    speed.y += waveDeaccel * deltaTime;

                    if (Vector3.Distance(transform.position, HeroScript.player.transform.position) < distance2Follow)
                    {
                        changeState(evStates.FOLLOW);
                    }

                    if (speed.y > 0 )
                    {
                        changeState(evStates.WAVE_UP);
                    }

                }
                break;
            case evStates.FOLLOW:
                {
                    checkBruxa();

                    // The target is the player's position plus followOffset. The offset is redrawn
                    // every followOffsetDelay seconds, or when the shot comes within 5 units of
                    // the target.
                    spriteObject.transform.Rotate(Vector3.forward, speedRotation * deltaTime);

                    timer += deltaTime;

                    
                    if(timer>followOffsetDelay || Vector3.Distance(transform.position, HeroScript.player.transform.position + followOffset)<5)
                    {
                        Vector3 playerPos = HeroScript.player.transform.position;
                        timer = 0;
                        // Both right-of-player branches build the same offset: 1 to 100 units
                        // further left, with the current vertical gap give or take up to 50.
                        // Otherwise the offset is 0 to 199 units to the player's right on the same
                        // row. Integer Random.Range excludes its upper bound.
                        if (transform.position.x > playerPos.x && transform.position.y > playerPos.y)
                        {
                            followOffset = new Vector3(Random.Range(-100, 0), (transform.position.y - playerPos.y) + Random.Range(-50,50), 0);
                        }
                        else if (transform.position.x > playerPos.x && transform.position.y < playerPos.y)
                        {
                            followOffset = new Vector3(Random.Range(-100, 0), (transform.position.y - playerPos.y) + Random.Range(-50, 50), 0);
                        }
                        else
                        {
                            followOffset = new Vector3(Random.Range(0, 200),0, 0);
                        }
                    }
                                     

                    
                    speed = (HeroScript.player.transform.position + followOffset - transform.position).normalized*escalarFollowSpeed;

                    // Any velocity component pointing toward the player on its axis is negated, so
                    // after both checks neither x nor y motion closes the distance to the player.
                    if (((HeroScript.player.transform.position.x > transform.position.x) && (speed.x > 0)) || ((HeroScript.player.transform.position.x < transform.position.x) && (speed.x < 0)))
                    {
                        speed.x *= -1;
                    }

                    if (((HeroScript.player.transform.position.y >  transform.position.y) && (speed.y < 0)) || ((HeroScript.player.transform.position.y < transform.position.y) && (speed.y > 0)))
                    {
                        speed.y *= -1;
                    }
                  
                    // Keeps the motion in the x-y plane.
                    speed.z *= 0;
                    

                    transform.Translate(speed * deltaTime);
                    
                }
                break;
            case evStates.VANISHING:
                {
                    
                    // Shrinks at the growth rate until either axis reaches 0, then destroys the
                    // object; the collider was disabled on entry.
                    if(transform.localScale.x>0 && transform.localScale.y>0)
                    {
                        transform.localScale += new Vector3(-factorGrowth, -factorGrowth, 0) * deltaTime;
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
                break;
        }
    }

    /// <summary>
    /// WAVE_UP and WAVE_DOWN reset speed from waveSpeed and enable the collider. FOLLOW sets timer
    /// to 999 so a new offset is drawn on its first frame, and VANISHING disables the collider.
    /// </summary>
    void changeState(evStates newState)
    {
        if (!currentState.Equals(newState))
        {
            currentState = newState;

            switch (currentState)
            {
                case evStates.NONE:
                    break;
                case evStates.GROWING:
                    {

                    }
                    break;
                case evStates.WAVE_UP:
                    {
                        speed = waveSpeed;
                        GetComponent<Collider>().enabled = true;
                    }
                    break;
                case evStates.WAVE_DOWN:
                    {
                        GetComponent<Collider>().enabled = true;
                        speed = waveSpeed;
                        speed.y*=-1;
                    }
                    break;
                case evStates.FOLLOW:
                    {
                        timer = 999;
                    }
                    break;
                case evStates.VANISHING:
                    {
                        GetComponent<Collider>().enabled = false;
                        
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Called at the start of every phase except NONE and VANISHING, and requires bruxa to carry an
    /// EntityScript.
    /// </summary>
    private void checkBruxa()
    {
        if(bruxa.GetComponent<EntityScript>().entityState.Equals(EntityScript.EntityState.DEAD))
        {
            changeState(evStates.VANISHING);
        }
    }
}

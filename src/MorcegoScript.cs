/*
 * Controls a bat enemy that waits at its start until it reaches a set horizontal screen position.
 * It then spins while moving along its rotating local axes. The moment its right axis points at
 * the hero, it fires one shot and switches to an exit run. In the exit run it turns back upright,
 * snaps to a mirrored orientation, and moves away against `speed` in world space. A mimic can
 * start it spinning straight away through initedByMimic.
 */
using UnityEngine;

public class MorcegoScript : EnemyScript
{
    public enum evStates
    {
        NONE = 0,
        SPIN,
        SHOOT,
        EXIT
    }

    public evStates currentState;

    /// <summary>
    /// Used as a local velocity while spinning and negated as a world velocity while exiting.
    /// </summary>
    public Vector3 speed;
    public float escalarSpeed;
    public float speedRotationExit;
    public float speedRotation;
    /// <summary>
    /// Added to speedRotation each second; with speedRotation 360 and this at -90, the spin is 180
    /// degrees per second after 2 seconds.
    /// </summary>
    public float speedRotationDeacc;
    public float screenPointToStart;
    public CannonScript cannon;

    /// <summary>
    /// Releases audioClip, the clip the SPIN state starts.
    /// </summary>
    public override void unregisterSounds()
    {
        AudioManagerScript.instance.unregisterSound(audioClip);
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        updateState(deltaTime);
    }

    void changeState(evStates newState)
    {
        // There is no same-state guard, so entering SPIN again restarts its audio and animation.
        currentState = newState;
        switch (currentState)
        {
            case evStates.NONE:
                break;
            case evStates.SPIN:
                AudioManagerScript.instance.playAudio(this.audioClip, true);
                playAnimation("MorcegoAnimation");
                break;
            case evStates.SHOOT:
                break;
            case evStates.EXIT:

                if (Mathf.Abs(transform.rotation.eulerAngles.z) < 10)
                {
                }
                break;
        }
    }

    void updateState(float deltaTime)
    {
        switch (currentState)
        {
            case evStates.NONE:
                //Stay on the origin until screen position == screenPointToStart 
                if(isOnHorizontalPositionOfScreen(screenPointToStart))
                {
                    changeState(evStates.SPIN);
                }
                break;
            case evStates.SPIN:
                //Start rotating (spining) and move for some seconds
                transform.Rotate(transform.forward, speedRotation * deltaTime);
                speedRotation += speedRotationDeacc * deltaTime;
                // Local-space movement makes the path curve as the body rotates.
                transform.Translate(speed * deltaTime);
                
                //Shot when aiming the Hero
                Vector3 dir = HeroScript.player.transform.position - this.transform.position;
                float angle = Vector3.Angle(dir, transform.right);
                // Casting the angle to int means any angle below 1 degree counts as aimed.
                if ((int)angle < 1)
                {
                    changeState(evStates.SHOOT);
                }
                break;
            case evStates.SHOOT:

                // SHOOT lasts a single update: one shot, then straight to EXIT.
                cannon.shotWithSpeed(Vector3.right * 450);
                changeState(evStates.EXIT);
                break;
            case evStates.EXIT:
                if (transform.rotation.eulerAngles.z != 0 && transform.rotation.eulerAngles.z != 360)
                {
                    transform.Rotate(transform.forward, speedRotation * deltaTime);

                    // Within 5 degrees of upright the rotation snaps to identity and then turns
                    // 180 about Y. The resulting Z angle of 0 stops this branch on later updates.
                    if (Mathf.Abs(transform.rotation.eulerAngles.z) < 5 || Mathf.Abs(transform.rotation.eulerAngles.z - 360) < 5)
                    {
                        transform.rotation = Quaternion.identity;
                        transform.Rotate(Vector3.up, 180);
                    }
                }
                // World-space motion against speed, unaffected by the current rotation.
                transform.position += -speed * deltaTime;
                break;
        }
    }

    public override void initedByMimic()
    {
        transform.rotation = Quaternion.identity;
        // Spawned above y = 0, the bat is turned upside down before starting.
        if(transform.position.y > 0)
        {
            transform.Rotate(Vector3.forward, 180);
        }
        // Skips the screen-position wait only if it hasn't already started.
        if (currentState.Equals(evStates.NONE))
        {
            changeState(evStates.SPIN);
        }
    }
}

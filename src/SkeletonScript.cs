/*
 * Runs a skeleton that walks in, hops in place while using its sword, and falls away after its
 * lifetime. Each fixed update first shifts it by EnemiesScript.instance.speed along world x, then
 * applies the current state's local velocity. changeState sets the velocity or the death rule on
 * entry to a state.
 */
using UnityEngine;

public class SkeletonScript : EnemyScript 
{
    public enum evStates { NONE, ENTERING, ATTACKING, EXIT };

    public evStates currentState;
    public Vector3 currentSpeed;
    public float gravityFactor;
    public Vector3 enterSpeed;
    public float jumpImpulse;
    public float timeBetweenJumps;
    public bool isGrounded;
    public float ground;
    public bool hasAttacked;
    public GameObject sword;
    private SwordScript swordScript;
    public float timer;
    private float lifetimeTimer;
    public float lifetime;

    public SkeletonScript() { }

    protected override void onEnemyInit()
    {
        // The start height is the floor for landings.
        ground = transform.position.y;
        isGrounded = true;
        hasAttacked = false;
        swordScript = sword.GetComponent<SwordScript>();
        changeState(evStates.ENTERING);
    }

    void changeState(evStates newState)
    {
        // Repeat requests are ignored, so calling EXIT on every frame after the lifetime runs its
        // setup once.
        if (!currentState.Equals(newState))
        {
            currentState = newState;
            switch (currentState)
            {
                case evStates.ENTERING:
                    currentSpeed = enterSpeed;
                    break;
                case evStates.ATTACKING:
                    currentSpeed = Vector3.zero;
                    break;
                case evStates.EXIT:
                    // EXIT keeps the current velocity while gravity keeps acting, so the skeleton
                    // drops away below.
                    deadCondition = DeadCondition.BELLOW_CAMERA;
                    break;
            }
        }
    }


    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        lifetimeTimer += deltaTime;
        if (lifetimeTimer > lifetime)
        {
            changeState(evStates.EXIT);
        }
        transform.position += new Vector3(EnemiesScript.instance.speed * deltaTime, 0f, 0f);
        updateState(deltaTime);
    }

    void updateState(float deltaTime)
    {
        switch (currentState)
        {
            case evStates.ENTERING:
                transform.Translate(currentSpeed * deltaTime);
                // Entering stops at 0.8 of the screen's width.
                if (isOnHorizontalPositionOfScreen(0.8f))
                {
                    changeState(evStates.ATTACKING);
                }
                break;
            case evStates.ATTACKING:
                timer += deltaTime;
                transform.Translate(currentSpeed * deltaTime);
                if (isGrounded)
                {
                    // timer counts from the last landing, or from the start, so hops are
                    // timeBetweenJumps apart on the ground.
                    if (timer > timeBetweenJumps)
                    {
                        currentSpeed.y += jumpImpulse;
                        isGrounded = false;
                        AudioManagerScript.instance.playAudio(audioClip, false);
                    }
                }
                else
                {
                    // currentSpeed.y decreases only if gravityFactor is negative. On landing, the
                    // skeleton snaps to ground with y velocity zeroed, and timer restarts the hop
                    // gap.
                    if (transform.position.y < ground)
                    {
                        currentSpeed = new Vector3(currentSpeed.x, 0.0f, 0.0f);
                        transform.position = new Vector3(transform.position.x, ground, 0.0f);
                        isGrounded = true;
                        timer = 0.0f;
                    }
                    else
                    {
                        currentSpeed.y += gravityFactor * deltaTime;
                    }
                }
                // throwSword is called on every attacking frame, grounded or not.
                swordScript.throwSword();
                break;
            case evStates.EXIT:
                transform.Translate(currentSpeed * deltaTime);
                currentSpeed.y += gravityFactor * deltaTime;
                // Release is called on each EXIT frame.
                swordScript.Release();
                break;
        }
    }

    protected override bool onCustomDead(float deltaTime)
    {
        // Releases the sword and switches the death type to FALL. Returning false leaves the
        // custom death unfinished.
        swordScript.Release();
        deadType = DeadType.FALL;
        return false;
    }
}

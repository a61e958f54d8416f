/*
 * Drives a bee enemy through three phases. It flies along its local right until it is within
 * distToAttack of the player, then turns in place until its heading matches the direction to the
 * player and a minimum turn time has passed, then charges along that heading. changeState applies
 * one-time entry effects, and updateState runs the per-step movement for the current phase.
 */
using System;
using UnityEngine;

public class AbelhaScript : EnemyScript
{
    public enum evStates
    {
        NONE,
        ENTERING,
        AIMING,
        ATTACK
    };

    public evStates currentState;

    private float speed;
    public float speedEnter;
    public float speedAttack;
    public float speedRotation;
    public float distToAttack;
    public float timeRotation;

    float timer;

    AudioSource audioSource;

    public GameObject objSprite;
    public GameObject suporteRotation;

    protected override void onEnemyInit()
    {
        changeState(evStates.ENTERING);
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
        updateState();
    }

    protected override void onEnemyActive()
    {
        AudioSource sound = GetComponent<AudioSource>();
        if (sound) sound.Play();
    }

    private void changeState(evStates newState)
    {
        if (!currentState.Equals(newState))
        {
            currentState = newState;

            switch (currentState)
            {
                case evStates.ENTERING:
                    speed = speedEnter;

                    break;

                case evStates.AIMING:
                    deadCondition = DeadCondition.OUT_CAMERA;
                    // Moving the sprite's local z angle onto the root and zeroing the sprite keeps
                    // the on-screen heading unchanged, while the root becomes the part that turns.
                    transform.Rotate(Vector3.forward, objSprite.transform.localEulerAngles.z);
                    objSprite.transform.localRotation = Quaternion.identity;
                    transform.position = new Vector3(transform.position.x, transform.position.y, 0.0f);
                    break;

                case evStates.ATTACK:
                    transform.rotation = suporteRotation.transform.rotation;
                    break;
            }
        }
    }

    private void updateState()
    {
        switch (currentState)
        {
            case evStates.ENTERING:
                transform.Translate(Vector3.right * speed * Time.deltaTime);

                if (Vector3.Distance(transform.position, HeroScript.player.transform.position) < distToAttack)
                {
                    changeState(evStates.AIMING);
                }
                break;

            case evStates.AIMING:
                timer += Time.deltaTime;

                Vector3 direction = (HeroScript.player.transform.position - transform.position).normalized;

                // suporteRotation acts as a probe: its right axis is pointed at the player, and
                // its resulting z angle is the target heading.
                suporteRotation.transform.right = direction;

                // When the root is mirrored about y, the probe is flipped about y and z so its z
                // angle can be compared with the root's.
                if (transform.eulerAngles.y > 0.0f)
                {
                    suporteRotation.transform.Rotate(Vector3.up, 180.0f);
                    suporteRotation.transform.Rotate(Vector3.forward, 180.0f);
                }

                // Example: root z 40 and probe z 47 differ by 7, which is under 10, so once timer
                // passes timeRotation the bee charges; otherwise it keeps spinning at
                // speedRotation degrees per second.
                if(Math.Abs(transform.eulerAngles.z - suporteRotation.transform.rotation.eulerAngles.z) < 10.0f && timer > timeRotation)
                {
                    changeState(evStates.ATTACK);
                }
                else
                {
                    transform.Rotate(Vector3.forward, speedRotation * Time.deltaTime);
                }
                break;

            case evStates.ATTACK:
                transform.Translate(Vector3.right * speedAttack * Time.deltaTime);
                break;
        }
    }
    public void becomeBulletBee()
    {
        changeState(evStates.AIMING);
        // With timeRotation at zero, only the 10-degree alignment test gates the charge.
        timeRotation = 0;
    }
}

/*
 * Moves a shark along its local right axis. Once the player is within distance2StartAttack, the
 * shark speeds up and steers toward them. getAngle2Player gives the wanted z rotation, and
 * getDirection picks the shorter way to turn toward it.
 */
using UnityEngine;

public class SharkScript : EnemyScript 
{

    public float rotationSpeed;
    private float nextAngle;
    public float distance2StartAttack;
    public float minSpeed;
    public float maxSpeed;
    public float speed;
    public bool hasAppeared;

    public SharkScript() { }

    protected override void onEnemyInit()
    {
        // Starts at the slow speed; speed rises only inside the attack radius.
        speed = minSpeed;
        hasAppeared = false;
    }

    protected override void onEnemyFixedUpdate(float deltaTime)
    {
		transform.Translate (speed * Vector3.right * deltaTime);
        // Once the shark is on screen, its death rule becomes OUT_CAMERA.
        if (!hasAppeared && !isOutOfScreen())
        {
            deadCondition = DeadCondition.OUT_CAMERA;
        }
        if (Vector3.Distance(transform.position, HeroScript.player.gameObject.transform.position) < distance2StartAttack)
        {
            // Speed grows linearly as the player nears. With distance2StartAttack 200 and the
            // player 50 away, t is 0.75, which gives minSpeed + 0.75 × (maxSpeed − minSpeed).
            speed = Mathf.Lerp(minSpeed, maxSpeed, (1 - Vector3.Distance(transform.position, HeroScript.player.gameObject.transform.position) / distance2StartAttack));
            nextAngle = getAngle2Player();
            // Turning stops within 1° of the target. Each frame the shark turns rotationSpeed ×
            // deltaTime degrees.
            if (Mathf.Abs(transform.eulerAngles.z - nextAngle) > 1f)
            {
                float direction = getDirection(nextAngle, transform.eulerAngles.z);
                if (direction > 0f)
                {
                    transform.Rotate(Vector3.forward, rotationSpeed * deltaTime);
                }
                else
                {
                    transform.Rotate(Vector3.forward, -rotationSpeed * deltaTime);
                }
                if (transform.eulerAngles.z < 0f)
                {
                    Vector3 euler = transform.eulerAngles;
                    transform.eulerAngles = new Vector3(euler.x, euler.y, 360 - euler.z);
                }
            }
        }
    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
        Gizmos.DrawWireSphere(transform.position, distance2StartAttack);
    }

    float getAngle2Player()
    {
        GameObject player = HeroScript.player.gameObject;
        Vector2 playerPos = player.transform.position;
        Vector2 toPlayer = playerPos - (Vector2)transform.position;
        toPlayer = toPlayer.normalized;
        // Atan2 gives the player's direction in degrees in (-180, 180]. Both branches below return
        // 180 minus it, in [0, 360): a player to the right gives 180, above gives 90 and below
        // gives 270.
        float angle = 180 / Mathf.PI * Mathf.Atan2(toPlayer.y, toPlayer.x);
        if (angle > 0)
        {
            angle = 180 - angle;
        }
        else
        {
            angle = -angle + 180;
        }
        return angle;
    }

    float getDirection(float x, float y)
    {
        // Returns 1 when turning up from the current angle y to the target x is shorter, else -1,
        // and ties go down. upx is x moved to the nearest value at or above y, and downx to the
        // nearest at or below. For x 10 and y 350: upx is 370 and downx is 10, distances are 20
        // and 340, so it returns 1.
        if (y < 0)
            y = 360 - y;
        float downy = y - 360;
        float upy = y + 360;
        float upx;
        if (x <= y)
            upx = x + 360;
        else
            upx = Mathf.Min(Mathf.Clamp(x, y, upy), Mathf.Clamp(x + 360, y, upy));
        float downx;
        if (x >= y)
            downx = x - 360;
        else
            downx = Mathf.Max(Mathf.Clamp(x, downy, y), Mathf.Clamp(x - 360, downy, y));
        
        float distUp = upx - y;
        float distDown = y - downx;
        if (distUp < distDown)
            return 1f;
        else
            return -1f;
    }

}

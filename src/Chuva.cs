/*
 * Moves rain along its local x at speed units per second on each frame.
 */
using UnityEngine;

public class Chuva : EnemyScript
{

    public float speed;
    protected override void onEnemyUpdate(float deltaTime)
    {
        transform.Translate(new Vector3(speed, 0, 0) * Time.deltaTime);
    }
}

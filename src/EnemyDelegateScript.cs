/*
 * Scene component that receives enemy activation, defeat and vanish callbacks as empty overridable
 * hooks, and shows an editor icon.
 */
using UnityEngine;

public class EnemyDelegateScript : MonoBehaviour {

    public virtual void onEnemyActive(EnemyScript enemy)
    {

    }

    public virtual void onEnemyDefeated(EnemyScript enemy)
    {

    }

    public virtual void onEnemyVanished(EnemyScript enemy)
    {

    }

    void OnDrawGizmos()
    {
        Gizmos.DrawIcon(transform.position, "sword.png", false);
    }
}

/*
 * Base for each boss form: it forwards collisions to the owning RaposaScript, difficultyUp marks
 * the form hard, and deactivateForm clears isActive.
 */
using UnityEngine;

public class RaposaFormScript : EnemyScript {
	public RaposaScript raposa;
    public bool hard;

    // Use this for initialization
    public void Start () {
		base.Start();

        hard = false;
    }

    public override void onCollisionWithGameObject(GameObject colliderGameObject) {
		raposa.onCollisionWithGameObject(colliderGameObject);
	}

    public virtual void difficultyUp() {
        hard = true;
    }

    public virtual void deactivateForm() {
        isActive = false;
    }
}

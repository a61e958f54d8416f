using UnityEngine;

/// <summary>
/// The track that carries the stage's enemy groups. It moves left at speed unless paused, and
/// once it has moved past limit it tells the stage that the enemies are over.
/// </summary>
public class EnemiesScript : TileMoverBaseScript {

	public static EnemiesScript instance;

	/// <summary>
	/// Distance the track moves before the boss comes.
	/// </summary>
	public float limit;

	private bool hasEnded;

	void Awake () {
		instance = this;
	}

	void Update () {
		if (isPaused) {
			return;
		}

		transform.position += Vector3.left * speed * Time.deltaTime;

		// Told once only; the track goes on moving what is left on it.
		if (!hasEnded && transform.position.x <= -limit) {
			hasEnded = true;
			MainStageScript.instance.stage.setOnEnemiesEnd ();
		}
	}

	/// <summary>
	/// Removes every enemy on the track whose world x is less than the given value, woken or not.
	/// </summary>
	public void destroyEnemiesBefore (float x) {
		EnemyScript[] enemies = GetComponentsInChildren<EnemyScript> (true);
		foreach (EnemyScript enemy in enemies) {
			if (enemy.transform.position.x < x) {
				Destroy (enemy.gameObject);
			}
		}
	}

	public void gotoPosition (float x) {
		transform.position = new Vector3 (x, transform.position.y, transform.position.z);
	}
}

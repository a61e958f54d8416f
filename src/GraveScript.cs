/*
 * Enemy that calls enemySpawnPointScript.provideEnemy with enemyToSpawn each time its timer passes
 * delay.
 */
using UnityEngine;

public class GraveScript : EnemyScript
{
	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		// The timer uses the deltaTime handed in each tick and restarts at 0 after each spawn.
		this.timer += deltaTime;
		if (this.timer > this.delay)
		{
			this.enemySpawnPointScript.provideEnemy(this.enemyToSpawn);
			this.timer = 0f;
		}
	}

	public GameObject spawnPointPrefab;

	public EnemySpawnPointScript enemySpawnPointScript;

	public float delay;

	public string enemyToSpawn;

	private float timer;
}

/*
 * Pauses enemies while the watched enemy is active; on its defeat it unpauses them and calls the
 * forest stage's setGoDown.
 */
using UnityEngine;

public class BruxaDelegateScript : EnemyDelegateScript
{
	public EnemiesScript enemies;
	public ForestStageScript stage;

	public override void onEnemyActive (EnemyScript enemy)
	{
		enemies.isPaused = true;
	}

	public override void onEnemyDefeated(EnemyScript enemy)
	{ 
		enemies.isPaused = false;
		stage.setGoDown ();
	}
}

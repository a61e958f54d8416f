/*
 * Pauses the enemies script and the space stage's tile sprite movers while the watched enemy is
 * active, and resumes both when it is defeated.
 */
using UnityEngine;

public class AlienDelegateScript : EnemyDelegateScript
{
	public EnemiesScript enemies;
	public StageScript stage;

	public override void onEnemyActive (EnemyScript enemy)
	{
		enemies.isPaused = true;
		stage.GetComponent<SpaceStageScript> ().stopTileSpriteMovers ();
	}

	public override void onEnemyDefeated(EnemyScript enemy)
	{ 
		enemies.isPaused = false;
		stage.GetComponent<SpaceStageScript> ().resumeTileSpriteMovers ();
	}
}

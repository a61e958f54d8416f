/*
 * While the watched enemy is active, pauses enemies, stops the nightmare stage's tile movers and
 * slows its middle clouds; when the enemy vanishes, it reverses all three.
 */
using UnityEngine;

public class DarkTsuruDelegateScript : EnemyDelegateScript
{
	public EnemiesScript enemies;
	public NightmareStageScript stageScript;

	public override void onEnemyActive (EnemyScript enemy)
	{
		enemies.isPaused = true;
		stageScript.stopTileSpriteMovers ();
		stageScript.slowMiddleCloudSpriteMover ();
	}

	public override void onEnemyVanished(EnemyScript enemy)
	{ 
		enemies.isPaused = false;
		stageScript.resumeTileSpriteMovers ();
		stageScript.speedMiddleCloudSpriteMover ();
	}
}

using UnityEngine;

/// <summary>
/// Keeps enemies paused from when the watched enemy becomes active until it vanishes.
/// </summary>
public class WhaleBossDelegateScript : EnemyDelegateScript
{
	public EnemiesScript enemies;

	public override void onEnemyActive (EnemyScript enemy)
	{
		enemies.isPaused = true;
	}

	public override void onEnemyVanished(EnemyScript enemy)
	{ 
		enemies.isPaused = false;
	}
}

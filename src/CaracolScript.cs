/*
 * Slides a snail sideways with a looping sound, and drops it when its fall time matches the time
 * it takes to reach the player horizontally.
 */
using UnityEngine;

public class CaracolScript : EnemyScript 
{
	public enum evStates 
	{
		NONE,
		SLIDE,
		FALL
	}

	public evStates currentState;
	private Vector3 speed;

	public float slideSpeed;
	public float gravityAcc;
	protected override void onEnemyInit()
	{
	}

	protected override void onEnemyActive()
	{
		changeState (evStates.SLIDE);
		AudioManagerScript.instance.playAudio(this.audioClip, true);

	}

	public override void unregisterSounds ()
	{
		AudioManagerScript.instance.unregisterSound(audioClip);
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updateState (deltaTime);
	}

	private void updateState (float deltaTime)
	{
		switch(currentState) 
			{
				case evStates.SLIDE:
					transform.Translate(speed* deltaTime);
					if (!HeroScript.player) 
					{
						return;
					}
					if (!EnemiesScript.instance) 
					{
						Debug.Log("Active enemies is null");
					}
					float xDifference = Mathf.Abs(this.transform.position.x - HeroScript.player.transform.position.x);
					// The closing speed adds the enemies' scroll speed, so a gap of 100 at 40 + 60
					// takes 1 s; a 50 drop at gravity 100 takes sqrt(2*50/100) = 1 s, so the snail
					// falls.
					float timeToCatch = xDifference/(this.speed.x + Mathf.Abs(EnemiesScript.instance.speed));

					float yDifference = Mathf.Abs(this.transform.position.y - HeroScript.player.transform.position.y);
					float timeToFall = Mathf.Sqrt(2 * yDifference/gravityAcc) ;
					if(Mathf.Abs(timeToCatch - timeToFall) < 0.1 )
					{
						changeState (evStates.FALL);
					}
					break;
				case evStates.FALL:
					// While falling, gravityAcc is added to the local y speed on each step, and
					// the x speed stays the same.
					speed.y += gravityAcc * deltaTime;
					transform.Translate(speed* deltaTime);
					break;
	}

}

	private void changeState (evStates newState)
	{
		if (!currentState.Equals (newState) ) 
		{
			currentState = newState;
			switch (currentState) 
			{
				case evStates.SLIDE:
					speed = new Vector3(slideSpeed,0,0);															
					break;
				case evStates.FALL:
					break;
			}
		}
	}
}

using UnityEngine;

/// <summary>
/// DarkTsuruScript's wipe: after a warning delay it sweeps across the screen from the right edge
/// at speed, then hides itself and goes back to evNone, which the boss waits for.
/// </summary>
public class WipeAttackScript : BaseShotScript {

	public enum EStates {
		evNone,
		evWarning,
		evWiping
	}
	public EStates currentState;

	public float warningTime;
	private float timer;

	override public void init ()
	{
		base.init ();
		gameObject.SetActive (true);
		changeState (EStates.evWarning);
	}

	protected override void onShotUpdate (float deltaTime)
	{
		switch (currentState) {
		case EStates.evWarning:
			timer += deltaTime;
			if (timer > warningTime)
				changeState (EStates.evWiping);
			break;
		case EStates.evWiping:
			transform.Translate (speed * deltaTime);
			if (isOnTheLeftOfTheScreen ())
				changeState (EStates.evNone);
			break;
		}
	}

	private void changeState(EStates newState)
	{
		if (currentState.Equals(newState)==false)
		{
			currentState = newState;

			switch (currentState)
			{
			case EStates.evWarning:
				timer = 0;
				// Starts just past the right edge, at its own height.
				transform.position = new Vector3 (Camera.main.ViewportToWorldPoint (Vector3.right).x + getSpriteWidth () / 2, transform.position.y, transform.position.z);
				break;
			case EStates.evWiping:
				AudioManagerScript.instance.playAudio (audioClip, false);
				break;
			case EStates.evNone:
				gameObject.SetActive (false);
				break;
			}
		}
	}
}

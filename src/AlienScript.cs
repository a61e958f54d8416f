/*
 * Runs an alien enemy whose firing interval and movement depend on its damage. Each physics step
 * fires the cannon whenever timer exceeds delay, then moves for the current state. The alien
 * enters until x drops below 277, then stays calm. Hits move it into nervous and angry states that
 * follow Bezier paths, and each state loads its interval from delayStates, which needs three
 * entries.
 */
using UnityEngine;

public class AlienScript : EnemyScript
{
	public enum EStates
	{
		evNone,
		evEntering,
		evCalm,
		evNervous,
		evToAngry,
		evAngry,
	}

	private int mode;

    public EStates currentState;

    public float timer;

    public float[] delayStates;
    public float delay;

	public CannonScript cannonScript;
	public GameObject bezierCurveCalm;
	public BezierTransporterScript calmTransporter;
	public BezierTransporterScript angryTransporter;

	protected override void onEnemyActive()
	{
		changeState(EStates.evEntering);
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		timer += deltaTime;
		if (timer > delay)
		{
			cannonScript.shot();
			timer = 0;
        }

		updateState(deltaTime);

	}

	private void updateState(float deltaTime)
	{
		switch (currentState)
		{
			case EStates.evEntering:
				transform.Translate(Vector3.right * EnemiesScript.instance.speed * deltaTime);

				if (transform.position.x < 277)
				{
					changeState(EStates.evCalm);
				}
				break;

			case EStates.evCalm:
				break;
			case EStates.evNervous:
				calmTransporter.updatePositionOnLine();
				break;
			case EStates.evToAngry:
				calmTransporter.updatePositionOnLine();
				// The transition phase keeps following the calm path until its move index is at 3
				// or lower, then switches to the angry path.
				if (calmTransporter.currentMovePoint <= 3)
				{
					changeState(EStates.evAngry);
				}
                break;
			case EStates.evAngry:
				angryTransporter.updatePositionOnLine();
				break;
		}
	}

    private void changeState(EStates newState)
    {
        if (!newState.Equals(currentState))
        {
            currentState = newState;

            switch (currentState)
            {
                case EStates.evCalm:
                    delay = delayStates[0];
                    break;

				case EStates.evNervous:
					calmTransporter.gameObject.SetActive(true);
                    delay = delayStates[1];
                    break;

				case EStates.evAngry:
					angryTransporter.gameObject.SetActive(true);
                    delay = delayStates[2];
                    break;
            }
        }
    }

	public override void onCollisionWithHeroShot()
	{
		// The float casts avoid integer division: with originalHp 100, hp 79 gives 0.79, which is
		// below 0.8, so a calm alien turns nervous; a nervous one under half moves toward angry.
		if (currentState.Equals(EStates.evCalm) && (float)hp / (float)originalHp < 0.8f)
		{
			changeState(EStates.evNervous);
		}
		else if (currentState.Equals(EStates.evNervous) && (float)hp / (float)originalHp < 0.5f)
		{
			changeState(EStates.evToAngry);
		}
	}

	/// <summary>
	/// The empty override keeps the base pacifism-disabling behaviour from running for this enemy.
	/// </summary>
	protected override void disablePacifism()
	{
	}
}

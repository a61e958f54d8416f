/*
 * Moves a cicada left across the screen and fires bursts from its cannon once it reaches
 * screenRunToShot. It spends one update in WAITING and one in ENTERING, where its looping sound
 * starts, before settling in DEFAULT.
 */
using UnityEngine;

public class CigarraTipo1 : EnemyScript
{
	public int speedx;
	public float screenRunToShot;
	public float delayRajada;


	public float qtdeShotsRajada;
    private float lastRaj;
    private float currentShotsRajada;

	public CannonScript cannon;

	public enum eStates
	{
		WAITING = 0,
		ENTERING = 1,
		DEFAULT = 2,
	}

	public eStates currentState;

	public AudioClip cigarraSound2;

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updatePosition();
	}
	
	public void EnemyUpdate()
	{

	}

	private void changeState(eStates newState)
	{
		currentState = newState;
	}

	public void updatePosition()
	{
		switch(currentState) 
		{
		    case eStates.DEFAULT:
                transform.Translate(Vector3.left * speedx * Time.deltaTime);
                // The burst count rises only when the cannon accepts a shot; after delayRajada
                // seconds with no counted shot it resets to zero and a new burst can start.
                if (currentShotsRajada < qtdeShotsRajada
                && isOnHorizontalPositionOfScreen(screenRunToShot)
                 && cannon.shotWithSpeed(Vector3.right * 450))
                {
                    currentShotsRajada++;
                    lastRaj = Time.time;
                }
                if (Time.time - lastRaj > delayRajada)
                {
                    currentShotsRajada = 0;
                }
			break;

			case eStates.ENTERING:
				AudioManagerScript.instance.playAudio(cigarraSound2, true);
				changeState(eStates.DEFAULT);
			break;

			case eStates.WAITING:
				changeState(eStates.ENTERING);
			break;
		}
	}

	public override void unregisterSounds()
	{
		AudioManagerScript.instance.unregisterSound(cigarraSound2);
	}
}

/*
 * Flies a cicada left in a straight line until 66% of the screen and fires qtdeShotsRajada shots
 * while still moving, then bends up or down along the curve named in direcaoParabola. Its looping
 * sound starts on activation and is unregistered with the other sounds.
 */
using UnityEngine;

public class CigarraTipo2 : EnemyScript
{

	public float speedx;
	public float speedy;
	public float testspeedy;
	public enum evStates
	{
		MOV_RETO,
		MOV_ATIRA,
		MOV_PARABOLA_CIMA,
		MOV_PARABOLA_BAIXO
	} 
	
	public evStates direcaoParabola;
	public evStates currentState; 
	public float factorTime;
	public float freio;
	private float timeStartParabola;

	public float qtdeShotsRajada;
    private float currentShotsRajada;
	public AudioClip cigarraSound;

	public CannonScript cannon;

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updatePosition();
	}

	public void updatePosition()
	{	
		switch (currentState)
		{
			case evStates.MOV_RETO: //segue em linha reta pela tela
				this.transform.Translate(Vector3.left*this.speedx*Time.deltaTime);
				if(isOnHorizontalPositionOfScreen(0.66f))
				{
					changeState(evStates.MOV_ATIRA);
				}
				break;
			
			case evStates.MOV_ATIRA: //segue em linha reta pela tela
				transform.Translate(Vector3.left*speedx*Time.deltaTime);

				if (currentShotsRajada < qtdeShotsRajada && cannon.shotWithSpeed(Vector3.right * 500))
				{
					currentShotsRajada++;
					// It leaves MOV_ATIRA only after the last counted shot, so while the cannon
					// refuses shots the cicada keeps flying straight.
					if(currentShotsRajada >= qtdeShotsRajada)
					{
						changeState(direcaoParabola);
					}
				}					
			break;

			case evStates.MOV_PARABOLA_BAIXO:
				factorTime = Time.fixedTime - this.timeStartParabola;
				// Vertical speed decays as speedy times e^(-t/freio); with speedy 100 and freio 1
				// it is about 37 after 1 s and 14 after 2 s, so the path levels off.
				testspeedy = (-speedy*Mathf.Exp(-factorTime/this.freio)); //(v0 y * np.exp(-tempo/freio)); (funcao da velocidade)
                transform.Translate(new Vector3(-speedx, testspeedy, 0) * Time.deltaTime);
			break;

			case evStates.MOV_PARABOLA_CIMA:
				factorTime = Time.fixedTime - this.timeStartParabola;
				testspeedy = (speedy*Mathf.Exp(-factorTime/this.freio)); //(v0 y * np.exp(-tempo/freio)); (funcao da velocidade)
                transform.Translate(new Vector3(-speedx, testspeedy, 0) * Time.deltaTime);      
			break;     	
		}
	}

	public void changeState(evStates newState)
	{
		currentState = newState;
		switch (currentState) 
		{
			case evStates.MOV_RETO:
				break;
			case evStates.MOV_ATIRA:
				break;
			// Both curve states record their start time here, and the curve speed counts from it.
			default:
				this.timeStartParabola = Time.time;
				break;
		}
	}

	protected override void onEnemyActive()
	{
		AudioManagerScript.instance.playAudio(cigarraSound, true);
	}

	public override void unregisterSounds ()
	{
		AudioManagerScript.instance.unregisterSound(cigarraSound);
	}
}

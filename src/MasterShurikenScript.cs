/*
 * Acts as a shuriken that flies ahead spinning, stops and spins faster on a collision, then falls
 * while its spin dies away. realizeCollision switches to STOP. changeState sets the stop values
 * and zeroes timer, and updatePosition runs the current phase each frame before the shadow is
 * synced. init saves speed and rotationSpeed so resetShot can restore them after STOP has replaced
 * them.
 */
using System.Collections;
using UnityEngine;


public class MasterShurikenScript : TiroFilhoScript 
{
	public enum ShurikenState
	{
		AHEAD,
		STOP,
		DIE
	}
	public ShurikenState currentState;
	
	public float rotationSpeed;
	public float ultraRotationSpeed;
	
	private float timer;
	public float timeSpin;
	
	public float ftRotateDesacel;
	public float ftFallAcel;
	
	public float maxFallSpeed;
	
	private Vector3 originalSpeed;
	private float originalRotationSpeed;
	
	public void Start () 
	{
		base.Start();
	}
	
	public override void init ()
	{
		base.init();
		
		originalSpeed = speed;
		originalRotationSpeed = rotationSpeed;
		// resetShot clears this list and checks for null first, which covers a reset that comes
		// before init.
		dh = new ArrayList();
	}
	public override void onPrepareShot()
	{
		base.onPrepareShot();
	}
	public override void resetShot()
	{
		if(dh != null)
		{
			dh.Clear();
		}
		
		GetComponent<Collider>().enabled = true;
		
		changeState(ShurikenState.AHEAD);
		transform.localPosition = Vector3.zero;
		speed = originalSpeed;
		rotationSpeed = originalRotationSpeed;
		
		gameObject.SetActive(true);

		bonusCount = 0;
	}
	protected override void onShotUpdate(float deltaTime)
	{
		updatePosition(deltaTime);
		syncShadow();
		
		if(isOutOfScreen() || hp <= 0)
		{
			onDestroyShot();
		}	
	}
	
	public void updatePosition(float deltaTime)
	{
		switch(currentState)
		{
		case ShurikenState.AHEAD:
			
			// rotationSpeed is in radians per second and is converted to degrees.
			transform.Rotate(Vector3.back*deltaTime*rotationSpeed*Mathf.Rad2Deg);
			transform.position += speed*deltaTime;

			break;
		case ShurikenState.STOP:

			timer += deltaTime;
			
			transform.Rotate(Vector3.back*deltaTime*rotationSpeed*Mathf.Rad2Deg);
			
			if(timer > timeSpin)
			{
				changeState(ShurikenState.DIE);
			}	
			
			break;
		case ShurikenState.DIE:
			
			timer += deltaTime;

			// The per-frame turn decays as exp(-timer/ftRotateDesacel). At timer equal to
			// ftRotateDesacel it is about 37% of rotationSpeed.
			transform.Rotate(Vector3.back*rotationSpeed*Mathf.Exp(-timer/ftRotateDesacel)*Mathf.Rad2Deg);
			// The per-frame drop rises toward maxFallSpeed. At timer equal to ftFallAcel it has
			// reached about 63% of it.
			transform.position += new Vector3(0, -maxFallSpeed*(1-Mathf.Exp(-timer/ftFallAcel)), 0);

			break;
		}
	}
	
	public override bool realizeCollision(Collider collider)
	{
		// A hit while already in STOP is ignored by changeState. A hit during DIE switches back to
		// STOP and restarts the timer.
		changeState(ShurikenState.STOP);
		return true;
	}
	
	public void changeState(ShurikenState newState)
	{
		if(!newState.Equals(currentState))
		{
			currentState = newState;
			
			switch(currentState)
			{
			case ShurikenState.AHEAD:
			
				break;
				
			case ShurikenState.STOP:
				
				// The spin jumps to ultraRotationSpeed and movement stops, so the shuriken spins
				// in place for timeSpin seconds.
				rotationSpeed = ultraRotationSpeed;
				speed = Vector3.zero;
				timer = 0;
				
				break;
				
			case ShurikenState.DIE:

				timer = 0;

				break;
			}
		}
	}
	
	public override void onDestroyShot() 
	{
		base.onDestroyShot();
	}
	
}

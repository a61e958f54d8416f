/*
 * Keeps a chameleon hidden until the player comes within distance, then rotates it up about a
 * child named rotationPoint until it stands upright and faces back. Entering APPEARING turns its
 * box collider on and resets its entity state; on death it turns about y before falling.
 */
using UnityEngine;

public class CamaleaoScript : EnemyScript {
	public enum ChameleonState
	{
		NONE,
		HIDDEN,
		APPEARING,
		VISIBLE
	}

	public ChameleonState currentState;

	public float distance;
	public float speedrotation;
	public Vector3 pointRotation;

	protected override void onEnemyInit()
	{
		changeState (ChameleonState.HIDDEN);
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updateState ();
	}

	private void changeState (ChameleonState newState)
	{
		if (!currentState.Equals (newState) ) 
		{
			currentState = newState;
			switch (currentState) 
			{
				case ChameleonState.HIDDEN:
					break;
				case ChameleonState.APPEARING:
					this.GetComponent<BoxCollider>().enabled = true;
					this.entityState = EntityState.NONE;
					break;
				case ChameleonState.VISIBLE:
			
					this.transform.position = new Vector3(this.transform.position.x, this.transform.position.y, 0);
					this.transform.rotation = Quaternion.identity;
					transform.Rotate (Vector3.up,180);
					break;
			}
		}

	}

	private void updateState()
	{
		switch(currentState) 
		{
			case ChameleonState.HIDDEN:
			
				if(Vector3.Distance(transform.position, HeroScript.player.transform.position) < distance)
				{
					changeState(ChameleonState.APPEARING);
				}
			break;
			case ChameleonState.APPEARING:

				// Rotation goes on until the x Euler angle drops to 5 degrees or below; Find needs
				// a child named rotationPoint.
				if(transform.rotation.eulerAngles.x > 5.0f)
				{
					transform.RotateAround(transform.Find("rotationPoint").transform.position,Vector3.left,-speedrotation * Time.deltaTime);
				}
				else
				{
					changeState(ChameleonState.VISIBLE);
				}
			break;
		}
	}

	protected override bool onCustomDead(float deltaTime)
	{
		this.syncShadow();
		if(!this.transform.rotation.Equals(Quaternion.identity))
		{
			transform.Rotate (Vector3.up,-speedrotation * 2 * deltaTime);
			// The death turn ends once the y angle falls below 185, when it snaps to exactly 180
			// and switches to falling.
			if(transform.rotation.eulerAngles.y < 185.0f)
			{
				transform.rotation = Quaternion.identity;
				transform.Rotate (Vector3.up,180);
				this.deadType = DeadType.FALL;
			}
		}
		return false;
	}
}

/*
 * Moves a TRex through a scripted sequence: it flies across, and once in FLIP it spins around Y,
 * tips over around X and then falls upside down. updateState, forwarded from onEnemyFixedUpdate,
 * moves the object and chains FLIP to FLIPDOWN to FALL, while changeState runs each state's entry
 * actions once.
 */
using UnityEngine;

public class TRexScenario : EnemyScript
{
	public enum evStates
	{
	    NONE,
	    FLY_THROUGH,
		FLIP,
		FLIPDOWN,
		FALL
	};
	public evStates currentState;

	public Vector3 flySpeed;
	public Vector3 fallSpeed;
	private Vector3 speed;

	public float flipRotationSpeed;
	public float flipdownRotationSpeed;

	private GameObject Gotinha, THead;

	private float timer = 0;
	public float timeFlipping = 0;
    
	protected override void onEnemyInit()
	{
		// Children are looked up by name, so Gotinha and T-Head must exist under this object.
		Gotinha = transform.Find("Gotinha").gameObject;
		Gotinha.SetActive(false);
		THead = transform.Find("T-Head").gameObject;
		changeState(evStates.FLY_THROUGH);
	}

	protected override void onEnemyFixedUpdate(float deltaTime)
	{
		updateState();
	}

	private void changeState(evStates newState)
	{
		if(!currentState.Equals(newState)) //mudança de estados, tomar cuidado com as ramificações
		{
			currentState = newState;

			switch(currentState)
			{
				case evStates.FLY_THROUGH:
					EntityScript tHeadEntity = THead.GetComponent<EntityScript>();
					tHeadEntity.playAnimation("trex-deboa");
					speed = flySpeed;
				break;

				case evStates.FLIP:
					speed = new Vector3(60,0,0);
					Gotinha.SetActive(true);
					Gotinha.GetComponent<TRexGotinha>().playGotinha();
				break;

				case evStates.FLIPDOWN:
					Gotinha.GetComponent<TRexGotinha>().playGotinha();
					transform.rotation = Quaternion.identity;
				break;

				case evStates.FALL:
					transform.rotation = Quaternion.identity;
					// After a 180-degree turn about X, local up points down in world space, so a
					// positive fallSpeed.y in FALL's local Translate moves the object downward.
					transform.Rotate(Vector3.right, 180);
					speed = fallSpeed;
				break;
			}
		}
	}

	private void updateState()
	{
		switch(currentState)
		{
			case evStates.FLY_THROUGH:
				transform.Translate(speed * Time.deltaTime);
			break;

			case evStates.FLIP:
				timer += Time.deltaTime;
				transform.position += speed * Time.deltaTime;
				transform.Rotate(Vector3.up, flipRotationSpeed * Time.deltaTime);
				if(timer > timeFlipping)
				{
					// After timeFlipping seconds, the flip ends near a full turn: Y euler 345
					// gives |345 - 360| = 15 < 20, but 5 gives 355 and does not.
					if(Mathf.Abs(transform.rotation.eulerAngles.y-360) < 20) changeState(evStates.FLIPDOWN);
				}
			break;

			case evStates.FLIPDOWN:
				transform.position += speed * Time.deltaTime;
				transform.Rotate(Vector3.right, flipdownRotationSpeed * Time.deltaTime);
				// && binds tighter than ||, so this reads: X near 180, or Z near 180 together with
				// X near 360.
				if(Mathf.Abs(transform.rotation.eulerAngles.x-180) < 5 || Mathf.Abs(transform.rotation.eulerAngles.z-180) < 5 && Mathf.Abs(transform.rotation.eulerAngles.x-360) < 5)
				{
					Debug.Log(transform.rotation.eulerAngles);
					changeState(evStates.FALL);
				}
			break;

			case evStates.FALL:
				transform.position += new Vector3(60,0,0) * Time.deltaTime;
				transform.Translate(fallSpeed * Time.deltaTime);
			break;
		}
	}
}

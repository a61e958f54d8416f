/*
 * Spins this object about the z axis on each physics step while in ROTATE, which Start selects;
 * WAIT switches to ROTATE once the first butterfly is within 100 units of trajetoria.
 */
using UnityEngine;

public class AlvoBorboletaScript : MonoBehaviour {

	public enum evStates {
		NONE,
		WAIT,
		ROTATE
	}

	public evStates current;

	public GameObject  trajetoria;
	public GameObject[] borboletas;

	public float speedrotation;
	// Use this for initialization
	void Start () 
	{
		changeState (evStates.ROTATE);
		
	}
	
	void FixedUpdate () 
	{
		updateStatus ();
	}

	public void updateStatus ()
	{
		switch (current) 
		{
			case evStates.WAIT:
				if(Vector3.Distance(trajetoria.transform.position,borboletas[0].transform.position) < 100)
				{
					changeState(evStates.ROTATE);
				}
			break;
			case evStates.ROTATE:

				transform.Rotate(Vector3.forward,Time.deltaTime * speedrotation);
			break;
		}
	}

	public void changeState (evStates newState)
	{
		// An equal state is left as is, and both switch cases are empty, so a change has no side
		// effect.
		if (!current.Equals (newState)) 
		{
			current = newState;
		}
		switch (current) 
		{
			case evStates.WAIT:
			break;
			case evStates.ROTATE:
			break;
		}
	}
}

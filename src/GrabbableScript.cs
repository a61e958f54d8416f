/*
 * Empty MonoBehaviour; Start and Update do nothing, so it adds no behaviour of its own.
 */
using UnityEngine;

public class GrabbableScript : MonoBehaviour
{
	private void Start()
	{
	}

	private void Update()
	{
	}
}

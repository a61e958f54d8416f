/*
 * Enemy delegate that adds no event handling beyond its base class.
 */
using UnityEngine;

public class EndingDelegateScript : EnemyDelegateScript
{
	void Start()
	{
	}

	void Update()
	{
	}
}

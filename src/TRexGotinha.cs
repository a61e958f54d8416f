/*
 * Plays the Gotinha sprite animation and disables its Animator, which TRex.onCustomDead polls
 * before sinking.
 */
using UnityEngine;

public class TRexGotinha : MonoBehaviour
{
	public TRex trex;

	void Start ()
	{

	}

	void FixedUpdate ()
	{
	
	}

	public void playGotinha()
	{
		GetComponent<exSpriteAnimation>().PlayDefault();
	}

	public void finishTRexDeadAnimation()
	{
		GetComponent<Animator>().enabled = false;
	}
}

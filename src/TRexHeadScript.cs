/*
 * Forwards a call to the linked TRex to enable its attack colliders.
 */
using UnityEngine;

public class TRexHeadScript : MonoBehaviour
{
	public TRex trex;

	public void changeRexAttackColliders()
	{
		trex.changeAttackPosition();
	}
}

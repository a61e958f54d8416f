/*
 * Child hitbox that passes every collision to its parent shot and always reports it handled.
 */
using UnityEngine;

public class BlowerFilhoScript : TiroFilhoScript
{
    public override bool realizeCollision (Collider collider)
	{
        parent.realizeCollision(collider);
        return true;
    }
}

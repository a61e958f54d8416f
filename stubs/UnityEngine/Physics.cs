// Stand-in for the Unity engine (headless, no drawing, no sound): box colliders on the XY plane. EngineHost's
// fixed step tests their overlap and sends the trigger and collision callbacks.
using System;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
		public bool isTrigger { get; set; }

		// The world box: EngineHost tests x and y only.
		public Bounds bounds { get { return WorldBounds(); } }

		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }
	}

	// Center and size are scaled by the object's lossyScale and moved by its position; rotation is ignored.
	public class BoxCollider : Collider
	{
		public Vector3 center { get; set; }
		public Vector3 size { get; set; } = Vector3.one;

		internal override Bounds WorldBounds()
		{
			Vector3 scale = transform.lossyScale, s = Vector3.Scale(size, scale);
			return new Bounds(transform.position + Vector3.Scale(center, scale), new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)));
		}
	}

	public class Collision
	{
		internal Collision(Collider collider) { this.collider = collider; }

		public Collider collider { get; private set; }
	}

	public class Rigidbody2D : Component
	{
	}

	public struct Plane
	{
	}
}

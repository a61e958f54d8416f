// Stand-in for the Unity engine (headless, no drawing, no sound): the 4D vector. It is only handed to
// Material.SetVector, which keeps nothing, so it holds no values.
namespace UnityEngine
{
	public struct Vector4
	{
		public Vector4(float x, float y, float z, float w) { }
	}
}

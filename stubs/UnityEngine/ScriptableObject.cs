// Stand-in for the Unity engine (headless, no drawing, no sound): a data object that is not in any scene.
namespace UnityEngine
{
	public class ScriptableObject : Object
	{
	}
}

// Stand-in for the Unity engine (headless, no drawing, no sound): scene loading. Scenes are not in the source,
// so a loaded scene starts empty; the switch happens at the end of the frame (EngineHost.RunFrame).
namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single }

	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.sceneName }; }

		// A direct load goes ahead of the background loads held back by allowSceneActivation, as the game relies on.
		public static void LoadScene(string sceneName)
		{
			int held = EngineHost.pendingLoads.FindIndex(l => !l.allowSceneActivation);
			EngineHost.pendingLoads.Insert(held < 0 ? EngineHost.pendingLoads.Count : held, new AsyncOperation(sceneName));
		}

		public static AsyncOperation LoadSceneAsync(string sceneName) { return LoadSceneAsync(sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync(string sceneName, LoadSceneMode mode)
		{
			AsyncOperation load = new AsyncOperation(sceneName);
			EngineHost.pendingLoads.Add(load);
			return load;
		}
	}
}

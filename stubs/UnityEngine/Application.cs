// Stand-in for the Unity engine (headless, no drawing, no sound): the application, as the host sees it.
using System;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static SystemLanguage systemLanguage { get { return EngineHost.Language; } }

		public static void Quit() { EngineHost.QuitRequested = true; }

		public static void OpenURL(string url)
		{
			Console.WriteLine("OpenURL: " + url);
			EngineHost.OpenedUrls.Add(url);
		}

		public static void ExternalCall(string functionName, params object[] args)
		{
			string call = functionName + "(" + string.Join(", ", args) + ")";
			Console.WriteLine("ExternalCall: " + call);
			EngineHost.ExternalCalls.Add(call);
		}
	}

	public enum SystemLanguage { English, Portuguese, Unknown }

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}

// Stand-in for the Unity engine (headless, no drawing, no sound): the clock. EngineHost advances it by 1/60 s
// of real time a frame; scaled time by that times timeScale. Inside FixedUpdate deltaTime and time are the fixed step's.
namespace UnityEngine
{
	public static class Time
	{
		internal const double FrameSeconds = 1.0 / 60.0;
		internal static double now, fixedNow;
		internal static bool inFixedStep;
		static float frameDelta, frameUnscaledDelta;

		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDelta; } }
		public static float unscaledDeltaTime { get { return frameUnscaledDelta; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
		public static float time { get { return (float)(inFixedStep ? fixedNow : now); } }
		public static float fixedTime { get { return (float)fixedNow; } }
		public static int frameCount { get; private set; }
		public static float timeScale { get; set; } = 1f;

		internal static void Reset()
		{
			now = fixedNow = 0;
			inFixedStep = false;
			frameDelta = frameUnscaledDelta = 0f;
			frameCount = 0;
			timeScale = 1f;
		}

		internal static void Advance()
		{
			frameCount++;
			frameUnscaledDelta = (float)FrameSeconds;
			frameDelta = (float)(FrameSeconds * timeScale);
			now += FrameSeconds * timeScale;
		}
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in with PlayerPrefs in a temporary file, and the game's
/// statics and the Steam stand-in's store as a new run of the program has them; a test fails on
/// any error the engine logged that it did not expect.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		EngineHost.Reset();
		HeroScript.extraLife = 0;
		RankManagerScript.rankToHighLight = 0;
		InputMenuScript.resetControls();
		foreach (string field in new[] { "horizontalLastFrameIdx", "verticalLastFrameIdx" })
			typeof(InputMenuScript).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, -1);
		for (int i = 0; i <= 42; i++) Steamworks.SteamUserStats.ClearAchievement("achievement_" + i.ToString("00"));
		Steamworks.SteamUserStats.SetStat("stat_0", 0);
	}

	/// <summary>Takes the logged errors that contain the text out of the ones the test fails on.</summary>
	protected void ExpectError(string text)
	{
		Assert.True(EngineHost.Errors.RemoveAll(e => e.Contains(text)) > 0, "expected an error with: " + text);
	}

	/// <summary>Runs frames until done holds, failing past the given seconds.</summary>
	protected static void RunUntil(Func<bool> done, float seconds = 10)
	{
		for (int i = 0; i < seconds * 60 && !done(); i++) EngineHost.RunFrame();
		Assert.True(done(), "not reached in " + seconds + " s");
	}

	/// <summary>A new object under the parent, at the local position.</summary>
	public static GameObject Child(string name, Transform parent, Vector3 localPosition = default(Vector3))
	{
		GameObject go = new GameObject(name);
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		return go;
	}

	/// <summary>Holds a key down for one frame.</summary>
	protected static void Press(KeyCode key)
	{
		EngineHost.SetKey(key, true);
		EngineHost.RunFrame();
		EngineHost.SetKey(key, false);
	}

	/// <summary>Presses a key and runs the frame of its release, where the menus act.</summary>
	protected static void Tap(KeyCode key)
	{
		Press(key);
		EngineHost.RunFrame();
	}

	/// <summary>A camera tagged MainCamera: world units are pixels, the 1280 x 720 screen's centre is the origin.</summary>
	public static Camera MainCamera()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 0, -100);
		Camera view = camera.AddComponent<Camera>();
		view.orthographicSize = 360;
		return view;
	}

	/// <summary>The screen point over a world point (see MainCamera).</summary>
	protected static Vector3 ScreenPoint(Vector3 world)
	{
		return new Vector3(world.x + 640, world.y + 360, 0);
	}

	/// <summary>Puts the mouse over the world point and runs a frame.</summary>
	protected static void Point(Vector3 world)
	{
		EngineHost.SetMouse(ScreenPoint(world));
		EngineHost.RunFrame();
	}

	/// <summary>Points at the world point, then presses the left button for a frame and lets it go.</summary>
	protected static void Click(Vector3 world)
	{
		Point(world);
		EngineHost.SetMouseButton(0, true);
		EngineHost.RunFrame();
		EngineHost.SetMouseButton(0, false);
		EngineHost.RunFrame();
	}

	public void Dispose()
	{
		List<string> errors = new List<string>(EngineHost.Errors);
		EngineHost.Reset();
		File.Delete(prefsPath);
		Assert.Empty(errors);
	}
}

using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of the tests: a fresh engine stand-in with PlayerPrefs in a temporary file; a test fails on
/// any error the engine logged that it did not expect.
/// </summary>
public abstract class EngineTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");

	protected EngineTest()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_PATH", prefsPath);
		EngineHost.Reset();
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

	public void Dispose()
	{
		List<string> errors = new List<string>(EngineHost.Errors);
		EngineHost.Reset();
		File.Delete(prefsPath);
		Assert.Empty(errors);
	}
}

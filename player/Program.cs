// The start: the host's part of the engine stand-in and no more. It builds the first scene (the
// splash), runs frames at 60 a second, turns a key pressed in the console into a key press, prints
// each scene load and ends once the splash has loaded the next scene (scenes are not in the source).
using System;
using System.Diagnostics;
using System.Threading;
using UnityEngine;

public static class Program
{
	/// <summary>The first scene: a LogoScreen and its fade prefab (FadeInOutScript with its GUITexture).</summary>
	public static LogoScreen BuildSplash()
	{
		GameObject fade = EngineHost.NewPrefab("FadeInOut");
		fade.AddComponent<GUITexture>();
		fade.AddComponent<FadeInOutScript>().fadeTexture = fade;

		LogoScreen logo = new GameObject("LogoScreen").AddComponent<LogoScreen>();
		logo.SceneToLoad = "MainScreen";
		logo.fadeInFadeOut = fade;
		return logo;
	}

	public static int Main()
	{
		EngineHost.Reset("LogoScreen");
		LogoScreen logo = BuildSplash();
		string loaded = null;
		EngineHost.SceneLoaded += name => { Console.WriteLine("Scene loaded: " + name); loaded = name; };

		LogoScreen.LogoScreenState shown = (LogoScreen.LogoScreenState)(-1);
		KeyCode? pressed = null;
		Stopwatch clock = Stopwatch.StartNew();
		for (long frame = 0; loaded == null && !EngineHost.QuitRequested; frame++) {
			if (pressed != null) {
				EngineHost.SetKey(pressed.Value, false);
				pressed = null;
			}
			if (!Console.IsInputRedirected && Console.KeyAvailable) {
				pressed = ToKeyCode(Console.ReadKey(true).Key);
				EngineHost.SetKey(pressed.Value, true);
			}
			EngineHost.RunFrame();
			if (loaded == null && logo.state != shown) {
				shown = logo.state;
				Console.WriteLine("Splash: " + shown);
			}
			long wait = (frame + 1) * 1000 / 60 - clock.ElapsedMilliseconds;
			if (wait > 0) Thread.Sleep((int)wait);
		}
		return 0;
	}

	static KeyCode ToKeyCode(ConsoleKey key)
	{
		if (key == ConsoleKey.Enter) return KeyCode.Return;
		KeyCode code;
		return Enum.TryParse(key.ToString(), out code) ? code : KeyCode.Space;
	}
}

/*
 * Runs the splash built by Program.BuildSplash on the host's clock and keys, checking the hold,
 * its fade and the load of MainScreen.
 */
using UnityEngine;
using Xunit;

/// <summary>The splash screen that the start builds.</summary>
public class SplashTests : EngineTest
{
	static LogoScreen Hold()
	{
		LogoScreen logo = Program.BuildSplash();
		// Each test starts its timing from the ON_SCREEN state.
		RunUntil(() => logo.state == LogoScreen.LogoScreenState.ON_SCREEN);
		return logo;
	}

	static void RunUntilLoaded()
	{
		RunUntil(() => EngineHost.LoadedScenes.Count > 0);
		Assert.Equal(new[] { "MainScreen" }, EngineHost.LoadedScenes);
	}

	[Fact]
	public void HoldsThreeSecondsThenFadesAndLoadsMainScreen()
	{
		LogoScreen logo = Hold();
		EngineHost.RunSeconds(2.9f);
		Assert.Equal(LogoScreen.LogoScreenState.ON_SCREEN, logo.state);
		// At 3.1 s the three-second hold has ended, and the fade starts before any scene loads.
		EngineHost.RunSeconds(0.2f);
		Assert.Equal(LogoScreen.LogoScreenState.OUT_SCREEN, logo.state);
		Assert.Empty(EngineHost.LoadedScenes);
		RunUntilLoaded();
	}

	[Fact]
	public void AKeyEndsTheHold()
	{
		LogoScreen logo = Hold();
		EngineHost.RunSeconds(1);
		// The key ends the hold at once, at 1 s.
		Press(KeyCode.Space);
		Assert.Equal(LogoScreen.LogoScreenState.OUT_SCREEN, logo.state);
		RunUntilLoaded();
	}
}

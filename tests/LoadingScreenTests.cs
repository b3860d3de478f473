/*
 * Checks that AutoFade with a LoadingScreen loads the requested scene. Setting NavigateToScene
 * starts the load at once, and a hint delays the switch.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoadingScreenTests : World
{
	static AutoFade AddFade()
	{
		AutoFade fade = new GameObject("AutoFade").AddComponent<AutoFade>();
		new GameObject("LoadingScreen").AddComponent<LoadingScreen>();
		return fade;
	}

	[Fact]
	public void LoadingScreenLoadsTheTargetScene()
	{
		AutoFade fade = AddFade();
		fade.NavigateToScene = 3;
		Assert.True(LoadingScreen.IsLoading());
		// The limit of 20 frames makes a stalled load fail at the assert instead of looping
		// forever.
		for (int frame = 0; frame < 20 && SceneManager.GetActiveScene().buildIndex != 3; frame++)
		{
			Assert.True(LoadingScreen.IsLoading());
			Frames(1);
		}
		Assert.Equal(3, SceneManager.GetActiveScene().buildIndex);
		Assert.False(LoadingScreen.IsLoading());
		// After arriving, the targets are reset, the fade object survives and the loading screen
		// is gone.
		Assert.Equal(-1, fade.NavigateToScene);
		Assert.Null(fade.NavigateToSceneName);
		Assert.True(fade);
		Assert.Null(Object.FindObjectOfType<LoadingScreen>());
	}

	[Fact]
	public void AHintHoldsTheNamedSceneFourAndAHalfSeconds()
	{
		GUI_LoadingScreenHint.showHintOnLoad = true;
		AutoFade fade = AddFade();
		fade.NavigateToScene = 3;
		fade.NavigateToSceneName = "Garage";
		Frames(9, 0.5f);
		// Nine half-second frames are 4.5 s, and the scene has still not changed.
		Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
		Frames(1, 0.5f);
		// The scene that loads is the one named.
		Assert.Equal("Garage", SceneManager.GetActiveScene().name);
	}
}

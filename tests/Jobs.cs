/*
 * Runs splash to load: the scene is still Load after 90 frames and Menu by 140, with racers
 * loaded.
 */
using UnityEngine;
using Xunit;

public class Jobs
{
	[Fact]
	public void SplashThenLoadFillsTheBarAndOpensTheMenu()
	{
		Play.Start();
		Host.Run(40);
		Assert.Equal("Load", Engine.LoadedScene);
		Host.Run(50);
		Assert.Equal("Load", Engine.LoadedScene);
		Host.Run(50);
		Assert.Equal("Menu", Engine.LoadedScene);
		Assert.NotNull(RacerManager.Racers);
		Assert.Empty(Engine.Errors);
	}
}

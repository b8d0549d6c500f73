/*
 * Checks that the host first shows the loading screen, then the title screen without character
 * select or store, and that the store opens on request.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void StartShowsTheTitleBehindTheLoadingScreen()
	{
		Host.Start();
		Engine.Step();
		Assert.True(World.Active("LoadScreen(Clone)"));
		World.Title();
		Assert.True(World.Active("MainMenu/TitleScreen"));
		Assert.False(World.Active("MainMenu/CharacterSelect"));
		Assert.False(World.Active("GlobalUI/StorePanel"));
		GlobalUI.Instance.ShowStore();
		Assert.True(World.Active("GlobalUI/StorePanel"));
		Assert.Empty(Engine.Errors);
	}
}

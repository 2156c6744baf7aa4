using UnityEngine;
using Xunit;

public class MenuTests
{
	// The start's scenes, from the menu on.
	static MainMenuSharpScript MainMenu()
	{
		Host.Reset();
		MenuState.currentState = MenuState.StateEnum.MainMenu;
		Program.RegisterScenes();
		Layout.Make("BundleManager", typeof(BundleManager));
		Host.LoadLevel("Menu");
		Host.Frame();
		return Program.mainMenu;
	}

	[Fact]
	public void TheSplashScreenLoadsTheMenuAfterThreeSeconds()
	{
		Host.Reset();
		Program.RegisterScenes();
		Host.LoadLevel("Splash");
		Host.Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Program.mainMenu.playGizmo.renderer.enabled);

		Layout.Make("OldSplash", typeof(splashscript));
		Host.Run(2.9f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheOptionsButtonLoadsTheOptionsMenuAndPlayOpensTheWorldCarousel()
	{
		MainMenuSharpScript menu = MainMenu();
		Host.Tap(Layout.OnScreen(menu.playGizmo));
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		Assert.False(menu.playGizmo.renderer.enabled);

		menu = MainMenu();
		Host.Tap(Layout.OnScreen(menu.leaderboardGizmo));
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
		Assert.Equal("OptionsMenu", Application.loadedLevelName);
	}
}

using UnityEngine;
using Xunit;

public class MenuTests
{
	static MainMenuSharpScript MainMenu()
	{
		Host.Reset();
		MenuState.currentState = MenuState.StateEnum.MainMenu;
		MainMenuSharpScript menu = null;
		Host.Scene("Menu", () =>
		{
			GameObject cam = Scenes.Menu(typeof(MainMenuSharpScript), typeof(DownloadCameraDharpScript));
			menu = cam.GetComponent<MainMenuSharpScript>();
			Scenes.Place(menu.playGizmo, 0, 4);
			Scenes.Place(menu.leaderboardGizmo, 0, 0);
			Scenes.Place(menu.exitGizmo, 0, -4);
			Scenes.Place(menu.gcGizmo, 0, -8);
		});
		Host.LoadLevel("Menu");
		Host.Frame();
		return menu;
	}

	[Fact]
	public void TheOptionsButtonLoadsTheOptionsMenuAndPlayOpensTheWorldCarousel()
	{
		MainMenuSharpScript menu = MainMenu();
		Host.Tap(Scenes.OnScreen(menu.playGizmo));
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		Assert.False(menu.playGizmo.renderer.enabled);

		menu = MainMenu();
		Host.Tap(Scenes.OnScreen(menu.leaderboardGizmo));
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
		Assert.Equal("OptionsMenu", Application.loadedLevelName);
	}
}

/*
 * Checks the start screens: the splash timing, an older GUI-drawn set of menus laid out in code,
 * and the main menu's buttons. MainMenu reaches the main menu through Program.RegisterScenes and
 * Program.mainMenu after setting the state the menu opens in, and each tap lands on a button's
 * screen position from Layout.OnScreen.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	// The start's scenes, from the menu on, with the persistent managers of the splash screen.
	static MainMenuSharpScript MainMenu(MenuState.StateEnum state = MenuState.StateEnum.MainMenu)
	{
		Scenes.Reset();
		MenuState.currentState = state;
		Program.RegisterScenes();
		Layout.Make("BundleManager", typeof(BundleManager));
		Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource));
		Host.LoadLevel("Menu");
		Host.Frame();
		return Program.mainMenu;
	}

	[Fact]
	public void TheSplashScreenLoadsTheMenuAfterThreeSeconds()
	{
		Scenes.Reset();
		MenuState.currentState = MenuState.StateEnum.MainMenu;
		Program.RegisterScenes();
		Host.LoadLevel("Splash");
		// The switch to Menu comes between 2.9 and 3.1 seconds.
		Host.Run(2.9f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Program.mainMenu.playGizmo.renderer.enabled);
	}

	// The older menus of 003_part, drawn with GUI buttons laid out from the 960 x 640 screen.
	[Fact]
	public void TheOlderMenusGoFromTheirSplashScreenThroughAWorldAndALevelPageToALevelAndBack()
	{
		Scenes.Reset();
		Host.Scene("MainMenu", () => Layout.Camera(10, typeof(mainmenucamerascript)));
		Host.Scene("LocMenu", () => Layout.Camera(10, typeof(gameStateStore), typeof(lvlmanagerscript), typeof(LocMenuScriptOld)));
		Host.Scene("LvlMenu", () =>
		{
			Layout.Box("BG", Vector3.zero, Vector3.one, false);
			LvlMenuScript menu = Layout.Camera(10, typeof(gameStateStore), typeof(lvlmanagerscript), typeof(LvlMenuScript)).GetComponent<LvlMenuScript>();
			menu.lvlButtonArray = new Texture[50];
			Host.GiveBlankArt(menu);
		});
		Layout.Make("Splash", typeof(splashscript));
		Host.Run(2.9f);
		// The splash object is placed straight into an empty scene, so no level name is loaded
		// until it moves on to MainMenu.
		Assert.Equal("", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		// GUI points on the 960 x 640 screen: one button leads to LocMenu and the next to LvlMenu,
		// whose BG object then shows the script's bg2 texture.
		Scenes.TapGui(480, 480);
		Assert.Equal("LocMenu", Application.loadedLevelName);
		Scenes.TapGui(480, 240);
		Assert.Equal("LvlMenu", Application.loadedLevelName);
		Assert.Same(Camera.main.GetComponent<LvlMenuScript>().bg2, GameObject.Find("BG").renderer.material.mainTexture);

		// The second page's button, then the second button of its first row: level 27.
		Scenes.TapGui(864, 584);
		Scenes.TapGui(339, 74);
		Assert.Equal("lvl_2_2_27", Application.loadedLevelName);

		Host.LoadLevel("LvlMenu");
		Host.Frame();
		// These buttons lead back to LocMenu and from there to a quit request.
		Scenes.TapGui(96, 584);
		Assert.Equal("LocMenu", Application.loadedLevelName);
		Scenes.TapGui(875, 580);
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void TheOptionsButtonLoadsTheOptionsMenuAndPlayOpensTheWorldCarousel()
	{
		MainMenuSharpScript menu = MainMenu();
		Host.Tap(Layout.OnScreen(menu.playGizmo));
		// Play switches to the carousel inside the same scene and hides the play button.
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		Assert.False(menu.playGizmo.renderer.enabled);

		menu = MainMenu();
		// leaderboardGizmo is the button that loads OptionsMenu.
		Host.Tap(Layout.OnScreen(menu.leaderboardGizmo));
		Scenes.NoErrors();
		Assert.Equal("OptionsMenu", Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuButtonsLoadTheirScreensOnlyWhileTheMainMenuIsShown()
	{
		MainMenuSharpScript menu = MainMenu();
		MusicBoxSharpScript music = MusicBoxSharpScript.getSingleton();
		// The MusicBox plays its menu clip while the main menu is shown.
		Assert.Same(music.menuMusic, music.audio.clip);
		Assert.True(music.audio.isPlaying);
		Host.Tap(Layout.OnScreen(menu.exitGizmo));
		Assert.Equal("CreditsMenu", Application.loadedLevelName);
		menu = MainMenu();
		Host.Tap(Layout.OnScreen(menu.gcGizmo));
		Assert.Equal("ScoresMenu", Application.loadedLevelName);
		menu = MainMenu();
		Host.Tap(Layout.OnScreen(menu.storeButtonGizmo));
		Assert.Equal("store_googleplay", Application.loadedLevelName);

		// When the menu opens in the carousel state, the main menu buttons are hidden, and a tap
		// where one sits leaves the game in Menu.
		menu = MainMenu(MenuState.StateEnum.LocMenu);
		Assert.False(menu.leaderboardGizmo.renderer.enabled);
		Host.Tap(Layout.OnScreen(menu.leaderboardGizmo));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheMainMenuSharesOnlyWhenSignedIn()
	{
		MainMenuSharpScript menu = MainMenu();
		// The share buttons are placed at separate spots so each tap reaches only its own button.
		Layout.Place(menu.fbGizmo, -10, -8);
		Layout.Place(menu.twGizmo, 10, -8);
		Host.Tap(Layout.OnScreen(menu.fbGizmo));
		Host.Tap(Layout.OnScreen(menu.twGizmo));
		// While signed out, neither tap posts anything or opens the tweet dialog.
		Assert.Null(Facebook.lastPost);
		Assert.DoesNotContain("Tweet", Host.Texts());

		// Once signed in, Facebook posts the free app link and Twitter opens a dialog whose text
		// ends with the short link and a space. The tap three quarters across and 0.45 up sends
		// the tweet and closes the dialog.
		Facebook.signedIn = true;
		TwitterManager.signedIn = true;
		Host.Tap(Layout.OnScreen(menu.fbGizmo));
		Assert.Equal(LvlManagerSharpScript.freeAppUrl, Facebook.lastPost);
		Host.Tap(Layout.OnScreen(menu.twGizmo));
		Assert.Contains("Tweet", Host.Texts());
		Assert.Contains(Host.Texts(), t => t.EndsWith(LvlManagerSharpScript.shortLinkOnFreeVersion + " "));
		Host.Tap(new Vector2(0.75f * Screen.width, 0.45f * Screen.height));
		Assert.StartsWith("I'm playing", TwitterManager.lastTweet);
		Assert.DoesNotContain("Tweet", Host.Texts());
	}
}

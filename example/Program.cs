using System;
using System.Collections.Generic;
using UnityEngine;

// The start. The game has none of its own: in Unity the engine loads the first scene and calls
// the scripts. This does that host part through the engine stand-in: it lays out the splash
// screen and the menu, runs frames, taps Options and prints what each screen shows.
public static class Program
{
	public static MainMenuSharpScript mainMenu;

	public static void RegisterScenes()
	{
		Host.Scene("Splash", () =>
		{
			Layout.Camera(10, typeof(gameStateStore));
			Layout.Make("Splash", typeof(SplashScript));
			Layout.Make("BundleManager", typeof(BundleManager));
			Layout.Make("SoundManager", typeof(SoundManagerScript));
			Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource));
			Layout.Make("SocialWrapper", typeof(SocialWrapper));
		});
		Host.Scene("Menu", () =>
		{
			GameObject cam = Layout.Menu(typeof(MainMenuSharpScript), typeof(DownloadCameraDharpScript));
			mainMenu = cam.GetComponent<MainMenuSharpScript>();
			Layout.Place(mainMenu.playGizmo, 0, 4);
			Layout.Place(mainMenu.leaderboardGizmo, 0, 0);
			Layout.Place(mainMenu.exitGizmo, 0, -4);
			Layout.Place(mainMenu.gcGizmo, 0, -8);
			Layout.Place(mainMenu.storeButtonGizmo, 11, -8);
		});
	}

	public static void Main()
	{
		Host.Reset();
		RegisterScenes();
		Host.LoadLevel("Splash");
		Host.Run(3.1f);
		Host.Frame();
		Console.WriteLine("Main menu shows: " + string.Join(", ", Shown()) + "; texts: " + string.Join(", ", Host.Texts()));
		Console.WriteLine("Tap on Options");
		Host.Tap(Layout.OnScreen(mainMenu.leaderboardGizmo));
		Console.WriteLine("Now in " + Application.loadedLevelName);
	}

	static List<string> Shown()
	{
		List<string> shown = new List<string>();
		foreach (GameObject button in new[] { mainMenu.playGizmo, mainMenu.leaderboardGizmo, mainMenu.exitGizmo, mainMenu.gcGizmo, mainMenu.storeButtonGizmo })
			if (button.renderer.enabled) shown.Add(button.name);
		return shown;
	}
}

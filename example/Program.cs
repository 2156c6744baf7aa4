using System;
using System.Collections.Generic;
using UnityEngine;

// The start. The game has none of its own: in Unity the engine loads the first scene and calls
// the scripts. This does that host part through the engine stand-in: it lays out the splash
// screen and the menu, runs frames, walks Play, world 1 and level 1, and prints what each screen
// shows.
public static class Program
{
	public static MainMenuSharpScript mainMenu;
	public static LvlMenuSharpScript levelMenu;
	public static GameObject[] worlds;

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
			GameObject cam = Layout.Menu(typeof(MainMenuSharpScript), typeof(DownloadCameraDharpScript), typeof(LockMenuSharpScript), typeof(LvlMenuSharpScript));
			mainMenu = cam.GetComponent<MainMenuSharpScript>();
			levelMenu = cam.GetComponent<LvlMenuSharpScript>();
			worlds = Layout.Worlds();
			cam.GetComponent<LockMenuSharpScript>().worldObjArr = worlds;
			levelMenu.rangePrefab = Layout.LevelPage();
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
		Console.WriteLine("Tap on Play, then on world 1");
		Host.Tap(Layout.OnScreen(mainMenu.playGizmo));
		Host.Frame();
		Host.Tap(Layout.OnScreen(worlds[1]));
		Host.Frame();
		Console.WriteLine("Now in " + MenuState.currentState + " of world " + PlayerPrefs.GetInt("CurrentLocId", 0) + "; tap on level 1");
		Host.Tap(Layout.OnScreen(Layout.LevelButton(levelMenu.gridLoc1, 1)));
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

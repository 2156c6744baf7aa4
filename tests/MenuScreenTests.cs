using System;
using UnityEngine;
using Xunit;

// Jobs 3 to 6: sound and music, options, the world carousel and the level select, each in a menu
// scene laid out in code, driven by taps and swipes.
public class MenuScreenTests
{
	static GameObject cam;

	static void Menu(Action layout, params Type[] scripts)
	{
		Host.Reset();
		Host.Scene("Menu", () =>
		{
			Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource));
			cam = Layout.Menu(scripts);
			if (layout != null) layout();
		});
		Host.LoadLevel("Menu");
		Host.Frame();
	}

	// A short press and release, which GestureHandler_Click reports as a click.
	static void Click(GameObject target) { Host.Tap(Layout.OnScreen(target)); }

	// A swipe along the bottom edge, below the tiles, so that a short one is not a tap on a tile.
	static void Swipe(float fromX, float toX)
	{
		Host.Press(new Vector2(fromX, 15));
		Host.Frame();
		Host.Drag(new Vector2((fromX + toX) / 2, 15));
		Host.Frame();
		Host.Drag(new Vector2(toX, 15));
		Host.Frame();
		Host.Release(new Vector2(toX, 15));
		Host.Run(1);
	}

	static GameObject Button(string name, Type script, float x, float y)
	{
		GameObject button = Layout.Box(name, new Vector3(x, y, 0), new Vector3(3, 3, 1), false, script, typeof(SoundBoxSharpScript), typeof(AudioSource));
		Host.GiveBlankArt(button.GetComponent(script));
		return button;
	}

	[Fact]
	public void TheSoundAndMusicButtonsSwitchSaveAndAreReadBackAndTheSoundBoxPlaysAtTheSoundVolume()
	{
		GameObject sound = null, music = null;
		AudioClip click = new AudioClip();
		Menu(() =>
		{
			SoundManagerScript manager = Layout.Make("SoundManager", typeof(SoundManagerScript)).GetComponent<SoundManagerScript>();
			manager.clipNames = new[] { "click" };
			manager.clips = new[] { click };
			manager.volumes = new[] { 0.5f };
			sound = Button("SoundButton", typeof(soundButtonScript), -5, 0);
			music = Button("MusicButton", typeof(musicButton), 5, 0);
			sound.GetComponent<SoundBoxSharpScript>().clipNames = new[] { "click" };
			PlayerPrefs.SetFloat("SoundVolume", 0.8f);
			PlayerPrefs.SetFloat("MusicVolume", 0.6f);
		});
		MusicBoxSharpScript box = MusicBoxSharpScript.getSingleton();
		Assert.Equal(0.6f, box.audio.volume);

		Click(sound);
		Assert.False(gameStateStore.isSound());
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.Same(sound.GetComponent<soundButtonScript>().offTex, sound.renderer.material.mainTexture);
		Assert.False(sound.audio.isPlaying);
		Click(sound);
		Assert.True(gameStateStore.isSound());
		Assert.Same(click, sound.audio.clip);
		Assert.Equal(0.5f * 0.8f, sound.audio.volume, 3);
		Assert.True(sound.audio.isPlaying);

		Click(music);
		Assert.False(gameStateStore.isMusic());
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal(0f, box.audio.volume);

		gameStateStore.setMusic(true);
		Host.LoadLevel("Menu");
		Host.Frame();
		Assert.False(gameStateStore.isMusic());
		Assert.Equal(0f, MusicBoxSharpScript.getSingleton().audio.volume);
		Assert.Same(music.GetComponent<musicButton>().offTex, GameObject.Find("MusicButton").renderer.material.mainTexture);
		PlayerPrefs.SetInt("music", 1);
		gameStateStore.setMusic(true);
	}

	[Fact]
	public void TheOptionsSlidersSetTheVolumesAndBackSavesThemForTheNextStart()
	{
		gameStateStore.setMusic(true);
		Menu(null, typeof(OptionsMenuCameraScript));
		OptionsMenuCameraScript options = cam.GetComponent<OptionsMenuCameraScript>();
		Scenes.Shows("Options");
		Scenes.Shows("Music volume:");
		// The sliders span the middle half of the screen; music at 0.35 of the height, sound at 0.6.
		Host.Press(new Vector2(360, 640 - 256));
		Host.Frame();
		Assert.Equal(0.25f, gameStateStore.musicVolume, 3);
		Host.Drag(new Vector2(600, 640 - 256));
		Host.Frame();
		Host.Release(new Vector2(600, 640 - 256));
		Host.Frame();
		Assert.Equal(0.75f, gameStateStore.musicVolume, 3);
		Assert.Equal(0.75f, MusicBoxSharpScript.getSingleton().audio.volume, 3);
		Host.Tap(new Vector2(480, 640 - 416));
		Assert.Equal(0.5f, gameStateStore.soundVolume, 3);
		Assert.Equal(0.5f, cam.audio.volume, 3);

		Click(options.backButtonGizmo);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume", 0), 3);

		gameStateStore.musicVolume = 0;
		Host.Scene("Splash", () => Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource)));
		MusicBoxSharpScript.singleton = null;
		Host.LoadLevel("Splash");
		Assert.Equal(0.75f, gameStateStore.musicVolume, 3);
		Assert.Equal(0.5f, gameStateStore.soundVolume, 3);
	}


	static GameObject[] tiles;

	// The carousel of the endless tile and worlds 1 to 3; world 3 is to be bought in the store.
	static LockMenuSharpScript Carousel(Action saved = null)
	{
		MenuState.currentState = MenuState.StateEnum.LocMenu;
		Menu(() =>
		{
			if (saved != null) saved();
			tiles = new GameObject[4];
			for (int i = 0; i < 4; i++)
			{
				tiles[i] = Button("World" + i, typeof(LocationButtonScript), 0, 0);
				tiles[i].AddComponent<LvlManagerSharpScript>();
				tiles[i].GetComponent<LocationButtonScript>().locId = i;
				foreach (string marker in new[] { "FinishMedalInfoMarker", "StarMedalInfoMarker", "TimeMedalInfoMarker" })
					Scenes.Child(tiles[i], marker).transform.localPosition = new Vector3(0, -0.3f, 0);
			}
			tiles[3].GetComponent<LocationButtonScript>().canOpen2ndWorld = true;
			cam.GetComponent<LockMenuSharpScript>().worldObjArr = tiles;
		}, typeof(LockMenuSharpScript));
		Host.Frame();
		return cam.GetComponent<LockMenuSharpScript>();
	}

	[Fact]
	public void TheWorldCarouselSwipesBetweenWorldsAndOpensWhatIsTapped()
	{
		Carousel(() =>
		{
			PlayerPrefs.SetFloat("lvl_1_1_3_TimeRecord", 10);
			PlayerPrefs.SetInt("lvl_1_1_3_StarMedal", 1);
			PlayerPrefs.SetFloat("lvl_1_1_4_TimeRecord", 100);
			PlayerPrefs.SetInt("StarGameRecord", 70);
		});
		Assert.Equal(0f, tiles[1].transform.position.x, 2);
		Scenes.Shows("2/25");
		Scenes.Shows("1/25");
		Scenes.Shows("Scores: 70");

		Swipe(600, 590);
		Assert.Equal(0f, tiles[1].transform.position.x, 2);
		Swipe(600, 400);
		Assert.Equal(0f, tiles[2].transform.position.x, 2);
		Assert.Same(tiles[2].GetComponent<LocationButtonScript>().locked, tiles[2].renderer.material.mainTexture);
		Click(tiles[2]);
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		Swipe(600, 400);
		Click(tiles[3]);
		Assert.Equal("store_googleplay", Application.loadedLevelName);

		Carousel();
		Click(tiles[1]);
		Assert.Equal(MenuState.StateEnum.LvlMenu, MenuState.currentState);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLocId", 0));

		Carousel();
		Swipe(400, 600);
		Assert.Equal(0f, tiles[0].transform.position.x, 2);
		Click(tiles[0]);
		Assert.Equal("endless", Application.loadedLevelName);

		Carousel();
		Click(cam.GetComponent<LockMenuSharpScript>().backButtonGizmo);
		Assert.Equal(MenuState.StateEnum.MainMenu, MenuState.currentState);
	}

	static GameObject LevelButton(int loc, int lvl, float x)
	{
		GameObject button = Button("Lvl" + lvl, typeof(LvlButtonScript), x, 0);
		button.AddComponent<LvlManagerSharpScript>();
		button.GetComponent<LvlButtonScript>().locId = loc;
		button.GetComponent<LvlButtonScript>().lvlId = lvl;
		foreach (string medal in new[] { "MedalFinish", "MedalStars", "MedalTime" }) Scenes.Child(button, medal);
		return button;
	}

	[Fact]
	public void LevelButtonsShowLocksAndMedalsAndLoadTheComicOrTheLevel()
	{
		GameObject first = null, second = null, third = null;
		Menu(() =>
		{
			PlayerPrefs.SetInt("CurrentLocId", 2);
			PlayerPrefs.SetInt("loc_2_lastOpenedLvl", 2);
			PlayerPrefs.SetFloat("lvl_2_2_2_TimeRecord", 40);
			first = LevelButton(2, 1, -6);
			second = LevelButton(2, 2, 0);
			third = LevelButton(2, 3, 6);
		});
		Assert.True(second.transform.Find("MedalFinish").gameObject.active);
		Assert.False(second.transform.Find("MedalStars").gameObject.active);
		Assert.False(second.transform.Find("MedalTime").gameObject.active);
		Assert.False(first.transform.Find("MedalFinish").gameObject.active);
		Assert.Same(third.GetComponent<LvlButtonScript>().locked, third.renderer.material.mainTexture);
		Click(third);
		Assert.Equal("Menu", Application.loadedLevelName);
		Click(second);
		Assert.Equal("lvl_2_2_2", Application.loadedLevelName);
		Host.LoadLevel("Menu");
		Host.Frame();
		Click(GameObject.Find("Lvl1"));
		Assert.Equal("comics2", Application.loadedLevelName);
	}
}

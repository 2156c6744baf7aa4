/*
 * Drives the menu screens through a scene named Menu. Menu registers that scene with a layout
 * callback that always adds a MusicBox and a camera carrying the given scripts, keeps that camera
 * in cam, and loads it. Taps go through Scenes.Click or Host.Tap, and swipes through Swipe, which
 * spreads one gesture over several frames so the handlers see the press, two drags and the release
 * in turn. The checks cover what is written to PlayerPrefs and read back on a later load, and what
 * the world carousel and the level pages show and load.
 */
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
		Scenes.Reset();
		// The layout is registered rather than run, so each later Host.LoadLevel("Menu") rebuilds
		// the same scene. The tests use this to check what survives a reload.
		Host.Scene("Menu", () =>
		{
			Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource));
			cam = Layout.Menu(scripts);
			if (layout != null) layout();
		});
		Host.LoadLevel("Menu");
		Host.Frame();
	}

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
		// A second of frames after the release, before any positions are checked.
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
			// The sound button looks up its clip by name in the SoundManager, which pairs "click"
			// with the clip at volume 0.5.
			sound.GetComponent<SoundBoxSharpScript>().clipNames = new[] { "click" };
			// The music button's clip is set by hand.
			SoundBoxSharpScript musicSound = music.GetComponent<SoundBoxSharpScript>();
			musicSound.manualSet = true;
			musicSound.clips = new[] { new AudioClip() };
			musicSound.volumes = new[] { 0.5f };
			// Saved before the load: the MusicBox starts at 0.6, and sound clips play at clip
			// volume times 0.8, so 0.5 * 0.8 = 0.4.
			PlayerPrefs.SetFloat("SoundVolume", 0.8f);
			PlayerPrefs.SetFloat("MusicVolume", 0.6f);
		});
		MusicBoxSharpScript box = MusicBoxSharpScript.getSingleton();
		Assert.Equal(0.6f, box.audio.volume);

		// The first click turns sound off, saves 0, shows the off texture and plays nothing. The
		// second click turns it back on and plays its click.
		Scenes.Click(sound);
		Assert.False(gameStateStore.isSound());
		Assert.Equal(0, PlayerPrefs.GetInt("sound", 1));
		Assert.Same(sound.GetComponent<soundButtonScript>().offTex, sound.renderer.material.mainTexture);
		Assert.False(sound.audio.isPlaying);
		Scenes.Click(sound);
		Assert.True(gameStateStore.isSound());
		Assert.Same(click, sound.audio.clip);
		Assert.Equal(0.5f * 0.8f, sound.audio.volume, 3);
		Assert.True(sound.audio.isPlaying);

		// The music button plays its own hand-set clip, turns music off, saves 0 and silences the
		// MusicBox.
		Scenes.Click(music);
		Assert.Same(music.GetComponent<SoundBoxSharpScript>().clips[0], music.audio.clip);
		Assert.True(music.audio.isPlaying);
		Assert.False(gameStateStore.isMusic());
		Assert.Equal(0, PlayerPrefs.GetInt("music", 1));
		Assert.Equal(0f, box.audio.volume);

		// This changes only the value in memory. The reload reads the saved 0 back, so music is
		// off again and the button shows its off texture.
		gameStateStore.setMusic(true);
		Host.LoadLevel("Menu");
		Host.Frame();
		Assert.False(gameStateStore.isMusic());
		Assert.Equal(0f, MusicBoxSharpScript.getSingleton().audio.volume);
		Assert.Same(music.GetComponent<musicButton>().offTex, GameObject.Find("MusicButton").renderer.material.mainTexture);
		// Puts music back on for the tests that follow.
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

		// Back loads Menu and saves the music volume. The sound volume is checked after the
		// restart below.
		Scenes.Click(options.backButtonGizmo);
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.Equal(0.75f, PlayerPrefs.GetFloat("MusicVolume", 0), 3);

		// Zeroing the value in memory and dropping the MusicBox singleton makes the Splash load
		// start afresh, so 0.75 and 0.5 can only come back from what was saved.
		gameStateStore.musicVolume = 0;
		Host.Scene("Splash", () => Layout.Make("MusicBox", typeof(MusicBoxSharpScript), typeof(AudioSource)));
		MusicBoxSharpScript.singleton = null;
		Host.LoadLevel("Splash");
		Assert.Equal(0.75f, gameStateStore.musicVolume, 3);
		Assert.Equal(0.5f, gameStateStore.soundVolume, 3);
	}


	static GameObject[] tiles;

	// The menu's world carousel (world 3 is to be bought in the store) and level menu.
	static LockMenuSharpScript Carousel(Action saved = null)
	{
		// Set before the load so the menu opens on the carousel rather than the main menu.
		MenuState.currentState = MenuState.StateEnum.LocMenu;
		Menu(() =>
		{
			if (saved != null) saved();
			tiles = Layout.Worlds();
			tiles[3].GetComponent<LocationButtonScript>().canOpen2ndWorld = true;
			// The tiles and the level page prefab are set inside the layout, so they are in place
			// when the scene's scripts start.
			cam.GetComponent<LockMenuSharpScript>().worldObjArr = tiles;
			cam.GetComponent<LvlMenuSharpScript>().rangePrefab = Layout.LevelPage();
		}, typeof(LockMenuSharpScript), typeof(LvlMenuSharpScript));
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
		// Tile 1 starts centred. The counts and the score shown come from the records saved before
		// the load.
		Assert.Equal(0f, tiles[1].transform.position.x, 2);
		Scenes.Shows("2/25");
		Scenes.Shows("1/25");
		Scenes.Shows("Scores: 70");

		// A 10-pixel swipe leaves tile 1 in place. A 200-pixel swipe to the left brings tile 2,
		// still locked, to the centre, and tapping it keeps the carousel.
		Swipe(600, 590);
		Assert.Equal(0f, tiles[1].transform.position.x, 2);
		Swipe(600, 400);
		Assert.Equal(0f, tiles[2].transform.position.x, 2);
		Assert.Same(tiles[2].GetComponent<LocationButtonScript>().locked, tiles[2].renderer.material.mainTexture);
		Scenes.Click(tiles[2]);
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		// Tile 3 can be bought, so tapping it loads the store scene.
		Swipe(600, 400);
		Scenes.Click(tiles[3]);
		Assert.Equal("store_googleplay", Application.loadedLevelName);

		Carousel();
		Scenes.Click(tiles[1]);
		Assert.Equal(MenuState.StateEnum.LvlMenu, MenuState.currentState);
		Assert.Equal(1, PlayerPrefs.GetInt("CurrentLocId", 0));

		Carousel();
		// A swipe to the right goes back to tile 0, which loads the endless scene.
		Swipe(400, 600);
		Assert.Equal(0f, tiles[0].transform.position.x, 2);
		Scenes.Click(tiles[0]);
		Assert.Equal("endless", Application.loadedLevelName);

		Carousel();
		Scenes.Click(cam.GetComponent<LockMenuSharpScript>().backButtonGizmo);
		Assert.Equal(MenuState.StateEnum.MainMenu, MenuState.currentState);
	}

	[Fact]
	public void AWorldOpensItsLevelMenuWhosePagesSwipeAndWhoseButtonsShowLocksAndMedalsAndLoadTheLevelOrTheComic()
	{
		Carousel(() =>
		{
			PlayerPrefs.SetInt("loc_1_lastOpenedLvl", 12);
			PlayerPrefs.SetFloat("lvl_1_1_12_TimeRecord", 40);
		});
		LvlMenuSharpScript menu = cam.GetComponent<LvlMenuSharpScript>();
		// Until a world is opened its page sits 100 units above its place at y 3. Opening world 1
		// drops page 1 into place, leaves world 2's page up and lifts the tile out of view.
		Assert.Equal(103f, menu.gridLoc1[0].transform.position.y, 2);
		Scenes.Click(tiles[1]);
		Host.Frame();
		Assert.Equal(MenuState.StateEnum.LvlMenu, MenuState.currentState);
		Assert.Equal(new Vector3(0, 3, 0), menu.gridLoc1[0].transform.position);
		Assert.Equal(103f, menu.gridLoc2[0].transform.position.y, 2);
		Assert.True(tiles[1].transform.position.y > 100);

		Swipe(600, 400);
		Assert.Equal(0f, menu.gridLoc1[1].transform.position.x, 2);
		// With level 12 the last one opened and a 40-second record, button 12 shows the finish
		// medal but not the stars medal. Button 13 is locked and its click loads nothing.
		GameObject open = Layout.LevelButton(menu.gridLoc1, 12), locked = Layout.LevelButton(menu.gridLoc1, 13);
		Assert.True(open.transform.Find("MedalFinish").gameObject.active);
		Assert.False(open.transform.Find("MedalStars").gameObject.active);
		Assert.Same(locked.GetComponent<LvlButtonScript>().locked, locked.renderer.material.mainTexture);
		Scenes.Click(locked);
		Assert.Equal("Menu", Application.loadedLevelName);
		Scenes.Click(open);
		Assert.Equal("lvl_1_1_12", Application.loadedLevelName);

		// After coming back from the level, back returns to the carousel with tile 1 centred and
		// the level page lifted again.
		Host.LoadLevel("Menu");
		Host.Frame();
		menu = cam.GetComponent<LvlMenuSharpScript>();
		Scenes.Click(menu.backButtonGizmo);
		Host.Frame();
		Assert.Equal(MenuState.StateEnum.LocMenu, MenuState.currentState);
		Assert.Equal(0f, tiles[1].transform.position.x, 2);
		Assert.Equal(103f, menu.gridLoc1[0].transform.position.y, 2);
		Scenes.Click(tiles[1]);
		Host.Frame();
		// The first level of the world loads the comics scene instead of a level.
		Scenes.Click(Layout.LevelButton(menu.gridLoc1, 1));
		Assert.Equal("comics", Application.loadedLevelName);
		Scenes.NoErrors();
	}
}

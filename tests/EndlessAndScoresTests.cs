/*
 * Exercises the endless star game and the scores and credits menus, building each scene in code,
 * loading it through the host and acting on it with simulated taps, drags and touches. Endless
 * builds the endless level with its block constructor, star prefabs, a wall and a mine, and stores
 * the hero, state, menu and constructor in static fields that the star game tests read. ScoresMenu
 * builds the scores menu after a callback has written the preference values each test needs, and
 * Grid reads its level pages through reflection. Static flags such as
 * InEndlessGameMenuScript.started and ScoresMenuState.currentState outlive a scene, so the setups
 * reset them.
 */
using System;
using UnityEngine;
using Xunit;

// Jobs 16 to 18: the endless star game, the scores menu with its leaderboards, and the credits.
public class EndlessAndScoresTests
{
	/// <summary>
	/// Refilled by every Endless call; the assertions read them after that setup.
	/// </summary>
	static GameObject hero;
	static gameStateStore state;
	static InEndlessGameMenuScript menu;
	static BlockConstructorScript constructor;

	/// <summary>
	/// Builds a star prefab the constructor can clone: a trigger box 1.5 by 1.5 and 40 deep, so a
	/// hero at depth 0 still overlaps a star placed at depth 10, plus the two score popups.
	/// </summary>
	static GameObject Star(string name)
	{
		GameObject star = Scenes.Prefab(name, typeof(activeobjectinterface), typeof(starscript), typeof(AudioSource));
		BoxCollider box = star.AddComponent<BoxCollider>();
		box.size = new Vector3(1.5f, 1.5f, 40);
		box.isTrigger = true;
		star.GetComponent<starscript>().score10 = Scenes.Prefab("Score10").transform;
		star.GetComponent<starscript>().score50 = Scenes.Prefab("Score50").transform;
		return star;
	}

	static GameObject Block(string name) { return Layout.Make(name); }

	// The endless scene: the level with the endless touch control, the star game menu on the
	// camera and the block constructor.
	static void Endless()
	{
		// started is static, so it is cleared here rather than carried over from an earlier test.
		Scenes.Reset();
		PlayerPrefs.SetInt("CurrentLocId", 0);
		InEndlessGameMenuScript.started = false;
		Host.Scene("endless", () =>
		{
			GameObject cam = Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui),
				typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(InEndlessGameMenuScript));
			cam.GetComponent<gameStateStore>().endless = true;
			// Five children of the camera, 4 units apart from x -8 to 8 and 6 units low, at local
			// depth 10 so they sit in front of the camera and can be tapped.
			string[] children = { "BG", "BgBoxEndless", "PlayPauseButton", "MenuButtonEndless", "RestartButtonEndless" };
			for (int i = 0; i < children.Length; i++)
			{
				GameObject c = Layout.Box(children[i], Vector3.zero, Vector3.one, false);
				c.transform.parent = cam.transform;
				c.transform.localPosition = new Vector3(4 * i - 8, -6, 10);
			}
			menu = cam.GetComponent<InEndlessGameMenuScript>();
			menu.floatTextPrefab = Scenes.Prefab("FloatText", typeof(FloatText));
			Layout.Place(menu.info_startButtonGizmo, 5, -5);
			// A level box 30 wide and 40 tall, using the endless touch control in place of the
			// usual one.
			hero = Scenes.Level(Vector3.zero, new Vector3(30, 40, 1), typeof(touchscript_endless));
			GameObject blocks = Layout.Make("BlockConstruction", typeof(BlockConstructorScript));
			blocks.tag = "BlockConstruction";
			constructor = blocks.GetComponent<BlockConstructorScript>();
			// Six block slots; the assertions below expect them 15 units apart vertically,
			// shifting one slot as the hero climbs.
			constructor.blocks = new GameObject[6];
			constructor.emptyBlock = Block("Empty");
			constructor.bottomBlock = Block("Bottom");
			constructor.random = new GameObject[8];
			for (int i = 0; i < 8; i++) constructor.random[i] = Block("Random" + i);
			constructor.starPrefab = Star("Star").transform;
			constructor.starBigPrefab = Star("BigStar").transform;
			Scenes.LevelObject("Wall", new Vector3(0, -1, 0), new Vector3(4, 1, 1), true, typeof(wallscript));
			// The mine sits 8 units above the wall, in the path of a straight-up shot from it.
			Scenes.LevelObject("Mine", new Vector3(0, 8, 0), new Vector3(1, 2, 1), true, typeof(minescript)).GetComponent<minescript>().reloadDeath = true;
		});
		Host.LoadLevel("endless");
		state = Camera.main.GetComponent<gameStateStore>();
		// One frame only, so the start screen is still up and the game still paused.
		Host.Frame();
	}


	[Fact]
	public void TheStarGameBuildsBlocksAheadCountsStarsAddsGhostsAndKeepsTheRecord()
	{
		Endless();
		// The star game waits paused until the start button is tapped.
		Assert.True(state.isPaused());
		Host.Tap(Layout.OnScreen(menu.info_startButtonGizmo));
		Assert.True(InEndlessGameMenuScript.started);
		Assert.False(state.isPaused());
		Scenes.Shows("Start!");
		// Before the hero climbs, slot 3 is at height 15.
		Assert.Equal(15f, constructor.blocks[3].transform.position.y);
		int stars = constructor.starArr.length;

		// Moving the hero to height 47 shifts the blocks by one slot: 15 moves to slot 2, slot 5
		// is at 60 and slot 0 at -15, and three to five new stars are cast.
		hero.transform.position = new Vector3(0, 47, 0);
		Host.Frame();
		Assert.Equal(15f, constructor.blocks[2].transform.position.y);
		Assert.Equal(60f, constructor.blocks[5].transform.position.y);
		Assert.Equal(-15f, constructor.blocks[0].transform.position.y);
		Assert.InRange(constructor.starArr.length - stars, 3, 5);

		// The hero and the touch trigger are moved onto the first star; two frames later either
		// one star or five (a big star) are counted, the star is pushed to depth -90, and the
		// score shows ten per star.
		GameObject star = (GameObject)constructor.starArr[0];
		hero.transform.position = new Vector3(star.transform.position.x, star.transform.position.y, 0);
		GameObject.Find("TouchTrigger").transform.position = hero.transform.position;
		Host.Frame();
		Host.Frame();
		int collected = state.getCollectedStarNum();
		Assert.True(collected == 1 || collected == 5);
		Assert.Equal(-90f, star.transform.position.z);
		Scenes.Shows("Scores: " + collected * 10);

		// 1000 stars are enough to earn a ghost point; two frames later the stored ghost count is
		// expected to be 2.
		state.collectedStarsNum = 1000;
		Host.Frame();
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, 1));
		Scenes.Shows("Ghost point achieved!");

		// Back on the wall at the start, the hero is shot up into the mine above the first block:
		// the run starts again with the hero alive at the origin, and the record is saved once.
		GameCenter.IsAuthenticated = true;
		playerphysics physics = hero.GetComponent<playerphysics>();
		hero.transform.position = Vector3.zero;
		physics.setPlayerV(Vector3.zero);
		// After 2.5 seconds at the origin the list of dead gizmo positions is expected to be
		// non-empty, and empty again once the mine has restarted the run.
		Host.Run(2.5f);
		Assert.NotEqual(0, physics.deadGizmoPosList.length);
		// Pressing 1 unit above the origin and dragging to 5 aims straight up, toward the mine at
		// height 8.
		Host.Press(Camera.main.WorldToScreenPoint(new Vector3(0, 1, 0)));
		Host.Frame();
		Host.Drag(Camera.main.WorldToScreenPoint(new Vector3(0, 5, 0)));
		Host.Frame();
		Host.Release(Camera.main.WorldToScreenPoint(new Vector3(0, 5, 0)));
		// Waits at most one second for the first leaderboard report, which comes when the run
		// ends.
		Scenes.RunUntil(() => GameCenter.reports.Count > 0, 1);
		Assert.Equal(0, physics.deadGizmoPosList.length);
		Host.Frame();
		Assert.False(physics.isDead());
		Host.Run(2);
		Assert.False(physics.isDead());
		Assert.True(hero.transform.position.magnitude < 0.1f);
		Assert.Equal(0, state.getCollectedStarNum());
		// 1000 stars at ten each give the record 10000, stored once and reported once under the
		// star game board.
		Assert.Equal(10000, menu.GetComponent<LvlManagerSharpScript>().getStarGameRecord());
		Assert.Single(GameCenter.reports);
		Assert.Equal(LvlManagerSharpScript.starGameLBName, GameCenter.reports[0].Key);
		Assert.Equal(10000, GameCenter.reports[0].Value);

		// Two fingers pinched 50 pixels closer zoom the camera out by 1.
		Host.SetTouches(new Touch(new Vector2(400, 300), TouchPhase.Moved), new Touch(new Vector2(600, 300), TouchPhase.Moved));
		Host.Frame();
		Host.SetTouches(new Touch(new Vector2(450, 300), TouchPhase.Moved), new Touch(new Vector2(600, 300), TouchPhase.Moved));
		Host.Frame();
		Assert.Equal(11f, Camera.main.orthographicSize, 3);
		Host.SetTouches();

		// Pausing shows the star game title and the saved record.
		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("PlayPauseButton").gameObject));
		Assert.True(state.isPaused());
		Scenes.Shows("Star Game");
		Scenes.Shows("Record: 10000");
		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("MenuButtonEndless").gameObject));
		Assert.Equal("Menu", Application.loadedLevelName);
		Scenes.NoErrors();

		// A second run collects 3 stars; restarting from the pause screen stores 30 under
		// StarGameRecord and reloads the endless scene.
		Endless();
		Host.Tap(Layout.OnScreen(menu.info_startButtonGizmo));
		state.collectedStarsNum = 3;
		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("PlayPauseButton").gameObject));
		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("RestartButtonEndless").gameObject));
		Assert.Equal(30, PlayerPrefs.GetInt("StarGameRecord", 0));
		Assert.Equal("endless", Application.loadedLevelName);
	}

	[Fact]
	public void StarsAreCastWithinSixUnitsOfTheMiddleAndEightOfTheBlock()
	{
		Endless();
		int before = constructor.starArr.length;
		// Every cast adds exactly one star; for height 30 each must lie within x -6 to 6 and y 22
		// to 38, which is 30 ± 8, at depth 10.
		for (int i = 0; i < 100; i++) constructor.castStar(30);
		Assert.Equal(before + 100, constructor.starArr.length);
		for (int i = before; i < constructor.starArr.length; i++)
		{
			Vector3 p = ((GameObject)constructor.starArr[i]).transform.position;
			Assert.InRange(p.x, -6f, 6f);
			Assert.InRange(p.y, 22f, 38f);
			Assert.Equal(10f, p.z);
		}
	}
}

/// <summary>
/// cam holds the menu camera built by the latest setup in this class.
/// </summary>
public class ScoresAndCreditsTests
{
	static GameObject cam;

	// The scores menu: the world, total and star game buttons, the back button, and the level
	// grids built from the range prefab.
	static void ScoresMenu(Action saved)
	{
		// saved runs inside the scene builder, so the preference values it writes are in place
		// before the menu components are added.
		Scenes.Reset();
		// The menu state is static and is set back to the main menu for every test.
		ScoresMenuState.currentState = ScoresMenuState.StateEnum.MainMenu;
		Host.Scene("ScoresMenu", () =>
		{
			saved();
			string[] names = { "ScoresButton_World1", "ScoresButton_World2", "ScoresButton_World3", "MainMenuBackButton" };
			// Three world buttons and the back button, 8 units apart along x at height 4.
			for (int i = 0; i < names.Length; i++) Layout.Box(names[i], new Vector3(8 * i - 12, 4, 0), new Vector3(3, 2, 1), false);
			GameObject tile = Scenes.Prefab("LvlTile", typeof(LvlScoresButtonScript));
			tile.AddComponent<Renderer>().sharedMaterial = new Material();
			GameObject range = Scenes.Prefab("Range", typeof(LvlScoresRangeSetter), typeof(LvlManagerSharpScript));
			range.GetComponent<LvlScoresRangeSetter>().lvlButtonPrefab = tile.transform;
			// Fifty texture slots, filled with blank art on the next line.
			range.GetComponent<LvlScoresRangeSetter>().texLvlArr = new Texture[50];
			Host.GiveBlankArt(range.GetComponent<LvlScoresRangeSetter>());
			cam = Layout.Menu(typeof(ScoresMenuSharpScript), typeof(LvlScoresMenuSharpScript));
			cam.GetComponent<LvlScoresMenuSharpScript>().rangePrefab = range.transform;
			Layout.Place(cam.GetComponent<ScoresMenuSharpScript>().totalscoresButtonGizmo, 0, -2);
			Layout.Place(cam.GetComponent<ScoresMenuSharpScript>().stargameButtonGizmo, 0, -6);
		});
		Host.LoadLevel("ScoresMenu");
		Host.Frame();
	}

	static LvlScoresRangeSetter[] Grid(string field)
	{
		// Reads a public GameObject[] field of LvlScoresMenuSharpScript by name, then takes each
		// page's range setter; a misspelled name gives a null field and throws.
		GameObject[] pages = (GameObject[])typeof(LvlScoresMenuSharpScript).GetField(field).GetValue(cam.GetComponent<LvlScoresMenuSharpScript>());
		return Array.ConvertAll(pages, p => p.GetComponent<LvlScoresRangeSetter>());
	}

	[Fact]
	public void TheScoresMenuReportsTheChosenRatingAndOpensItsLeaderboard()
	{
		ScoresMenu(() =>
		{
			// A 20.5-second record is expected to reach the world 2 board as 2050, the time times
			// 100.
			PlayerPrefs.SetFloat("lvl_2_2_3_TimeRecord", 20.5f);
			PlayerPrefs.SetInt("StarGameRecord", 300);
		});
		Assert.Contains("Time ratings", Host.Texts());
		// Signed in, each tap opens its dashboard and sends one score, in tap order: total, star
		// game, world 2.
		GameCenter.IsAuthenticated = true;
		Host.Tap(Layout.OnScreen(cam.GetComponent<ScoresMenuSharpScript>().totalscoresButtonGizmo));
		Assert.Equal(LvlManagerSharpScript.totalScoresOFName, OpenFeint.lastDashboard);
		Host.Tap(Layout.OnScreen(cam.GetComponent<ScoresMenuSharpScript>().stargameButtonGizmo));
		Assert.Equal(LvlManagerSharpScript.starGameOFName, OpenFeint.lastDashboard);
		Host.Tap(Layout.OnScreen(GameObject.Find("ScoresButton_World2")));
		Assert.Equal(LvlManagerSharpScript.world2OFName, OpenFeint.lastDashboard);
		Assert.Equal(new[] { LvlManagerSharpScript.totalScoresLBName, LvlManagerSharpScript.starGameLBName, LvlManagerSharpScript.world2LBName },
			GameCenter.reports.ConvertAll(r => r.Key).ToArray());
		Assert.Equal(300, GameCenter.reports[1].Value);
		Assert.Equal(2050, GameCenter.reports[2].Value);
		// The world button opened that world's grid; its back button returns to the ratings.
		Host.Tap(Layout.OnScreen(cam.GetComponent<LvlScoresMenuSharpScript>().backButtonGizmo));
		Assert.Equal(ScoresMenuState.StateEnum.MainMenu, ScoresMenuState.currentState);
		Host.Tap(Layout.OnScreen(GameObject.Find("MainMenuBackButton")));
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void TheLevelGridsHaveTheirPagesAndSwipeToTilesShowingBestTimes()
	{
		ScoresMenu(() =>
		{
			PlayerPrefs.SetInt("CurrentLocId", 3);
			PlayerPrefs.SetFloat("lvl_2_2_13_TimeRecord", 20.5f);
			PlayerPrefs.SetFloat("lvl_2_2_14_TimeRecord", -5);
		});
		// World 1 has pages starting at levels 1, 11 and 21 with 2, 2 and 1 rows; world 3 has five
		// pages, ten levels apart.
		Assert.Equal(new[] { 1, 11, 21 }, Array.ConvertAll(Grid("gridLoc1"), r => r.firstLvlIndex));
		Assert.Equal(new[] { 2, 2, 1 }, Array.ConvertAll(Grid("gridLoc1"), r => r.rows));
		Assert.Equal(new[] { 1, 11, 21, 31, 41 }, Array.ConvertAll(Grid("gridLoc3"), r => r.firstLvlIndex));
		// Building the grids leaves CurrentLocId at 3, and the world 2 grid waits out of view
		// above y 100.
		Assert.Equal(3, PlayerPrefs.GetInt("CurrentLocId", 0));
		Assert.True(Grid("gridLoc2")[0].transform.position.y > 100);

		// Tapping world 2 stores 2 as the current location, drops its grid to y 3 and leaves page
		// 2 waiting to the right, beyond x 15.
		Host.Tap(Layout.OnScreen(GameObject.Find("ScoresButton_World2")));
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt("CurrentLocId", 0));
		Assert.Equal(3f, Grid("gridLoc2")[0].transform.position.y, 2);
		GameObject page2 = Grid("gridLoc2")[1].gameObject;
		Assert.True(page2.transform.position.x > 15);
		for (int i = 0; i < 3; i++)
		{
			// Each swipe drags 300 pixels right to left near the bottom; the first centres page 2
			// at x 0, and three reach the fourth page.
			Host.Press(new Vector2(700, 15));
			Host.Frame();
			Host.Drag(new Vector2(400, 15));
			Host.Frame();
			Host.Release(new Vector2(400, 15));
			Host.Run(2);
			if (i == 0) Assert.Equal(0f, page2.transform.position.x, 1);
		}
		// The tiles show 20.50 for level 13 and -- for level 14, whose negative record is never
		// printed as a time.
		Assert.Contains("20.50", Host.Texts());
		Assert.Contains("--", Host.Texts());
		Assert.DoesNotContain("-5.00", Host.Texts());

		// Left on its fourth page, world 2 gives way to world 1, which opens on its first of three.
		Assert.Equal(0f, Grid("gridLoc2")[3].transform.position.x, 1);
		Host.Tap(Layout.OnScreen(cam.GetComponent<LvlScoresMenuSharpScript>().backButtonGizmo));
		Host.Tap(Layout.OnScreen(GameObject.Find("ScoresButton_World1")));
		Host.Frame();
		// World 1 opens on its first page, whatever page world 2 was left on.
		Assert.Equal(0f, Grid("gridLoc1")[0].transform.position.x, 1);
		Scenes.NoErrors();
	}

	[Fact]
	public void TheCreditsShowTheirNamesAndBackReturnsToTheMenu()
	{
		// The credits scene is a menu camera with only the credits script, and needs no preference
		// values.
		Scenes.Reset();
		Host.Scene("CreditsMenu", () => cam = Layout.Menu(typeof(CreditsMenuCameraScript)));
		Host.LoadLevel("CreditsMenu");
		Host.Frame();
		Assert.Contains("Producer", Host.Texts());
		Assert.Contains("Music and Sound Effects", Host.Texts());
		Host.Tap(Layout.OnScreen(cam.GetComponent<CreditsMenuCameraScript>().backButtonGizmo));
		Assert.Equal("Menu", Application.loadedLevelName);
	}
}

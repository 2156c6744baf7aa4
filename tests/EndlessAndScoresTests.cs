using System;
using UnityEngine;
using Xunit;

// Jobs 16 to 18: the endless star game, the scores menu with its leaderboards, and the credits.
public class EndlessAndScoresTests
{
	static GameObject hero;
	static gameStateStore state;
	static InEndlessGameMenuScript menu;
	static BlockConstructorScript constructor;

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
		Host.Reset();
		PlayerPrefs.SetInt("CurrentLocId", 0);
		InEndlessGameMenuScript.started = false;
		Host.Scene("endless", () =>
		{
			GameObject cam = Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui),
				typeof(LvlManagerSharpScript), typeof(SoundBoxSharpScript), typeof(InEndlessGameMenuScript));
			cam.GetComponent<gameStateStore>().endless = true;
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
			hero = Scenes.Level(Vector3.zero, new Vector3(30, 30, 1), typeof(touchscript_endless));
			GameObject blocks = Layout.Make("BlockConstruction", typeof(BlockConstructorScript));
			blocks.tag = "BlockConstruction";
			constructor = blocks.GetComponent<BlockConstructorScript>();
			constructor.blocks = new GameObject[6];
			constructor.emptyBlock = Block("Empty");
			constructor.bottomBlock = Block("Bottom");
			constructor.random = new GameObject[8];
			for (int i = 0; i < 8; i++) constructor.random[i] = Block("Random" + i);
			constructor.starPrefab = Star("Star").transform;
			constructor.starBigPrefab = Star("BigStar").transform;
		});
		Host.LoadLevel("endless");
		state = Camera.main.GetComponent<gameStateStore>();
		Host.Frame();
	}

	static void Shows(string text)
	{
		Assert.True(Host.Texts().Exists(t => t.Contains(text)), text + " not in: " + string.Join(" | ", Host.Texts()));
	}

	[Fact]
	public void TheStarGameBuildsBlocksAheadCountsStarsAddsGhostsAndKeepsTheRecord()
	{
		Endless();
		Assert.True(state.isPaused());
		Host.Tap(Layout.OnScreen(menu.info_startButtonGizmo));
		Assert.True(InEndlessGameMenuScript.started);
		Assert.False(state.isPaused());
		Shows("Start!");
		Assert.Equal(15f, constructor.blocks[3].transform.position.y);
		int stars = constructor.starArr.length;

		hero.transform.position = new Vector3(0, 47, 0);
		Host.Frame();
		Assert.Equal(15f, constructor.blocks[2].transform.position.y);
		Assert.Equal(60f, constructor.blocks[5].transform.position.y);
		Assert.Equal(-15f, constructor.blocks[0].transform.position.y);
		Assert.InRange(constructor.starArr.length - stars, 3, 5);

		GameObject star = (GameObject)constructor.starArr[0];
		hero.transform.position = new Vector3(star.transform.position.x, star.transform.position.y, 0);
		GameObject.Find("TouchTrigger").transform.position = hero.transform.position;
		Host.Frame();
		Host.Frame();
		int collected = state.getCollectedStarNum();
		Assert.True(collected == 1 || collected == 5);
		Assert.Equal(star.transform.position.z, -90f);
		Shows("Scores: " + collected * 10);

		state.collectedStarsNum = 1000;
		Host.Frame();
		Host.Frame();
		Assert.Equal(2, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, 1));
		Shows("Ghost point achieved!");

		GameCenter.IsAuthenticated = true;
		GameCenter.reports.Clear();
		hero.GetComponent<playerphysics>().reloadBlockConstruction();
		Host.Frame();
		GameCenter.IsAuthenticated = false;
		Assert.Equal(10000, menu.GetComponent<LvlManagerSharpScript>().getStarGameRecord());
		Assert.Equal(LvlManagerSharpScript.starGameLBName, GameCenter.reports[0].Key);
		Assert.Equal(10000, GameCenter.reports[0].Value);
		Assert.True(hero.transform.position.magnitude < 0.1f);
		Assert.Equal(0, state.getCollectedStarNum());

		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("PlayPauseButton").gameObject));
		Assert.True(state.isPaused());
		Shows("Star Game");
		Shows("Record: 10000");
		Host.Tap(Layout.OnScreen(Camera.main.transform.Find("MenuButtonEndless").gameObject));
		Assert.Equal("Menu", Application.loadedLevelName);
		Assert.True(Host.Errors.Count == 0, string.Join("\n", Host.Errors));
	}

	[Fact]
	public void StarsAreCastWithinSixUnitsOfTheMiddleAndEightOfTheBlock()
	{
		Endless();
		for (int i = 0; i < 100; i++) constructor.castStar(30);
		for (int i = 3; i < constructor.starArr.length; i++)
		{
			Vector3 p = ((GameObject)constructor.starArr[i]).transform.position;
			Assert.InRange(p.x, -6f, 6f);
			Assert.InRange(p.y, 22f, 38f);
			Assert.Equal(10f, p.z);
		}
	}
}

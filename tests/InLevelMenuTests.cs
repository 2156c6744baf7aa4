/*
 * Tests the in-level menus by building a level with InGameMenuScript on its camera and tapping the
 * menu's gizmo objects, which are found by field name through reflection. Level builds a level
 * with a still hero; Complete builds one where the hero flies into a goal and waits for
 * completion. Both refill the static hero, menu and state fields. Most checks read the shown GUI
 * text through Scenes.Shows or Text, or the preferences the menu writes.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// Jobs 11 to 15: the in-game menu, the level complete screen, ghost mode, the social bonus and
// the banners, all through InGameMenuScript on a level's main camera.
public class InLevelMenuTests
{
	static GameObject hero;
	static InGameMenuScript menu;
	static gameStateStore state;

	/// <summary>
	/// lvl picks the level number; layout runs inside the scene builder after the menu is added,
	/// and one frame lets the menu draw before any tap.
	/// </summary>
	static void Level(int lvl, Action layout = null)
	{
		hero = Scenes.Flight(0, () =>
		{
			menu = Scenes.InGameMenu();
			if (layout != null) layout();
		}, lvl);
		state = Camera.main.GetComponent<gameStateStore>();
		Host.Frame();
	}

	static GameObject Gizmo(string field)
	{
		// A public field read by name, so a renamed gizmo field fails only when a test runs.
		return (GameObject)typeof(InGameMenuScript).GetField(field).GetValue(menu);
	}

	static void Tap(string field) { Host.Tap(Layout.OnScreen(Gizmo(field))); }

	[Fact]
	public void ThePauseMenuPausesShowsTheLevelAndItsButtonsRestartGoToTheCheckpointOrTheMenu()
	{
		Level(2);
		// Written after the level loaded, yet the pause screen still shows 12.50, so the record is
		// read when that screen is drawn.
		PlayerPrefs.SetFloat("lvl_1_1_2_TimeRecord", 12.5f);
		Tap("playButtonGizmo");
		Assert.True(state.isPaused());
		Assert.Equal(0f, Time.timeScale);
		Scenes.Shows("Level 1-2");
		Scenes.Shows("Best time: 12.50");
		Scenes.Shows("Current time:");
		Scenes.Shows("Stars: 0/0");
		Tap("playButtonGizmo");
		Assert.False(state.isPaused());
		Assert.Equal(1f, Time.timeScale);

		// With no checkpoint the checkpoint button leaves the hero alive; after getCheckPoint the
		// same button unpauses and the hero is dead a frame later.
		Tap("playButtonGizmo");
		Tap("cpButtonGizmo");
		Assert.False(hero.GetComponent<playerphysics>().isDead());
		state.getCheckPoint();
		Tap("cpButtonGizmo");
		Assert.False(state.isPaused());
		Host.Frame();
		Assert.True(hero.GetComponent<playerphysics>().isDead());

		Tap("playButtonGizmo");
		Tap("menuButtonGizmo");
		Assert.Equal("Menu", Application.loadedLevelName);

		// The menu button loaded the Menu scene, so the level is built again to test restart.
		Level(2);
		Tap("playButtonGizmo");
		Tap("restartButtonGizmo");
		Scenes.Shows("Loading...");
		Assert.Equal("lvl_1_1_2", Application.loadedLevelName);
	}

	[Fact]
	public void OnLevelFiveThePauseButtonShowsThePauseScreenAfterTheGhostMenuWasOpened()
	{
		// On level 5 the ghost menu button pauses and shows the ghost text; tapping it again
		// unpauses.
		Level(5);
		Tap("ghostMenuButtonGizmo");
		Assert.True(state.isPaused());
		Scenes.Shows("You can fly");
		Tap("ghostMenuButtonGizmo");
		Assert.False(state.isPaused());
		Tap("playButtonGizmo");
		Assert.True(state.isPaused());
		Scenes.Shows("Best time: --");
	}

	// The level with a goal just ahead of the hero, run until the goal completes it.
	static void Complete(int lvl, Action layout = null)
	{
		// At speed 10 the goal 3 units ahead completes the level within a second; one more frame
		// lets the complete screen draw.
		hero = Scenes.Flight(10, () =>
		{
			menu = Scenes.InGameMenu();
			Scenes.LevelObject("Goal", new Vector3(-7, 0, 0), new Vector3(1, 2, 1), true, typeof(goalscript));
			if (layout != null) layout();
		}, lvl);
		state = Camera.main.GetComponent<gameStateStore>();
		Scenes.RunUntil(() => state.isComplete(), 1);
		Host.Frame();
	}

	/// <summary>
	/// The first shown text starting with start, or null when none does.
	/// </summary>
	static string Text(string start) { return Host.Texts().Find(t => t.StartsWith(start)); }


	// Where InGameMenuScript puts its ghost menu and social menu buttons.
	static void PlaceOnScreen(string field, float x, float y)
	{
		// Takes the world point at depth 10 under a screen position and moves the gizmo there,
		// keeping depth 0.
		Vector3 world = Camera.main.ScreenToWorldPoint(new Vector3(x, y, 10));
		Gizmo(field).transform.position = new Vector3(world.x, world.y, 0);
	}

	[Fact]
	public void TheCompleteScreenShowsTheBonusesAndScoresAndItsButtonsLoadTheirLevels()
	{
		Complete(2);
		Scenes.Shows("Level 1-2");
		Assert.Matches(@"^Time bonus: \d+ \(\.\d\d sec\)$", Text("Time bonus: "));
		// With no stars in the level, the star bonus and finish is a flat 200.
		Assert.Equal("Star bonus & finish: 200 (0/0)", Text("Star bonus & finish"));
		// Substring(8) drops the eight characters of "Scores: ", leaving the number.
		string scores = Text("Scores: ").Substring(8);
		Assert.Equal("Best result: " + scores, Text("Best result: "));
		Assert.Equal(menu.GetComponent<LvlManagerSharpScript>().getLvlScores(1, 2).ToString(), scores);
		Tap("nextCompleteGizmo");
		Assert.Equal("lvl_1_1_3", Application.loadedLevelName);

		Complete(2);
		Tap("restartCompleteGizmo");
		Assert.Equal("lvl_1_1_2", Application.loadedLevelName);
		Complete(2);
		Tap("menuCompleteGizmo");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void GhostModeSpendsAPointAndPointsOrMoneyBuyMore()
	{
		Level(2);
		PlaceOnScreen("turnGhostModeOnButtonGizmo", 480, 300);
		PlaceOnScreen("getGhostButtonGizmo", 200, 150);
		PlaceOnScreen("getGhostx5ButtonGizmo", 400, 150);
		PlaceOnScreen("getGhostForMoneyButtonGizmo", 600, 150);
		PlaceOnScreen("getGhostForMoneyx5ButtonGizmo", 800, 150);
		Tap("ghostMenuButtonGizmo");
		Tap("turnGhostModeOnButtonGizmo");
		Assert.True(gameStateStore.ghostMode);
		Assert.False(state.isPaused());
		// Turning ghost mode on spends a point, leaving 0, and unpauses.
		Assert.Equal(0, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, -1));

		Tap("ghostMenuButtonGizmo");
		Tap("turnGhostModeOnButtonGizmo");
		Scenes.Shows("You're in ghost mode already!");
		gameStateStore.ghostMode = false;
		Tap("turnGhostModeOnButtonGizmo");
		Scenes.Shows("You need at least 1 ghost point");

		Tap("getGhostButtonGizmo");
		Scenes.Shows("You need 2 points");
		// With 5 coins one point costs 2, leaving 3; five points cost 10, more than the 3 left.
		TorlafenBinding.coins = 5;
		Tap("getGhostButtonGizmo");
		Assert.Equal(3, TorlafenBinding.coins);
		Scenes.Shows("1 ghost point added!");
		Tap("getGhostx5ButtonGizmo");
		Scenes.Shows("You need 10 points");

		Tap("getGhostForMoneyButtonGizmo");
		Scenes.Shows("Purchase failed.");
		Assert.Equal(1, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, -1));
		// The first paid purchase fails with no payment queued; after payNextPurchase the
		// five-point one succeeds, taking 1 to 6.
		GooglePlayIABWrapper.singleton.payNextPurchase();
		Tap("getGhostForMoneyx5ButtonGizmo");
		Scenes.Shows("5 ghost points added!");
		Assert.Equal(6, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, -1));

		// Losing the connection shows its message on the next frame.
		Application.internetReachability = NetworkReachability.NotReachable;
		Host.Frame();
		Scenes.Shows("No internet connection.");
		Scenes.NoErrors();
	}

	// The social menu's buttons, as showSocialMenu lays them out: Facebook, Twitter, Continue.
	static void TapSocial(int row)
	{
		// Rows 0 and 1 stack upward from a third of the screen height, one button plus one world
		// unit apart; row 2 (Continue) is centred horizontally. Each tap lands half a button into
		// its row.
		float size = WorldButton.worldSize2ScrSize(3f);
		float x = 0.5f * Screen.width - size - 0.5f * WorldButton.worldSize2ScrSize(1f);
		float y = 0.33f * Screen.height + (row == 2 ? 3f * size - 0.3f * WorldButton.worldSize2ScrSize(5f) : row * (size + WorldButton.worldSize2ScrSize(1f)));
		Scenes.TapGui(row == 2 ? 0.5f * Screen.width : x + size, y + 0.5f * size);
	}

	[Fact]
	public void TheSocialBonusGivesOneGhostPointOnlyToASignedInPost()
	{
		// A completion count equal to firstSocialBonus makes the bonus offer appear.
		Complete(2, () => PlayerPrefs.SetInt("socfinishnum", LvlManagerSharpScript.firstSocialBonus));
		Scenes.Shows("You've won a bonus!");
		// Signed out, both posts add nothing; signed in, the first post on a row adds a point, a
		// repeat on that row adds none, and the other row adds one more.
		TapSocial(0);
		TapSocial(1);
		Assert.Equal(1, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, 1));
		Facebook.signedIn = true;
		TwitterManager.signedIn = true;
		TapSocial(0);
		TapSocial(0);
		Assert.Equal(2, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, -1));
		Assert.Contains(" +1", Host.Texts());
		Assert.Contains("Thanks!", Host.Texts());
		TapSocial(1);
		Assert.Equal(3, PlayerPrefs.GetInt(LvlManagerSharpScript.ghostModeNumKey, -1));
		TapSocial(2);
		Scenes.Shows("Time bonus: ");
	}

	[Fact]
	public void TheSocialOfferAndTheBannerComeAfterTheirCountsOfCompletions()
	{
		// One below the first bonus, this completion reaches the count but shows no offer; the
		// banner count goes up to 1.
		Complete(2, () => PlayerPrefs.SetInt("socfinishnum", LvlManagerSharpScript.firstSocialBonus - 1));
		Assert.Null(Text("You've won a bonus!"));
		Assert.Equal(LvlManagerSharpScript.firstSocialBonus, PlayerPrefs.GetInt("socfinishnum", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("alfabannerfinishnum", 0));

		// Reaching the second bonus resets the social count to 0, and a banner count of 6 shows
		// the first banner and sets alfabannerfirst.
		Complete(2, () =>
		{
			PlayerPrefs.SetInt("socfirstbonus", 1);
			PlayerPrefs.SetInt("socfinishnum", LvlManagerSharpScript.secondSocialBonus);
			PlayerPrefs.SetInt("alfabannerfinishnum", 6);
		});
		Scenes.Shows("You've won a bonus!");
		Assert.Equal(0, PlayerPrefs.GetInt("socfinishnum", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("alfabannerfirst", 0));
		Assert.True(ACAndroidAPI.bannerLoaded);

		ACAndroidAPI.bannerLoaded = false;
		// Once the first banner has been shown, a count of 3 only rises to 4, with no banner
		// loaded.
		Complete(2, () =>
		{
			PlayerPrefs.SetInt("alfabannerfirst", 1);
			PlayerPrefs.SetInt("alfabannerfinishnum", 3);
		});
		Assert.False(ACAndroidAPI.bannerLoaded);
		Assert.Equal(4, PlayerPrefs.GetInt("alfabannerfinishnum", 0));
	}

	[Fact]
	public void OnLevelFiveTheFreePointsBannerComesBeforeTheCompleteScreen()
	{
		FreeCoinsbannerScript banner = null;
		// On level 5 the banner comes first: Later lets the complete screen draw on the next
		// frame, while Store loads the store scene.
		Complete(5, () =>
		{
			GameObject b = Layout.Make("Banner", typeof(FreeCoinsbannerScript));
			banner = b.GetComponent<FreeCoinsbannerScript>();
			Layout.Gizmos(banner);
			Layout.Place(banner.laterButtonGizmo, -14, 0);
			Layout.Place(banner.getButtonGizmo, -6, 0);
		});
		Scenes.Shows("Later");
		Scenes.Shows("Store");
		Assert.Null(Text("Time bonus"));
		Host.Tap(Layout.OnScreen(banner.laterButtonGizmo));
		Assert.True(state.freePointsBannerClicked);
		Host.Frame();
		Scenes.Shows("Time bonus");

		Complete(5, () =>
		{
			GameObject b = Layout.Make("Banner", typeof(FreeCoinsbannerScript));
			banner = b.GetComponent<FreeCoinsbannerScript>();
			Layout.Gizmos(banner);
			Layout.Place(banner.getButtonGizmo, -6, 0);
		});
		Host.Tap(Layout.OnScreen(banner.getButtonGizmo));
		Assert.Equal("store", Application.loadedLevelName);
	}
}

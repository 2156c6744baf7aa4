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
		return (GameObject)typeof(InGameMenuScript).GetField(field).GetValue(menu);
	}

	static void Tap(string field) { Host.Tap(Layout.OnScreen(Gizmo(field))); }

	static void Shows(string text)
	{
		Assert.True(Host.Texts().Exists(t => t.Contains(text)), text + " not in: " + string.Join(" | ", Host.Texts()));
	}

	[Fact]
	public void ThePauseMenuPausesShowsTheLevelAndItsButtonsRestartGoToTheCheckpointOrTheMenu()
	{
		Level(2);
		PlayerPrefs.SetFloat("lvl_1_1_2_TimeRecord", 12.5f);
		Tap("playButtonGizmo");
		Assert.True(state.isPaused());
		Assert.Equal(0f, Time.timeScale);
		Shows("Level 1-2");
		Shows("Best time: 12.50");
		Shows("Current time:");
		Shows("Stars: 0/0");
		Tap("playButtonGizmo");
		Assert.False(state.isPaused());
		Assert.Equal(1f, Time.timeScale);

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

		Level(2);
		Tap("playButtonGizmo");
		Tap("restartButtonGizmo");
		Shows("Loading...");
		Assert.Equal("lvl_1_1_2", Application.loadedLevelName);
	}

	[Fact]
	public void OnLevelFiveThePauseButtonShowsThePauseScreenAfterTheGhostMenuWasOpened()
	{
		Level(5);
		Tap("ghostMenuButtonGizmo");
		Assert.True(state.isPaused());
		Shows("You can fly");
		Tap("ghostMenuButtonGizmo");
		Assert.False(state.isPaused());
		Tap("playButtonGizmo");
		Assert.True(state.isPaused());
		Shows("Best time: --");
	}
}

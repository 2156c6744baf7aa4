/*
 * Plays one level from start to finish. StartLevel stores the world and level ids in PlayerPrefs
 * before loading a scene laid out in code, and the hero then drops onto a goal placed below it.
 */
using UnityEngine;
using Xunit;

public class LevelTests
{
	static void StartLevel(int loc, int lvl, System.Action layout)
	{
		Scenes.Reset();
		PlayerPrefs.SetInt("CurrentLocId", loc);
		PlayerPrefs.SetInt("CurrentLvlId", lvl);
		Host.Scene("lvl", layout);
		Host.LoadLevel("lvl");
	}

	[Fact]
	public void TheHeroFallingIntoTheGoalCompletesTheLevelAndOpensTheNextLevelsAndWorlds()
	{
		StartLevel(1, 21, () =>
		{
			Layout.Camera(10, typeof(gameStateStore), typeof(camerascript), typeof(gamescreengui));
			Scenes.Level(new Vector3(0, 4, 0), new Vector3(40, 30, 1));
			Scenes.LevelObject("Goal", Vector3.zero, new Vector3(2, 2, 1), true, typeof(goalscript));
		});
		gameStateStore state = Camera.main.GetComponent<gameStateStore>();
		Host.Run(2);

		Scenes.NoErrors();
		Assert.True(state.isComplete());
		// The fall takes far less than the two seconds run, so the saved record sits in a narrow
		// band. Finishing level 21 also raises the last opened level to 23, opens worlds 2 and 3,
		// and stops time.
		float record = PlayerPrefs.GetFloat("lvl_1_1_21_TimeRecord", -1);
		Assert.InRange(record, 0.2f, 0.6f);
		Assert.Equal(0, PlayerPrefs.GetInt("lvl_1_1_21_Stars", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_1_1_21_StarMedal", 0));
		Assert.Equal(23, PlayerPrefs.GetInt("loc_1_lastOpenedLvl", 1));
		Assert.Equal(1, PlayerPrefs.GetInt("loc_2_isOpened", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("loc_3_isOpened", 0));
		Assert.Equal(0f, Time.timeScale);
	}
}

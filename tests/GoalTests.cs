/*
 * Flies the hero through a star, a checkpoint and a mine, then sends it up into the goal. The test
 * expects the star to count once and the checkpoint to become the respawn point after the mine
 * kills the hero. Completion then writes the time record, star medal and last opened level to
 * preferences, and it must not happen again once cleared.
 */
using UnityEngine;
using Xunit;

// Job 10: stars, checkpoints and the goal.
public class GoalTests
{
	[Fact]
	public void AStarCountsOnceACheckpointBecomesTheRespawnAndTheGoalCompletesOnce()
	{
		GameObject star = null, checkpoint = null, goal = null;
		// In order along the hero's path come the star, the checkpoint and the mine; the goal sits
		// 5 units above the checkpoint.
		GameObject hero = Scenes.Flight(5, () =>
		{
			star = Scenes.LevelObject("Star", new Vector3(-6, 0, 0), Vector3.one, true, typeof(starscript));
			star.tag = "Star";
			star.GetComponent<starscript>().score10 = Scenes.Prefab("Score10", typeof(Renderer)).transform;
			checkpoint = Scenes.LevelObject("CheckPoint", new Vector3(-2, 0, 0), new Vector3(1, 2, 1), true, typeof(checkpointscript));
			checkpoint.GetComponent<checkpointscript>().player = GameObject.FindWithTag("Player");
			Scenes.LevelObject("Mine", new Vector3(4, 0, 0), new Vector3(1, 2, 1), true, typeof(minescript));
			goal = Scenes.LevelObject("Goal", new Vector3(-2, 5, 0), new Vector3(2, 2, 1), true, typeof(goalscript));
		});
		playerphysics physics = hero.GetComponent<playerphysics>();
		gameStateStore state = Camera.main.GetComponent<gameStateStore>();
		Assert.Equal(1, state.getMaxStarNum());

		// The mine kills within 4 seconds; by then the star is counted and pushed to depth -100
		// and the checkpoint is touched.
		Scenes.RunUntil(() => physics.isDead(), 4);
		Assert.Equal(1, state.getCollectedStarNum());
		Assert.Equal(-100f, star.transform.position.z);
		Assert.True(checkpoint.GetComponent<checkpointscript>().isTouched());
		Assert.True(state.isCheckPoint());
		// The respawn puts the hero on the checkpoint, while the level time keeps running past 2.5
		// seconds and the star stays counted.
		Scenes.RunUntil(() => !physics.isDead(), 2);
		Assert.Equal(new Vector3(-2, 0, 0), hero.transform.position);
		Assert.True(state.getLvlTime() > 2.5f);
		Assert.Equal(1, state.getCollectedStarNum());

		// Speed 5 straight up from the checkpoint reaches the goal 5 units above within a second.
		physics.setPlayerV(new Vector3(0, 5, 0));
		Scenes.RunUntil(() => state.isComplete(), 1);
		// Level 2 of world 1 stores its record under lvl_1_1_2 and sets location 1's last opened
		// level to 4.
		float record = PlayerPrefs.GetFloat("lvl_1_1_2_TimeRecord", -1);
		Assert.Equal(state.getLvlTime(), record);
		Assert.Equal(1, PlayerPrefs.GetInt("lvl_1_1_2_StarMedal", 0));
		Assert.Equal(4, PlayerPrefs.GetInt("loc_1_lastOpenedLvl", 1));

		// Clearing completion and pause, then running half a second, checks the goal does not
		// complete the level again.
		state.setComplete(false);
		state.setPause(false);
		Host.Run(0.5f);
		Assert.False(state.isComplete());
		Scenes.NoErrors();
	}
}

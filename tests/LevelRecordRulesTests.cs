/*
 * Checks three rules on the level manager built by Scenes.Manager: how a level's time record is
 * replaced, how nextLvl moves past a world's last level, and what the state store's beat times
 * return outside its table.
 */
using UnityEngine;
using Xunit;

// The rules the level records rest on: lvlmanagerscript's records and level order, and
// gameStateStore's beat times.
public class LevelRecordRulesTests
{
	[Fact]
	public void ATimeRecordIsReplacedOnlyByABetterTimeAndAGhostRunNeverReplacesARealOne()
	{
		lvlmanagerscript manager = Scenes.Manager<lvlmanagerscript>();
		// A negative time is kept while nothing else is stored. Then 30 replaces it, 35 is slower
		// and is rejected, -5 cannot replace the real 30, and 25 is lower and wins.
		manager.setLvlTimeRecord(-5, 2, 7);
		Assert.Equal(-5f, manager.getLvlTimeRecord(2, 7));
		manager.setLvlTimeRecord(30, 2, 7);
		Assert.Equal(30f, manager.getLvlTimeRecord(2, 7));
		manager.setLvlTimeRecord(35, 2, 7);
		Assert.Equal(30f, manager.getLvlTimeRecord(2, 7));
		manager.setLvlTimeRecord(-5, 2, 7);
		Assert.Equal(30f, manager.getLvlTimeRecord(2, 7));
		manager.setLvlTimeRecord(25, 2, 7);
		Assert.Equal(25f, manager.getLvlTimeRecord(2, 7));
	}

	[Fact]
	public void NextLevelWrapsAfterTheLastLevelOfTheWorld()
	{
		lvlmanagerscript manager = Scenes.Manager<lvlmanagerscript>();
		manager.setCurrentLocId(1);
		manager.setCurrentLvlId(25);
		// In world 1, level 25 wraps to 1; in world 2 the same id moves on to 26, whose scene name
		// the manager builds.
		Assert.Equal(1, manager.nextLvl());
		manager.setCurrentLocId(2);
		manager.setCurrentLvlId(25);
		Assert.Equal(26, manager.nextLvl());
		Assert.Equal("lvl_2_2_26", manager.getLvlName(26));
	}

	[Fact]
	public void BeatTimesOfAnUnknownWorldOrLevelAreZero()
	{
		gameStateStore state = Scenes.Manager<lvlmanagerscript>().stateStore;
		Assert.Equal(34f, state.getLvlBeatTime(1, 25));
		Assert.Equal(0f, state.getLvlBeatTime(1, 26));
		Assert.Equal(0f, state.getLvlBeatTime(4, 1));
	}
}

/*
 * Checks the scoring rules of LvlManagerSharpScript against records written through its own
 * setters and PlayerPrefs. Each test gets a fresh manager from Scenes.Manager, sets level time
 * records or flags, and then reads back medals, bonuses and score totals.
 */
using UnityEngine;
using Xunit;

// The rules LvlManagerSharpScript adds to the level records: medals, the time bonus, a level's
// best scores and the total.
public class ScoreRulesTests
{
	[Fact]
	public void MedalsComeFromTheRecordTheStarFlagAndTheBeatTime()
	{
		LvlManagerSharpScript manager = Scenes.Manager<LvlManagerSharpScript>();
		// A level with no record yet has no finish medal.
		Assert.False(manager.isFinishMedal(1, 3));
		manager.setLvlTimeRecord(34, 1, 3);
		Assert.True(manager.isFinishMedal(1, 3));
		Assert.True(manager.isTimeMedal(1, 3));
		// A negative time still counts as finishing, but it never earns the time medal.
		manager.setLvlTimeRecord(-5, 1, 4);
		Assert.True(manager.isFinishMedal(1, 4));
		Assert.False(manager.isTimeMedal(1, 4));
		// The time alone does not decide the medal: 34 earns it on level 3, but 32.5 does not on
		// level 4, so the limit belongs to each level.
		manager.setLvlTimeRecord(32.5f, 1, 4);
		Assert.False(manager.isTimeMedal(1, 4));
		Assert.False(manager.isStarMedal(1, 4));
		// The star medal is read straight from this PlayerPrefs key, and no setter on the manager
		// is used for it.
		PlayerPrefs.SetInt("lvl_1_1_4_StarMedal", 1);
		Assert.True(manager.isStarMedal(1, 4));

		// The overloads with no arguments use the location and level chosen here.
		manager.setCurrentLocId(1);
		manager.setCurrentLvlId(3);
		Assert.True(manager.isTimeMedal());
		Assert.Equal(34f, manager.getBeatTime());
	}

	[Fact]
	public void TheTimeBonusGrowsWithSpeedAndNeverFallsBelowZero()
	{
		LvlManagerSharpScript manager = Scenes.Manager<LvlManagerSharpScript>();
		// These points show the bonus dropping by 200 for each extra 20 seconds. At 50 seconds it
		// is clamped to 0 instead of going negative.
		manager.stateStore.lvlTime = 10;
		Assert.Equal(300, manager.getCurrentTimeBonus(1, 1));
		manager.stateStore.lvlTime = 30;
		Assert.Equal(100, manager.getCurrentTimeBonus(1, 1));
		manager.stateStore.lvlTime = 50;
		Assert.Equal(0, manager.getCurrentTimeBonus(1, 1));
	}

	[Fact]
	public void LevelScoresAddTheFinishAndStarBonusesAndTheTotalSumsAllWorlds()
	{
		LvlManagerSharpScript manager = Scenes.Manager<LvlManagerSharpScript>();
		Assert.Equal(0, manager.getLvlScores(1, 1));
		manager.setLvlTimeRecord(10, 1, 1);
		Assert.Equal(300 + LvlManagerSharpScript.finishBonus, manager.getLvlScores(1, 1));
		PlayerPrefs.SetInt("lvl_1_1_1_StarMedal", 1);
		Assert.Equal(300 + LvlManagerSharpScript.finishBonus + LvlManagerSharpScript.starBonus, manager.getLvlScores(1, 1));
		manager.setLvlTimeRecord(-5, 3, 50);
		Assert.Equal(LvlManagerSharpScript.finishBonus, manager.getLvlScores(3, 50));
		Assert.Equal(300 + 2 * LvlManagerSharpScript.finishBonus + LvlManagerSharpScript.starBonus, manager.getTotalScores());
	}

	[Fact]
	public void OnlyABetterStarGameRecordIsKeptAndReportsWaitForSignIn()
	{
		LvlManagerSharpScript manager = Scenes.Manager<LvlManagerSharpScript>();
		manager.setStarGameRecord(40);
		// The lower value is dropped, so a higher star game record counts as better.
		manager.setStarGameRecord(30);
		Assert.Equal(40, manager.getStarGameRecord());
		manager.setLvlTimeRecord(12.5f, 2, 1);
		manager.setLvlTimeRecord(-5, 2, 2);
		manager.saveLocTimeInGameCenter(2);
		Assert.Empty(GameCenter.reports);
		GameCenter.IsAuthenticated = true;
		manager.saveLocTimeInGameCenter(2);
		Assert.Equal(LvlManagerSharpScript.world2LBName, Assert.Single(GameCenter.reports).Key);
		// 1250 is the 12.5-second record times 100, so level 2's negative record adds nothing to
		// the report.
		Assert.Equal(1250, GameCenter.reports[0].Value);
	}
}

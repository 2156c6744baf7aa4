using UnityEngine;

/// <summary>
/// The C# name of lvlmanagerscript, which holds the level progress rules. It adds the game's
/// settings, the medals, the scores and the leaderboard reports that the menus ask for.
/// </summary>
public class LvlManagerSharpScript : lvlmanagerscript {

	// Settings
	public static int fps = 60;
	// 1 is the Amazon store, 2 Google Play.
	public static int android_store_code = 2;
	public static int finishBonus = 100;
	public static int starBonus = 100;
	// Completions before the social bonus is offered.
	public static int firstSocialBonus = 5;
	public static int secondSocialBonus = 15;

	public static bool noAd = false;
	public static bool storeButton = true;
	public static bool doublePrice = false;
	public static bool lvlCompleteMenuOffset = false;
	// finishPack1BannerScript never checks its buttons, so with this banner on level 1-25 would
	// end on an empty screen.
	public static bool noPack1FinishBanner = true;
	public static bool noFreePointsBanner = false;
	public static bool shortItemList = false;

	// Product ids
	public static string ghostId = "ghost_point";
	public static string ghostX5Id = "ghost_point_x5";
	public static string world2Id = "world_2";
	public static string removeAdId = "remove_ad";
	public static string thankId = "thank_you";

	public static string ghostModeNumKey = "ghostModeNum";

	// Links
	public static string freeAppUrl = "http://free.example";
	public static string fullAppUrl = "http://full.example";
	public static string shortLinkOnFreeVersion = "http://short.example";

	// App ids and keys
	public static string fbId = "YOUR_FACEBOOK_APP_ID";
	public static string twId = "YOUR_TWITTER_CONSUMER_KEY";
	public static string twKey = "YOUR_TWITTER_CONSUMER_SECRET";
	public static string torlafenAppId = "YOUR_TORLAFEN_APP_ID";
	public static string torlafenSecretKey = "YOUR_TORLAFEN_SECRET_KEY";

	// Leaderboards: Game Center names and OpenFeint ids
	public static string world1LBName = "world1_time";
	public static string world2LBName = "world2_time";
	public static string world3LBName = "world3_time";
	public static string totalScoresLBName = "total_scores";
	public static string starGameLBName = "star_game";
	public static string world1OFName = "YOUR_OPENFEINT_WORLD1_ID";
	public static string world2OFName = "YOUR_OPENFEINT_WORLD2_ID";
	public static string world3OFName = "YOUR_OPENFEINT_WORLD3_ID";
	public static string totalScoresOFName = "YOUR_OPENFEINT_TOTAL_ID";
	public static string starGameOFName = "YOUR_OPENFEINT_STAR_GAME_ID";

	public virtual void setMenuLoadingStatus(bool status) {
		loading = status;
	}

	public virtual bool isPointsAvaible() {
		return Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android;
	}

	// The endless game (0) and world 1 are open from the start.
	public virtual bool isLocOpened(int locId) {
		if (locId <= 1)
			return true;
		return PlayerPrefs.GetInt("loc_" + locId + "_isOpened", 0) == 1;
	}

	// Medals
	public virtual bool isFinishMedal(int locId, int lvlId) {
		return getLvlTimeRecord(locId, lvlId) != -1;
	}

	public virtual bool isStarMedal(int locId, int lvlId) {
		return PlayerPrefs.GetInt(getLvlName(locId, lvlId) + "_StarMedal", 0) == 1;
	}

	public virtual bool isTimeMedal(int locId, int lvlId) {
		float record = getLvlTimeRecord(locId, lvlId);
		return record > 0 && record <= getBeatTime(locId, lvlId);
	}

	public virtual bool isFinishMedal() { return isFinishMedal(getCurrentLocId(), getCurrentLvlId()); }
	public virtual bool isStarMedal() { return isStarMedal(getCurrentLocId(), getCurrentLvlId()); }
	public virtual bool isTimeMedal() { return isTimeMedal(getCurrentLocId(), getCurrentLvlId()); }
	public virtual float getBeatTime() { return getBeatTime(getCurrentLocId(), getCurrentLvlId()); }

	// Scores: 10 points for every second under twice the beat time.
	int timeBonus(float time, int locId, int lvlId) {
		return Mathf.RoundToInt(Mathf.Max(0, (2 * getBeatTime(locId, lvlId) - time) * 10));
	}

	public virtual int getCurrentTimeBonus(int locId, int lvlId) {
		return timeBonus(stateStore.getLvlTime(), locId, lvlId);
	}

	// The best run: the bonus of the time record (a ghost run's record has none), plus the finish
	// bonus and the star bonus of the medals.
	public virtual int getLvlScores(int locId, int lvlId) {
		if (!isFinishMedal(locId, lvlId))
			return 0;
		float record = getLvlTimeRecord(locId, lvlId);
		int scores = finishBonus + (record > 0 ? timeBonus(record, locId, lvlId) : 0);
		if (isStarMedal(locId, lvlId))
			scores += starBonus;
		return scores;
	}

	public virtual int getTotalScores() {
		int total = 0;
		for (int locId = 1; locId <= 3; locId++)
			for (int lvlId = 1; lvlId <= getMaxLvlId(locId); lvlId++)
				total += getLvlScores(locId, lvlId);
		return total;
	}

	// Star game
	public virtual int getStarGameRecord() {
		return PlayerPrefs.GetInt("StarGameRecord", 0);
	}

	// Only a better score replaces the record.
	public virtual void setStarGameRecord(int record) {
		if (record > getStarGameRecord())
			PlayerPrefs.SetInt("StarGameRecord", record);
	}

	public virtual string getStarGameLBName() { return starGameLBName; }
	public virtual string getStarGameOFName() { return starGameOFName; }
	public virtual string getTotalScoresOFName() { return totalScoresOFName; }
	public virtual string getWorld1OFName() { return world1OFName; }
	public virtual string getWorld2OFName() { return world2OFName; }
	public virtual string getWorld3OFName() { return world3OFName; }

	// Leaderboard reports, sent only when Game Center is signed in.
	public virtual void reportTotalScores() {
		if (GameCenter.IsAuthenticated)
			GameCenter.ReportScore(getTotalScores(), totalScoresLBName);
	}

	public virtual void reportStarGame() {
		if (GameCenter.IsAuthenticated)
			GameCenter.ReportScore(getStarGameRecord(), starGameLBName);
	}

	// The world's best times summed, in hundredths of a second.
	public virtual void saveLocTimeInGameCenter(int locId) {
		if (!GameCenter.IsAuthenticated)
			return;
		float time = 0;
		for (int lvlId = 1; lvlId <= getMaxLvlId(locId); lvlId++) {
			float record = getLvlTimeRecord(locId, lvlId);
			if (record > 0)
				time += record;
		}
		string[] names = { world1LBName, world2LBName, world3LBName };
		GameCenter.ReportScore(Mathf.RoundToInt(time * 100), names[locId - 1]);
	}
}

// Stand-in for the OpenFeint and Game Center leaderboards. Nobody is signed in unless a test's own
// call says so; reports and dashboard calls are remembered.
using System.Collections.Generic;

public class OpenFeint {
	public static bool hasUserApprovedFeint;
	public static string lastDashboard;

	public static void Init(string gameName, string productKey, string productSecret, string appId, int flags) { }
	public static void LaunchDashboardWithLeaderboardID(string leaderboardId) { lastDashboard = leaderboardId; }
}

public static class GameCenter {
	public static bool IsAuthenticated;
	public static readonly List<KeyValuePair<string, long>> reports = new List<KeyValuePair<string, long>>();

	public static void ReportScore(long score, string leaderboardId) {
		reports.Add(new KeyValuePair<string, long>(leaderboardId, score));
	}
}

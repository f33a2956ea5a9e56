using UnityEngine;

public class LeaderboardHandler : MonoBehaviour {
	
	public GameDataCache gameDataCache;
	
	public void UpdateLeaderboardScore(eLeaderboards leaderboard, float score) {
		// Only indices 0 to 4 map to a key. Each valid submission also resends the all-levels
		// total, unless the cache returns -1 for it.
		if ((int)leaderboard >= 0 && (int)leaderboard <= (int)eLeaderboards.levels_All) {
			AVGooglePlayInterface.UpdateLeaderboard(playLeaderboardKeys[(int)leaderboard],score);
			float totalTimes =  gameDataCache.GetLeaderboardTime(eLeaderboards.levels_All);
			if (totalTimes != -1) {
				AVGooglePlayInterface.UpdateLeaderboard(playLeaderboardKeys[(int)eLeaderboards.levels_All], totalTimes);
			}
		} else {
			Debug.Log ("Incorrect leaderboard type: "+leaderboard.ToString());
		}
	}
	
	/// <summary>
	/// The entries line up by index with the eLeaderboards values; index 4 is the all-levels board.
	/// </summary>
	private static string[] playLeaderboardKeys = {
		"YOUR_LEADERBOARD_ID_1", // "Levels 1-10" in English
		"YOUR_LEADERBOARD_ID_2", // "Levels 11-20" in English
		"YOUR_LEADERBOARD_ID_3", // "Levels 21-30" in English
		"YOUR_LEADERBOARD_ID_4", // "Levels 31-40" in English
		"YOUR_LEADERBOARD_ID_5" // "All Levels" in English
	};

	private static string[] gameCenterLeaderboardKeys = {
		"levels1_10", // "Levels 1-10" in English
		"levels11_20", // "Levels 11-20" in English
		"levels21_30", // "Levels 21-30" in English
		"levels31_40", // "Levels 31-40" in English
		"levels_All" // "All Levels" in English
	};
	
	public static void SubmitAllLeaderboardTimes() {
		// Submits 100000 to all five boards.
		for (int i=0; i<5; i++) {
			AVGooglePlayInterface.UpdateLeaderboard(playLeaderboardKeys[i], 100000);
		}
	}
}

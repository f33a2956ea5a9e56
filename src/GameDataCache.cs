/*
 * Holds the player's saved progress: per-level stars, unlocked flags and best times, unlocked
 * bikes, the chosen bike, the last level grid and a play count. These are loaded from PlayerPrefs
 * once in Start and written back whenever one changes. Public methods take 1-based level numbers
 * and map them onto 0-based arrays of 40 entries, returning a neutral value for out-of-range
 * input. Star scoring, leaderboard totals and quit analytics are all derived from these arrays.
 */
using UnityEngine;

public class GameDataCache : MonoBehaviour {

	public static GameDataCache Instance;
	private bool dataLoaded = false;
	
	/// <summary>
	/// Target time per level in seconds, indexed by level minus one; GetStarsScoredForLevel divides
	/// the run time by it.
	/// </summary>
	float[] LevelTargetTimes = {  16, 17, 23, 17, 26,
								  23, 24, 20, 21, 33,
								  15.5f, 21, 24, 25, 22.5f,
								  21, 25.5f, 30, 14.5f, 20,
								  20, 15.5f, 16, 20, 16.5f,
								  17.5f, 25, 24.5f, 22.5f, 26,
								  75, 13, 19, 24, 17,
								  31, 17.5f, 28.25f, 31.5f, 20 };
	
	/// <summary>
	/// Best time per level, where 9999 marks a level never completed.
	/// </summary>
	float[] LevelTimes = new float[40];
	int[] LevelStars = new int[40];
	bool[] LevelUnlocked = new bool[40];
	bool[] BikeUnlocked = new bool[5];
	
	public int LevelPlaysTotal { get; private set; }
	/// <summary>
	/// Counts plays since launch only; unlike LevelPlaysTotal, it is never saved.
	/// </summary>
	public int LevelPlaysOnAppRun {
		get;
		private set;
	}
	
	public static string[] BikeReferenceNames = {"Normal Bike","Rapid Raptor","Jurassic Racer","The Predator","Tyrannobikeosaurus"};
	
	public static eBikeTypes activeBike = eBikeTypes.eBikeArmyAtv;
	public static int lastGridIndex = 0;

	public static string CurrentLevel = "none played";
	
	const string LevelStarsPrefix = "0x00";
	const string LevelUnlockedPrefix = "0x11";
	const string LevelTimePrefix = "0x022";
	const string BikeUnlockedPrefix = "0x033";
	const string activeBikeKey = "0x1x";
	const string activeGridKey = "0x2x";
	
	const string LevelPlaysKey = "0x3x";

	// Use this for initialization
	void Start () {
	
		// Guards against loading twice, and also sets the shared Instance.
		if(dataLoaded)
			return;
				
		Application.targetFrameRate = 60;
		Instance = this;
		dataLoaded = true;
		
		// With nothing saved, GetInt returns 0, so the bike becomes enum value 0 and the grid
		// index becomes 0, replacing the static defaults.
		activeBike = (eBikeTypes)PlayerPrefs.GetInt(activeBikeKey);
		lastGridIndex = PlayerPrefs.GetInt(activeGridKey);
		
		LevelPlaysTotal = PlayerPrefs.GetInt(LevelPlaysKey);
		
		for(int i = 0; i < LevelStars.Length; i++)
		{
			LevelStars[i] = PlayerPrefs.GetInt(LevelStarsPrefix + i.ToString());
		}
		
		for(int i = 0; i < LevelUnlocked.Length; i++)
		{
			LevelUnlocked[i] = (PlayerPrefs.GetInt(LevelUnlockedPrefix + i.ToString()) > 0);
		}
		
		for(int i = 0; i < LevelTimes.Length; i++)
		{
			LevelTimes[i] = PlayerPrefs.GetFloat(LevelTimePrefix + i.ToString());
			
			// A missing or zero saved time becomes the 9999 never-completed marker, so any real
			// run counts as a new best.
			if(LevelTimes[i] <= 0)
			{
				LevelTimes[i] = 9999;
			}
		}
		
		for(int i = 0; i < BikeUnlocked.Length; i++)
		{
			BikeUnlocked[i] = (PlayerPrefs.GetInt(BikeUnlockedPrefix + i.ToString()) > 0);
		}
		
		// The first bike and the first level are always available, whatever was saved.
		BikeUnlocked[0] = true; //unlock default bike
		
		LevelUnlocked[0] = true;//unlock first level
	}
	
	public void IncrementLevelPlays()
	{
		LevelPlaysOnAppRun += 1;
		LevelPlaysTotal += 1;
		
		PlayerPrefs.SetInt(LevelPlaysKey, LevelPlaysTotal);
		PlayerPrefs.Save();
	}
	
	public bool GetLevelUnlocked(int level)
	{
		if(level < 1 || level > LevelUnlocked.Length)
			return false;
		
		return LevelUnlocked[level-1];
	}
	
	public int GetStarsForLevel(int level)
	{
		if(level < 1 || level > LevelStars.Length)
			return 0;
		
		return LevelStars[level-1];
	}
	
	public void SetStarsForLevel(int level, int stars)
	{
		if(level < 1 || level > LevelStars.Length)
			return;
		
		// Stars only ever rise, and the chosen bike and grid index are saved alongside each rise.
		if(stars > LevelStars[level-1])
		{
			LevelStars[level-1] = stars;
			PlayerPrefs.SetInt(LevelStarsPrefix + (level-1).ToString(), stars);
			PlayerPrefs.SetInt(activeBikeKey, (int)activeBike);
			PlayerPrefs.SetInt(activeGridKey, lastGridIndex);
			PlayerPrefs.Save();
		}
	}
	
	public void UnlockLevel(int level)
	{
		if(level < 1 || level > LevelUnlocked.Length)
			return;
		
		if(!LevelUnlocked[level-1])
		{
			LevelUnlocked[level-1] = true;
			PlayerPrefs.SetInt(LevelUnlockedPrefix + (level-1).ToString(), 1);
			PlayerPrefs.Save();
		}
	}
	
	public void UnlockBike(int bike)
	{
		if(bike < 0 || bike >= BikeUnlocked.Length)
			return;
		
		if(!BikeUnlocked[bike])
		{
			Debug.Log ("UNLOCKING BIKE " + bike);
			BikeUnlocked[bike] = true;
			PlayerPrefs.SetInt(BikeUnlockedPrefix + bike.ToString(),1);
			PlayerPrefs.Save();
		}
	}
	
	public bool IsBikeUnlocked(int bike)
	{
		if(bike < 0 || bike >= BikeUnlocked.Length)
			return false;
		
		return BikeUnlocked[bike];
	}
	
	public int GetStarsScoredForLevel(int level, float time)
	{
		if(level < 1 || level > LevelTimes.Length)
			return 0;
		
		// Side effects: records a new best time and unlocks the next level. Level 40 asks for
		// level 41, which the range check ignores.
		if(time < LevelTimes[level-1])
		{
			
			LevelTimes[level-1] = time;
			PlayerPrefs.SetFloat(LevelTimePrefix + (level-1).ToString(),time);
			PlayerPrefs.Save();
		}
		
		UnlockLevel(level + 1);
		
		// Example for level 1 (target 16): 16 s gives ratio 1.0 and 3 stars, 17 s gives 1.06 and 2
		// stars, 20 s gives 1.25 and 1 star, and 21 s gives 1.31 and 0 stars.
		float percentage = time / LevelTargetTimes[level-1];
		
		if(percentage <= 1f)
		{
			return 3;
		}
		
		if(percentage <= 1.1f)
		{
			return 2;
		}
		
		if(percentage <= 1.3f)
		{
			return 1;
		}
		
		return 0;
	}
	
	public float GetBestTimeForLevel(int level)
	{
		if(level < 1 || level > LevelTimes.Length)
			return 0;
		
		return LevelTimes[level-1];
	}
	
	public eLeaderboards GetLeaderboardTypeForLevel(int level)
	{
		if(level <= 10)
		{
			return eLeaderboards.levels1_10;
		}
		else if(level <= 20)
		{
			return eLeaderboards.levels11_20;
		}
		else if(level <= 30)
		{
			return eLeaderboards.levels21_30;
		}
		else if(level <= 40)
		{
			return eLeaderboards.levels31_40;
		}
		
		return eLeaderboards.unknownLeaderboard;
	}
	
	/// <summary>
	/// Returns {-1, -1} for any leaderboard with no level range, which callers treat as not
	/// submittable.
	/// </summary>
	int[] GetFirstAndLastLevelForLeaderboardType(eLeaderboards lType)
	{
		int firstLevel = -1;
		int lastLevel = -1;
		
		if(lType == eLeaderboards.levels1_10)
		{
			firstLevel = 1;
			lastLevel = 10;
		}
		else if(lType == eLeaderboards.levels11_20)
		{
			firstLevel = 11;
			lastLevel = 20;
		}
		else if(lType == eLeaderboards.levels21_30)
		{
			firstLevel = 21;
			lastLevel = 30;
		}
		else if(lType == eLeaderboards.levels31_40)
		{
			firstLevel = 31;
			lastLevel = 40;
		}
		else if(lType == eLeaderboards.levels_All)
		{
			firstLevel = 1;
			lastLevel = 40;
		}
		
		return new int[] {firstLevel, lastLevel};
	}
	
	public bool CanSubmitLeaderboard(eLeaderboards leaderboard)
	{
		int[] levelsToCheck = GetFirstAndLastLevelForLeaderboardType(leaderboard);
		
		if(levelsToCheck[0] == -1  || levelsToCheck[1] == -1)
			return false;
		
		for(int i = levelsToCheck[0]; i <= levelsToCheck[1]; i++)
		{
			// Every level in the range needs a recorded best time, and the 9998 threshold catches
			// the 9999 marker.
			if(LevelTimes[i-1] >= 9998f)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public float GetLeaderboardTime(eLeaderboards leaderboard)
	{
		if(!CanSubmitLeaderboard(leaderboard))
			return -1f;
		
		int[] levelsToCheck = GetFirstAndLastLevelForLeaderboardType(leaderboard);
		
		if(levelsToCheck[0] == -1 || levelsToCheck[1] == -1)
			return -1f;
		
		float cumulativeTime = 0f;
		
		for(int i = levelsToCheck[0]; i <= levelsToCheck[1]; i++)
		{
			cumulativeTime += LevelTimes[i-1];
		}
		
		// Sums the best times in seconds and converts the total to milliseconds, so ten levels at
		// 20 s each submit 200000.
		return cumulativeTime * 1000f;
	}
	
	void OnApplicationPause()
	{
		ReportRageQuit();	
	}
	void OnApplicationQuit()
	{
		ReportRageQuit();
	}
	
	/// <summary>
	/// Called from OnApplicationPause and OnApplicationQuit. It logs the last viewed screen, the
	/// current level and this run's play count, then calls Dispatch.
	/// </summary>
	void ReportRageQuit()
	{
		GoogleAnalytics.Instance.LogEvent("Game Quit","Screen: " + GoogleAnalytics.LastPageView,"Level: " + CurrentLevel, LevelPlaysOnAppRun);
		GoogleAnalytics.Instance.Dispatch();
	}
}

/*
 * Tracks which achievements the player has earned, keeps each one as a PlayerPrefs int, and
 * reports unlocks through AVGooglePlayInterface. Start loads every flag, so it must run before the
 * public reporting methods. CompletedLevel and CompletedTrickCombo run threshold checks, and each
 * check that passes calls CompleteAchievement. CompleteAchievement sets the flag, saves it,
 * unlocks the matching Play ID, and grants completeAllAchievements once every other flag is set.
 */
using UnityEngine;

public class AchievementHandler : MonoBehaviour 
{
	/// <summary>
	/// Entry i is the ID unlocked for enum value i. UnlockAllAchievements reads eMAXACHIEVEMENTS
	/// entries, so the array needs at least that many.
	/// </summary>
	private static string[] playAchievementKeys = new string [30] 
	{
		"ACHIEVEMENT_ID_01", 
		"ACHIEVEMENT_ID_02", 
		"ACHIEVEMENT_ID_03", 
		"ACHIEVEMENT_ID_04", 
		"ACHIEVEMENT_ID_05",
		"ACHIEVEMENT_ID_06",
		"ACHIEVEMENT_ID_07",
		"ACHIEVEMENT_ID_08",
		"ACHIEVEMENT_ID_09",
		"ACHIEVEMENT_ID_10",
		"ACHIEVEMENT_ID_11",
		"ACHIEVEMENT_ID_12",
		"ACHIEVEMENT_ID_13",
		"ACHIEVEMENT_ID_14",
		"ACHIEVEMENT_ID_15",
		"ACHIEVEMENT_ID_16",
		"ACHIEVEMENT_ID_17",
		"ACHIEVEMENT_ID_18",
		"ACHIEVEMENT_ID_19",
		"ACHIEVEMENT_ID_20",
		"ACHIEVEMENT_ID_21",
		"ACHIEVEMENT_ID_22", 
		"ACHIEVEMENT_ID_23",
		"ACHIEVEMENT_ID_24",
		"ACHIEVEMENT_ID_25",
		"ACHIEVEMENT_ID_26",
		"ACHIEVEMENT_ID_27",
		"ACHIEVEMENT_ID_28",
		"ACHIEVEMENT_ID_29",
		"ACHIEVEMENT_ID_30",      
	};
	
	private static string[] gameCenterAchievementKeys = new string[30]
	{
		"completeLevel1",
		"completeLevel10",
		"completeLevel20",
		"completeLevel30",
		"completeLevel40",
		"get3StarsOn1_10",
		"get3StarsOn11_20",
		"get3StarsOn21_30",
		"get3StarsOn31_40",
		"get3StarsOn_All",
		"completeALevelIn10Secs",
		"completeLevel31In80Secs",
		"doABackFlip",
		"combo2BackFlips",
		"combo3BackFlips",
		"doAFrontFlip",
		"combo2FrontFlips",
		"combo3FrontFlips",
		"comboFrontAndBackFlip",
		"score100PointWheelie",
		"score250PointWheelie",
		"score500PointWheelie",
		"score100PointEndo",
		"score250PointEndo",
		"score500PointEndo",
		"score25AirTime",
		"score50AirTime",
		"score100AirTime",
		"score140AirTime",
		"completeAllAchievements"
	};
	
	public GameDataCache gameDataCache;
	/// <summary>
	/// Each flag is stored under this prefix followed by the enum's integer value. Start and
	/// CompleteAchievement must build the key the same way.
	/// </summary>
	static string achievementKeyPrefix = "0x3x";
	
	public bool[] achievementsCompleted 
	{
		get;
		private set;
	}
	
	
	void Start () 
	{
		// The array holds one flag per enum value below eMAXACHIEVEMENTS. It stays null until
		// Start runs, so any earlier call to the indexing methods throws.
		achievementsCompleted = new bool[(int)eAchievements.eMAXACHIEVEMENTS];
		for(int achItr = 0; achItr < achievementsCompleted.Length; achItr ++)
		{
			// A stored value above 0 counts as earned. A missing key reads as 0, so on a fresh
			// install every flag starts false.
			achievementsCompleted[achItr] = PlayerPrefs.GetInt(achievementKeyPrefix + achItr) > 0;
		}
	}
	
	public bool AchievementCompleted(eAchievements ach)
	{
		return this.achievementsCompleted[(int)ach];
	}
	
	/// <summary>
	/// Stars and time are judged for this run only. The block 3-star awards also read every level's
	/// stars from gameDataCache.
	/// </summary>
	public void CompletedLevel(int level, float time, int stars)
	{
		CheckLevelAchievement(level);
		Check3StarAchievement(stars, level);
		CheckTimeAchievement(time, level);
	}
	
	public void CompletedTrickCombo(int backflips, int frontflips, int wheelieScore, int endoScore, int airScore)
	{
		CheckFlipAchievement(backflips, frontflips);
		CheckWheelieEndoAchievement(wheelieScore, endoScore);
		CheckAirTimeAchievement(airScore);
	}

	/// <summary>
	/// Only the exact milestone levels award anything. For example, finishing level 15 awards
	/// nothing here.
	/// </summary>
	private void CheckLevelAchievement(int level)
	{
		if(level == 1)
			CompleteAchievement(eAchievements.completeLevel1);
		else if(level == 10)
			CompleteAchievement(eAchievements.completeLevel10);
		else if(level == 20)
			CompleteAchievement(eAchievements.completeLevel20);
		else if(level == 30)
			CompleteAchievement(eAchievements.completeLevel30);
		else if(level == 40)
			CompleteAchievement(eAchievements.completeLevel40);
	}
	
	private void Check3StarAchievement(int stars, int level)
	{
		if(stars == 3)
		{
			bool check3Stars = false;
			// Only the ten-level block that holds the finished level is rescanned: level 15 with 3
			// stars checks levels 11 to 20. This relies on gameDataCache already holding this
			// run's stars. Levels above 40 match no block.
			if(level <= 10)
			{
				if(AllLevels3StarsBetween(1,10))
				{
					CompleteAchievement(eAchievements.get3StarsOn1_10);
					check3Stars = true;
				}
			}
			else if(level <= 20)
			{
				if(AllLevels3StarsBetween(11,20))
				{
					CompleteAchievement(eAchievements.get3StarsOn11_20);
					check3Stars = true;
				}
			}
			else if(level <= 30)
			{
				if(AllLevels3StarsBetween(21,30))
				{
					CompleteAchievement(eAchievements.get3StarsOn21_30);
					check3Stars = true;
				}
			}
			else if(level <= 40)
			{
				if(AllLevels3StarsBetween(31,40))
				{
					CompleteAchievement(eAchievements.get3StarsOn31_40);
					check3Stars = true;
				}
			}
			
			if(check3Stars)
			{
				// The overall award is checked only after one block completes.
				if(achievementsCompleted[(int)eAchievements.get3StarsOn1_10] && achievementsCompleted[(int)eAchievements.get3StarsOn11_20] && achievementsCompleted[(int)eAchievements.get3StarsOn21_30] && achievementsCompleted[(int)eAchievements.get3StarsOn31_40])
				{
					CompleteAchievement(eAchievements.get3StarsOn_All);
				}
			}
		}
	}

	/// <summary>
	/// The range is inclusive. It returns false at the first level that does not have exactly 3
	/// stars.
	/// </summary>
	private bool AllLevels3StarsBetween(int lowestLevel, int highestLevel)
	{
		for(int level = lowestLevel; level <= highestLevel; level ++)
		{
			if(gameDataCache.GetStarsForLevel(level) != 3)
				return false;
		}
		return true;
	}
	
	/// <summary>
	/// The two tests are independent, so finishing level 31 in 9 seconds earns both awards.
	/// </summary>
	private void CheckTimeAchievement(float time, int level)
	{
		if(time <= 10f)
		{
			CompleteAchievement(eAchievements.completeALevelIn10Secs);
		}
		
		if(level == 31 && time <= 80)
		{
			CompleteAchievement(eAchievements.completeLevel31In80Secs);
		}
	}
	
	/// <summary>
	/// The thresholds nest, so 3 backflips grant all three back awards. The mixed award needs both
	/// counts to be at least 1 in the same call.
	/// </summary>
	private void CheckFlipAchievement(int backFlip, int frontFlip)
	{
		if(backFlip >= 1)
		{
			CompleteAchievement(eAchievements.doABackFlip);
			if(backFlip >= 2)
			{
				CompleteAchievement(eAchievements.combo2BackFlips);
				if(backFlip >= 3)
					CompleteAchievement(eAchievements.combo3BackFlips);
			}
		}
		
		if(frontFlip >= 1)
		{
			CompleteAchievement(eAchievements.doAFrontFlip);
			
			if(frontFlip >= 2)
			{
				CompleteAchievement(eAchievements.combo2FrontFlips);
				if(frontFlip >= 3)
					CompleteAchievement(eAchievements.combo3FrontFlips);
			}
		}
		
		if(backFlip >= 1 && frontFlip >= 1)
			CompleteAchievement(eAchievements.comboFrontAndBackFlip);
	}
	
	/// <summary>
	/// Each score is tested against 100, 250 and 500. For example, a wheelie of 300 grants the 100
	/// and 250 awards but not the 500.
	/// </summary>
	private void CheckWheelieEndoAchievement(int wheelieScore, int endoScore)
	{
		if(wheelieScore >= 100)
		{
			CompleteAchievement(eAchievements.score100PointWheelie);

			if(wheelieScore >= 250)
			{
				CompleteAchievement(eAchievements.score250PointWheelie);
				if(wheelieScore >= 500)
					CompleteAchievement(eAchievements.score500PointWheelie);
			}
		}
		
		if(endoScore >= 100)
		{
			CompleteAchievement(eAchievements.score100PointEndo);
			
			if(endoScore >= 250)
			{
				CompleteAchievement(eAchievements.score250PointEndo);
				if(endoScore >= 500)
					CompleteAchievement(eAchievements.score500PointEndo);
			}
		}
	}
	
	/// <summary>
	/// For example, a score of 120 grants the 25, 50 and 100 awards but not the 140.
	/// </summary>
	private void CheckAirTimeAchievement(int airTimeScore)
	{
		if(airTimeScore >= 25)
		{
			CompleteAchievement(eAchievements.score25AirTime);
			if(airTimeScore >= 50)
			{
				CompleteAchievement(eAchievements.score50AirTime);

				if(airTimeScore >= 100)
				{
					CompleteAchievement(eAchievements.score100AirTime);
					if(airTimeScore >= 140)
						CompleteAchievement(eAchievements.score140AirTime);
				}
			}
		}
	}
	
	/// <summary>
	/// This runs even when the flag is already set, so it saves again and calls UnlockAchievement
	/// again.
	/// </summary>
	private void CompleteAchievement(eAchievements ach)
	{
		this.achievementsCompleted[(int)ach] = true;
		
		PlayerPrefs.SetInt(achievementKeyPrefix+((int)ach), 1);
		// Saving right away keeps the flag if the app is closed before any later save.
		PlayerPrefs.Save();
		
		AVGooglePlayInterface.UnlockAchievement(playAchievementKeys[(int)ach]);		
		
		// This guard stops the recursive call below from running the completion check a second
		// time.
		if(ach != eAchievements.completeAllAchievements)
		{
			// The loop stops one short of the end and leaves out the last slot, which this logic
			// treats as the completeAllAchievements entry.
			for(int achItr = 0; achItr < achievementsCompleted.Length - 1; achItr ++)
			{
				if(!achievementsCompleted[achItr])
				{
					return;
				}
			}
			CompleteAchievement(eAchievements.completeAllAchievements);
		}
	}
	
	/// <summary>
	/// This only reports to AVGooglePlayInterface; the local flags and PlayerPrefs are left
	/// unchanged.
	/// </summary>
	public static void UnlockAllAchievements()
	{
		for(int achItr = 0; achItr < (int)eAchievements.eMAXACHIEVEMENTS; achItr++)
		{
			AVGooglePlayInterface.UnlockAchievement(playAchievementKeys[achItr]);		
		}
	}
}

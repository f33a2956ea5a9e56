/*
 * Drives level 1 to its flag and checks the results screen and what finishing saves or sends:
 * time, score and stars, interstitials, achievements, leaderboard totals, the rating and bike
 * offers, and the result buttons. Finish moves the bike to (10, 1), where a pickup pays 100, then
 * to (40, 1), where level 1's flag stands, and waits 2 s. Progress is seeded through PlayerPrefs
 * and read back after Restart, which opens the same data folder again.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class FinishTests : GameTest
{
	static EndLevelHandler End => Find<EndLevelHandler>("EndLevelScreen");
	static HudHandler Hud => Find<HudHandler>("Hud");
	static int Count(string call) => AndroidDevice.Calls.Count(c => c == call);
	static bool Active(string name) => Find(name).activeInHierarchy;

	void Finish()
	{
		PlayLevel("1");
		Do("move 10 1", "move 40 1", "wait 2");
	}

	[Fact]
	public void FinishingShowsTimeScoreAndStarsAndSavesThemAndUnlocksTheNextLevel()
	{
		PlayLevel("1");
		int ads = Count("ShowIntersitial()");
		Do("move 10 1", "move 35 1 215", "move 35 1 330", "move 40 1", "wait 2");
		Assert.Equal("LEVEL COMPLETE", End.titleText.text);
		Assert.Matches(@"^0:01\.\d\d$", End.timeText.text);
		Assert.Equal("200", End.scoreText.text);
		Assert.All(End.starSprites, s => Assert.Equal("star_obtained", s.spriteName));
		Assert.Equal(ads + 1, Count("ShowIntersitial()"));
		Assert.True(Active("HouseAdPanel"));
		Assert.Equal(1, Count("GooglePlayUnlockAchievement(ACHIEVEMENT_ID_01)"));
		Assert.Equal(1, Count("GooglePlayUnlockAchievement(ACHIEVEMENT_ID_11)"));
		Restart();
		Do("tap Play", "tap 1Bike");
		LevelButton one = Find<LevelButton>("1");
		Assert.Equal("0:01", one.LevelTime.text);
		Assert.All(one.stars, s => Assert.Equal("star_obtained", s.spriteName));
		Assert.True(Find<LevelButton>("2").IsLevelUnlocked());
		Assert.False(Find<LevelButton>("3").IsLevelUnlocked());
	}

	[Fact]
	public void StarsFollowTheTargetTimeRatios()
	{
		GameDataCache data = GameDataCache.Instance;
		float[] times = { 16, 16.01f, 17.6f, 17.61f, 20.8f, 20.81f };
		// The thresholds are 16, 17.6 and 20.8 s, and each is inclusive: 16 gives three stars and
		// 16.01 gives two. 17.6 is 16 × 1.1 and 20.8 is 16 × 1.3.
		Assert.Equal(new[] { 3, 2, 2, 1, 1, 0 }, times.Select(t => data.GetStarsScoredForLevel(1, t)));
	}

	// Levels 2 to `played` have a best time of 10 s; level 1 is then finished.
	[Theory]
	[InlineData(9)]
	[InlineData(10)]
	[InlineData(40)]
	public void FinishingABlockOfTenSubmitsItsTotalAndAllFortyTheGrandTotal(int played)
	{
		for (int i = 1; i < played; i++)
			PlayerPrefs.SetFloat("0x022" + i, 10);
		PlayerPrefs.Save();
		Restart();
		Finish();
		GameDataCache data = GameDataCache.Instance;
		// Level 1's saved best time plus 10 s for each other level counted, in milliseconds: with
		// a best of 1.5 s, Sum(10) is (1.5 + 90) × 1000 = 91500.
		float Sum(int n)
		{
			float sum = data.GetBestTimeForLevel(1);
			for (int i = 1; i < n; i++)
				sum += 10;
			return sum * 1000;
		}
		string Call(int board, int n) => $"GooglePlayUpdateLeaderboard(YOUR_LEADERBOARD_ID_{board}, {Sum(n).ToString(CultureInfo.InvariantCulture)})";
		// Only totals that include level 1 are expected: none below ten levels played, the 1–10
		// board at ten, and both the 1–10 and all-forty boards at forty.
		string[] sent = played < 10 ? new string[0] : played < 40 ? new[] { Call(1, 10) } : new[] { Call(1, 10), Call(5, 40) };
		Assert.Equal(sent, AndroidDevice.Calls.Where(c => c.StartsWith("GooglePlayUpdateLeaderboard")));
		Assert.Equal(played < 10 ? -1 : Sum(10), data.GetLeaderboardTime(eLeaderboards.levels1_10));
	}

	[Theory]
	[InlineData(2, false, "Rate Rex Racer")]
	[InlineData(4, false, "New Bike")]
	[InlineData(4, true, null)]
	[InlineData(5, false, null)]
	public void TheThirdPlayAsksForARatingAndSomePlaysOfferTheBetterBike(int plays, bool bikeOwned, string title)
	{
		// plays is the count stored before this finish, so a stored 2 makes this the third play;
		// the second key is set from bikeOwned.
		PlayerPrefs.SetInt("0x3x", plays);
		PlayerPrefs.SetInt("0x0334", bikeOwned ? 1 : 0);
		PlayerPrefs.Save();
		Restart();
		Finish();
		AVMsgBox box = Find<AVMsgBox>("AVMsgBox");
		Assert.Equal(title, box.box.activeSelf ? box.titleText.text : null);
	}

	[Fact]
	public void ResultsButtonsSignInShowBoardsRestartGoNextAndBackToLevels()
	{
		PlayLevel("1");
		AVAndroidInterface.GooglePlay.SignOut();
		// A fall to y -11 costs a life before the finish; 1. Restart must then bring back three
		// lives and put the bike at (0, 1, 0).
		Do("move 5 -11", "wait 2.7", "move 40 1", "wait 2");
		Assert.True(Active("6. SignIn") && !Active("4. Achievements"));
		Do("tap 6. SignIn", "tap 4. Achievements", "tap 5. Leaderboards");
		Assert.Equal(1, Count("GooglePlayShowAchievements()"));
		Assert.Equal(1, Count("GooglePlayShowLeaderboards()"));
		Assert.False(Active("6. SignIn"));

		Do("tap 1. Restart");
		Assert.False(Active("EndLevelScreen"));
		Assert.Equal(("Level 1", 3), (Hud.LevelText.text, Hud.lifeSprites.Count(l => l.activeSelf)));
		Assert.Equal(new Vector3(0, 1, 0), Find<LevelControl>("Game").player.body.transform.position);

		Do("wait 1", "move 40 1", "wait 2", "tap 3. Next");
		// Next passes through bike selection before level 2, which starts at (0, 1.88, 0).
		Assert.True(Active("EndBikeSelectScreen") && !Active("Game"));
		Do("tap 1Bike", "wait 1");
		Assert.Equal("Level 2", Hud.LevelText.text);
		Assert.Equal(new Vector3(0, 1.88f, 0), Find<LevelControl>("Game").player.body.transform.position);

		Do("move 40 1", "wait 2", "tap 2. Levels");
		Assert.True(Active("LevelSelectScreen") && !Active("Game"));
		Assert.True(Find<LevelButton>("3").IsLevelUnlocked());
	}
}

/*
 * Plays level 1 with scripted moves and checks the stunt HUD. Tricks build a combo shown in the
 * stunt text, and its points reach the score only after the combo times out. Achievements are
 * checked through the Google Play unlock calls that AndroidDevice logs. Combo is null while the
 * stunt text is hidden.
 */
using UnityEngine;
using Xunit;

public class StuntTests : GameTest
{
	static HudHandler Hud => Find<HudHandler>("Hud");
	static string Combo => Hud.stuntHandler.stuntText.gameObject.activeSelf ? Hud.stuntHandler.stuntText.text : null;
	/// <summary>
	/// Ids are padded to two digits, so 13 gives ACHIEVEMENT_ID_13 and 5 would give
	/// ACHIEVEMENT_ID_05.
	/// </summary>
	static bool Unlocked(int id) => AndroidDevice.Calls.Contains($"GooglePlayUnlockAchievement(ACHIEVEMENT_ID_{id:00})");

	[Fact]
	public void FlipsBuildAComboScoredWhenItTimesOut()
	{
		PlayLevel("1");
		Do("move 5 1 211", "move 5 1 321", "move 5 1 219", "move 5 1 340", "move 5 1 215", "move 5 1 29");
		Assert.Equal("Backflip x2  + Frontflip x1 \n\n+ 300", Combo);
		// The score is still 0 after 1.8 seconds and reads 300 at 2.0, so the combo pays out in
		// between.
		Do("move 5 1", "wait 1.8");
		Assert.Equal("0", Hud.scoreText.text);
		Do("wait 0.2");
		Assert.Equal("300", Hud.scoreText.text);
		Assert.Null(Combo);
		Assert.True(Unlocked(13) && Unlocked(14) && Unlocked(16) && Unlocked(19));
		Assert.False(Unlocked(15) || Unlocked(17));
	}

	[Fact]
	public void WheelieEndoAndAirTimeCountAfterTheirWarmUpAndHoldTheCombo()
	{
		PlayLevel("1");
		Do("move 5 1.25 20", "wait 0.9");
		Assert.Null(Combo);
		Do("wait 2.35", "move 5 1.25 -20", "wait 2.25", "move 5 4", "wait 1.75", "move 5 1", "wait 1.9");
		Assert.Equal("Wheelie + Endo + Air time\n+ 265", Combo);
		Assert.Equal("0", Hud.scoreText.text);
		Do("wait 0.2");
		Assert.Equal("265", Hud.scoreText.text);
		Assert.True(Unlocked(20) && Unlocked(23) && Unlocked(26));
		Assert.False(Unlocked(21) || Unlocked(24) || Unlocked(27));
	}

	[Fact]
	public void CompletingEveryOtherAchievementAwardsTheLast()
	{
		// Sets flags 0 to 28 to 1, except 12 and 28, and saves them before Restart so the new
		// start loads them. The test then earns 13 and 29 and expects 30 to follow.
		for (int i = 0; i < 29; i++)
			PlayerPrefs.SetInt("0x3x" + i, i == 12 || i == 28 ? 0 : 1);
		PlayerPrefs.Save();
		Restart();
		PlayLevel("1");
		Do("move 5 1 215", "move 5 1 330", "move 5 1", "wait 2.1");
		Assert.True(Unlocked(13));
		Assert.False(Unlocked(30));
		Do("move 5 4", "wait 4", "move 5 1", "wait 2.1");
		Assert.True(Unlocked(29) && Unlocked(30));
	}
}

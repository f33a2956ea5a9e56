/*
 * Drives the menu screens through the shared GameTest harness. Each test sends text commands with
 * Do (taps, waits, keys, messages), then checks which objects are active, what the log and
 * AndroidDevice.Calls recorded, and what GameDataCache and PlayerPrefs hold. Restart is used to
 * prove that progress and achievements outlive a fresh start. Shown and Padlocked read the live
 * scene, so they reflect only what the commands before them left behind.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
	/// <summary>
	/// activeInHierarchy makes an object count as hidden whenever any parent is inactive, not only
	/// when it is disabled itself.
	/// </summary>
	static bool Shown(string name) => Find(name).activeInHierarchy;

	static SoundController Sound => Find<SoundController>("SoundController");

	/// <summary>
	/// Looks up level buttons named "1" to "40" and skips missing or inactive ones, so only the
	/// page on screen counts. It returns the names whose Padlock child is active; with only level 1
	/// open, the first page yields 2 through 10.
	/// </summary>
	static string[] Padlocked() => Enumerable.Range(1, 40).Select(n => Find<LevelButton>(n + "")).Where(b => b != null && b.gameObject.activeInHierarchy && b.Padlock.activeSelf).Select(b => b.name).ToArray();

	[Fact]
	public void StartShowsTheAnimatedTitleWithMusicBannerAdsAndPush()
	{
		Assert.True(Shown("TitleScreen"));
		Assert.Contains("[audio] play menuMusic", Log);
		Assert.Contains("SetBannerAdConfiguration(2)", Log);
		Assert.Contains("DisplayAdmobAd()", Log);
		Assert.False(Shown("Logo"));
		float x = Find("Front Parallax").transform.position.x;
		// The three-second wait lets the intro run: the interstitial fires once, the logo reaches
		// full scale, and the front parallax layer moves away from the x recorded just before.
		Do("wait 3");
		Assert.Single(AndroidDevice.Calls, "ShowIntersitial()");
		Assert.Equal(Vector3.one, Find("Logo").transform.localScale);
		Assert.True(Shown("Dino"));
		Assert.NotEqual(x, Find("Front Parallax").transform.position.x);
		Assert.NotNull(AVHouseAdManager.Manager.GetAdvertAtSlot("EndLevel1"));
		Assert.Contains(PlayerPrefs.GetString("GCMID_KEY"), Server.Tokens);
		// Progress written before Restart is read back afterwards through the same handler and
		// cache, so it must survive the restart.
		Find<AchievementHandler>("GameDataCache").CompletedLevel(1, 99, 0);
		GameDataCache.Instance.UnlockLevel(5);
		Restart();
		Assert.True(Find<AchievementHandler>("GameDataCache").AchievementCompleted(eAchievements.completeLevel1));
		Assert.True(GameDataCache.Instance.GetLevelUnlocked(5));
	}

	[Fact]
	public void MainMenuPlaysMutesAndOffersGooglePlay()
	{
		Assert.True(Shown("Achievements") && Shown("Leaderboards") && !Shown("SignIn"));
		// Sound is a toggle: this tap stops the music and the next Sound tap must start it again.
		Do("tap Achievements", "tap Leaderboards", "tap Sound");
		Assert.Contains("GooglePlayShowLeaderboards()", AndroidDevice.Calls);
		Assert.Contains("GooglePlayShowAchievements()", AndroidDevice.Calls);
		Assert.False(Sound.bgmClip.isPlaying);
		Do("tap Sound");
		Assert.True(Sound.bgmClip.isPlaying);
		Do("tap Play");
		Assert.True(Shown("BikeSelectScreen") && !Shown("TitleScreen"));
		// Signed out, the title offers sign-in; signing in swaps the buttons back.
		AVAndroidInterface.GooglePlay.SignOut();
		Do("tap Back");
		Assert.True(Shown("SignIn") && !Shown("Achievements"));
		Do("tap SignIn");
		Assert.True(Shown("Achievements") && !Shown("SignIn"));
	}

	[Fact]
	public void LevelSelectShowsProgressPagesAndOpensOnlyUnlockedLevels()
	{
		Do("tap Play", "tap 1Bike");
		// Only level 1 starts open, so on the first page of ten the padlocked buttons are 2
		// through 10.
		Assert.Equal(Enumerable.Range(2, 9).Select(n => n + "").ToArray(), Padlocked());
		GameDataCache data = GameDataCache.Instance;
		// Recording 83.5 seconds shows as 1:23 with the half second dropped, and after these calls
		// level 2 no longer has a padlock, leaving 3 through 10.
		data.GetStarsScoredForLevel(1, 83.5f);
		data.SetStarsForLevel(1, 2);
		Do("tap Back", "tap 1Bike");
		Assert.Equal("1:23", Find<LevelButton>("1").LevelTime.text);
		Assert.Equal(new[] { "star_obtained", "star_obtained", "star_unobtained" }, Find<LevelButton>("1").stars.Select(s => s.spriteName));
		Assert.Equal(Enumerable.Range(3, 8).Select(n => n + "").ToArray(), Padlocked());
		// Each Next moves ten levels, so two taps land on the page that starts at 21.
		Do("tap Next", "tap Next");
		Assert.True(Shown("21") && !Shown("11") && !Shown("1"));
		Do("tap Next", "tap Next", "tap Prev", "tap Back", "tap 1Bike");
		// After going to the page starting at 31 and back, leaving and returning keeps the page:
		// index 2 is the third page, 21 to 30.
		Assert.Equal(2, GameDataCache.lastGridIndex);
		Assert.True(Shown("21") && !Shown("31"));
		// Level 3 is still locked, so tapping it leaves level select up, while level 2 opens its
		// instructions.
		Do("tap Prev", "tap Prev", "tap 3");
		Assert.True(Shown("LevelSelectScreen"));
		Do("tap 2");
		Assert.True(Shown("InstructionsScreen") && !Shown("LevelSelectScreen"));
	}

	[Fact]
	public void InstructionsTapStartsThatLevel()
	{
		GameDataCache.Instance.UnlockLevel(2);
		Do("tap Play", "tap 1Bike", "tap 2", "tap Instructions");
		Assert.True(Shown("Game") && !Shown("InstructionsScreen"));
		Assert.Equal("Level 2", Find<tk2dTextMesh>("Level").text);
	}

	[Fact]
	public void BackButtonsReturnAndTheBackKeyOpensTheQuitStore()
	{
		Do("tap Play", "tap 1Bike", "tap 1", "tap Back");
		Assert.True(Shown("LevelSelectScreen") && !Shown("InstructionsScreen"));
		Do("tap Back");
		Assert.True(Shown("BikeSelectScreen") && !Shown("LevelSelectScreen"));
		Do("tap Back");
		Assert.True(Shown("TitleScreen") && !Shown("BikeSelectScreen"));
		// On the title screen the back key opens the store page rather than quitting; pressing it
		// again or tapping Close hides the page, and only Quit ends the app.
		Do("key Escape");
		Assert.True(Shown("StorePage"));
		Assert.Contains("ShowBackButtonAppStore(com.torriro.rexracer, false)", AndroidDevice.Calls);
		Do("key Escape");
		Assert.False(Shown("StorePage"));
		Assert.Contains("HideCustomAppStore()", AndroidDevice.Calls);
		Do("key Escape", "tap Close");
		Assert.False(Shown("StorePage"));
		Do("key Escape", "tap Quit");
		Assert.True(Host.Quitting);
		Assert.Contains("StopActivity()", AndroidDevice.Calls);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void LeavingFullScreenPausesAndMutesAndReturningRestoresThePlayersMute(bool muted)
	{
		// Muting first checks that regaining full screen restores the player's own choice rather
		// than always unmuting.
		if (muted)
			Do("tap Sound");
		// Losing full screen freezes time and silences the music whatever the mute setting was.
		Do("message TitleScreen GameWindowNotFullScreen");
		Assert.Equal(0, Time.timeScale);
		Assert.True(Sound.soundIsMuted);
		Assert.False(Sound.bgmClip.isPlaying);
		Do("message TitleScreen GameWindowIsFullScreen");
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(muted, Sound.soundIsMuted);
		Assert.Equal(!muted, Sound.bgmClip.isPlaying);
	}
}

/*
 * Runs the end-of-level screen. ShowLayer counts the play, fills in title, time and score, and may
 * show a rate or bike-purchase prompt. For numbered levels it also records stars, best time and
 * leaderboard totals, then it activates the screen and reveals the stars one by one. Button taps
 * restart, go to level select or move on to the bike selector for the next level, and the Google
 * Play buttons follow the sign-in state.
 */
using UnityEngine;
using System.Collections;

public class EndLevelHandler : AVButtonHandler {

	public SoundController soundControl;
	public AchievementHandler achievements;
	public LeaderboardHandler leaderboardHandler;
	public AdvertHandler bannerHandler;
	public GameDataCache gameDataCache;
	public LevelControl levelControl;
	public ScreenTransition levelSelect;
	public GameTransition gameTransition;
	public EndBikeSelect endBikeSelect;
	
	public tk2dTextMesh titleText;
	public tk2dTextMesh scoreText;
	public tk2dTextMesh timeText;
	
	public tk2dSprite[] starSprites;
	
	public GameObject nextLevelButton;
	
	public GameObject CompleteLayer;
	public GameObject FailedLayer;
	
	public GameObject[] GooglePlayButtons;
	public GameObject[] GooglePlayLoginButtons;
	
	int starsOnLevel;
	string levelNumberString;
	
	/// <summary>
	/// Signs in, then shows either the Google Play buttons or the sign-in buttons according to the
	/// result, as OnEnable does with the current state.
	/// </summary>
	public void LoginToGooglePlay()
	{
		AVGooglePlayInterface.Instance.SignIn(delegate(bool success) {
			
			for(int i = 0; i < GooglePlayButtons.Length; i++)
			{
				GooglePlayButtons[i].SetActive(success);
			}
						
			for(int i = 0; i < GooglePlayLoginButtons.Length; i++)
			{
				GooglePlayLoginButtons[i].SetActive(!success);
			}
		});
	}
	
	void OnEnable()
	{
		bool isSignedIn = AVGooglePlayInterface.IsSignedIn();
		
		for(int i = 0; i < GooglePlayButtons.Length; i++)
		{
			GooglePlayButtons[i].SetActive(isSignedIn);
		}
					
		for(int i = 0; i < GooglePlayLoginButtons.Length; i++)
		{
			GooglePlayLoginButtons[i].SetActive(!isSignedIn);
		}
	}
	
	public void ShowLayer(bool levelComplete, string levelNumber, float levelTime, int score)
	{	
		titleText.text = levelComplete ? "LEVEL COMPLETE" : "LEVEL FAILED";
		
		levelNumberString = levelNumber;
		
		gameDataCache.IncrementLevelPlays();
		
		CompleteLayer.SetActive(levelComplete);
		FailedLayer.SetActive(!levelComplete);

		// Example: 83.456 seconds gives 1 minute, 23 seconds and fraction .456, shown as
		// "1:23.46". Capping the fraction at 0.99 stops a value such as .996 from printing as
		// "1.00".
		int minutes = Mathf.FloorToInt(levelTime/60);
		int seconds = Mathf.FloorToInt(levelTime - minutes*60);
		float secondFraction = levelTime%1;
		
		timeText.text = string.Format("{0:0}:{1:00}", minutes, seconds) + Mathf.Min(secondFraction, 0.99f).ToString(".00");
		
		scoreText.text = "" + score;
		
		// A custom level is named by its file (longer than three characters); it saves nothing.
		bool customLevel = levelNumber.Length > 3;
		// Custom levels use 0 here, so int.Parse is only reached for numbered levels. The Next
		// button below is likewise shown only for numbered levels under 40.
		int level = customLevel ? 0 : int.Parse(levelNumber);
		
		//show and hide next level button
		nextLevelButton.SetActive(!customLevel && level < 40);
		
		starsOnLevel = 0;
		
		// Prompts depend on the saved play count. The rate popup appears at exactly the third
		// play; otherwise a bike offer appears at plays 5, 15, 30 and 50 while the rock bike is
		// locked. The banner stays hidden while either popup is open.
		if(gameDataCache.LevelPlaysTotal == 3) {//only want to show once
			AVAdMobManager.Instance.HideBanner(); //temporarily hide the banner
			
			//show rate me popup
			AVRateMe.ShowRateMePopup(delegate() {
				AVAdMobManager.Instance.ShowBanner(); //re-enable banner when popup hides
			});
		}
		else if(!gameDataCache.IsBikeUnlocked((int)eBikeTypes.eRockBike))
		{
			if(gameDataCache.LevelPlaysTotal == 5 || gameDataCache.LevelPlaysTotal == 15 || gameDataCache.LevelPlaysTotal == 30 || gameDataCache.LevelPlaysTotal == 50)
			{
				AVAdMobManager.Instance.HideBanner();
				
				BuyBetterBikePopup.ShowBuyBikePrompt(delegate() {
					
					AVAdMobManager.Instance.ShowBanner(); //re-enable banner when popup hides
					
					// If the offer ended with the rock bike unlocked, the active bike is switched
					// to eBikeQuadGreen.
					if(gameDataCache.IsBikeUnlocked((int)eBikeTypes.eRockBike))
					{
						GameDataCache.activeBike = eBikeTypes.eBikeQuadGreen;
					}
				});
			}
		}
		
		if(levelComplete && !customLevel)
		{
			// This call also saves the best time and unlocks the following level inside
			// GameDataCache, so it must run before the leaderboard total is read.
			starsOnLevel = gameDataCache.GetStarsScoredForLevel(level,levelTime);
			gameDataCache.SetStarsForLevel(level,starsOnLevel);
			
			GoogleAnalytics.Instance.LogEvent("Completed Stars", "Level " + levelNumber, starsOnLevel.ToString(),0L);
			
			achievements.CompletedLevel(level,levelTime,starsOnLevel);
			
			eLeaderboards leaderboardType = gameDataCache.GetLeaderboardTypeForLevel(level);
			float bestTime = gameDataCache.GetLeaderboardTime(leaderboardType);
			
			// A value of -1 means some level in this leaderboard's group has no recorded time, so
			// nothing is submitted.
			if(bestTime != -1f)
			{
				leaderboardHandler.UpdateLeaderboardScore(leaderboardType,bestTime);
			}
		}
		
		// Each star is reset to tiny, inactive and untweened, with its sprite chosen from the
		// earned count, so AnimateStars can reveal it from scratch.
		for(int i = 0; i < starSprites.Length; i++)
		{
			TweenScale ts = starSprites[i].GetComponent<TweenScale>();
			ts.enabled = false;
			ts.ResetToBeginning();
			
			starSprites[i].gameObject.transform.localScale = new Vector3(0.001f,0.001f,1f);
			
			
			starSprites[i].gameObject.SetActive(false);
						
			starSprites[i].SetSprite(starsOnLevel > i ? "star_obtained" : "star_unobtained");
		}
		
		// The object must be active before StartCoroutine, which Unity refuses on an inactive
		// GameObject.
		gameObject.SetActive(true);
		
		StartCoroutine(AnimateStars());
	}
	
	/// <summary>
	/// Reveals the three stars at 0.5, 0.75 and 1.0 seconds, each with a bounce sound if earned and
	/// a no-star sound otherwise. It indexes starSprites 0 to 2, so the array needs at least three
	/// entries.
	/// </summary>
	IEnumerator AnimateStars()
	{
		yield return new WaitForSeconds(0.5f);
		
		if(starsOnLevel >= 1) {
			soundControl.PlayClipImmediatley(SoundController.ClipName.bounce);
		} else {
			soundControl.PlayClipImmediatley(SoundController.ClipName.noStar);
		}
		
		starSprites[0].gameObject.SetActive(true);
		starSprites[0].GetComponent<TweenScale>().enabled = true;
		
		yield return new WaitForSeconds(0.25f);
		
		if(starsOnLevel >= 2) {
			soundControl.PlayClipImmediatley(SoundController.ClipName.bounce);
		} else {
			soundControl.PlayClipImmediatley(SoundController.ClipName.noStar);
		}
		
		starSprites[1].gameObject.SetActive(true);
		starSprites[1].GetComponent<TweenScale>().enabled = true;
		
		yield return new WaitForSeconds(0.25f);
		
		if(starsOnLevel >= 3) {
			soundControl.PlayClipImmediatley(SoundController.ClipName.bounce);
		} else {
			soundControl.PlayClipImmediatley(SoundController.ClipName.noStar);
		}
		
		starSprites[2].gameObject.SetActive(true);
		starSprites[2].GetComponent<TweenScale>().enabled = true;
	}
	
	public override void MouseUp (string buttonName)
	{
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);
		
		// Button names carry a numeric prefix and must match exactly.
		if(buttonName == "1. Restart")
		{
			levelControl.ContinueFromEndLevel();
			bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigTopRight);
			gameObject.SetActive(false);
			levelControl.ResetGame(true);
		}
		else if(buttonName == "2. Levels")
		{
			levelControl.ContinueFromEndLevel();
			soundControl.PlayMenuMusic();
			bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigBottomCenter);
			gameObject.SetActive(false);
			gameTransition.HideScreen(null);
			levelSelect.ShowScreen(null);
			
			CameraFollow2D follower = Camera.main.GetComponent<CameraFollow2D>();
			
			if(follower != null)
			{
				follower.SetFollowTarget(false, true, null);
			}
		}
		else if(buttonName == "3. Next")
		{
			levelControl.ContinueFromEndLevel();
			soundControl.PlayMenuMusic();
			bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigBottomCenter);
			gameObject.SetActive(false);
			gameTransition.HideScreen(null);
			
			CameraFollow2D follower = Camera.main.GetComponent<CameraFollow2D>();
			if(follower != null)
			{
				follower.SetFollowTarget(false, true, null);
			}
			
			int nextLevel = int.Parse(levelNumberString) + 1;
			
			// Moving onto a new grid of ten stores that grid. For example, after level 10 the next
			// level is 11, 11 % 10 is 1, and the grid index becomes 1.
			if(nextLevel % 10 == 1) //if those next level is on the next grid, then set the last grid index for next time
				GameDataCache.lastGridIndex = nextLevel / 10;
			
			// The next level starts only after a bike is chosen on the bike selection screen.
			endBikeSelect.ShowWithNextLevel(nextLevel.ToString());
		}
		else if(buttonName == "4. Achievements") {
			AVGooglePlayInterface.ShowAchievements();
		}
		else if(buttonName == "5. Leaderboards") {
			AVGooglePlayInterface.ShowLeaderboards();
		}
		else if(buttonName == "6. SignIn") {
			LoginToGooglePlay();
		}
	}
}

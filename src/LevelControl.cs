/*
 * Runs one level of a bike game. BeginNewLevel places the player and starts the music and HUD.
 * Once the HUD clock passes half a second, Update polls pickups, damage, falling and the finish
 * line each frame. Every ending goes through the EndLevel coroutine, which frees the camera and
 * hides the HUD. After a short wait it either respawns the player through ResetGame or shows the
 * end screen with analytics and ads. The gameOver, levelStarted and playerFinished flags gate all
 * per-frame checks, and the HUD holds health, score and the death decision.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;


public class LevelControl : MonoBehaviour
{
	// Define all
	public SoundController soundControl;
	public HouseAdHandler houseAdHandler;
	public AdvertHandler bannerHandler;
	public EndLevelHandler EndLayer;
	public PauseHandler pauseLayer;
	/// <summary>
	/// Pickups polled every frame; CleanupData destroys them and ResetGame returns them to their
	/// start state.
	/// </summary>
	public List<LevelObject> PickupObjects = new List<LevelObject>();
	public Vector3 startPosition;
	public Vector3 finishPosition;

	public HudHandler hud;
	public PlayerController player;

	private Transform playerTransform;
	private string levelNumberString;

	private int scorePerCoin = 100;
	private float damagePerMine = 40.0f;
	private float healthPerPack = 50.0f;
	/// <summary>
	/// Magnitude of the impulse a mine gives the bike, applied along the mine-to-bike direction.
	/// </summary>
	private float minePower = 50.0f;
	/// <summary>
	/// Health lost per second while the player has collision contacts; at 60 frames a second that
	/// is about 0.83 per frame.
	/// </summary>
	private float upsidedownDamageMult = 50.0f;

	private int playsSinceInterstitial;

	private bool playerFinished = false;
	/// <summary>
	/// Starts true so Update does nothing until BeginNewLevel or ResetGame clears it.
	/// </summary>
	private bool gameOver = true;
	private bool levelStarted = false;
	private bool playerIsTakingDamage = false;

	public float lowestLevelPoint;
	private int levelFailures = 0;

	//-----------------------------------------------------------------------------
	public void BeginNewLevel(string levelNum)
	{
		playsSinceInterstitial++;

		GameDataCache.CurrentLevel = levelNum;

		levelNumberString = levelNum;
		// Start the Game!
		playerIsTakingDamage = false;
		playerFinished = false;
		gameOver = false;
		// Left false so Update waits for the HUD clock before running level checks.
		levelStarted = false;
		levelFailures = 0;
		
		// The player body, not the root object, is what gets moved, tracked and tested for falling
		// or finishing.
		playerTransform = player.body.transform;
		playerTransform.position = startPosition;

		CameraFollow2D mainCamera = Camera.main.GetComponent<CameraFollow2D>();
		if (mainCamera != null)
		{
			mainCamera.SetFollowTarget(true, true, playerTransform);
		}
		bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigTopRight);
		soundControl.PlayGameMusic();
		hud.StartNewLevel(levelNum);
	}


	public void CleanupData()
	{
		// Delete in scene objects
		for (int p = 0; p < PickupObjects.Count; p++)
		{
			// Destroys each pickup's whole game object; the list is then cleared so Update polls
			// nothing stale.
			GameObject.Destroy(PickupObjects[p].gameObject);
		}

		PickupObjects.Clear();

		// Reset all data
		playerFinished = false;
		playerIsTakingDamage = false;
		gameOver = false;
	}

	//-----------------------------------------------------------------------------
	public void PauseGame()
	{
		player.SetSoundOn(false);
		// A time scale of zero halts physics and deltaTime-driven motion until ResumeGame sets it
		// back to 1.
		Time.timeScale = 0;
		pauseLayer.ShowPauseLayer();
	}
	
	//-----------------------------------------------------------------------------
	public void ResumeGame()
	{
		// Engine sound returns only when game sound is not muted.
		player.SetSoundOn(!soundControl.soundIsMuted);
		Time.timeScale = 1;
	}
	
	//-----------------------------------------------------------------------------
	void Update()
	{
		if (!gameOver)
		{
			if (levelStarted)
			{
				UdpatePickups();
				UpdatePlayerHealth();
				CheckFallenOffMap();
				CheckFinishPosition();
			}
			else
			{
				// Grace period: level checks begin once the HUD reports more than half a second of
				// level time.
				if (hud.GetLevelTime() > 0.5f)
				{
					levelStarted = true;
				}
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	private void CheckFallenOffMap()
	{
		if (playerTransform != null && !playerFinished)
		{
			// Ten units of slack below the lowest point: with lowestLevelPoint at -5, the level
			// fails once the body drops under -15.
			if (playerTransform.position.y < lowestLevelPoint - 10.0f)
			{
				StartCoroutine(EndLevel(false));
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	private void UpdatePlayerHealth()
	{
		if (playerIsTakingDamage)
		{
			// Uses the flag from the previous frame, since it is refreshed below; a false return
			// from AddDamage ends the level as a failure.
			if (!hud.AddDamage(upsidedownDamageMult * Time.deltaTime))
			{
				StartCoroutine(EndLevel(false));
			}
		}

		if (player.playerCollisionCount != null)
		{
			// Any current collision contact marks the player as taking damage next frame; a null
			// collection leaves the flag as it was.
			playerIsTakingDamage = player.playerCollisionCount.Count > 0;
		}
	}
	
	//-----------------------------------------------------------------------------
	private void UdpatePickups()
	{
		for (int p = 0; p < PickupObjects.Count; p++)
		{
			LevelObject pickup = PickupObjects[p];

			// Entries reporting no pickup are skipped.
			ePickupTypes pickupType = pickup.HasRewardToCollect();

			if (pickupType != ePickupTypes.ePickupNoPickup)
			{
				if (pickupType == ePickupTypes.ePickupCoin)
				{
					soundControl.PlayClipImmediatley(SoundController.ClipName.coinPickup);
					hud.AddToScore(scorePerCoin);
				}
				else if (pickupType == ePickupTypes.ePickupHealth)
				{
					soundControl.PlayClipImmediatley(SoundController.ClipName.healthPickup);
					hud.AddHealth(healthPerPack);
				}
				else if (pickupType == ePickupTypes.ePickupMine)
				{
					Handheld.Vibrate();
					soundControl.PlayClipImmediatley(SoundController.ClipName.mineExplosion);
					// A bike 3 units right of and 4 above the mine gives direction (0.6, 0.8) and,
					// with minePower 50, an impulse of (30, 40) applied at the mine's position.
					Vector3 mineToBikeVector = player.body.transform.position - pickup.transform.position;
					Vector3 forceToApply = mineToBikeVector;
					forceToApply.Normalize();
					forceToApply = forceToApply * minePower;
					player.body.AddForceAtPosition(forceToApply, pickup.transform.position, ForceMode.Impulse);

					if (!hud.AddDamage(damagePerMine))
					{
						StartCoroutine(EndLevel(false));
					}
				}
			}
		}
	}
	
	//-----------------------------------------------------------------------------
	private void CheckFinishPosition()
	{
		if (playerTransform != null && !playerFinished)
		{
			// Only x is compared, so crossing the finish column at any height completes the level.
			if (playerTransform.position.x >= finishPosition.x)
			{
				StartCoroutine(EndLevel(true));
			}
		}
	}

	// -----------------------------------------------------------------------------
	IEnumerator EndLevel(bool wasComplete)
	{
		// A second end in the same frame (a mine and ground contact) is dropped.
		if (gameOver) yield break;
		// The guard holds because StartCoroutine runs this body up to its first yield at once, so
		// the first call sets gameOver before any later caller checks it.
		CameraFollow2D mainCamera = Camera.main.GetComponent<CameraFollow2D>();
		if (mainCamera != null)
		{
			mainCamera.SetFollowTarget(false, false, null);
		}
		hud.gameObject.SetActive(false);
		playerFinished = wasComplete;
		gameOver = true;
		levelStarted = false;
		
		if (!wasComplete)
		{
			soundControl.PlayClipImmediatley(SoundController.ClipName.bikeExplosion);
			player.BlowUpBike();
			player.SetSoundOn(false);
		}
		else
		{
			player.FinishedLevel();
		}


		// Read before the wait, so the end screen gets the time at the moment the level ended.
		float timeTakenForLevel = hud.GetLevelTime();

		// Wait for Effects to Finishlevel
		yield return new WaitForSeconds(wasComplete ? 1.0f : 2.0f);

		// A failure the HUD does not count as a death respawns at once; a completion or a death
		// goes to the end screen.
		if (!wasComplete && !hud.PlayerDied())
		{
			ResetGame();
			player.SetSoundOn(!soundControl.soundIsMuted);
		}
		else
		{
			GoogleAnalytics.Instance.LogPageView("End Level Screen");
			
			GoogleAnalytics.Instance.LogEvent("Level Ended", wasComplete ? "Complete" : "Failed", "Level " + levelNumberString, 0);

			int score = hud.EndLevelAndReturnScore();

			EndLayer.ShowLayer(wasComplete, levelNumberString, timeTakenForLevel, score);

			bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigBottomLeft);
			if (wasComplete)
			{
				// The counter is reset only when the ad call returns true.
				if (bannerHandler.ShowInterstitialAd())
				{
					playsSinceInterstitial = 0;
				}
			}
			else
			{
				// BeginNewLevel zeroes levelFailures and each ResetGame adds one, so on a death
				// the interstitial shows only while that count is even.
				if (levelFailures % 2 == 0)
				{
					bannerHandler.ShowInterstitialAd();
				}
			}
			houseAdHandler.ShowHouseAd();
		}
	}

	
	//-----------------------------------------------------------------------------
	public void ResetGame(bool resetLives = false)
	{
		playsSinceInterstitial++;
		// Return all objects to their original state
		for (int p = 0; p < PickupObjects.Count; p++)
		{
			LevelObject pickup = PickupObjects[p];
			pickup.ResetObject();
		}
		
		// Reset all data
		playerFinished = false;
		playerIsTakingDamage = false;
		gameOver = false;
		levelStarted = false;

		// Every reset counts here, whether it comes from a failed run or from an outside caller.
		levelFailures++;


		// The new bike is created before the HUD reset, so hud.player already points at it.
		CreateNewPlayer();
		hud.ResetHud (resetLives);
	}
	
	//-----------------------------------------------------------------------------
	public void CreateNewPlayer()
	{
		// The prefab path uses the numeric value of the active bike; a value of 2 loads
		// Prefabs/Bikes/Bike2.
		GameObject bikeObj = (GameObject)Instantiate(Resources.Load("Prefabs/Bikes/Bike" + (int)GameDataCache.activeBike),
		                                         Vector3.zero, Quaternion.identity);
		
		// Parented to the old player's parent before that object is destroyed, so the new bike
		// takes its place in the hierarchy.
		bikeObj.transform.parent = player.transform.parent;
		
		Destroy(player.gameObject);
		
		player = bikeObj.GetComponent<PlayerController>();
		playerTransform = player.body.transform;
		// The HUD and stunt handler links are rewired because they referred to the destroyed
		// player.
		hud.player = player;
		player.stuntHandler = hud.stuntHandler;
		
		CameraFollow2D mainCamera = Camera.main.GetComponent<CameraFollow2D>();
		if (mainCamera != null)
		{
			mainCamera.SetFollowTarget(true, true, playerTransform);
		}
		// Spawned at the origin, then moved to the level start.
		player.ResetToPosition(startPosition);
	}
	
	//-----------------------------------------------------------------------------
	public void ContinueFromEndLevel()
	{
		// Restores the HUD that EndLevel hid.
		hud.gameObject.SetActive (true);
		houseAdHandler.HideHouseAd();
	}

}

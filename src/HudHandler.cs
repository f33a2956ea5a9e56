/*
 * Keeps the in-level HUD state (score, health bar, elapsed time and lives) and forwards go, brake,
 * lean and pause input to the player and LevelControl. StartNewLevel sets the level label and
 * resets everything, lives included, while ResetHud(false) keeps the current lives. Gained health
 * is capped at 100, but damage may push health below zero.
 */
using UnityEngine;

public class HudHandler : AVButtonHandler {
	public tk2dTextMesh scoreText;
	public tk2dTextMesh LevelText;
	public tk2dTextMesh TimeText;
	public StuntHandler stuntHandler;

	public tk2dClippedSprite healthBar;

	public PlayerController player;
	public LevelControl levelControl;

	public GameObject[] lifeSprites;
	public GameObject goStopRegion;

	private float fullHealth = 100;
	private int playerScore;
	private float healthRemaining;
	private float timeTaken;
	private int livesRemaining = 3;

	private bool goButtonsChecked;

	public void StartNewLevel(string levelNum) {
		// This is the same length test as GameTransition.ShowScreen: up to three characters is a
		// level number.
		if (levelNum.Length <= 3) {
			LevelText.text = "Level " + levelNum;
		} else {
			LevelText.text = "Custom Lvl";
		}
		ResetHud (true);
	}

	public float GetLevelTime() {
		return timeTaken;
	}

	public int EndLevelAndReturnScore() {
		stuntHandler.EndCombo ();
		return playerScore;
	}

	public void ResetHud(bool resetLives) {
		if (resetLives) {
			livesRemaining = 3;
			for (int i=0; i<lifeSprites.Length; i++) {
				lifeSprites[i].SetActive(true);
			}
		}

		timeTaken = 0;
		playerScore = 0;
		gameObject.SetActive(true);
		scoreText.text = playerScore.ToString();
		healthRemaining = fullHealth;
		stuntHandler.ResetStunts ();
		UpdateHealthBar ();
	}

	void Update() {
		timeTaken += Time.deltaTime;

		// The timer shows minutes, two-digit seconds and a two-digit fraction, so 75.456 s reads
		// "1:15.46". Capping the fraction at 0.99 keeps ".00" formatting from rounding it up to
		// "1.00".
		int timeMinutes = Mathf.FloorToInt(timeTaken/60);
		int timeSeconds = Mathf.FloorToInt(timeTaken-(timeMinutes*60));
		float secondFraction = timeTaken % 1;

		TimeText.text = string.Format("{0:0}:{1:00}", timeMinutes, timeSeconds) + Mathf.Min(secondFraction, 0.99f).ToString(".00");
	}
	public bool PlayerDied() {
		// The count drops before the sprite is hidden, so the first of three deaths hides
		// lifeSprites[2]. The method returns true once no lives remain.
		livesRemaining--;
		lifeSprites [livesRemaining].SetActive (false);

		return livesRemaining <= 0;
	}

	public void AddToScore(int addNumber) {
		playerScore += addNumber;
		scoreText.text = playerScore.ToString();
	}

	public bool AddDamage(float damage) {
		healthRemaining -= damage;
		UpdateHealthBar ();
		return healthRemaining > 0;
	}

	public void AddHealth(float health) {
		healthRemaining += health;
		if (healthRemaining > fullHealth) {
			healthRemaining = fullHealth;
		}
		UpdateHealthBar ();
	}

	public void UpdateHealthBar() {
		// The health fraction becomes the clip width, so 40 health leaves 0.4 of the bar visible;
		// negative health shows an empty bar.
		float healthPct = healthRemaining / fullHealth;
		if (healthPct < 0f) {
			healthPct = 0f;
		}
		Rect newRect = healthBar.ClipRect;
		newRect.width = healthPct;
		healthBar.ClipRect = newRect;
	}

	public void GoButtonEvent(bool isDown) {
		player.DidPressGo(isDown);
	}

	public void BrakeButtonEvent(bool isDown) {
		player.DidPressBrake(isDown);
	}

	public void UpdateLeanValue(float leanValue) {
		player.SetLeanValue (leanValue);
	}

	public override void MouseUp(string buttonName) {
		switch (buttonName) {
		case "Pause":
			levelControl.PauseGame();
			break;
		}
	}
}

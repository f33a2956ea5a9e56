/*
 * Displays one level-select entry: its number, best time, lock state and earned stars. SetLevel
 * names the object after the level, then applies lock, stars and time through UpdateLevelState.
 */
using UnityEngine;

public class LevelButton : MonoBehaviour {
	public tk2dTextMesh LevelNumber;
	public tk2dTextMesh LevelTime;
	public GameObject Padlock;
	public GameObject Unlocked;
	public int levelNumber;
	public tk2dSprite[] stars;
	public int starsObtained;
	private bool isUnlocked = true;
	 

	public void SetLevel(int levelNum, bool isUnlocked, int stars, float time) {
		string levelString = levelNum.ToString();
		gameObject.name = levelString;
		LevelNumber.text = levelString;
		levelNumber = levelNum;
		UpdateLevelState (isUnlocked, stars, time);
	}

	public void UpdateLevelState(bool isUnlocked, int stars, float time) {
		SetLevelLocked (!isUnlocked);
		starsObtained = stars;
		SetStarsForLevel ();
		UpdateLevelTime (time);
	}

	public void UpdateLevelTime(float time) {
		// Times of 599 seconds or more show a blank; 125.7 s shows "2:05".
		if (time < 599) {
			int timeMinutes = Mathf.FloorToInt(time/60);
			int timeSeconds = Mathf.FloorToInt(time-(timeMinutes*60));		
			LevelTime.text = string.Format("{0:0}:{1:00}", timeMinutes, timeSeconds);
		} else {
			LevelTime.text = " ";
		}
	}
	
	public bool IsLevelUnlocked() {
		return isUnlocked;
	}

	public void SetLevelLocked(bool isLocked) {
		isUnlocked = !isLocked;

		Unlocked.SetActive(isUnlocked);
		Padlock.SetActive(!isUnlocked);
		LevelNumber.gameObject.SetActive (isUnlocked);
		// Locked buttons also disable their collider, so they stop receiving hits.
		collider.enabled = isUnlocked;
	}

	private void SetStarsForLevel() {
		for (int i=0; i<stars.Length; i++) {
			// Star i is lit when starsObtained exceeds i, so 2 stars lights the first two sprites.
			if (starsObtained > i) {
				stars[i].SetSprite("star_obtained");
			} else {
				stars[i].SetSprite("star_unobtained");
			}
		}
	}

}

using UnityEngine;

// The level select screen's buttons: Next and Prev page through the grids of ten levels, and a
// level button (named by its level number) opens that level's instructions.
public class LevelSelectMenuHandler : AVButtonHandler {
	public SoundController soundControl;
	public LevelGridCreator[] grids;
	public ScreenTransition levelSelectScreen;
	public InstructionsTransition instructionsScreen;

	void OnEnable() {
		ShowGrid(GameDataCache.lastGridIndex);
	}

	// Shows only the grid at index (kept within the grids) and remembers it for next time.
	private void ShowGrid(int index) {
		GameDataCache.lastGridIndex = Mathf.Clamp(index, 0, grids.Length - 1);
		for (int i = 0; i < grids.Length; i++) {
			grids[i].gameObject.SetActive(i == GameDataCache.lastGridIndex);
		}
	}

	public override void MouseUp(string buttonName) {
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);

		if (buttonName == "Next") {
			ShowGrid(GameDataCache.lastGridIndex + 1);
		} else if (buttonName == "Prev") {
			ShowGrid(GameDataCache.lastGridIndex - 1);
		} else {
			levelSelectScreen.HideScreen(null);
			instructionsScreen.ShowScreen(buttonName);
		}
	}
}

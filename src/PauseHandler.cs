using UnityEngine;

// The pause layer shown over the frozen game: Resume goes on, Levels returns to level select.
public class PauseHandler : AVButtonHandler {
	public LevelControl levelControl;
	public GameObject levelBackHandler;
	public SoundController soundControl;

	public void ShowPauseLayer() {
		gameObject.SetActive(true);
	}

	public override void MouseUp(string buttonName) {
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);

		if (buttonName == "Resume") {
			gameObject.SetActive(false);
			levelControl.ResumeGame();
		} else if (buttonName == "Levels") {
			// LevelBackHandler does the return (and hides this layer) when it is enabled.
			levelBackHandler.SetActive(true);
		}
	}
}

/*
 * Handles the title screen's button presses, each of which plays a click. It keeps the Google Play
 * buttons in step with sign-in: on enable and after each sign-in attempt it shows either the
 * signed-in buttons or the login buttons, never both. Play swaps the title screen for bike select
 * and Sound flips the mute. The other known names call AVGooglePlayInterface, and an unknown name
 * only clicks.
 */
using UnityEngine;

// The title screen's buttons: play, sound, and Google Play sign-in, achievements and leaderboards.
public class MainMenuHandler : AVButtonHandler {
	public SoundController soundControl;
	public ScreenTransition titleScreen;
	public ScreenTransition bikeSelectScreen;

	public GameObject[] GooglePlayButtons;
	public GameObject[] GooglePlayLoginButtons;

	public void LoginToGooglePlay() {
		// A failed sign-in leaves the login buttons showing.
		AVGooglePlayInterface.Instance.SignIn(delegate(bool success) {
			ShowGooglePlayButtons(success);
		});
	}

	void OnEnable() {
		ShowGooglePlayButtons(AVGooglePlayInterface.IsSignedIn());
	}

	private void ShowGooglePlayButtons(bool isSignedIn) {
		for (int i = 0; i < GooglePlayButtons.Length; i++) {
			GooglePlayButtons[i].SetActive(isSignedIn);
		}
		for (int i = 0; i < GooglePlayLoginButtons.Length; i++) {
			GooglePlayLoginButtons[i].SetActive(!isSignedIn);
		}
	}

	public override void MouseUp(string buttonName) {
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);

		switch (buttonName) {
		case "Play":
			titleScreen.HideScreen(null);
			bikeSelectScreen.ShowScreen(null);
			break;
		case "Sound":
			soundControl.SetSoundMuted(!soundControl.soundIsMuted);
			break;
		case "Achievements":
			AVGooglePlayInterface.ShowAchievements();
			break;
		case "Leaderboards":
			AVGooglePlayInterface.ShowLeaderboards();
			break;
		case "SignIn":
			LoginToGooglePlay();
			break;
		}
	}
}

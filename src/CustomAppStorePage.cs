using UnityEngine;

// The store page the back key opens from the game's screens; its Quit button ends the game and
// any other button closes the page.
public class CustomAppStorePage : AVButtonHandler {
	public SoundController soundControl;

	public void ShowQuitAppStore() {
		gameObject.SetActive(true);
		AVAndroidInterface.CustomAppStore.ShowQuitAppStore(AVAppConstants.AndroidPackageName, AVAppConstants.CompileForAmazonAppStore);
	}

	public void HideStore() {
		AVAndroidInterface.CustomAppStore.HideAppStore();
		gameObject.SetActive(false);
	}

	public override void MouseUp(string buttonName) {
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);

		if (buttonName == "Quit") {
			AVAndroidInterface.CustomAppStore.EndGameActivity();
		} else {
			HideStore();
		}
	}
}

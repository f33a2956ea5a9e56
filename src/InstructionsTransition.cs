/*
 * Shows the instructions screen and stores the level parameter; hiding the screen also hides the
 * banner ad.
 */
using UnityEngine;

public class InstructionsTransition : ScreenTransition {
	public AdvertHandler bannerHandler;
	public string levelToLoad = "1";

	public override void ShowScreen(string param) {
		backButton.objectToShow = toShowOnBack;
        backButton.objectToHide = gameObject;

		levelToLoad = param;
		gameObject.SetActive (true);
	}

	public override void HideScreen(string param) {
		bannerHandler.HideBannerAd();
		gameObject.SetActive (false);
	}
}

/*
 * Works as a one-shot action when enabled. It unpauses time, closes the level through LevelControl
 * and GameTransition.HideScreen, switches to menu music and the bottom banner, and releases the
 * camera follow. It then shows level select and disables itself, so it can be enabled again.
 */
using UnityEngine;

public class LevelBackHandler : MonoBehaviour {
	public GameTransition levelScene;
	public LevelControl levelControl;
	public ScreenTransition levelSelect;
	public AdvertHandler bannerHandler;
	public GameObject endLevelScreen;
	public GameObject pauseLayer;

	void OnEnable() {
		Time.timeScale = 1;
		pauseLayer.SetActive(false);

		levelControl.ContinueFromEndLevel ();
		SoundController.Instance.PlayMenuMusic ();
		bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigBottomCenter);
		gameObject.SetActive(false);
		levelScene.HideScreen(null);
		endLevelScreen.SetActive (false);
		Camera.main.GetComponent<CameraFollow2D>().SetFollowTarget(false, true);
		levelSelect.ShowScreen (null);
	}
}

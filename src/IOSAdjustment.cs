/*
 * Holds inspector references to HUD anchors, end-level ad and menu transforms and HUD elements;
 * neither Start nor SetDeviceIsIPad does any work with them.
 */
using UnityEngine;

public class IOSAdjustment : MonoBehaviour {
	public Transform levelHudAnchorTL;
	public Transform levelHudAnchorBL;
	public Transform levelHudAnchorBR;

	public Transform topEndAd;
	public Transform bottomEndAd;

	public Transform endLevelCompleteMenu;
	public Transform endLevelFailedMenu;
	public tk2dSprite endLevelPanel;
	public Transform endLevelDarkLayer;

	public Transform hudScoreHealth;
	public Transform hudLives;
	public Transform hudPauseButton;

	// Use this for initialization
	void Start () {

	}

	private void SetDeviceIsIPad() {

	}
}

/*
 * Asks AVHouseAdManager for the ad XML at start, purging its cache if the flag is set, and shows
 * or hides both ads together.
 */
using UnityEngine;

public class HouseAdHandler : MonoBehaviour {
	public DynamicAds adOne;
	public GameObject adTwo;

	public bool PurgeAdvertCache;

	// Use this for initialization
	void Start () {
        AVHouseAdManager.Manager.GetXMLFromServer(PurgeAdvertCache);
		adTwo.SetActive(false);
	}

	public void ShowHouseAd() {
		adOne.ShowIfLoaded();
		adTwo.SetActive(true);
	}

	public void HideHouseAd() {
		adOne.Hide();
		adTwo.SetActive(false);
	}
}

using UnityEngine;

// A pickup of the level. The bike's pickup collider (tagged "Player") collects it: the pickup
// hides (its object turns off) and LevelControl, polling HasRewardToCollect, gets its reward once.
public class LevelObject : MonoBehaviour {
	private ePickupTypes pickupType;
	private ePickupTypes reward;

	public void SetTypeString(string type) {
		switch (type) {
		case "coin.png":
			pickupType = ePickupTypes.ePickupCoin;
			break;
		case "health.png":
			pickupType = ePickupTypes.ePickupHealth;
			break;
		case "mine.png":
			pickupType = ePickupTypes.ePickupMine;
			break;
		}
	}

	void OnTriggerEnter(Collider other) {
		// A turned-off object gets no more triggers, so it is collected once until ResetObject.
		if (other.gameObject.tag == "Player") {
			reward = pickupType;
			gameObject.SetActive(false);
		}
	}

	public ePickupTypes HasRewardToCollect() {
		ePickupTypes collected = reward;
		reward = ePickupTypes.ePickupNoPickup;
		return collected;
	}

	public void ResetObject() {
		reward = ePickupTypes.ePickupNoPickup;
		gameObject.SetActive(true);
	}
}

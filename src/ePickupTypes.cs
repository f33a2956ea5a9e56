// What a collected pickup gives the player.
public enum ePickupTypes
{
	ePickupNoPickup,
	ePickupCoin,
	ePickupHealth,
	ePickupMine
}

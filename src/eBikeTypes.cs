// The five bikes by their index, as in GameDataCache.BikeReferenceNames and Prefabs/Bikes/Bike<n>.
public enum eBikeTypes
{
	eBikeArmyAtv = 0,
	eRockBike = 4,
	eBikeQuadGreen = 4
}

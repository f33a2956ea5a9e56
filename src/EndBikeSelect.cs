/*
 * Bike choice screen shown between a finished level and the next one. ShowWithNextLevel records
 * the level and highlights the current bike. A tap then either starts that level with an unlocked
 * bike or offers the locked bike for purchase, blocking input until the purchase popup closes.
 */
using UnityEngine;

public class EndBikeSelect : AVButtonHandler {

	public GameDataCache gameDataCache;
	public SoundController soundControl;
	public AdvertHandler bannerHandler;
	public GameTransition gameTransition;
	public ScreenTransition endBikeObject;
	public Transform[] bikeTransforms;
	public Transform glowObj;
	
	float awakeTime;
	int activeSelection;
	
	bool enabledBikeSelect = true;
	
	string nextLevelToLoad = string.Empty;

	void OnEnable()
	{
		awakeTime = Time.time;
	}
	
	public void ShowWithNextLevel(string nextLevel)
	{
		enabledBikeSelect = true;
		
		endBikeObject.gameObject.SetActive(true);
		
		nextLevelToLoad = nextLevel;	
		
		activeSelection = (int)GameDataCache.activeBike;
		
		if(bikeTransforms.Length > activeSelection)
		{
			glowObj.localPosition = new Vector3(bikeTransforms[activeSelection].localPosition.x, bikeTransforms[activeSelection].localPosition.y, glowObj.localPosition.z);
		}
	}
	
	public override void MouseUp (string buttonName)
	{
		if(!enabledBikeSelect)
			return;
		
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);
		
		// Numbered buttons map to bike indices by their first character, so "1..." is bike 0 and
		// "3..." is bike 2; the next button reuses the current selection instead.
		int buttonIndex = buttonName[0] - '1';
		
		if(buttonName == "NextButton")
		{
			buttonIndex = activeSelection;
		}
		
		if(gameDataCache.IsBikeUnlocked(buttonIndex))
		{
			GameDataCache.activeBike = (eBikeTypes)buttonIndex;
			
			endBikeObject.gameObject.SetActive(false);
			
			bannerHandler.ShowBannerWithConfig(AVAdPositionConfiguration.eAdConfigTopRight);
			
			gameTransition.StartNextLevel(nextLevelToLoad);
		}
		else
		{
			// Ignores further taps until the purchase popup's callback re-enables the screen.
			enabledBikeSelect = false;
			
			BikeSelector.AttemptToPurchaseBike(buttonIndex,delegate(){
				//popup ready to hide, lets reenable the interface
				enabledBikeSelect = true;
			},false);
			
		}
	}
}

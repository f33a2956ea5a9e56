/*
 * Handles the bike choice buttons. A button whose name starts with a digit picks bike digit minus
 * one: if that bike is unlocked it becomes active and the screens switch, and otherwise a purchase
 * is offered. The static purchase methods show a confirm box and send a store request. When
 * AVMsgBox.hide next fires, they run the caller's callback.
 */
using UnityEngine;

public class BikeSelector : AVButtonHandler 
{
	public GameDataCache gameDataCache;
	public SoundController soundControl;
	
	public ScreenTransition screenToShow;
	public ScreenTransition screenToHide;
	
	public static IAPPopupClosedCallback popupCallback;
	
	public delegate void IAPPopupClosedCallback();

	/// <summary>
	/// This blocks further taps while a purchase prompt is open. It is turned back on by the
	/// callback or by OnEnable.
	/// </summary>
	private bool enabledBikeSelect = true;
	
	void OnEnable()
	{
		enabledBikeSelect = true;
	}
	
	public override void MouseUp(string buttonName)
	{
		if(!enabledBikeSelect)
			return;
		
		soundControl.PlayClipImmediatley(SoundController.ClipName.click);
		
		if(buttonName == "NextButton")
		{
			return;
		}
		
		// For example, a name starting with "3" gives '3' - '1' = 2.
		int bikeindex = buttonName[0] - '1';
		
		Debug.Log(buttonName);
		Debug.Log(bikeindex);
		
		if(gameDataCache.IsBikeUnlocked(bikeindex))
		{
			GameDataCache.activeBike = (eBikeTypes)bikeindex;
			
			screenToHide.HideScreen(null);
			screenToShow.ShowScreen(null);
		}
		else
		{
			enabledBikeSelect = false;
			AttemptToPurchaseBike(bikeindex, delegate()
			                      {
				enabledBikeSelect = true;
			});
		}
	}
	
	public static void AttemptToPurchaseBike(int index, IAPPopupClosedCallback callback, bool skipPrompt = false)
	{
		if(skipPrompt)
		{
			RequestPurchase(index, callback);
			return;
		}
		
		AVMsgBox.Show("Bike Locked", "Would you like to unlock " + GameDataCache.BikeReferenceNames[index] + "?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response) 
		              {
			if(response == AVMsgBoxResponse.YES)
			{
				RequestPurchase(index, callback);
			}
			else if(callback != null)
			{
				callback();
			}
		});
	}

	private static void RequestPurchase(int index, IAPPopupClosedCallback callback)
	{
		AVInAppID inAppId = AVInAppUnity.Instance.GetInAppWithReferenceName(GameDataCache.BikeReferenceNames[index]);
		
		Debug.Log("Attemping to purchase bike with id: " + (inAppId == null ? "null" : inAppId.AndroidID));
		
		if(inAppId != null)
		{
			// The handler unsubscribes itself in IAPPopupClosed, so it fires once per request.
			// popupCallback is a single static slot, and a newer request overwrites it.
			AVMsgBox.hide += IAPPopupClosed;
			popupCallback = callback;
			
			AVInAppUnity.Instance.RequestPurchase(inAppId);
		}
		else if(callback != null)
			callback();
	}
	
	private static void IAPPopupClosed()
	{
		Debug.Log("Pop up closed");
		AVMsgBox.hide -= IAPPopupClosed;
		if(popupCallback != null)
		{
			popupCallback();
		}
	}
}

/*
 * Asks whether to buy the eRockBike bike. A yes goes into BikeSelector's flow, which shows its own
 * confirm box because skipPrompt stays false. popupDel runs after that flow ends, or right away on
 * a no.
 */
using UnityEngine;

public class BuyBetterBikePopup 
{
	public delegate void BikePopupClosed();
	
	public static void ShowBuyBikePrompt(BikePopupClosed popupDel)
	{
		AVMsgBox.Show("New Bike", "Would you like to buy the faster and more powerful " + GameDataCache.BikeReferenceNames[(int)eBikeTypes.eRockBike] + " Bike?", AVMsgBoxType.YES_NO, delegate(AVMsgBoxResponse response) 
		              {
			if(response == AVMsgBoxResponse.YES)
			{
				BikeSelector.AttemptToPurchaseBike((int)eBikeTypes.eRockBike, delegate()
				                                   {
					if(popupDel != null)
						popupDel();
				});
			}
			else
			{
				if(popupDel != null)
					popupDel();
			}
		});
	}
}

/*
 * In-app purchasing on web builds: every override is empty, so purchase requests, restores, price
 * requests, failures and received data have no effect.
 */
using UnityEngine;

public class AVInAppUnityWeb : AVInAppUnity
{
    public override void RequestPurchase(AVInAppID id)
    {
        
	}

    public override void RestorePurchases()
    {
        
	}

    public override void PurchaseFailed(string message)
    {
        
	}

    public override void OnPurchaseDataReceived(string data)
    {
        
	}

    public override void RequestPurchasePrices()
    {
        
	}
}

/*
 * The iOS in-app purchase component does nothing when asked to purchase, restore, handle failures,
 * read purchase data or fetch prices. Its only active path is a dismissed purchase, which is
 * reported to the base class as a failure.
 */
using UnityEngine;

public class AVInAppUnityIOS : AVInAppUnity
{
    public void Awake()
    {
        // Renames the GameObject on Awake so that messages sent to the name "AVInAppUnity" reach
        // this component.
        this.name = "AVInAppUnity";
    }

    public override void RequestPurchase(AVInAppID id)
    {
    }

    public override void RestorePurchases()
    {
    }

    public void PurchaseNotification(string message)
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

    public void PurchaseDismissed(string ident)
    {
        // A dismissal is reported as a failure with a null message.
        OnPurchaseFailed(null);
    }



}

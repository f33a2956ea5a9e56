/*
 * Drives the Android store through AVAndroidInterface.InAppBilling, picking the Amazon or the
 * Google Play calls by the compile-time constant CompileForAmazonAppStore. Awake registers each
 * item's SKU with its consumable flag before any request is made, and for Google Play it also sets
 * the encoded public key. The store answers by message, and OnPurchaseDataReceived matches the SKU
 * against that same store's IDs to grant the item and thank the buyer.
 */
using UnityEngine;

public class AVInAppUnityAndroid : AVInAppUnity
{
    const bool amazon = AVAppConstants.CompileForAmazonAppStore;

    void Awake()
    {
        if (!amazon)
            AVAndroidInterface.InAppBilling.SetEncodedPublicKey(AVAppConstants.AndroidIapEncodedKey);

        foreach (AVInAppID id in AVAppConstants.InAppPurchases)
        {
            if (amazon)
                AVAndroidInterface.InAppBilling.AmazonAddSkuKey(id.AmazonID, id.isConsumable);
            else
                AVAndroidInterface.InAppBilling.AddSkuKey(id.AndroidID, id.isConsumable);
        }
    }

    static string Sku(AVInAppID id)
    {
        return amazon ? id.AmazonID : id.AndroidID;
    }

    public override void RequestPurchase(AVInAppID id)
    {
        if (amazon)
            AVAndroidInterface.InAppBilling.AmazonRequestPurchase(id.AmazonID);
        else
            AVAndroidInterface.InAppBilling.RequestPurchase(id.AndroidID);
    }

    // The store answers OnPurchaseDataReceived for each SKU already paid for.
    public override void RestorePurchases()
    {
        AVAndroidInterface.InAppBilling.RestorePurchases();
    }

    public override void RequestPurchasePrices()
    {
        if (amazon)
            AVAndroidInterface.InAppBilling.AmazonRequestPurchasePrices();
        else
            AVAndroidInterface.InAppBilling.RequestPurchasePrices();
    }

    public override void PurchaseFailed(string message)
    {
        OnPurchaseFailed(message);
    }

    // From the store: a SKU bought or restored.
    public override void OnPurchaseDataReceived(string sku)
    {
        foreach (AVInAppID id in AVAppConstants.InAppPurchases)
        {
            // Sku gives the ID of the store Awake registered, so a SKU that matches no item shows
            // nothing and grants nothing. Only the first matching item is granted.
            if (Sku(id) == sku)
            {
                id.OnBought();
                AVMsgBox.Show("Thank You", "The " + id.Display + " is now unlocked!");
                return;
            }
        }
    }
}

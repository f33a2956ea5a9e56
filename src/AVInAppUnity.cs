/*
 * Gives the game one in-app store object, made on first use of Instance as a GameObject named
 * AVInAppUnity. That object carries the Android subclass on Android and the web subclass on any
 * other platform. Subclasses send purchase, restore and price requests to their store and take its
 * answers through PurchaseFailed and OnPurchaseDataReceived. The shared helpers find an item by
 * name and show the failure box.
 */
using UnityEngine;

public abstract class AVInAppUnity : MonoBehaviour
{
    static AVInAppUnity instance;

    // The store answers by message to the object named AVInAppUnity.
    public static AVInAppUnity Instance
    {
        get
        {
            if (instance == null)
            {
                GameObject go = new GameObject("AVInAppUnity");
                if (Application.platform == RuntimePlatform.Android)
                    instance = go.AddComponent<AVInAppUnityAndroid>();
                else
                    instance = go.AddComponent<AVInAppUnityWeb>();
            }
            return instance;
        }
    }

    public abstract void RequestPurchase(AVInAppID id);

    public abstract void RestorePurchases();

    public abstract void PurchaseFailed(string message);

    public abstract void OnPurchaseDataReceived(string data);

    public abstract void RequestPurchasePrices();

    public AVInAppID GetInAppWithReferenceName(string name)
    {
        // Returns the first item whose Name matches exactly, or null when none does.
        foreach (AVInAppID id in AVAppConstants.InAppPurchases)
        {
            if (id.Name == name)
                return id;
        }
        return null;
    }

    // message is null when the buyer dismissed the store.
    protected void OnPurchaseFailed(string message)
    {
        AVMsgBox.Show("Purchase Failed", message ?? "The purchase was not completed.");
    }
}

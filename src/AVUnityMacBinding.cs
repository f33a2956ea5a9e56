/*
 * Mac native binding whose calls for alerts, purchases, restores, test purchases and flushing
 * purchases all do nothing.
 */
using UnityEngine;


public class AVUnityMacBinding {

    public static void ShowAlert(string title, string message) {}
    public static void RequestInAppPurchase(string purchaseID) { }
    public static void RequestRestorePurchases() { }
    public static void RequestTestPurchase(string id) { }
    public static void FlushPurchases() { }
}

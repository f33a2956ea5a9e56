/*
 * Connects GetJar coin purchases to the GetJar Android Unity SDK. Awake creates the SDK context
 * and its helper objects only if the device is online, and on Android starts an async user check.
 * The SDK sends its results back as Unity messages to this GameObject's name, aimed at
 * EnsureUserReciever and ShowPageReciever. MakePurchase sets up the page with a ProductList entry
 * and shows it. A successful purchase reaches onRecieveResult through ShowPageReciever, and
 * OnApplicationQuit disposes the helpers.
 */
using System.Xml.Serialization;
using UnityEngine;

public class AVGetJarManagerAndroid : AVGetJarManager
{
    /// <summary>
    /// These stay null unless the device was online when Awake ran.
    /// </summary>
    GetJar.Android.SDK.Unity.GetJarContext _getJarContext = null;
    GetJar.Android.SDK.Unity.UserAuth _userAuth = null;
    GetJar.Android.SDK.Unity.GetJarPage _getJarPage = null;
    GetJar.Android.SDK.Unity.GetJarLocalization _localization = null;
    GetJar.Android.SDK.Unity.Licensing _licensing = null;

    static string _applicationToken = "YOUR_GETJAR_APPLICATION_TOKEN";
    static string _encryptionKey = "YOUR_GETJAR_ENCRYPTION_KEY";

    void Awake()
    {
        // create a GetJarContext to store some vitals for later
        // use
        if (AVAndroidInterface.isOnline())
        {
            this._getJarContext = GetJar.Android.SDK.Unity.GetJarManager.CreateContext(_applicationToken, _encryptionKey);

            this._getJarPage = new GetJar.Android.SDK.Unity.GetJarPage(this._getJarContext);
            this._localization = new GetJar.Android.SDK.Unity.GetJarLocalization(this._getJarContext);
            this._licensing = new GetJar.Android.SDK.Unity.Licensing(this._getJarContext);
            this._userAuth = new GetJar.Android.SDK.Unity.UserAuth(this._getJarContext);

            if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
            {
                // The method is named as a string, so renaming EnsureUserReciever would silently
                // stop the callback arriving.
                this._userAuth.EnsureUserAsync("User Auth", this.name, "EnsureUserReciever");
            }
        }
    }

    void OnApplicationQuit()
    {
        // dispose of GetJar's objects
        if (AVAndroidInterface.isOnline())
        {
            // Each object is checked because the objects exist only if Awake found the device
            // online.
            if (this._userAuth != null)
            {
                this._userAuth.Dispose();
            }

            if (this._getJarPage != null)
            {
                this._getJarPage.Dispose();
            }

            if (this._localization != null)
            {
                this._localization.Dispose();
            }

            if (this._licensing != null)
            {
                this._licensing.Dispose();
            }
        }
    }

    public override void MakePurchase(int index)
    {
        // An index of -1 is ignored without any message.
        if (index == -1)
            return;
        if (AVAndroidInterface.isOnline())
        {
            // ProductList is indexed directly, so an index outside the list throws.
            GetJarProduct product = ProductList[index];

            this._getJarPage.SetConsumableProduct(product.ProductID, product.ProductName, product.ProductDescription, product.ProductCostInGetJarCoins);
            // The result comes back later as a JSON string passed to ShowPageReciever, matched by
            // name.
            this._getJarPage.ShowPageAsync(this.name, "ShowPageReciever");
        }
        else
        {
            AVMsgBox.Show("No Internet Connection!", "Please enable an internet connection to exchange your GetJar coins for in-game gold!");
        }
    }

    public void EnsureUserReciever(string userJson)
    {
        // After EnsureUserAsync, userJson will contain the relevant user
        // information of the device
        if (AVAndroidInterface.isOnline())
        {
            // A null or empty reply asks for the user again. There is no limit, so every empty
            // reply triggers another request.
            if (string.IsNullOrEmpty(userJson))
            {
                // re-request a new user and end before continuing
                this._userAuth.EnsureUserAsync("User Auth", this.name, "EnsureUserReciever");
                return;
            }
        }
    }

    public void ShowPageReciever(string responseJson)
    {
        if (AVAndroidInterface.isOnline())
        {
            GetJar.Android.SDK.Unity.Response.Response response = GetJar.Android.SDK.Unity.Response.Response.GetInstance(responseJson);
            // GetInstance yields null for response JSON it does not recognize; this is logged and
            // ignored.
            if (response == null)
            {
                Debug.LogError("GETJAR: ShowPageReceiver() Unrecognized Response type!");
                return;
            }

            // A close needs no action. Response types other than close and purchase success also
            // fall through and do nothing.
            if (response is GetJar.Android.SDK.Unity.Response.CloseResponse)
            {
                // good-bye
            }
            else if (response is GetJar.Android.SDK.Unity.Response.PurchaseSucceededResponse)
            {
                // get the product
                GetJar.Android.SDK.Unity.Response.PurchaseSucceededResponse purchaseResponse = (GetJar.Android.SDK.Unity.Response.PurchaseSucceededResponse)response;
                
				// Only the product ID is passed on; the base class's onRecieveResult decides what
				// the purchase grants.
				this.onRecieveResult(purchaseResponse.productId);
            }
        }
    }
}

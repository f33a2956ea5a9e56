using UnityEngine;

public class AVHouseAdInterface
{
    // A web address opens in the browser; a package name opens its store page.
    public static void OpenHouseAdUrl(string url, string slotName)
    {
        if (url.StartsWith("http"))
            Application.OpenURL(url);
        else if (AVAppConstants.CompileForAmazonAppStore)
            AVAndroidInterface.HouseAds.ShowAmazonAppLink(url);
        else
            AVAndroidInterface.HouseAds.ShowAppLinkInMarketPlaceWithReferral(url, AVAppConstants.appReferralName, slotName);
    }
}

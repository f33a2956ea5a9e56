using UnityEngine;

/// <summary>
/// One instance, created on first use.
/// </summary>
public class AVAdMobManager
{
    static AVAdMobManager instance;

    public static AVAdMobManager Instance
    {
        get
        {
            if (instance == null)
                instance = new AVAdMobManager();
            return instance;
        }
    }

    bool keySet;
    AVAdPositionConfiguration lastConfig;

    public void ShowBannerWithConfiguration(AVAdPositionConfiguration config)
    {
        // The key is sent once, before the first banner. Later calls reuse it.
        if (!keySet)
        {
            AVAndroidInterface.AdMob.SetKey(AVAppConstants.CompileForAmazonAppStore ? AVAppConstants.AmazonAdMobKey : AVAppConstants.AndroidAdMobKey);
            keySet = true;
        }

        lastConfig = config;
        // The enum goes to the host as its int, so its order matters.
        AVAndroidInterface.AdMob.SetBannerAdConfiguration((int)config);
        AVAndroidInterface.AdMob.LoadNewAdvert();
    }

    // Shows the banner again where it last was.
    public void ShowBanner()
    {
        // Before any banner is shown, lastConfig is the enum's first value, top right. The key is
        // still set on this first call.
        ShowBannerWithConfiguration(lastConfig);
    }

    public void HideBanner()
    {
        AVAndroidInterface.AdMob.HideAdvert();
    }

    public void CreateAdMobInterstitials()
    {
        AVAndroidInterface.AdMob.CreateAdMobInterstitialsWithKey(AVAppConstants.CompileForAmazonAppStore ? AVAppConstants.AmazonAdMobInterstitialKey : AVAppConstants.AndroidAdMobInterstitialKey);
    }

    public bool IsAdMobInterstitialReady()
    {
        return AVAndroidInterface.AdMob.IsAdMobInterstitialReady();
    }

    public void ShowAbMobIntersitial()
    {
        AVAndroidInterface.AdMob.ShowAbMobIntersitial();
    }
}

/*
 * Runs AdMob ads. On start it creates interstitials, shows a bottom-center banner, and polls until
 * an interstitial is ready. bannerShowing records whether this script showed a banner, so repeat
 * show or hide calls are skipped.
 */
using UnityEngine;
using System.Collections;

public class AdvertHandler : MonoBehaviour 
{
	private bool bannerShowing;
	private int startInterstitialAttempts;
	void Start () 
	{
		AVAdMobManager.Instance.CreateAdMobInterstitials();
		
		ShowBanner();
		
		StartCoroutine(ShowInterstitialOnStart());
	}
	
	/// <summary>
	/// Each attempt waits one second. After six checks with no interstitial ready, it gives up
	/// without showing one.
	/// </summary>
	IEnumerator ShowInterstitialOnStart()
	{
		yield return new WaitForSeconds(1f);
		
		startInterstitialAttempts ++;
		if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
		{
			AVAdMobManager.Instance.ShowAbMobIntersitial();
		}
		else if(startInterstitialAttempts < 6)
		{
			StartCoroutine(ShowInterstitialOnStart());
		}
	}
	
	public void ShowBanner()
	{
		if(!bannerShowing)
		{
			bannerShowing = true;
			AVAdMobManager.Instance.ShowBannerWithConfiguration(AVAdPositionConfiguration.eAdConfigBottomCenter);
		}
	}
	
	/// <summary>
	/// If a banner is already showing, it is hidden first so it can reappear in the new position.
	/// </summary>
	public void ShowBannerWithConfig(AVAdPositionConfiguration config)
	{
		if(bannerShowing)
		{
			HideBannerAd();
		}
		
		bannerShowing = true;
		AVAdMobManager.Instance.ShowBannerWithConfiguration(config);
	}
	
	public void HideBannerAd()
	{
		if(bannerShowing)
		{
			bannerShowing = false;
			AVAdMobManager.Instance.HideBanner();
		}
	}
	
	public bool ShowInterstitialAd()
	{
		if(AVAdMobManager.Instance.IsAdMobInterstitialReady())
		{
			AVAdMobManager.Instance.ShowAbMobIntersitial();
			return true;
		}
		return false;
	}
}

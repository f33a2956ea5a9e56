// Stand-in for the Android device: AVUnityActivity (the Java host) and its services, reached through AndroidJNI.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AndroidDevice
{
	public const string Class = "com/torriro/rexracer/AVUnityActivity";

	// The activity's methods by JNI signature ($ = Ljava/lang/String;).
	static readonly string[] table =
	{
		"()V twitterLogin showSystemUI hideSystemUI ShowMoreGamesInMarketPlace DisplayAdmobAd HideAdmobAd ShowIntersitial HideCustomAppStore StopActivity GoogleAnalyticsDispatch GooglePlaySignIn GooglePlaySignOut GooglePlayShowAchievements GooglePlayShowLeaderboards facebookLogin facebookGetScores facebookSendAchievementBatch facebookRequestPublishPermissions restorePurchases requestPurchasePrices RequestAmazonInAppPurchasePrices",
		"()Z isOnline isAndroidFourPointThree twitterIsLoggedIn IsInterstitialReady GooglePlayIsAvailable GooglePlayIsSignedIn facebookIsLoggedIn facebookHasPublishPermissions",
		"()I GetAdmobAdHeight",
		"()$ facebookGetUserID",
		"($)V twitterPostMessage showBigAdvert SetupDynamicAdsWithUrl ShowAppLinkInMarketPlace ShowAmazonAppLink SetupAdvertsWithKey CreateInterstitialWithKey GoogleAnalyticsSendScreen GooglePlayUnlockAchievement GooglePlayShowLeaderboard FlurryLogEvent FlurryStartTimedEvent FlurryEndTimedEvent facebookPostMessage facebookAddAchievement SetEncodedPublicKey requestPurchase RequestAmazonInAppPurchase",
		"($$)V showRateQuestion RegisterPushNotificationWithSenderId",
		"($$$)V ShowAppLinkInMarketPlaceWithReferral FlurryTrackEventOneParam",
		"($$$$$)V FlurryTrackEventTwoParam",
		"($Z)V PreloadCustomAppStore ShowMoreGamesAppStore ShowBackButtonAppStore AddSkuKey AddAmazonSkuKey",
		"($$$J)V GoogleAnalyticsTrackEvent",
		"($$JI)V CreateLocalNotification",
		"($F)V GooglePlayUpdateLeaderboard",
		"(Z)V SetUsingAmazonAds",
		"(I)V SetBannerAdConfiguration facebookPostScore facebookRequestMissionCompletedAction",
	};
	static readonly Dictionary<string, string> methods = new();

	static AndroidDevice()
	{
		foreach (string line in table)
		{
			string[] w = line.Split(' ');
			for (int n = 1; n < w.Length; n++) methods[w[n]] = w[0].Replace("$", "Ljava/lang/String;");
		}
	}

	// Test-only: the store accepts payments. The store's record of paid SKUs outlives Reset.
	public static bool AcceptPayments;
	public static HashSet<string> PaidSkus = new();
	public static List<string> Calls = new();
	static bool signedIn, interstitialReady;
	static int tokens;

	public static void Reset()
	{
		Calls.Clear();
		signedIn = interstitialReady = AcceptPayments = false;
		GetJar.Android.SDK.Unity.GetJarManager.AcceptExchange = false;
	}

	internal static bool Has(string name, string sig) => methods.TryGetValue(name, out string s) && s == sig;

	internal static void Record(string tag, string call)
	{
		Host.Print($"[{tag}] {call}");
		Calls.Add(call);
	}

	static void Send(string objectName, string method, string arg) => Host.SendMessageTo(objectName, method, arg);

	/// <summary>
	/// Each call here only logs itself and answers with set values. For example, isOnline and
	/// GooglePlayIsAvailable always give true, while a real device can be offline or lack Google
	/// Play.
	/// </summary>
	internal static object Call(string name, string sig, jvalue[] a)
	{
		var args = new List<string>();
		for (int c = 1, k = 0; sig[c] != ')'; c++, k++)
		{
			jvalue v = a[k];
			switch (sig[c])
			{
				case 'Z': args.Add(v.z ? "true" : "false"); break;
				case 'I': args.Add(v.i.ToString(CultureInfo.InvariantCulture)); break;
				case 'J': args.Add(v.j.ToString(CultureInfo.InvariantCulture)); break;
				case 'F': args.Add(v.f.ToString(CultureInfo.InvariantCulture)); break;
				case 'D': args.Add(v.d.ToString(CultureInfo.InvariantCulture)); break;
				default: args.Add(AndroidJNI.Get(v.l) as string ?? "null"); c = sig.IndexOf(';', c); break;
			}
		}
		Record("android", $"{name}({string.Join(", ", args)})");
		switch (name)
		{
			case "isOnline": case "GooglePlayIsAvailable": return true;
			case "GetAdmobAdHeight": return 50;
			case "IsInterstitialReady": return interstitialReady;
			case "GooglePlayIsSignedIn": return signedIn;
			case "facebookGetUserID": return "";
			case "CreateInterstitialWithKey": interstitialReady = true; break;
			// Sign-in here always succeeds at once and reports "true" with no prompt, whereas on a
			// device the player can cancel it or it can fail.
			case "GooglePlaySignIn": signedIn = true; Send("AVGooglePlayInterface", "OnSignInResult", "true"); break;
			case "GooglePlaySignOut": signedIn = false; break;
			case "requestPurchase":
				if (!AcceptPayments) Send("AVInAppUnity", "PurchaseFailed", "Payment declined");
				else
				{
					PaidSkus.Add(args[0]);
					Send("AVInAppUnity", "OnPurchaseDataReceived", args[0]);
				}
				break;
			case "restorePurchases":
				foreach (string sku in PaidSkus) Send("AVInAppUnity", "OnPurchaseDataReceived", sku);
				break;
			case "RegisterPushNotificationWithSenderId": Send("PushNotificationHandler", "GcmidRegistered", "token-" + ++tokens); break;
			case "StopActivity": Host.Later(Host.Quit); break;
		}
		return sig.EndsWith('Z') ? false : null;
	}
}

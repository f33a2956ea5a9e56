/*
 * Calls each public static method of AVAndroidInterface and its nested classes by reflection and
 * checks, through AndroidDevice.Calls, that exactly one call ending in the same arguments reaches
 * the activity. It then checks failures reported under Java's error names, the Twitter, rating and
 * GetJar paths on Android, and the speed bar, button and privacy policy behaviour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class BridgeTests : GameTest
{
	/// <summary>
	/// Returns the type and then every public nested type below it, each ahead of its own nested
	/// types, so the methods of AdMob, GooglePlay and deeper classes are called too.
	/// </summary>
	static IEnumerable<Type> Nested(Type t) => new[] { t }.Concat(t.GetNestedTypes().SelectMany(Nested));

	[Fact]
	public void EveryBridgeCallReachesTheActivityWithItsArgumentsAndAnswers()
	{
		foreach (MethodInfo m in Nested(typeof(AVAndroidInterface)).SelectMany(t => t.GetMethods(BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)))
		{
			// Arguments are chosen by type so that their text is easy to find: "s" plus the
			// parameter's position for a string, true, 7 for an int, 8000000000 (too big for an
			// int) for a long, and 1.5f for anything else.
			object[] args = m.GetParameters().Select((p, i) => p.ParameterType == typeof(string) ? "s" + i
				: p.ParameterType == typeof(bool) ? true : p.ParameterType == typeof(int) ? 7
				: p.ParameterType == typeof(long) ? 8000000000L : (object)1.5f).ToArray();
			AndroidDevice.Calls.Clear();
			m.Invoke(null, args);
			// bools are written in lowercase and all other values with the invariant culture, so a
			// (string, bool, float) method must record a call ending in "(s0, true, 1.5)" on any
			// machine culture.
			string sent = string.Join(", ", args.Select(a => a is bool ? "true" : FormattableString.Invariant($"{a}")));
			Assert.True(AndroidDevice.Calls.Count == 1 && AndroidDevice.Calls[0].EndsWith("(" + sent + ")"), m.DeclaringType + "." + m.Name + ": " + string.Join("; ", AndroidDevice.Calls));
		}
		Assert.True(AVAndroidInterface.isOnline());
		Assert.Equal(50, AVAndroidInterface.AdMob.GetAdHeight());
		Assert.True(AVAndroidInterface.AdMob.IsAdMobInterstitialReady());
		AVAndroidInterface.GooglePlay.SignOut();
		Assert.False(AVAndroidInterface.GooglePlay.IsSignedIn());
		AVAndroidInterface.GooglePlay.SignIn();
		Assert.True(AVAndroidInterface.GooglePlay.IsSignedIn());
		// Calls from the game thread release their references, or the VM's table overflows.
		for (int i = 0; i < 600; i++)
		{
			AVAndroidInterface.RateGame("Rex Racer", "com.torriro.rexracer");
			Assert.True(AVAndroidInterface.isOnline() && AVAndroidInterface.AdMob.GetAdHeight() == 50 && AVAndroidInterface.Facebook.User.GetUserID() != null);
		}
	}

	[Fact]
	public void BridgeCallToAWrongClassOrSignatureFailsAsJava()
	{
		// CallVoidFunction is private, so the test reaches it by reflection. ()V is the JNI
		// descriptor of a method that takes nothing and returns void, and the test expects it not
		// to match isOnline.
		MethodInfo call = typeof(AVAndroidInterface).GetMethod("CallVoidFunction", BindingFlags.NonPublic | BindingFlags.Static);
		// Invoke wraps whatever the method throws in a TargetInvocationException, so the Java
		// error name is read from InnerException.
		Exception e = Assert.Throws<TargetInvocationException>(() => call.Invoke(null, new object[] { "isOnline", "()V", null }));
		Assert.Contains("NoSuchMethodError", e.InnerException.Message);
		// activityID is static and the tests run one at a time, so the finally block restores
		// AVUnityActivity before any later test calls the bridge.
		AVAndroidInterface.activityID = "OtherActivity";
		try
		{
			Assert.Contains("NoClassDefFoundError", Assert.ThrowsAny<Exception>(() => AVAndroidInterface.isOnline()).Message);
		}
		finally { AVAndroidInterface.activityID = "AVUnityActivity"; }
	}

	[Fact]
	public void TwitterAndRatingOnAndroidReachTheActivity()
	{
		AVTwitterUnity twitter = new GameObject("Twitter").AddComponent<AVTwitterUnityAndroid>();
		AndroidDevice.Calls.Clear();
		twitter.Login();
		Assert.False(twitter.IsLoggedIn());
		twitter.PostMessage("Rex!");
		AVRatingsManager.Instance.AskToRate();
		Assert.Equal(new[] { "twitterLogin()", "twitterIsLoggedIn()", "twitterPostMessage(Rex!)", "showRateQuestion(Rex Racer, com.torriro.rexracer)" }, AndroidDevice.Calls);
	}

	[Fact]
	public void GetJarExchangeOpensThePageAndGrantsOnlyWhenAccepted()
	{
		int granted = 0;
		AVGetJarManager shop = new GameObject("GetJarShop").AddComponent<AVGetJarManagerAndroid>();
		shop.ProductList.Add(new GetJarProduct { ProductID = "gold", ProductName = "Gold", ProductDescription = "100 gold", ProductCostInGetJarCoins = 50, OnBought = () => granted++ });
		AndroidDevice.Calls.Clear();
		shop.MakePurchase(0);
		Do("wait 0.1");
		Assert.Equal(new[] { "GetJarPage.SetConsumableProduct(gold, Gold, 100 gold, 50)", "GetJarPage.ShowPageAsync(GetJarShop, ShowPageReciever)" },
			AndroidDevice.Calls.Where(c => c.StartsWith("GetJar")));
		Assert.Equal(0, granted);
		// AcceptExchange is static. Once it is set, the same purchase grants exactly once, and
		// index -1 below records no call and grants nothing.
		GetJar.Android.SDK.Unity.GetJarManager.AcceptExchange = true;
		shop.MakePurchase(0);
		Do("wait 0.1");
		Assert.Equal(1, granted);
		AndroidDevice.Calls.Clear();
		shop.MakePurchase(-1);
		Do("wait 0.1");
		Assert.Equal(1, granted);
		Assert.Empty(AndroidDevice.Calls);
	}

	[Fact]
	public void SpeedBarButtonEventsAndPrivacyPolicy()
	{
		SpeedBarHandler bar = new GameObject("SpeedBar").AddComponent<SpeedBarHandler>();
		bar.fillSprites = Enumerable.Range(0, 10).Select(i => new GameObject("Bar" + i).AddComponent<tk2dSprite>()).ToArray();
		// Each pair gives an index and how many of the ten sprites must show bar_fill after
		// SetActiveIndex, with the rest showing bar_empty; an index of -2 still expects 3.
		foreach ((int index, int full) in new[] { (-2, 3), (2, 8), (4, 10), (9, 0) })
		{
			bar.SetActiveIndex(index);
			Assert.Equal(full, bar.fillSprites.Count(s => s.spriteName == "bar_fill"));
			Assert.Equal(10 - full, bar.fillSprites.Count(s => s.spriteName == "bar_empty"));
		}

		ButtonEventHandler button = new GameObject("Button").AddComponent<ButtonEventHandler>();
		List<string> heard = new List<string>();
		button.onTouchUpInside += s => heard.Add("up " + (s == button));
		button.onTouchPress += (s, down) => heard.Add("press " + down);
		Host.Tap(button.gameObject);
		// One tap yields press down, then press up, then touch-up-inside with the button itself as
		// the sender.
		Assert.Equal(new[] { "press True", "press False", "up True" }, heard);

		string url = "[url] http://studio.example/privacy.php";
		Assert.DoesNotContain(url, Do("tap PrivacyPolicy"));
		Find("PrivacyPolicy").SetActive(true);
		Assert.Contains(url, Do("tap PrivacyPolicy"));
	}
}

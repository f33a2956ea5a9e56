/*
 * Checks how the game talks to the device host and the studio server: house-ad slots and their
 * store links, the stored ad feed used offline, analytics screens and events, and push-token
 * registration with local reminders. Server.Feed, HTTP_PROXY and the Data folder change what the
 * game fetches or keeps. Each is set before Restart so the next start sees that setup, and
 * restored afterwards so later tests don't inherit it.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class PlatformTests : GameTest
{
	const string Store = "ShowAppLinkInMarketPlaceWithReferral(";

	// Runs the commands with the studio server out of reach (HTTP_PROXY on a closed port).
	static void Offline(Action run)
	{
		string proxy = Environment.GetEnvironmentVariable("HTTP_PROXY");
		// Binding to port 0 lets the OS pick a free port, and stopping the listener at once leaves
		// that port closed. Requests sent through the proxy then fail. The earlier HTTP_PROXY
		// value, even null, is put back in finally.
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int port = ((IPEndPoint)closed.LocalEndpoint).Port;
		closed.Stop();
		Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + port);
		try { run(); }
		finally { Environment.SetEnvironmentVariable("HTTP_PROXY", proxy); }
	}

	// The results screen's house ad, shown after the last one is hidden, then tapped: what the tap printed.
	string NextAd()
	{
		HouseAdHandler ads = Find<HouseAdHandler>("HouseAds");
		// Hiding and then showing again advances the slot, so each call moves one slot on, as the
		// rotation test shows going from slot 1 to slot 2.
		ads.HideHouseAd();
		ads.ShowHouseAd();
		return Do("tap HouseAd");
	}

	[Fact]
	public void ResultsHouseAdTapOpensItsStorePageWithReferral()
	{
		PlayLevel("1");
		// These moves and the wait bring up the results screen, whose house ad the show command
		// then reports.
		Do("move 10 1", "move 20 1", "move 30 1", "move 40 1", "wait 2.5");
		Assert.Contains("[show] house ad", Do("show"));
		Assert.Contains(Store + "com.torriro.dinodash, rexracer, EndLevel1)", Do("tap HouseAd"));
		// A full-screen ad hides on the tap, moving to the next slot, and still opens the tapped ad.
		Find<DynamicAds>("HouseAd").isFullScreen = true;
		Assert.Contains(Store + "com.torriro.pandapilot, rexracer, EndLevel2)", NextAd());
		Assert.False(Find<MeshRenderer>("HouseAd").enabled);
	}

	[Fact]
	public void HouseAdSlotRotatesWrapsAndResumesAfterARestart()
	{
		Do("wait 0.2");
		// From a fresh start the first step lands on slot 2, and that slot number is saved under
		// avasp0.
		Assert.Contains(Store + "com.torriro.pandapilot, rexracer, EndLevel2)", NextAd());
		Assert.Equal(2, PlayerPrefs.GetInt("avasp0"));
		// After the restart the saved slot 2 is shown again, and one more step wraps to slot 1
		// instead of moving on to a third slot.
		Restart();
		Do("wait 0.2");
		Find<HouseAdHandler>("HouseAds").ShowHouseAd();
		Assert.Contains("pandapilot, rexracer, EndLevel2)", Do("tap HouseAd"));
		Assert.Contains("dinodash, rexracer, EndLevel1)", NextAd());
		Assert.Equal(1, PlayerPrefs.GetInt("avasp0"));
	}

	[Fact]
	public void HouseAdFallsBackWhenTheSlotPointsAtThisGameOrIsMissing()
	{
		// In this feed slot 2 points at this game's own page and slots 1 and 3 are absent. Every
		// tap must therefore open the fallback web URL or nothing. The feed is cleared in finally
		// once the restart has fetched it.
		Server.Feed = "<adverts><advert slot='EndLevel2' image='http://torriro.example/a/img/2.png' url='com.torriro.rexracer'/>"
			+ "<advert slot='EndLevelFallback' image='http://torriro.example/a/img/3.png' url='http://studio.example/more'/></adverts>";
		try
		{
			Restart();
			Do("wait 0.2");
		}
		finally { Server.Feed = null; }
		Find<HouseAdHandler>("HouseAds").ShowHouseAd();
		Assert.DoesNotContain("[url]", Do("tap HouseAd"));
		// Slot 2 is this game's own page; then slot 3 is missing, so slot 1, also missing.
		Assert.Contains("[url] http://studio.example/more", NextAd());
		Assert.Contains("[url] http://studio.example/more", NextAd());
		Assert.Equal(1, PlayerPrefs.GetInt("avasp0"));
		Assert.DoesNotContain(AndroidDevice.Calls, c => c.StartsWith(Store));
	}

	[Fact]
	public void KeptHouseAdFeedIsUsedWhenTheServerCannotBeReached()
	{
		// The first wait lets a normal start fetch and keep the feed; the offline restart must
		// then fall back to that kept copy.
		Do("wait 0.2");
		Offline(Restart);
		Do("wait 0.2");
		Assert.Contains("pandapilot, rexracer, EndLevel2)", NextAd());
	}

	[Fact]
	public void PageViewsAndEventsReachTheHostAndPauseOrQuitReportsTheLastScreen()
	{
		Assert.Contains("GoogleAnalyticsSendScreen(Title Screen)", AndroidDevice.Calls);
		PlayLevel("1");
		Assert.Contains("GoogleAnalyticsTrackEvent(Level Begun, Bike eBikeArmyAtv, Level 1, 0)", AndroidDevice.Calls);
		// A pause and a quit must each send the same Game Quit event naming the last screen,
		// followed by a dispatch. Calls is cleared each round so only that round's calls are
		// compared.
		foreach (Action leave in new Action[] { () => Host.Pause(true), Host.Quit })
		{
			AndroidDevice.Calls.Clear();
			leave();
			Assert.Equal(new[] { "GoogleAnalyticsTrackEvent(Game Quit, Screen: Game Scene, Level: 1, 0)", "GoogleAnalyticsDispatch()" },
				AndroidDevice.Calls.Where(c => c.StartsWith("GoogleAnalytics")));
		}
	}

	[Fact]
	public void PushTokenIsRegisteredUploadedAndRemindersSetOnPause()
	{
		Assert.Contains("RegisterPushNotificationWithSenderId(YOUR_GCM_SENDER_ID, http://push.studio.example/api)", AndroidDevice.Calls);
		Do("wait 0.2");
		string token = PlayerPrefs.GetString("GCMID_KEY");
		Assert.Contains(token, Server.Tokens);
		Assert.Equal(1, PlayerPrefs.GetInt("GCMID_ADDED"));
		AndroidDevice.Calls.Clear();
		Host.Pause(true);
		// Pausing schedules three reminders. The text after "!, " holds a delay of 86400000 times
		// 1, 2 and 3, followed by the same index.
		Assert.Equal(new[] { "86400000, 1)", "172800000, 2)", "259200000, 3)" },
			AndroidDevice.Calls.Where(c => c.StartsWith("CreateLocalNotification(Rex Racer, ")).Select(c => c.Split("!, ")[1]));
	}

	[Fact]
	public void UnconfirmedPushTokenIsUploadedOnTheNextStartAndAConfirmedOneIsNot()
	{
		// Deleting the data folder and starting offline gives a fresh token that never reached the
		// server. The next two online starts must each skip registration, and the token must be
		// uploaded exactly once over both.
		Directory.Delete(Data, true);
		Offline(() => { Restart(); Do("wait 0.2"); });
		string token = PlayerPrefs.GetString("GCMID_KEY");
		Assert.StartsWith("token-", token);
		Assert.DoesNotContain(token, Server.Tokens);
		for (int start = 0; start < 2; start++)
		{
			Restart();
			Do("wait 0.2");
			Assert.DoesNotContain(AndroidDevice.Calls, c => c.StartsWith("RegisterPush"));
			Assert.Single(Server.Tokens, token);
		}
	}
}

/*
 * Covers bike purchases and the AVMsgBox dialogs they raise. Box gives the title of the visible
 * dialog, or null when none is up. The AndroidDevice fake decides whether a requested purchase is
 * paid, through AcceptPayments and PaidSkus. Answering YES sends requestPurchase, and a bike opens
 * level select only once it is unlocked, including after Restart or a restore.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PurchaseTests : GameTest
{
	static bool Shown(string name) => Find(name).activeInHierarchy;

	static AVMsgBox Msg => Find<AVMsgBox>("AVMsgBox");

	static string Box => Msg.box.activeSelf ? Msg.titleText.text : null;

	[Fact]
	public void LockedBikeAsksAndAnUnpaidPurchaseLeavesItLocked()
	{
		Do("tap Play", "tap 3Bike");
		// Button 3Bike asks about product rexracerbike2; while that dialog is up, tapping 1Bike
		// does not leave bike select.
		Assert.Equal("Bike Locked", Box);
		Assert.True(Shown("YES") && Shown("NO") && !Shown("OK"));
		Do("tap 1Bike", "tap NO");
		Assert.Null(Box);
		Assert.True(Shown("BikeSelectScreen"));
		Assert.DoesNotContain("requestPurchase(rexracerbike2)", AndroidDevice.Calls);
		Do("tap 3Bike", "tap YES");
		Assert.Contains("requestPurchase(rexracerbike2)", AndroidDevice.Calls);
		Assert.Equal("Purchase Failed", Box);
		Do("tap 1Bike");
		Assert.True(Shown("BikeSelectScreen"));
		Do("tap OK", "tap 3Bike");
		Assert.Equal("Bike Locked", Box);
		Do("tap NO", "tap 1Bike");
		Assert.True(Shown("LevelSelectScreen"));
		Assert.Equal(eBikeTypes.eBikeArmyAtv, GameDataCache.activeBike);
		// A purchase callback that arrives without a matching payment must not unlock the bike.
		Do("message AVInAppUnity OnPurchaseDataReceived rexracerbike2");
		Assert.False(GameDataCache.Instance.IsBikeUnlocked(2));
	}

	[Fact]
	public void PaidBikeUnlocksAndStaysUnlockedAfterARestart()
	{
		AndroidDevice.AcceptPayments = true;
		Do("tap Play", "tap 3Bike", "tap YES");
		// Clearing PaidSkus means the unlock seen after Restart can only come from the game's own
		// saved state.
		AndroidDevice.PaidSkus.Clear();
		Assert.Equal("Thank You", Box);
		Do("tap OK", "tap 3Bike");
		Assert.True(Shown("LevelSelectScreen"));
		Assert.Equal(2, (int)GameDataCache.activeBike);
		Restart();
		Do("tap Play", "tap 3Bike");
		Assert.Null(Box);
		Assert.True(Shown("LevelSelectScreen"));
	}

	[Fact]
	public void RestoreUnlocksEachBikeThePlayerPaidFor()
	{
		AndroidDevice.PaidSkus.UnionWith(new[] { "rexracerbike2", "rexracerbike4" });
		Do("tap Restore");
		AndroidDevice.PaidSkus.Clear();
		Assert.Contains("restorePurchases()", AndroidDevice.Calls);
		Do("tap OK", "tap OK");
		Assert.Null(Box);
		GameDataCache data = GameDataCache.Instance;
		Assert.True(data.IsBikeUnlocked(2) && data.IsBikeUnlocked(4));
		Assert.False(data.IsBikeUnlocked(1) || data.IsBikeUnlocked(3));
		// 5Bike goes straight to level select because bike 4 was restored above.
		Do("tap Play", "tap 5Bike");
		Assert.True(Shown("LevelSelectScreen"));
	}

	[Fact]
	public void BoxesQueueAndHideFiresBeforeTheCallback()
	{
		List<string> order = new List<string>();
		// The handler records whether the box is still active when hide fires. The expected order
		// shows hide runs before the first box's callback, with the box already inactive.
		Action hidden = () => order.Add("hide " + Shown("MsgBox"));
		AVMsgBox.hide += hidden;
		try
		{
			AVMsgBox.Show("A", "a", AVMsgBoxType.YES_NO, r => order.Add("A " + r));
			AVMsgBox.Show("B", "b");
			// One frame is run so the first queued box is on screen before Box is read; the second
			// box, shown with no type, gets only an OK button.
			Host.Frame();
			Assert.Equal("A", Box);
			Do("tap NO");
			Assert.Equal("B", Box);
			Assert.True(Shown("OK") && !Shown("YES"));
			Do("tap OK");
			Assert.Null(Box);
			Assert.Equal(new[] { "hide False", "A NO", "hide False" }, order);
		}
		finally
		{
			AVMsgBox.hide -= hidden;
		}
	}
}

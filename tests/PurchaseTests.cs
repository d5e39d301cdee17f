using UnityEngine;
using Xunit;

public class PurchaseTests
{
	/// <summary>
	/// Starts from a finished save plus the given keys and opens the item tab. The one-second wait
	/// lets the tab settle before the first press.
	/// </summary>
	static Play Items(params (string, object)[] iSave)
	{
		var aPlay = new Play(Play.Finished(iSave));
		aPlay.ToShop();
		aPlay.Do("press Tab_Item", "wait 1");
		return aPlay;
	}

	/// <summary>
	/// Builds the two saved keys of one stored purchase answer. The index is zero-padded to three
	/// digits, so 2 gives "Products_Purchase_002_ID".
	/// </summary>
	static (string, object)[] Result(int iIndex, string iID, string iState) =>
		[($"Products_Purchase_{iIndex:000}_ID", iID), ($"Products_Purchase_{iIndex:000}_State", iState)];

	[Fact]
	public void BuyAsksRequestsAndShowsTheUnpaidAnswer()
	{
		var aPlay = Items();
		Assert.Contains("\"Purchase 10000 coins?\"", aPlay.Do("press 10000 coins", "press Buy", "screen"));
		// A second Buy while the first request is still pending is refused, not queued.
		Assert.Contains("\"A purchase is in progress.\"", aPlay.Do("press Yes", "press Buy", "screen"));
		// The store answer here is not a payment, so no coins are added and ad-free stays off.
		Assert.Contains("\"The purchase of 10000 coins was cancelled.\"", aPlay.Do("press OK", "wait 1", "screen"));
		Assert.Equal(0, Coin.Get());
		Assert.False(Game.IsReleaseAd());
	}

	[Fact]
	public void RefusesCoinsPastTheCapAndOwnedAdFree()
	{
		// The coin cap is 999999999. 999990000 + 10000 would overflow it, so the purchase is
		// refused up front.
		var aPlay = Items(("Coin_Count", 999990000), ("IsReleaseAd", 1));
		Assert.Contains("\"You cannot hold more coins.\"", aPlay.Do("press 10000 coins", "press Buy", "screen"));
		Assert.Contains("\"Already purchased.\"", aPlay.Do("press OK", "press No ads", "press Buy", "screen"));
		// 999989999 + 10000 lands exactly on the cap, so this one is allowed.
		aPlay = Items(("Coin_Count", 999989999));
		Assert.Contains("\"Purchase 10000 coins?\"", aPlay.Do("press 10000 coins", "press Buy", "screen"));
	}

	[Fact]
	public void RestoreAsksThenTheStoreRestoresNothing()
	{
		var aPlay = Items(("Coin_Count", 7));
		Assert.Contains("\"Restore purchases?\"", aPlay.Do("press Restore purchases", "press Buy", "screen"));
		string aOut = aPlay.Do("press Yes", "wait 1", "screen");
		Assert.Contains("[billing] restore requested", aOut);
		Assert.DoesNotContain("Dialog_", aOut);
		Assert.Equal(7, Coin.Get());
	}

	[Fact]
	public void SavedResultsAreAppliedAndShownOnceAtStart()
	{
		// Four answers, shown one dialog at a time in slot order. Coins: 20000 + 10000 - 10000 -
		// 10000 = 10000, and the ad-free refund turns ad-free off.
		var aPlay = new Play(Play.Finished([("Coin_Count", 20000), ("IsReleaseAd", 1), ("Products_PurchaseCount", 4),
			.. Result(0, "coin_10000", "Succeeded"), .. Result(1, "release_ad", "Refunded"),
			.. Result(2, "coin_10000", "Refunded"), .. Result(3, "coin_10000", "Refunded")]));
		Assert.Contains("\"You bought 10000 coins.\"", aPlay.Do("wait 5", "screen"));
		Assert.Contains("\"No ads was refunded.\"", aPlay.Do("press OK", "wait 1", "screen"));
		Assert.Contains("\"10000 coins was refunded.\"", aPlay.Do("press OK", "wait 1", "screen"));
		Assert.Contains("\"10000 coins was refunded.\"", aPlay.Do("press OK", "wait 1", "screen"));
		Assert.DoesNotContain("Dialog_", aPlay.Do("press OK", "wait 1", "screen"));
		Assert.Equal(10000, Coin.Get());
		Assert.False(Game.IsReleaseAd());
		// After a reboot no dialog appears and coins are unchanged, so each answer is applied and
		// shown only once.
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.DoesNotContain("Dialog_", aPlay.Do("wait 5", "screen"));
		Assert.Equal(10000, Coin.Get());
	}

	[Fact]
	public void AnswerInBattleIsSavedNotShownThenShownAtNextStart()
	{
		var aPlay = new Play(Play.Finished());
		aPlay.ToShop();
		// These steps end inside a battle, where an answer is saved to slot 000 but no dialog is
		// shown.
		aPlay.Do("press Next", "wait 3", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 5");
		EL_Singleton<EL_PurchaseManager>.GetInstance().AnswerForTest("release_ad", "Succeeded");
		string aOut = aPlay.Do("wait 1", "screen");
		Assert.Contains("Menu_Battle", aOut);
		Assert.DoesNotContain("Dialog_", aOut);
		Assert.Equal("release_ad", PlayerPrefs.GetString("Products_Purchase_000_ID", ""));
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Contains("\"You bought No ads.\"", aPlay.Do("wait 5", "screen"));
		Assert.True(Game.IsReleaseAd());
	}
}

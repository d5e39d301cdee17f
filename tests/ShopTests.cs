/*
 * Checks the shop: each tab's rows, tapping to select and preview, the upgrade dialogs with their
 * costs and refusals, buying items by quantity up to a cap, and a daily bonus that is paid once a
 * day, restarts after a gap and wraps after day 7. Coins are checked to stay within the range set
 * by Coin.MAX.
 */
using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// The date is formatted in the current culture, the same way Play.Finished writes DB_LastDate.
	/// </summary>
	static string DaysAgo(int iDays) => DateTime.Now.Date.AddDays(-iDays).ToString();

	[Fact]
	public void TabsListRowsATapSelectsAndPreviews()
	{
		var aPlay = new Play(Play.Finished(("STG_Index", 4), ("ST_002_Level", 5)));
		Assert.Matches("(?s)\"HP\".*\">\".*\"Melee attack\".*\"Ranged attack\"", aPlay.ToShop());
		string aOut = aPlay.Do("press Melee attack", "screen", "show Player(Clone)");
		// The melee attack is at level 5 of 5, so its preview shows LEVEL MAX, and the player
		// object is spawned for the preview.
		Assert.Matches("(?s)\"Lv 5/5\"\\s+\">\".*\"Attack on near enemies.\".*LEVEL MAX!.*PlayerController", aOut);
		Assert.Matches("(?s)Flame Slash.*\"Thunder\"\\s+\"Locked.\"", aPlay.Do("press Tab_SpecialArts", "screen"));
		aOut = aPlay.Do("press Tab_Party", "press Knight", "screen", "show Party_003(Clone)");
		Assert.Matches("(?s)Swordsman.*Wizard.*blows.\"\\s+\"Locked.\".*PartyController", aOut);
		Assert.Matches("(?s)Cannon.*Catapult.*\"Fort Gate\".*\"Price 300\"", aPlay.Do("press Tab_Gadget", "screen"));
		Assert.Matches("(?s)\"Potion\".*Speed tonic.*10000 coins.*\"Heals you", aPlay.Do("press Tab_Item", "screen"));
	}

	[Fact]
	public void UpgradeAsksPaysSavesOrSaysWhyNot()
	{
		var aPlay = new Play(Play.Finished(("Coin_Count", 500), ("ST_001_Level", 4), ("ST_002_Level", 5)));
		aPlay.ToShop();
		// The confirm dialog names the next level and its price before anything is paid.
		Assert.Contains("Upgrade Ranged attack to level 2 for 100 coins?", aPlay.Do("press Ranged attack", "press Buy", "wait 1", "screen"));
		Assert.Matches("(?s)\"500\".*\"Ranged attack\"\\s+\"Lv 1/5\"", aPlay.Do("press No", "wait 1", "screen"));
		string aOut = aPlay.Do("press Buy", "wait 1", "press Yes", "wait 1", "screen");
		// The 100-coin upgrade leaves 400. The next level then costs 250, and ST_003 holds the new
		// level.
		Assert.Matches("(?s)\"400\".*\"Lv 2/5\"\\s+\"250\".*UPGRADE!", aOut);
		Assert.Equal(2, PlayerPrefs.GetInt("ST_003_Level", 0));
		Assert.Contains("Not enough coins.", aPlay.Do("press HP", "press Buy", "wait 1", "screen"));
		Assert.Contains("maximum level", aPlay.Do("press OK", "wait 1", "press Melee attack", "press Buy", "wait 1", "screen"));
		aOut = aPlay.Do("press OK", "wait 1", "press Tab_Party", "press Knight", "press Buy", "wait 1", "screen");
		// A locked member opens a dialog with only OK.
		Assert.Matches("Dialog_Common.*\\s+\"Locked.\"\\s+\\[OK\\]", aOut);
	}

	[Fact]
	public void BuyItemsByQuantity()
	{
		var aPlay = new Play(Play.Finished(("Coin_Count", 500), ("IT_002_Count", 96)));
		aPlay.ToShop();
		Assert.StartsWith("Menu_Main [enabled]", aPlay.Do("press Tab_Item", "press Buy", "wait 1", "press Close", "wait 1", "screen").Trim());
		// Decrement stops at 1, so the quantity stays 1 and the total is one speed tonic at 200.
		string aOut = aPlay.Do("press Speed tonic", "press Buy", "wait 1", "press Decrement", "screen");
		Assert.Matches("(?s)Menu_BuyItem.*\"Speed tonic\".*\"-\"\\s+\"1\".*\"Total\"\\s+\"200\"", aOut);
		aOut = aPlay.Do("press Increment", "press Increment", "press Buy", "wait 1", "screen");
		// Three tonics cost 600, which is more than the 500 held, so the purchase is refused and
		// the chosen quantity stays.
		Assert.Matches("(?s)Not enough coins.*\"-\"\\s+\"3\".*\"Total\"\\s+\"600\"", aOut);
		Assert.StartsWith("Menu_BuyItem [enabled]", aPlay.Do("press OK", "wait 1", "screen").Trim());
		// 96 are owned, so the quantity stops at 3 even after three increments, and 3 at 150 each
		// comes to 450.
		aOut = aPlay.Do("press Close", "wait 1", "press Power tonic", "press Buy", "wait 1", "press Increment", "press Increment", "press Increment", "screen");
		Assert.Matches("(?s)\"-\"\\s+\"3\".*\"Total\"\\s+\"450\"", aOut);
		Assert.Contains("Buy Power tonic for 450 coins?", aPlay.Do("press Buy", "wait 1", "screen"));
		// After paying 450 of the 500 coins, 50 are left and the count reaches 99.
		Assert.Matches("(?s)^Menu_Main \\[enabled\\]\\s+\"50\".*\"x99\"", aPlay.Do("press Yes", "wait 1", "screen").Trim());
	}

	[Fact]
	public void DailyBonusOnceADayRestartsAfterAGap()
	{
		// Yesterday was day 3 with index 2, so today pays the day-3 amount, 200, raising 500 to
		// 700.
		var aPlay = new Play(Play.Finished(("DB_LastDate", DaysAgo(1)), ("DB_Count", 3), ("DB_Index", 2), ("Coin_Count", 500)));
		Assert.Matches("(?s)Day 3 bonus: 200 coins!.*\"700\"", aPlay.ToShop());
		// A second boot on the same day pays nothing more.
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Matches("Menu_Main \\[enabled\\]\\s+\"700\"", aPlay.ToShop());
		// A gap of two days sends the bonus back to day 1.
		aPlay = new Play(Play.Finished(("DB_LastDate", DaysAgo(2)), ("DB_Count", 3), ("DB_Index", 2)));
		Assert.Contains("Day 1 bonus: 100 coins!", aPlay.ToShop());
	}

	[Fact]
	public void BonusWrapsAndCoinsStayInRange()
	{
		var aPlay = new Play(Play.Finished(("DB_LastDate", DaysAgo(1)), ("DB_Count", 7), ("DB_Index", 6), ("Coin_Count", Coin.MAX - 100)));
		// 500 added to MAX − 100 stops at the cap, 999999999, and the index wraps back to 0 after
		// day 7.
		Assert.Matches("(?s)Day 7 bonus: 500 coins!.*\"999999999\"", aPlay.ToShop());
		Assert.Equal(0, PlayerPrefs.GetInt("DB_Index", 0));
		// Taking away more than MAX leaves 0, never a negative amount.
		Coin.Add(-Coin.MAX - 5);
		Assert.Equal(0, Coin.Get());
	}
}

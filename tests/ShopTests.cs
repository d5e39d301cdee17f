using System;
using UnityEngine;
using Xunit;

public class ShopTests
{
	static string Day(int iAgo) => DateTime.Now.Date.AddDays(-iAgo).ToString();

	[Fact]
	public void TabsListRowsATapSelectsAndPreviews()
	{
		var p = new Play(Play.Finished(("STG_Index", 4), ("ST_002_Level", 5)));
		Assert.Matches("(?s)\"HP\".*\">\".*\"Melee attack\".*\"Ranged attack\"", p.ToShop());
		string s = p.Do("press Melee attack", "screen", "show Player(Clone)");
		Assert.Matches("(?s)\"Lv 5/5\"\\s+\">\".*\"Attack on near enemies.\".*LEVEL MAX!.*PlayerController", s);
		Assert.Matches("(?s)Flame Slash.*\"Thunder\"\\s+\"Locked.\"", p.Do("press Tab_SpecialArts", "screen"));
		s = p.Do("press Tab_Party", "press Knight", "screen", "show Party_003(Clone)");
		Assert.Matches("(?s)Swordsman.*Wizard.*blows.\"\\s+\"Locked.\".*PartyController", s);
		Assert.Matches("(?s)Cannon.*Catapult.*\"Fort Gate\".*\"Price 300\"", p.Do("press Tab_Gadget", "screen"));
		Assert.Matches("(?s)\"Potion\".*Speed tonic.*10000 coins.*\"Heals you", p.Do("press Tab_Item", "screen"));
	}

	[Fact]
	public void UpgradeAsksPaysSavesOrSaysWhyNot()
	{
		var p = new Play(Play.Finished(("Coin_Count", 500), ("ST_001_Level", 4), ("ST_002_Level", 5)));
		p.ToShop();
		Assert.Contains("Upgrade Ranged attack to level 2 for 100 coins?", p.Do("press Ranged attack", "press Buy", "wait 1", "screen"));
		Assert.Matches("(?s)\"500\".*\"Ranged attack\"\\s+\"Lv 1/5\"", p.Do("press No", "wait 1", "screen"));
		string s = p.Do("press Buy", "wait 1", "press Yes", "wait 1", "screen");
		Assert.Matches("(?s)\"400\".*\"Lv 2/5\"\\s+\"250\".*UPGRADE!", s);
		Assert.Equal(2, PlayerPrefs.GetInt("ST_003_Level"));
		Assert.Contains("Not enough coins.", p.Do("press HP", "press Buy", "wait 1", "screen"));
		Assert.Contains("maximum level", p.Do("press OK", "wait 1", "press Melee attack", "press Buy", "wait 1", "screen"));
		s = p.Do("press OK", "wait 1", "press Tab_Party", "press Knight", "press Buy", "wait 1", "screen");
		Assert.Matches("Dialog_Common.*\\s+\"Locked.\"\\s+\\[OK\\]", s);
	}

	[Fact]
	public void BuyItemsByQuantity()
	{
		var p = new Play(Play.Finished(("Coin_Count", 500), ("IT_002_Count", 96)));
		p.ToShop();
		Assert.StartsWith("Menu_Main [enabled]", p.Do("press Tab_Item", "press Buy", "wait 1", "press Close", "wait 1", "screen").Trim());
		string s = p.Do("press Speed tonic", "press Buy", "wait 1", "press Decrement", "screen");
		Assert.Matches("(?s)Menu_BuyItem.*\"Speed tonic\".*\"-\"\\s+\"1\".*\"Total\"\\s+\"200\"", s);
		s = p.Do("press Increment", "press Increment", "press Buy", "wait 1", "screen");
		Assert.Matches("(?s)Not enough coins.*\"-\"\\s+\"3\".*\"Total\"\\s+\"600\"", s);
		Assert.StartsWith("Menu_BuyItem [enabled]", p.Do("press OK", "wait 1", "screen").Trim());
		s = p.Do("press Close", "wait 1", "press Power tonic", "press Buy", "wait 1", "press Increment", "press Increment", "press Increment", "screen");
		Assert.Matches("(?s)\"-\"\\s+\"3\".*\"Total\"\\s+\"450\"", s);
		Assert.Contains("Buy Power tonic for 450 coins?", p.Do("press Buy", "wait 1", "screen"));
		Assert.Matches("(?s)^Menu_Main \\[enabled\\]\\s+\"50\".*\"x99\"", p.Do("press Yes", "wait 1", "screen").Trim());
	}

	[Fact]
	public void DailyBonusOnceADayRestartsAfterAGap()
	{
		var p = new Play(Play.Finished(("DB_LastDate", Day(1)), ("DB_Count", 3), ("DB_Index", 2), ("Coin_Count", 500)));
		Assert.Matches("(?s)Day 3 bonus: 200 coins!.*\"700\"", p.ToShop());
		p.Host.Boot(p.PrefsPath);
		Assert.Matches("Menu_Main \\[enabled\\]\\s+\"700\"", p.ToShop());
		p = new Play(Play.Finished(("DB_LastDate", Day(2)), ("DB_Count", 3), ("DB_Index", 2)));
		Assert.Contains("Day 1 bonus: 100 coins!", p.ToShop());
	}

	[Fact]
	public void BonusWrapsAndCoinsStayInRange()
	{
		var p = new Play(Play.Finished(("DB_LastDate", Day(1)), ("DB_Count", 7), ("DB_Index", 6), ("Coin_Count", Coin.MAX - 100)));
		Assert.Matches("(?s)Day 7 bonus: 500 coins!.*\"999999999\"", p.ToShop());
		Assert.Equal(0, PlayerPrefs.GetInt("DB_Index"));
		Coin.Add(-Coin.MAX - 5);
		Assert.Equal(0, Coin.Get());
	}
}

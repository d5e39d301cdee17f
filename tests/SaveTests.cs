using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	static bool In(Play p, string k, int v) => File.ReadAllText(p.PrefsPath).Contains($"key=\"{k}\">{v}<");

	[Fact]
	public void WhatIsPlayedComesBackAtNextStart()
	{
		var p = new Play(Play.Finished(("Coin_Count", 1000), ("PT_002_Level", 1)));
		p.Do("wait 5", "press Option", "wait 1", "press ArrowNext", "press Close", "wait 1", "press Start", "wait 3", "press Buy", "wait 1",
			"press Yes", "wait 1", "press Tab_Item", "press Buy", "wait 1", "press Buy", "wait 1", "press Yes", "wait 1", "press Next", "wait 5",
			"press 궁수", "press Next", "wait 1", "press Next", "wait 1", "press 회복약", "quit");
		p.Host.Boot(p.PrefsPath);
		Assert.Matches("(?s)\"800\".*\"체력\"\\s+\"Lv 2/5\"", p.ToShop());
		Assert.Matches("(?s)\\[Party_0\\]\\s+\"궁수 \\[15\\]\".*\\[Item_0\\]\\s+\"회복약\"",
			p.Do("press Next", "wait 5", "screen", "press Next", "wait 1", "press Next", "wait 1", "screen"));
	}

	[Fact]
	public void EveryKeyComesBackWhole()
	{
		var a = Play.Finished(("Coin_TotalCount", 9), ("STG_Index", 5), ("STG_IsAllClear", 1), ("STG_IsSpecialClear", 1),
			("SM_IsBGM", 0), ("DB_Count", 3), ("DB_Index", 2), ("IsReleaseAd", 1), ("Configured", 1), ("Language", "ENGLISH"),
			("PT_004_Level", 2), ("PT_004_IsNew", 1), ("PS_005_ID", 4), ("SA_003_Level", 3), ("SS_001_ID", 3),
			("IT_004_Count", 6), ("IS_004_ID", 4), ("ST_003_Level", 4), ("GD_004_Level", 2), ("GD_004_IsNew", 1));
		var p = new Play(a);
		PlayerPrefs.DeleteAll();
		p.Do("quit");
		PlayerPrefs.Load(p.PrefsPath);
		foreach (var (k, v) in a) Assert.Equal(k + v, k + (v is int ? PlayerPrefs.GetInt(k) : PlayerPrefs.GetString(k)));
	}

	[Fact]
	public void SavesOnlyWhereAllowed()
	{
		var p = new Play(("SM_IsSE", 1));
		p.Do("wait 5", "press Option", "wait 1", "press SE", "pause", "quit");
		Assert.False(In(p, "SM_IsSE", 0));
		p = new Play(Play.Finished());
		p.Do("wait 5", "press Option", "wait 1", "press BGM", "pause", "press SE", "resume");
		Assert.True(In(p, "SM_IsBGM", 0) && In(p, "SM_IsSE", 1));
		p.Do("quit");
		Assert.True(In(p, "SM_IsSE", 0));
		p = new Play(Play.Finished());
		p.Do("wait 5", "press Start", "wait 3", "press Next", "wait 5", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 3",
			"call SoundManager.SetIsBGM false", "pause");
		Assert.True(In(p, "SM_IsBGM", 1));
		Assert.Contains("VICTORY!", p.Do("wait 60", "screen"));
		Assert.True(In(p, "SM_IsBGM", 0) && In(p, "STG_Index", 1));
	}

	[Fact]
	public void ResetWipesToDefaults()
	{
		var p = new Play(Play.Finished(("Coin_Count", 5), ("ST_001_Level", 2), ("GD_001_Level", 3)));
		p.Do("wait 5", "call GameData.Reset");
		Assert.True(In(p, "TU_IsFinish", 0) && In(p, "Coin_Count", 0) && In(p, "ST_001_Level", 1) && In(p, "GD_001_Level", 1));
		Assert.Contains("\"Next: Tutorial\"", p.Do("press Start", "wait 3", "screen"));
	}

	[Fact]
	public void LoadUnlocksStagesBeforeTheIndex()
	{
		var p = new Play(Play.Finished(("STG_Index", 4), ("PT_001_Level", 3)));
		p.ToShop();
		Assert.Matches("(?s)\"Lv 3/4\"\\s+\"\\d+\"\\s+\">\".*\"Lv 1/4\"\\s+\"\\d+\"\\s+\"NEW\".*\"Locked.\"", p.Do("press Tab_Party", "screen"));
		p.Do("quit");
		Assert.True(In(p, "PT_001_IsNew", 0) && In(p, "SA_001_Level", 1) && In(p, "SA_002_Level", 0) && In(p, "GD_002_IsNew", 1) && In(p, "GD_003_Level", 0));
	}
}

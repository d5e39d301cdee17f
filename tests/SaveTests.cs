/*
 * Checks that play survives a reboot through the prefs file. It covers purchases and selections, a
 * bonus date written under one culture and read under another, and every key passing through a
 * save unchanged. It also checks when saving is allowed, the reset to defaults, and the unlocks
 * derived on load. IsSaved reads the raw file, so it sees only what has reached disk, not what is
 * held in memory.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
	/// <summary>
	/// The file stores each value as key="Name"&gt;value&lt;, so a plain text search finds a saved
	/// int.
	/// </summary>
	static bool IsSaved(Play iPlay, string iKey, int iValue) => File.ReadAllText(iPlay.PrefsPath).Contains($"key=\"{iKey}\">{iValue}<");

	[Fact]
	public void WhatIsPlayedComesBackAtNextStart()
	{
		var aPlay = new Play(Play.Finished(("Coin_Count", 1000), ("PT_002_Level", 1)));
		// ArrowNext in the options switches the language to Korean, so the later presses use the
		// Korean button labels. Buying spends 200 of the 1000 coins.
		aPlay.Do("wait 5", "press Option", "wait 1", "press ArrowNext", "press Close", "wait 1", "press Start", "wait 3", "press Buy", "wait 1",
			"press Yes", "wait 1", "press Tab_Item", "press Buy", "wait 1", "press Buy", "wait 1", "press Yes", "wait 1", "press Next", "wait 5",
			"press 궁수", "press Next", "wait 1", "press Next", "wait 1", "press 회복약", "quit");
		// The reboot reads the same file, so the 800 coins, the level 2 stat and the party and
		// item choices must have been written by the quit.
		aPlay.Host.Boot(aPlay.PrefsPath);
		Assert.Matches("(?s)\"800\".*\"체력\"\\s+\"Lv 2/5\"", aPlay.ToShop());
		Assert.Matches("(?s)\\[Party_0\\]\\s+\"궁수 \\[15\\]\".*\\[Item_0\\]\\s+\"회복약\"",
			aPlay.Do("press Next", "wait 5", "screen", "press Next", "wait 1", "press Next", "wait 1", "screen"));
	}

	[Fact]
	public void DateOfTheBonusOutlivesACultureChange()
	{
		var aCulture = CultureInfo.CurrentCulture;
		try {
			// The bonus date in the finished save is written under en-US.
			CultureInfo.CurrentCulture = new CultureInfo("en-US");
			var aPlay = new Play(Play.Finished(("Coin_Count", 777)));
			aPlay.Do("wait 5", "quit");
			CultureInfo.CurrentCulture = new CultureInfo("de-DE");
			// Coins live in a static, so they are cleared by hand to make sure the 777 shown comes
			// back from the file.
			Coin.Set(0);	// a new process starts with none
			aPlay.Host.Boot(aPlay.PrefsPath);
			// Reading the date under de-DE still counts today as already paid, so no bonus is
			// added to the 777.
			Assert.Contains("Menu_Main [enabled]\n  \"777\"", aPlay.ToShop());
		}
		finally {
			CultureInfo.CurrentCulture = aCulture;
		}
	}

	[Fact]
	public void EveryKeyComesBackWhole()
	{
		var aSave = Play.Finished(("Coin_TotalCount", 9), ("STG_Index", 5), ("STG_IsAllClear", 1), ("STG_IsSpecialClear", 1),
			("SM_IsBGM", 0), ("DB_Count", 3), ("DB_Index", 2), ("IsReleaseAd", 1), ("Configured", 1), ("Language", "ENGLISH"),
			("PT_004_Level", 2), ("PT_004_IsNew", 1), ("PS_005_ID", 4), ("SA_003_Level", 3), ("SS_001_ID", 3),
			("IT_004_Count", 6), ("IS_004_ID", 4), ("ST_003_Level", 4), ("GD_004_Level", 2), ("GD_004_IsNew", 1));
		var aPlay = new Play(aSave);
		// Clears the in-memory prefs after the game has loaded them. The quit must then write
		// every key from the game's own state.
		PlayerPrefs.DeleteAll();
		aPlay.Do("quit");
		PlayerPrefs.Load(aPlay.PrefsPath);
		// The key is joined to both sides so that a failing assert names it. Ints are read with
		// GetInt and strings with GetString.
		foreach (var (aKey, aValue) in aSave) Assert.Equal(aKey + aValue, aKey + (aValue is int ? PlayerPrefs.GetInt(aKey, 0) : PlayerPrefs.GetString(aKey, "")));
	}

	[Fact]
	public void SavesOnlyWhereAllowed()
	{
		// This save is not past the tutorial, and the SE switch pressed here must not reach the
		// file.
		var aPlay = new Play(("SM_IsSE", 1));
		aPlay.Do("wait 5", "press Option", "wait 1", "press SE", "pause", "quit");
		Assert.False(IsSaved(aPlay, "SM_IsSE", 0));
		aPlay = new Play(Play.Finished());
		// Pause writes the file. The SE press after the pause stays only in memory until the quit
		// writes it.
		aPlay.Do("wait 5", "press Option", "wait 1", "press BGM", "pause", "press SE", "resume");
		Assert.True(IsSaved(aPlay, "SM_IsBGM", 0) && IsSaved(aPlay, "SM_IsSE", 1));
		aPlay.Do("quit");
		Assert.True(IsSaved(aPlay, "SM_IsSE", 0));
		aPlay = new Play(Play.Finished());
		aPlay.Do("wait 5", "press Start", "wait 3", "press Next", "wait 5", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 3",
			"call SoundManager.SetIsBGM false", "pause");
		Assert.True(IsSaved(aPlay, "SM_IsBGM", 1));
		Assert.Contains("VICTORY!", aPlay.Do("wait 60", "screen"));
		Assert.True(IsSaved(aPlay, "SM_IsBGM", 0) && IsSaved(aPlay, "STG_Index", 1));
	}

	[Fact]
	public void ResetWipesToDefaults()
	{
		var aPlay = new Play(Play.Finished(("Coin_Count", 5), ("ST_001_Level", 2), ("GD_001_Level", 3)));
		aPlay.Do("wait 5", "call GameData.Reset");
		// The reset writes defaults to disk at once: tutorial unfinished, no coins and levels back
		// to 1.
		Assert.True(IsSaved(aPlay, "TU_IsFinish", 0) && IsSaved(aPlay, "Coin_Count", 0) && IsSaved(aPlay, "ST_001_Level", 1) && IsSaved(aPlay, "GD_001_Level", 1));
		Assert.Contains("\"Next: Tutorial\"", aPlay.Do("press Start", "wait 3", "screen"));
	}

	[Fact]
	public void LoadUnlocksStagesBeforeTheIndex()
	{
		// With stage index 4, the unlocks of the earlier stages are expected to be derived on
		// load.
		var aPlay = new Play(Play.Finished(("STG_Index", 4), ("PT_001_Level", 3)));
		aPlay.ToShop();
		Assert.Matches("(?s)\"Lv 3/4\"\\s+\"\\d+\"\\s+\">\".*\"Lv 1/4\"\\s+\"\\d+\"\\s+\"NEW\".*\"Locked.\"", aPlay.Do("press Tab_Party", "screen"));
		aPlay.Do("quit");
		// The loaded party member keeps level 3 but loses its new flag. Other unlocks start at
		// level 1 or 0, and gadget 2 is marked new.
		Assert.True(IsSaved(aPlay, "PT_001_IsNew", 0) && IsSaved(aPlay, "SA_001_Level", 1) && IsSaved(aPlay, "SA_002_Level", 0) && IsSaved(aPlay, "GD_002_IsNew", 1) && IsSaved(aPlay, "GD_003_Level", 0));
	}
}

/*
 * Plays a battle to its end and checks the result screen: closed and then opened reward boxes,
 * coin totals with their bonus, a truncated payout on defeat, an unlock only from level 0, the
 * review prompt after stage 11, and ads when leaving a battle. Battle boots a finished save and
 * taps through to a running battle. Until polls the screen, and Coin and Drops read numbers back
 * out of the printed text.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class ResultTests
{
	/// <summary>
	/// The extra save keys are merged into the finished save, so a test can choose the stage or the
	/// unlock state.
	/// </summary>
	static Play Battle(params (string, object)[] iSave)
	{
		var aPlay = new Play(Play.Finished(iSave));
		aPlay.ToShop();
		aPlay.Do("press Next", "wait 3", "press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 5");
		return aPlay;
	}

	static string Until(Play iPlay, string iText, string iStep = "wait 0.5")
	{
		string aOut = "";
		// Stops as soon as iText appears or after 600 steps, which is 300 game seconds at the
		// default 0.5. The output gathered so far is returned even when the text never showed up.
		for (int i = 0; i < 600 && !aOut.Contains(iText); i++) aOut += iPlay.Do(iStep, "screen");
		return aOut;
	}

	static int Coin(string iScreen, int iBonus)
	{
		// Needs the exact bonus between the BONUS label and the total. For example "COIN 250 BONUS
		// 100 350" gives a coin of 250 and a total of 350, and 250 + 100 = 350 passes.
		var aMatch = Regex.Match(iScreen, @"COIN\D+(\d+)\D+BONUS\D+" + iBonus + @"\D+(\d+)");
		int aTotal = int.Parse(aMatch.Groups[2].Value);
		Assert.Equal(int.Parse(aMatch.Groups[1].Value) + iBonus, aTotal);
		return aTotal;
	}

	/// <summary>
	/// Counts item names only in the text before the first "Menu_Battle". When that marker is
	/// missing, the whole screen is counted.
	/// </summary>
	static int Drops(string iScreen) => Regex.Matches(iScreen.Split("Menu_Battle")[0], "Potion|tonic").Count;

	static int SavedInt(string iKey) => PlayerPrefs.GetInt(iKey, 0);

	/// <summary>
	/// Adds up the saved counts of items 1 to 4; a missing key counts as 0.
	/// </summary>
	static int Owned() => SavedInt("IT_001_Count") + SavedInt("IT_002_Count") + SavedInt("IT_003_Count") + SavedInt("IT_004_Count");

	[Fact]
	public void VictoryOpensTheBoxesPaysAndUnlocks()
	{
		var aPlay = Battle();
		// Puts one item in the drop pool and makes this stage unlock gadget 2, so the boxes are
		// sure to hold something.
		DropItems.AddItem(Items.GetItem(1));
		Stages.GetCurrentStage().ReleaseGadgetID = 2;
		string aFirst = Until(aPlay, "Menu_Result");
		// Before Next is pressed, the rewards show as "[?]".
		Assert.Contains("\"[?]\"", aFirst);
		Assert.DoesNotContain("\"Swordsman\"", aFirst);
		int aTotal = Coin(aFirst, 100);
		string aOpen = aPlay.Do("press Next", "wait 7", "screen");
		Assert.StartsWith("Menu_Result", aOpen.Trim());
		Assert.Contains("\"Swordsman\"", aOpen);
		Assert.Contains("\"Cannon\"", aOpen);	// the second unlock is opened too
		string aShop = aPlay.Do("press Next", "wait 4", "press Tab_Party", "wait 1", "screen");
		Assert.Contains("Next: Stage 2", aShop);
		Assert.Contains("\"> NEW\"", aShop);
		// Every number shown is saved: the coin total, as many items as were shown, stage index 1
		// and the unlocked Swordsman at level 1 marked new.
		Assert.Equal((aTotal, Drops(aOpen), 1, 1, 1), (SavedInt("Coin_Count"), Owned(), SavedInt("STG_Index"), SavedInt("PT_001_Level"), SavedInt("PT_001_IsNew")));
	}

	[Fact]
	public void DefeatPaysATenthTruncatedAndNothingElse()
	{
		var aPlay = Battle(("STG_Index", 5), ("PT_001_IsNew", 1));
		// Stage 6 (index 5) pays 355 coins for a win. A loss pays a tenth of that with the
		// remainder dropped, so 35.5 becomes 35.
		Stages.GetStage(5).Coin = 355;
		string aResult = Until(aPlay, "Menu_Result", "wait 2") + aPlay.Do("wait 4", "screen");
		Assert.Contains("LOSE...", aResult);
		int aTotal = Coin(aResult, 35);
		Assert.Equal(0, Drops(aResult.Substring(aResult.LastIndexOf("Menu_Result"))));
		Assert.Contains("Next: Stage 6", aPlay.Do("press Next", "wait 4", "screen"));
		// After the loss only the coins change. No items, no gadget level and the new flag is
		// cleared.
		Assert.Equal((aTotal, 0, 0, 0), (SavedInt("Coin_Count"), Owned(), SavedInt("PT_003_Level"), SavedInt("PT_001_IsNew")));
	}

	[Fact]
	public void UnlockOnlyFromLevelZero()
	{
		var aPlay = Battle(("PT_001_Level", 3));
		aPlay.Do("call BattleManager.Settled true", "wait 5");
		// The party member is already at level 3, so the win doesn't unlock it again or mark it
		// new.
		Assert.Equal((3, 0), (SavedInt("PT_001_Level"), SavedInt("PT_001_IsNew")));
	}

	[Theory]
	[InlineData(10, true, "Yes")]
	[InlineData(10, true, "No")]
	[InlineData(11, false, null)]
	[InlineData(11, true, null)]
	public void ReviewAfterTheEleventhStage(int iIndex, bool iWin, string iAnswer)
	{
		// Index 10 is shown as Stage 11 and index 11 as Stage 12, since the screen shows the index
		// plus one.
		var aPlay = Battle(("STG_Index", iIndex));
		string aOut = aPlay.Do("call BattleManager.Settled " + iWin, "wait 5", "press Next", "wait 1", "screen");
		// The prompt appears only after a win at index 10. A win or a loss at 11 never shows it.
		Assert.Equal(iAnswer != null, aOut.Contains("Would you write a review?"));
		if (iAnswer != null) aOut += aPlay.Do("press " + iAnswer, "wait 1", "press Next");
		Assert.Equal(iAnswer == "Yes", aOut.Contains("store review asked"));
		// STG_IsAllClear is set only by a win at index 11.
		Assert.Equal(iIndex == 11 && iWin, SavedInt("STG_IsAllClear") == 1);	// the first win of the last stage
		Assert.Contains("Menu_Main", Until(aPlay, "Menu_Main"));
	}

	[Fact]
	public void AdAfterLeavingTheBattleOnlyAndWaited()
	{
		var aPlay = Battle();
		// Restarting from the pause menu never shows a full-screen ad.
		Assert.DoesNotContain("full-screen ad", aPlay.Do("press Pause", "wait 1", "press Restart", "wait 1", "press Yes", "wait 8"));
		aPlay.Do("press Pause", "wait 1", "press Exit", "wait 1", "press Yes");
		// The ad flag is read after the menu returns. Its "False" shows the ad has finished.
		string aOut = Until(aPlay, "Menu_Main", "frames 2") + aPlay.Do("call Native.IsFullScreenAds", "wait 1");
		Assert.Contains("full-screen ad shown", aOut);
		Assert.Contains("False", aOut);
		Assert.Contains("banner ad hidden", aOut);
		// With IsReleaseAd set, leaving a battle shows no full-screen ad, and the banner stays
		// hidden.
		aPlay = Battle(("IsReleaseAd", 1));
		aOut = aPlay.Do("press Pause", "wait 1", "press Exit", "wait 1", "press Yes", "wait 4", "press Next", "wait 3");
		Assert.DoesNotContain("full-screen ad", aOut);
		Assert.Matches("banner ad hidden(?!(.|\n)*banner ad shown)", aOut);
	}
}

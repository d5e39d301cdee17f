/*
 * Checks the briefing screens between the shop and the battle: the ally, special-art and item
 * steps, how taps fill and empty their slots, and that chosen slots survive a reboot from the
 * saved prefs. Briefing adds the given keys to Play.Finished's save, walks to the shop and presses
 * Next into the first step. Shows asserts that one text is on screen and that each of the others
 * is not.
 */
using Xunit;

public class BriefingTests
{
	static Play Briefing(params (string, object)[] iSave)
	{
		var aPlay = new Play(Play.Finished(iSave));
		aPlay.ToShop();
		aPlay.Do("press Next", "wait 3");
		return aPlay;
	}

	static void Shows(string iScreen, string iShown, params string[] iHidden)
	{
		Assert.Contains(iShown, iScreen);
		foreach (string aHidden in iHidden) Assert.DoesNotContain(aHidden, iScreen);
	}

	[Fact]
	public void StepsGoBackToShopAndOnToBattle()
	{
		var aPlay = Briefing(("STG_Index", 2));
		const string ALLIES = "Choose allies", SPECIAL_ARTS = "Choose special arts", ITEMS = "Choose items";
		// Stage index 2 is shown as stage 3, and only the ally step's heading is on screen at
		// first.
		Shows(aPlay.Screen(), "\"STAGE\"\n  \"3\"\n", SPECIAL_ARTS, ITEMS);
		Shows(aPlay.Do("press Next", "wait 1", "screen"), SPECIAL_ARTS, ALLIES, ITEMS);
		Shows(aPlay.Do("press Next", "wait 1", "screen"), ITEMS, ALLIES, SPECIAL_ARTS);
		Shows(aPlay.Do("press Back", "wait 1", "screen"), SPECIAL_ARTS, ALLIES, ITEMS);
		// Going back from the first step returns to the shop, where the main menu is enabled and
		// no briefing menu is left.
		Shows(aPlay.Do("press Back", "wait 1", "press Back", "wait 3", "screen"), "Menu_Main [enabled]", "Menu_Briefing");
		Shows(aPlay.Do("press Next", "wait 3", "screen"), ALLIES, SPECIAL_ARTS, ITEMS);
		// Three presses of Next from the first step start the battle.
		Assert.Contains("Menu_Battle [enabled]", aPlay.Do("press Next", "wait 1", "press Next", "wait 1", "press Next", "wait 5", "screen"));
	}

	[Fact]
	public void TapsFillAndEmptySlots()
	{
		var aPlay = Briefing(("PT_001_Level", 1), ("PT_002_Level", 1), ("SA_001_Level", 1), ("SA_002_Level", 1),
			("SA_003_Level", 1), ("IT_002_Count", 2), ("IT_003_Count", 1));
		// The second Swordsman tap adds no copy, Archer fills Party_1, and tapping Party_0 empties
		// it without moving Archer down, while Knight must not appear at all.
		Shows(aPlay.Do("press Swordsman", "press Swordsman", "press Archer", "press Party_0", "frames 1", "screen"),
			"[Party_0]\n  \"-\"\n  [Party_1]\n  \"Archer [15]\"\n  [Party_2]\n  \"-\"", "Knight");
		// A third special art gets no slot: Meteor is listed with its level, but only two slots
		// hold arts.
		Shows(aPlay.Do("press Next", "wait 1", "press Flame Slash", "press Thunder", "press Meteor", "frames 1", "screen"),
			"\"Meteor\"\n  \"Lv 1\"\n  [SpecialArt_0]\n  \"Flame Slash\"\n  [SpecialArt_1]\n  \"Thunder\"");
		aPlay.Do("press Next", "wait 1", "press Power tonic", "press Power tonic", "press Power tonic", "press Guard tonic", "press Potion");
		// Tapping Item_0 empties it, and the stat rows then read x1.2 HP, x1.2 ATK and x1.0 SPD
		// for the items still in slots.
		Shows(aPlay.Do("press Item_0", "frames 1", "screen"), "\"x1.2\"\n  \"HP\"\n  \"x1.2\"\n  \"ATK\"\n  \"x1.0\"\n  \"SPD\"");
		// Emptied slots stay where they are, so "-" shows in Item_0 and Item_3 around the filled
		// ones.
		Assert.Contains("[Item_0]\n  \"-\"\n  [Item_1]\n  \"Power tonic\"\n  [Item_2]\n  \"Guard tonic\"\n  [Item_3]\n  \"-\"", aPlay.Screen());
	}

	[Fact]
	public void SlotsAreSavedAndComeBack()
	{
		var aPlay = Briefing(("PT_001_Level", 1));
		// Going back to the shop stores the choice, and Host.Boot then restarts the game from that
		// prefs file.
		aPlay.Do("press Swordsman", "press Back", "wait 3");
		aPlay.Host.Boot(aPlay.PrefsPath);
		aPlay.ToShop();
		Assert.Contains("[Party_0]\n  \"Swordsman [10]\"", aPlay.Do("press Next", "wait 3", "screen"));
	}

	[Fact]
	public void LockedRefusedUnownedLeaveSlotsFullAndPacked()
	{
		var aPlay = Briefing(("IT_004_Count", 6), ("IS_000_ID", 1), ("IS_002_ID", 4));
		// Adding party slot 2 and special-art slot 3 are both refused, and each call prints False.
		Assert.Equal("False\nFalse\n", aPlay.Do("call Parties.AddPartySlot 2", "call SpecialArts.AddSpecialArtSlot 3"));
		aPlay.Do("press Next", "wait 1", "press Next", "wait 1", "call Items.PackSlots", "press Item_4", "frames 1");
		// After PackSlots and a tap on Item_4, Speed tonic sits in Item_0 and Item_1 is empty.
		Assert.Contains("[Item_0]\n  \"Speed tonic\"\n  [Item_1]\n  \"-\"", aPlay.Screen());
		string aOut = aPlay.Do("press Speed tonic", "press Speed tonic", "press Speed tonic", "press Speed tonic", "press Speed tonic", "frames 1", "screen");
		Assert.Contains("\"Speed tonic\"\n  \"* x1\"", aOut);
		// With one tonic giving x1.2 in the earlier test, x2.0 SPD fits five Speed tonics in
		// slots, with one of the six owned left over as "* x1".
		Assert.Contains("\"x2.0\"\n  \"SPD\"", aOut);
	}
}

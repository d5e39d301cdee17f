/*
 * Keeps what the current battle has dropped: a coin total and up to ITEM_MAX items, both cleared
 * by Initialize. Enemy deaths feed AddCoin and AddItem, and each coin add also refreshes the
 * battle menu's status when one exists. The DropItem subclasses wrap an Item, Party, SpecialArt or
 * Gadget so that a result box can ask any of them for a name and an icon path the same way.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// What the current battle has dropped so far: coins and items, paid out by the result screen.
/// </summary>
public static class DropItems
{
	public const int ITEM_MAX = 5;	// the result screen's treasure boxes

	private static			int				sCoin	= 0;
	private static			List<Item>		sItems	= new List<Item>();

	public static			void			Initialize()			{ sCoin = 0; sItems.Clear(); }
	public static			int				GetCoin()				{ return sCoin; }
	public static			int				GetItemCount()			{ return sItems.Count; }
	public static			Item			GetItem(int iIndex)		{ return sItems[iIndex]; }
	/// <summary>
	/// Once five items are held, further items are ignored, with no error and no report to the
	/// caller.
	/// </summary>
	public static			void			AddItem(Item iItem)		{ if (sItems.Count < ITEM_MAX) sItems.Add(iItem); }

	public static void AddCoin(int iCoin)
	{
		sCoin += iCoin;
		Menu_Battle aMenu = BattleManager.GetBattleMenu();
		if (aMenu != null) {
			// The menu is null outside a battle scene, so coins can still be added without a menu
			// to refresh.
			aMenu.UpdateStatus();
		}
	}
}

/// <summary>
/// One prize a result box shows: its name and icon.
/// </summary>
public abstract class DropItem
{
	public abstract string GetName();
	public abstract string GetIconPath();
}

public class DropItem_Item : DropItem
{
	private Item mItem;
	public DropItem_Item(Item iItem)				{ mItem = iItem; }
	public override string GetName()				{ return mItem.Name.Get(); }
	public override string GetIconPath()			{ return Items.GetIconResourcePath(mItem.ID); }
}

public class DropItem_Party : DropItem
{
	private Party mParty;
	public DropItem_Party(Party iParty)				{ mParty = iParty; }
	public override string GetName()				{ return mParty.Name.Get(); }
	/// <summary>
	/// The ID is padded to three digits, so party 7 gives "PartyIcons/PartyIcon_007".
	/// </summary>
	public override string GetIconPath()			{ return string.Format("PartyIcons/PartyIcon_{0:000}", mParty.ID); }
}

public class DropItem_SpecialArt : DropItem
{
	private SpecialArt mSpecialArt;
	public DropItem_SpecialArt(SpecialArt iSpecialArt)	{ mSpecialArt = iSpecialArt; }
	public override string GetName()				{ return mSpecialArt.Name.Get(); }
	public override string GetIconPath()			{ return string.Format("SpecialArtIcons/SpecialArtIcon_{0:000}", mSpecialArt.ID); }
}

public class DropItem_Gadget : DropItem
{
	private Gadget mGadget;
	public DropItem_Gadget(Gadget iGadget)			{ mGadget = iGadget; }
	public override string GetName()				{ return mGadget.Name.Get(); }
	public override string GetIconPath()			{ return string.Format("GadgetIcons/GadgetIcon_{0:000}", mGadget.ID); }
}

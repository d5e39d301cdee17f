/*
 * Wraps a party, special art or item as a briefing choice with one shared face: its kind, ID,
 * name, status text and whether it already sits in a slot. Party and special art choices find that
 * by scanning their slot arrays for the same object; item choices ask for the slotted count.
 */
using UnityEngine;

public enum SelectItemType
{
	PARTY,
	SPECIAL_ARTS,
	ITEM,
}

/// <summary>
/// One choice of the briefing lists: pressed, it goes into the first empty slot of its kind.
/// </summary>
public abstract class SelectItem
{
	public abstract SelectItemType GetItemType();
	public abstract int GetID();
	public abstract string GetName();
	// What the list shows beside the name: the level, or the owned count not yet slotted.
	public abstract string GetStatus();
	/// <summary>
	/// True while the wrapped object fills at least one slot of its own kind.
	/// </summary>
	public abstract bool IsSlotted();
}

public class SelectItem_Party : SelectItem
{
	private Party mParty;

	public SelectItem_Party(Party iParty)				{ mParty = iParty; }

	public override SelectItemType GetItemType()		{ return SelectItemType.PARTY; }
	public override int GetID()							{ return mParty.ID; }
	public override string GetName()					{ return mParty.Name; }
	public override string GetStatus()					{ return string.Format("Lv {0}", mParty.GetLevel()); }

	public override bool IsSlotted()
	{
		for (int i = 0; i < Parties.SLOT_MAX; i++) {
			// Compares references, so only this very Party object counts as slotted.
			if (Parties.GetPartySlot(i) == mParty) {
				return true;
			}
		}
		return false;
	}
}

public class SelectItem_SpecialArt : SelectItem
{
	private SpecialArt mSpecialArt;

	public SelectItem_SpecialArt(SpecialArt iSpecialArt)	{ mSpecialArt = iSpecialArt; }

	public override SelectItemType GetItemType()		{ return SelectItemType.SPECIAL_ARTS; }
	public override int GetID()							{ return mSpecialArt.ID; }
	public override string GetName()					{ return mSpecialArt.Name; }
	public override string GetStatus()					{ return string.Format("Lv {0}", mSpecialArt.GetLevel()); }

	public override bool IsSlotted()
	{
		for (int i = 0; i < SpecialArts.SLOT_MAX; i++) {
			if (SpecialArts.GetSpecialArtSlot(i) == mSpecialArt) {
				return true;
			}
		}
		return false;
	}
}

public class SelectItem_Item : SelectItem
{
	private Item mItem;

	public SelectItem_Item(Item iItem)					{ mItem = iItem; }

	public override SelectItemType GetItemType()		{ return SelectItemType.ITEM; }
	public override int GetID()							{ return mItem.ID; }
	public override string GetName()					{ return mItem.Name; }
	/// <summary>
	/// Counts only the copies not yet in a slot: owning 3 with 1 slotted shows "x2".
	/// </summary>
	public override string GetStatus()					{ return string.Format("x{0}", mItem.GetPossessCount() - Items.GetItemSlotCount(mItem.ID)); }
	public override bool IsSlotted()					{ return Items.GetItemSlotCount(mItem.ID) > 0; }
}

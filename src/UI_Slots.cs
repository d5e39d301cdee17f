using UnityEngine;

/// <summary>
/// A briefing list choice: a button carrying its SelectItem, showing its name, its level or owned
/// count, and a mark while it sits in a slot.
/// </summary>
public class UI_SelectItem : MonoBehaviour
{
	public SpriteText Status;

	private SelectItem mItem;

	public void SetSelectItem(SelectItem iItem)		{ mItem = iItem; }

	public void Setup()
	{
		GetComponent<ELEZ_ButtonAction>().SetParameter(mItem);
		GetComponent<SpriteText>().Text = mItem.GetName();
		UpdateStatus();
	}

	public void UpdateStatus()
	{
		Status.Text = (mItem.IsSlotted() ? "* " : string.Empty) + mItem.GetStatus();
	}
}

/// <summary>
/// Base of the slots cast in battle: shows the label and counts the cool-down in scaled time, so a
/// pause freezes it.
/// </summary>
public abstract class UI_CastSlot : MonoBehaviour
{
	protected float mCoolDown;

	// Null for an empty slot.
	protected abstract string GetLabel();

	protected void Update()
	{
		mCoolDown = Mathf.Max(mCoolDown - Time.deltaTime, 0f);
		string aLabel = GetLabel();
		if (aLabel != null && mCoolDown > 0f) {
			aLabel = string.Format("{0} ({1})", aLabel, Mathf.CeilToInt(mCoolDown));
		}
		GetComponent<SpriteText>().Text = aLabel ?? "-";
	}
}

public class UI_PartySlot : UI_CastSlot
{
	private Party mParty;

	public void SetPartyID(int iID)
	{
		mParty = Parties.GetParty(iID);
		mCoolDown = 0f;
		Update();
	}

	public bool IsSummon()		{ return mParty != null; }

	public bool IsCastable()
	{
		return mParty != null && mCoolDown <= 0f && BattleManager.GetCostController().GetCost() >= mParty.Cost;
	}

	public void Cast()			{ mCoolDown = mParty.CoolDown; }

	protected override string GetLabel()
	{
		if (mParty == null) return null;
		// The party alert marks a party ready to summon.
		return string.Format("{0}{1} [{2}]", BattleManager.IsPartyAlert() && IsCastable() ? "! " : string.Empty, mParty.Name.Get(), mParty.Cost);
	}
}

public class UI_SpecialArtSlot : UI_CastSlot
{
	private SpecialArt mSpecialArt;

	public void SetSpecialArtID(int iID)
	{
		mSpecialArt = SpecialArts.GetSpecialArt(iID);
		mCoolDown = 0f;
		Update();
	}

	public SpecialArt GetSpecialArt()	{ return mSpecialArt; }
	public bool IsCastable()			{ return mSpecialArt != null && mCoolDown <= 0f; }
	public void Cast()					{ mCoolDown = mSpecialArt.GetCurrentLevel().CoolDown; }

	protected override string GetLabel()
	{
		return (mSpecialArt != null ? mSpecialArt.Name.Get() : null);
	}
}

public class UI_ItemSlot : MonoBehaviour
{
	public void SetItemID(int iID)
	{
		Item aItem = Items.GetItem(iID);
		GetComponent<SpriteText>().Text = (aItem != null ? aItem.Name.Get() : "-");
	}
}

/// <summary>
/// The battle's cost button: cost against its max, and the cost level.
/// </summary>
public class UI_Cost : MonoBehaviour
{
	public void SetValue(int iCost, int iCostMax, int iLevel, int iLevelMax)
	{
		GetComponent<SpriteText>().Text = string.Format("{0}/{1} Lv {2}/{3}", iCost, iCostMax, iLevel, iLevelMax);
	}
}

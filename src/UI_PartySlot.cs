/*
 * A battle slot for one party: it shows the name and cost and casts only after cooling down with
 * enough cost.
 */
using UnityEngine;

public class UI_PartySlot : UI_CastSlot
{
	private Party mParty;

	/// <summary>
	/// An unknown ID empties the slot; the label refreshes at once.
	/// </summary>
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
		if (mParty == null) {
			return null;
		}
		// The party alert marks a party ready to summon.
		return string.Format("{0}{1} [{2}]", BattleManager.IsPartyAlert() && IsCastable() ? "! " : string.Empty, mParty.Name.Get(), mParty.Cost);
	}
}

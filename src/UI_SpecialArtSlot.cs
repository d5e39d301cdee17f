/*
 * A battle slot for one special art, castable once its cool-down is over; a cast rests it for the
 * current level's CoolDown.
 */
using UnityEngine;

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

using UnityEngine;
using System;

/// <summary>
/// Shared part of Party, SpecialArt and Gadget: texts and levels. Level 0 means locked; Levels[0]
/// is level 1.
/// </summary>
[Serializable]
public class LevelData<T_LEVEL> : EL_IDMapValue<int>
{
	public				int				ID;
	public				Localize.String	Name;
	public				Localize.String	Description;
	public				T_LEVEL[]		Levels;

	private				int				mLevel;
	private				bool			mIsNew;

	public				int				GetID()					{ return ID; }
	public				T_LEVEL			GetLevel(int iLevel)	{ return Levels[Mathf.Clamp(iLevel-1, 0, Levels.Length-1)]; }
	public				T_LEVEL			GetCurrentLevel()		{ return GetLevel(mLevel); }
	public				int				GetLevel()				{ return mLevel; }
	public				int				GetLevelMax()			{ return Levels.Length; }
	public				void			SetLevel(int iLevel)	{ mLevel = Mathf.Clamp(iLevel, 0, GetLevelMax()); }
	public				bool			IsNew()					{ return mIsNew; }
	public				void			SetNew(bool iIsNew)		{ mIsNew = iIsNew; }
	public				bool			IsUnlocked()			{ return mLevel > 0 || GameDebug.IsUnlockAll(); }

	public				int				AddLevel(int iLevel)
	{
		int aLevel = mLevel;
		SetLevel(mLevel + iLevel);
		return mLevel - aLevel;
	}

	/// <summary>
	/// Puts this into the first empty slot; refused when locked, already slotted or all are full.
	/// </summary>
	public				bool			AddSlot(LevelData<T_LEVEL>[] iSlots)
	{
		int aSlot = Array.IndexOf(iSlots, null);
		if (!IsUnlocked() || Array.IndexOf(iSlots, this) >= 0 || aSlot < 0) {
			return false;
		}
		iSlots[aSlot] = this;
		return true;
	}
}

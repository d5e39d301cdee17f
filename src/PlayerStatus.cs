/*
 * Holds one upgradeable player stat as a table of per-level entries plus a current level, and
 * answers price, HP, recovery and power queries from the entry for that level. Levels are 1-based,
 * and every lookup clamps into the table, so a level out of range reads the first or the last
 * entry.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerStatus : EL_IDMapValue<int>
{
	public const int ID_PLAYER_HP			= 1;
	public const int ID_PLAYER_ATTACK_SHORT	= 2;
	public const int ID_PLAYER_ATTACK_LONG	= 3;

	[Serializable]
	public class Level
	{
		public int Price;
		public HPParameters HP;
		public PowerParameters Power;
	};
	[Serializable]
	public class HPParameters
	{
		public float Value;
		public float Recovery;
	};
	[Serializable]
	public class PowerParameters
	{
		public float Short;
		public float Long;
	};

	public				int				ID;
	public				Localize.String	Name;
	public				Localize.String	Description;
	public				int				Rank;
	public				Level[]			Levels;

	private				int				mLevel;

	/// <summary>
	/// Price of the next level; at the top level the clamp in GetLevel returns the last entry's own
	/// price.
	/// </summary>
	public				int				GetPrice()				{ return GetLevel(GetLevel()+1).Price; }
	public				float			GetHP()					{ return GetCurrentLevel().HP.Value; }
	public				float			GetRecoveryHP()			{ return GetCurrentLevel().HP.Recovery; }
	public				float			GetPowerShort()			{ return GetCurrentLevel().Power.Short; }
	public				float			GetPowerLong()			{ return GetCurrentLevel().Power.Long; }

	/// <summary>
	/// Example with 3 entries: GetLevel(0) reads index 0 and GetLevel(5) reads index 2.
	/// </summary>
	public				Level			GetLevel(int iLevel)	{ return Levels[Mathf.Clamp(iLevel-1, 0, Levels.Length-1)]; }
	public				Level			GetCurrentLevel()		{ return GetLevel(GetLevel()); }
	public				int				GetLevelMax()			{ return Levels.Length; }

	public				void			SetLevel(int iLevel)	{ mLevel = Mathf.Clamp(iLevel, 1, GetLevelMax()); }
	public				int				GetLevel()				{ return mLevel; }

	public				int				AddLevel(int iLevel)
	{
		bool aIsAdd = (iLevel >= 0);
		int aLevel = GetLevel();
		SetLevel(aLevel + iLevel);
		// Example: at level 2, AddLevel(int.MaxValue) wraps the sum negative, SetLevel clamps it
		// to 1 and the change comes out as -1, so the saturation branch below sets the maximum
		// level instead.
		int aAddLevel = GetLevel() - aLevel;
		//飽和
		if (aIsAdd && (aAddLevel < 0))			SetLevel(GetLevelMax());
		else if (!aIsAdd && (aAddLevel > 0))	SetLevel(0);
		return GetLevel() - aLevel;
	}

	public				int				GetID()					{ return ID; }

	public				T_TYPE			GetIconResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return PlayerStatuses.GetIconResource<T_TYPE>(ID);
	}
}

/*
 * Holds the party table imported through EL_XMLImportSingleton, an ID map and six party slots that
 * start empty in Initialize. GetParty returns null for an unknown ID, so SetPartySlot with such an
 * ID empties that slot. Resources load from Parties/Party_ plus the three-digit ID.
 */
using UnityEngine;
using System;

public class Parties : EL_XMLImportSingleton<Parties>
{
	public const int SLOT_MAX = 6;
	private const string RESOURCE_PATH_FORMAT = "Parties/Party_{0:000}";

	public					Party[]					List;

	private static			Party[]					sParties		= null;
	private static			EL_IDMap<int, Party>	sPartyMap;
	private static			Party[]					sPartySlots;

	public static			Party[]					GetParties()					{ return sParties; }
	public static			Party					GetParty(int iID)				{ return sPartyMap.ContainsKey(iID) ? sPartyMap[iID] : null; }
	public static			Party					GetPartySlot(int iSlot)			{ return sPartySlots[iSlot]; }
	public static			void					SetPartySlot(int iSlot, int iID)	{ sPartySlots[iSlot] = GetParty(iID); }

	public static bool AddPartySlot(int iID)
	{
		Party aParty = GetParty(iID);
		// False for an unknown ID, and otherwise whatever AddSlot decides about the first empty
		// slot.
		return aParty != null && aParty.AddSlot(sPartySlots);
	}

	protected override void Initialize()
	{
		sParties = List;
		sPartyMap = new EL_IDMap<int, Party>(sParties, 0);
		sPartySlots = new Party[SLOT_MAX];
	}

	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(string.Format(RESOURCE_PATH_FORMAT, iID), typeof(T_TYPE));
	}
}

/// <summary>
/// A summonable ally: Cost is paid from the battle cost, CoolDown is the seconds between summons.
/// </summary>
[Serializable]
public class Party : LevelData<Party.Level>
{
	[Serializable]
	public class Level
	{
		public int Price;
		public float HP;
		public float Power;
		public float Speed;
		public float Reach;
	};

	public				int				Cost;
	public				float			CoolDown;

	/// <summary>
	/// The price of the next level; level 0 gives Levels[0].Price and the top level clamps to the
	/// last entry's price.
	/// </summary>
	public				int				GetPrice()				{ return GetLevel(GetLevel()+1).Price; }

	public				T_TYPE			GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Parties.GetResource<T_TYPE>(ID);
	}
}

/*
 * Holds the XML-imported special arts in statics: Initialize copies List, builds an ID map and
 * makes two empty slots. An unknown ID looks up as null, so setting a slot to such an ID empties
 * it.
 */
using UnityEngine;
using System;

public class SpecialArts : EL_XMLImportSingleton<SpecialArts>
{
	public const int SLOT_MAX = 2;

	public					SpecialArt[]				List;

	private static			SpecialArt[]				sSpecialArts	= null;
	private static			EL_IDMap<int, SpecialArt>	sSpecialArtMap;
	private static			SpecialArt[]				sSpecialArtSlots;

	public static			SpecialArt[]				GetSpecialArts()					{ return sSpecialArts; }
	public static			SpecialArt					GetSpecialArt(int iID)				{ return sSpecialArtMap.ContainsKey(iID) ? sSpecialArtMap[iID] : null; }
	public static			SpecialArt					GetSpecialArtSlot(int iSlot)		{ return sSpecialArtSlots[iSlot]; }
	public static			void						SetSpecialArtSlot(int iSlot, int iID)	{ sSpecialArtSlots[iSlot] = GetSpecialArt(iID); }

	public static bool AddSpecialArtSlot(int iID)
	{
		SpecialArt aSpecialArt = GetSpecialArt(iID);
		// An unknown ID fails without touching the slots; a known one leaves the placing to
		// SpecialArt.AddSlot.
		return aSpecialArt != null && aSpecialArt.AddSlot(sSpecialArtSlots);
	}

	protected override void Initialize()
	{
		sSpecialArts = List;
		sSpecialArtMap = new EL_IDMap<int, SpecialArt>(sSpecialArts, 0);
		sSpecialArtSlots = new SpecialArt[SLOT_MAX];
	}
}

/// <summary>
/// The player's special move: one attack of Power within Reach, then CoolDown seconds of rest.
/// </summary>
[Serializable]
public class SpecialArt : LevelData<SpecialArt.Level>
{
	[Serializable]
	public class Level
	{
		public int Price;
		public float Power;
		public float Reach;
		public float CoolDown;
	};

	/// <summary>
	/// The price of the next level: at level 2 it reads level 3's Price.
	/// </summary>
	public				int				GetPrice()				{ return GetLevel(GetLevel()+1).Price; }
}

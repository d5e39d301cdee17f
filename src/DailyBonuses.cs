using UnityEngine;
using System;

[Serializable]
public class DailyBonus
{
	public				int				Coin;
}

/// <summary>
/// The coin bonus of each consecutive day of play; after the last day it starts over from the first.
/// </summary>
public class DailyBonuses : EL_XMLImportSingleton<DailyBonuses>
{
	public					DailyBonus[]			List;

	private static			DailyBonus[]			sBonuses			= null;
	private static			DateTime				sLastBonusDate		= DateTime.MinValue;
	// The day number and bonus index that the next payment uses.
	private static			int						sPayableBonusCount	= 1;
	private static			int						sPayableBonusIndex	= 0;

	public static			DateTime				GetLastBonusDate()					{ return sLastBonusDate; }
	public static			void					SetLastBonusDate(DateTime iDate)	{ sLastBonusDate = iDate; }
	public static			int						GetPayableBonusCount()				{ return sPayableBonusCount; }
	public static			void					SetPayableBonusCount(int iCount)	{ sPayableBonusCount = iCount; }
	public static			int						GetPayableBonusIndex()				{ return sPayableBonusIndex; }
	public static			void					SetPayableBonusIndex(int iIndex)	{ sPayableBonusIndex = iIndex; }

	/// <summary>
	/// On the first call of a new day pays that day's bonus and tells it in a dialog.
	/// </summary>
	public static void BootDailyBonusMenu(GameObject iResumeObject)
	{
		DateTime aToday = DateTime.Now.Date;
		if (aToday <= sLastBonusDate.Date)
		{
			return;
		}

		// A missed day (or no bonus yet) starts the run again from the first day.
		if (sLastBonusDate.Date.AddDays(1) != aToday)
		{
			sPayableBonusCount = 1;
			sPayableBonusIndex = 0;
		}
		DailyBonus aBonus = sBonuses[sPayableBonusIndex];
		Coin.Add(aBonus.Coin);
		GUIManager.BootCommonDialogOK(iResumeObject, GameStrings.GetStringFormat("DailyBonus_Message", sPayableBonusCount, aBonus.Coin));
		GUIManager.UpdateStatusAll();

		sPayableBonusCount++;
		sPayableBonusIndex = (sPayableBonusIndex + 1) % sBonuses.Length;
		sLastBonusDate = aToday;
		GameData.Save(false);
	}

	protected override void Initialize()
	{
		sBonuses = List;
	}
}

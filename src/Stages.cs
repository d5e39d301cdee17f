using UnityEngine;
using System;

[Serializable]
public class Stage : EL_IDMapValue<int>
{
	public enum DayOrNightType
	{
		DAY,
		NIGHT,
	}

	/// <summary>
	/// One enemy the stage sends: when (seconds from the start), which, on which line, how strong.
	/// </summary>
	[Serializable]
	public class Placement
	{
		public float Time;
		public int EnemyID;
		public int Line;
		public float Rate;
	}

	public				int				ID;
	public				int				Coin;
	public				DayOrNightType	DayOrNight;
	public				int				ReleasePartyID;
	public				int				ReleaseSpecialArtsID;
	public				int				ReleaseGadgetID;
	public				Placement[]		Placements;

	public				int				GetID()					{ return ID; }
}

/// <summary>
/// The stages in play order and the index of the stage to play next.
/// </summary>
public class Stages : EL_XMLImportSingleton<Stages>
{
	public					Stage[]					List;

	private static			Stage[]					sStages			= null;
	private static			int						sCurrentIndex	= 0;
	private static			bool					sIsAllStageClear;
	private static			bool					sIsSpecialStageClear;

	public static			Stage					GetStage(int iIndex)			{ return sStages[iIndex]; }
	public static			int						GetStageCount()					{ return sStages.Length; }

	public static			int						GetCurrentIndex()				{ return sCurrentIndex; }
	public static			void					SetCurrentIndex(int iIndex)		{ sCurrentIndex = Mathf.Clamp(iIndex, 0, GetStageCount()); }
	public static			void					AddCurrentIndex(int iCount)		{ SetCurrentIndex(sCurrentIndex + iCount); }
	// Once every stage is cleared the index is past the last, and the last stage is played again.
	public static			Stage					GetCurrentStage()				{ return sStages[Mathf.Min(sCurrentIndex, GetStageCount() - 1)]; }
	public static			bool					IsComplete()					{ return sCurrentIndex >= GetStageCount(); }

	public static			bool					IsAllStageClear()				{ return sIsAllStageClear; }
	public static			void					SetAllStageClear(bool iIsClear)	{ sIsAllStageClear = iIsClear; }
	public static			bool					IsSpecialStageClear()			{ return sIsSpecialStageClear; }
	public static			void					SetSpecialStageClear(bool iIsClear)	{ sIsSpecialStageClear = iIsClear; }

	protected override void Initialize()
	{
		sStages = List;
	}
}

/*
 * Holds the achievement table and, every ten seconds of scaled time, turns the player's current
 * progress into percentages sent to AchievementManager. Initialize copies the imported List into a
 * static array that the static getters and CheckAchievements read. CheckAchievements first reduces
 * each upgrade group to one flag that is true when every entry is at its max level. Then, for each
 * achievement, its Type picks the data source and its Parameter picks either a whole-group check
 * (0) or one 1-based entry.
 */
using UnityEngine;

public class Achievements : EL_XMLImportSingleton<Achievements> {
	private const float CHECK_SECONDS = 10f;

	public Achievement[] List = null;

	/// <summary>
	/// Scaled seconds since the last check; it stops growing while Time.timeScale is 0.
	/// </summary>
	private static float sSeconds;

	private static Achievement[] sAchievements = null;

	public static Achievement[] GetAchievements() {
		return sAchievements;
	}

	public static Achievement GetAchievement( int iIndex ) {
		// Returns null for an out-of-range index, but throws if Initialize has not yet filled
		// sAchievements.
		return ( 0 <= iIndex && iIndex < sAchievements.Length ) ? sAchievements[iIndex] : null;
	}

	public static void CheckAchievements() {
		AchievementManager aAchievementManager = AchievementManager.GetInstance();
		if( aAchievementManager == null ) return;

		int aTotalCoin = Coin.GetCount();
		int aStageIndex = Stages.GetCurrentIndex();

		bool aIsAllStageClear = Stages.IsAllStageClear();
		bool aIsSpecialStageClear = Stages.IsSpecialStageClear();

		const int PLAYER_STATUS_COUNT = 3;

		// プレーヤー天秤
		bool aIsMaxPlayer = true;
		// Status indices are 1-based, so this checks entries 1 to 3; the flag turns false as soon
		// as any level is below its max.
		for( int i = 1; i <= PLAYER_STATUS_COUNT; i++ )
		{
			int aLevel = PlayerStatuses.GetStatus( i ).GetLevel();
			int aLevelMax = PlayerStatuses.GetStatus( i ).GetLevelMax();
			aIsMaxPlayer = aIsMaxPlayer && ( aLevel == aLevelMax );
		}
		
		// スキル天秤
		bool aIsMaxSpecialArt = true;
		// Also 1-based, up to the array length; an empty array leaves the flag true.
		for( int i = 1; i <= SpecialArts.GetSpecialArts().Length; i++ )
		{
			int aLevel = SpecialArts.GetSpecialArt( i ).GetLevel();
			int aLevelMax = SpecialArts.GetSpecialArt( i ).GetLevelMax();
			aIsMaxSpecialArt = aIsMaxSpecialArt && ( aLevel == aLevelMax );
		}
		
		// パーティ天秤
		bool aIsMaxParty = true;
		for( int i = 1; i <= Parties.GetParties().Length; i++ )
		{
			int aLevel = Parties.GetParty( i ).GetLevel();
			int aLevelMax = Parties.GetParty( i ).GetLevelMax();
			aIsMaxParty = aIsMaxParty && ( aLevel == aLevelMax );
		}
		
		// ギミック天秤
		bool aIsMaxGadget = true;
		// Gadgets 1 to 4 are checked by fixed index, not by array length.
		for( int i = 1; i <= 4; i++ )
		{
			int aLevel = Gadgets.GetGadget( i ).GetLevel();
			int aLevelMax = Gadgets.GetGadget( i ).GetLevelMax();
			aIsMaxGadget = aIsMaxGadget && ( aLevel == aLevelMax );
		}
		
		// aProgress is declared in the COIN case but is scoped to the whole switch, so the later
		// cases assign it without declaring it again.
		foreach( Achievement aAchievement in sAchievements )
		{
			switch( aAchievement.Type )
			{
			case AchievementType.COIN:
				// Example: 250 coins against a Parameter of 1000 gives 25; 3000 coins gives 300,
				// which is clamped to 100.
				float aProgress = Mathf.Clamp( ( (float)aTotalCoin / (float)aAchievement.Parameter ) * 100f, 0f, 100f );
				aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
				break;
			
			case AchievementType.STAGE_CLEAR:
				// Parameter 0 reports the special-stage flag as 0 or 100, a Parameter equal to the
				// stage count reports the all-clear flag, and any other value is treated as a
				// target stage index.
				if( aAchievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsSpecialStageClear ? 100 : 0f );
				}
				else if( aAchievement.Parameter == Stages.GetStageCount() )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsAllStageClear ? 100 : 0f );
				}
				else
				{
					// Example: current index 3 against Parameter 5 gives 60.
					aProgress = Mathf.Clamp( ( (float)aStageIndex / (float)aAchievement.Parameter ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
					
				}
				break;
			
			case AchievementType.STRENGTH_PLAYER:
				if( aAchievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsMaxPlayer ? 100 : 0 );
				}
				else
				{
					// A nonzero Parameter is used as the 1-based status index; level 4 of max 10
					// reports 40.
					int aLevel = PlayerStatuses.GetStatus( aAchievement.Parameter ).GetLevel();
					int aLevelMax = PlayerStatuses.GetStatus( aAchievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_SKILL:
				if( aAchievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsMaxSpecialArt ? 100 : 0 );
				}
				else
				{
					int aLevel = SpecialArts.GetSpecialArt( aAchievement.Parameter ).GetLevel();
					int aLevelMax = SpecialArts.GetSpecialArt( aAchievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_PARTY:
				if( aAchievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsMaxParty ? 100 : 0 );
				}
				else
				{
					int aLevel = Parties.GetParty( aAchievement.Parameter ).GetLevel();
					int aLevelMax = Parties.GetParty( aAchievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_GIMMICK:
				if( aAchievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aIsMaxGadget ? 100 : 0 );
				}
				else
				{
					int aLevel = Gadgets.GetGadget( aAchievement.Parameter ).GetLevel();
					int aLevelMax = Gadgets.GetGadget( aAchievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( aAchievement.ID, aProgress );
				}
				break;
			}
		}
	}

	protected override void Initialize() {
		// Readers use this static copy, so the getters return null until Initialize has run.
		sAchievements = List;

		sSeconds = 0f;
	}
	
	void Update() {
		// The check runs on the frame after the counter reaches ten seconds, and that frame's
		// deltaTime is dropped when the counter resets.
		if( sSeconds >= CHECK_SECONDS )
		{
			CheckAchievements();
			sSeconds = 0f;
		}
		else sSeconds += Time.deltaTime;
	}
}

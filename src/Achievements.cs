using UnityEngine;

/// <summary>
/// Loaded from XML; re-reports all achievement progress to the game service every CHECK_SECONDS.
/// </summary>
public class Achievements : EL_XMLImportSingleton<Achievements> {
	private const float CHECK_SECONDS = 10f;

	public Achievement[] List = null;

	private static float sSeconds;

	private static Achievement[] sAchievements = null;

	public static Achievement[] GetAchievements() {
		return sAchievements;
	}

	public static Achievement GetAchievement( int iIndex ) {
		// Returns null for an index out of range instead of throwing.
		return ( 0 <= iIndex && iIndex < sAchievements.Length ) ? sAchievements[iIndex] : null;
	}

	public static void CheckAchievements() {
		AchievementManager aAchievementManager = AchievementManager.GetInstance();
		// Does nothing while the achievement manager has no instance.
		if( aAchievementManager == null ) return;

		int aOwnedCoin = Coin.GetCount();
		int aStageIndex = Stages.GetCurrentIndex();

		bool aIsAllStageClear = Stages.IsAllStageClear();
		bool aIsOddClear = Stages.IsSpecialStageClear();

		// 印章対象キャラクター
		const int SEAL_TARGET_COUNT = 3;

		// プレーヤー天秤
		bool mIsMaxPlayer = true;
		// Status IDs start at 1; the player check covers IDs 1 to 3.
		for( int pi = 1; pi <= SEAL_TARGET_COUNT; pi++ )
		{
			int aLevel = PlayerStatuses.GetStatus( pi ).GetLevel();
			int aLevelMax = PlayerStatuses.GetStatus( pi ).GetLevelMax();
			bool currentMax = ( aLevel == aLevelMax );
			mIsMaxPlayer = mIsMaxPlayer && currentMax;
		}
		
		// スキル天秤
		bool mIsMaxSpecialArt = true;
		// Loops 1 to Length; this assumes GetSpecialArt takes 1-based IDs.
		for( int i = 1; i <= SpecialArts.GetSpecialArts().Length; i++ )
		{
			int aLevel = SpecialArts.GetSpecialArt( i ).GetLevel();
			int aLevelMax = SpecialArts.GetSpecialArt( i ).GetLevelMax();
			bool currentMax = ( aLevel == aLevelMax );
			mIsMaxSpecialArt = mIsMaxSpecialArt && currentMax;
		}
		
		// パーティ天秤
		bool mIsMaxParty = true;
		for( int pi = 1; pi <= Parties.GetParties().Length; pi++ )
		{
			int aLevel = Parties.GetParty( pi ).GetLevel();
			int aLevelMax = Parties.GetParty( pi ).GetLevelMax();
			bool currentMax = ( aLevel == aLevelMax );
			mIsMaxParty = mIsMaxParty && currentMax;
		}
		
		// ギミック天秤
		bool mIsMaxGadget = true;
		// Gadget IDs 1 to 4 are checked.
		for( int pi = 1; pi <= 4; pi++ )
		{
			int aLevel = Gadgets.GetGadget( pi ).GetLevel();
			int aLevelMax = Gadgets.GetGadget( pi ).GetLevelMax();
			bool currentMax = ( aLevel == aLevelMax );
			mIsMaxGadget = mIsMaxGadget && currentMax;
		}
		
		foreach( Achievement achievement in sAchievements )
		{
			switch( achievement.Type )
			{
			case AchievementType.COIN:
				// Progress is a clamped percentage, e.g. 250 coins of 1000 gives 25.
				float aProgress = Mathf.Clamp( ( (float)aOwnedCoin / (float)achievement.Parameter ) * 100f, 0f, 100f );
				aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
				break;
			
			case AchievementType.STAGE_CLEAR:
				// Parameter 0 and Parameter equal to the stage count are all-or-nothing; any other
				// value is a stage-index target.
				if( achievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aIsOddClear ? 100 : 0f );
				}
				else if( achievement.Parameter == Stages.GetStageCount() )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aIsAllStageClear ? 100 : 0f );
				}
				else
				{
					aProgress = Mathf.Clamp( ( (float)aStageIndex / (float)achievement.Parameter ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
					
				}
				break;
			
			case AchievementType.STRENGTH_PLAYER:
				// Parameter 0 means every target is at max level; any other value is the ID of one
				// entry, reported as level/max, e.g. 3/10 gives 30.
				if( achievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, mIsMaxPlayer ? 100 : 0 );
				}
				else
				{
					int aLevel = PlayerStatuses.GetStatus( achievement.Parameter ).GetLevel();
					int aLevelMax = PlayerStatuses.GetStatus( achievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_SKILL:
				if( achievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, mIsMaxSpecialArt ? 100 : 0 );
				}
				else
				{
					int aLevel = SpecialArts.GetSpecialArt( achievement.Parameter ).GetLevel();
					int aLevelMax = SpecialArts.GetSpecialArt( achievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_PARTY:
				if( achievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, mIsMaxParty ? 100 : 0 );
				}
				else
				{
					int aLevel = Parties.GetParty( achievement.Parameter ).GetLevel();
					int aLevelMax = Parties.GetParty( achievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
				}
				break;
			
			case AchievementType.STRENGTH_GIMMICK:
				if( achievement.Parameter == 0 )
				{
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, mIsMaxGadget ? 100 : 0 );
				}
				else
				{
					int aLevel = Gadgets.GetGadget( achievement.Parameter ).GetLevel();
					int aLevelMax = Gadgets.GetGadget( achievement.Parameter ).GetLevelMax();
					aProgress = Mathf.Clamp( ( (float)aLevel / (float)aLevelMax ) * 100f, 0f, 100f );
					aAchievementManager.ReportAchievementProgressImmidiate( achievement.ID, aProgress );
				}
				break;
			}
		}
	}

	protected override void Initialize() {
		sAchievements = List;

		sSeconds = 0f;
	}
	
	void Update() {
		// The check runs on the first frame after at least 10 seconds have built up, and the
		// counter then restarts from zero.
		if( sSeconds >= CHECK_SECONDS )
		{
			CheckAchievements();
			sSeconds = 0f;
		}
		else sSeconds += Time.deltaTime;
	}
}

using UnityEngine;

/// <summary>
/// Runs the stage's placements: each enemy comes out of the enemy gate once the battle has run
/// its Time (seconds from the start; placements are in time order).
/// </summary>
public class StageController : MonoBehaviour
{
	private Stage mStage;
	private float mTime;
	private int mPlacementCount;

	public int GetPlacementCount()	{ return mPlacementCount; }
	public int GetPlacementMax()	{ return mStage.Placements.Length; }
	public bool IsFinish()			{ return mStage != null && mPlacementCount >= GetPlacementMax(); }

	public void Setup(Stage iStage)
	{
		mStage = iStage;
		mTime = 0f;
		mPlacementCount = 0;
	}

	private void Update()
	{
		if (mStage == null || !BattleManager.IsBattle() || BattleManager.IsPause() || GameDebug.IsStopWave()) {
			return;
		}
		mTime += Time.deltaTime;
		while (mPlacementCount < GetPlacementMax() && mStage.Placements[mPlacementCount].Time <= mTime) {
			Stage.Placement aPlacement = mStage.Placements[mPlacementCount++];
			BattleManager.GetEnemyGate().Generate(aPlacement.Rate, aPlacement.Line, aPlacement.EnemyID);
		}
	}
}

using UnityEngine;

/// <summary>
/// The battle's summon cost: rises by its level's rate each second up to the level's max; a level
/// up is paid from the cost itself.
/// </summary>
public class CostController : MonoBehaviour
{
	public float[] Rates;		// cost per second of each level
	public int[] Maxes;			// cost max of each level
	public int[] Prices;		// cost paid to leave each level for the next

	private float mCost;
	private int mLevel;			// index into the arrays

	public int GetCost()			{ return (int)mCost; }
	public int GetCostMax()			{ return Maxes[mLevel]; }
	public int GetLevel()			{ return mLevel + 1; }
	public int GetLevelMax()		{ return Rates.Length; }
	public int GetLevelUpPrice()	{ return Prices[mLevel]; }

	public void AddCost(int iCost)
	{
		mCost = Mathf.Clamp(mCost + iCost, 0f, GetCostMax());
	}

	public void LevelUp()
	{
		if (GetLevel() >= GetLevelMax() || GetCost() < GetLevelUpPrice()) {
			return;
		}
		AddCost(-GetLevelUpPrice());
		mLevel++;
		SoundManager.Play(SE.UPGRADE);
	}

	private void Update()
	{
		if (!BattleManager.IsPause()) {
			mCost = Mathf.Min(mCost + Rates[mLevel] * Time.deltaTime, GetCostMax());
		}
		Menu_Battle aMenu = BattleManager.GetBattleMenu();
		if (aMenu != null) {
			aMenu.Cost.SetValue(GetCost(), GetCostMax(), GetLevel(), GetLevelMax());
		}
	}
}

using UnityEngine;

/// <summary>
/// The battle's cost button: cost against its max, and the cost level.
/// </summary>
public class UI_Cost : MonoBehaviour
{
	public void SetValue(int iCost, int iCostMax, int iLevel, int iLevelMax)
	{
		GetComponent<SpriteText>().Text = string.Format("{0}/{1} Lv {2}/{3}", iCost, iCostMax, iLevel, iLevelMax);
	}
}

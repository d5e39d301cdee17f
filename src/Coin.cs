using UnityEngine;

/// <summary>
/// Owned coins and the total ever earned.
/// </summary>
public class Coin
{
	public const int MAX = 999999999;

	private static int sCoin = 0;
	private static int sCount = 0;

	public static int Get()					{ return sCoin; }
	public static void Set(int iCoin)		{ sCoin = Mathf.Clamp(iCoin, 0, MAX); }
	public static int GetCount()			{ return sCount; }
	public static void SetCount(int iCount)	{ sCount = iCount; }

	public static void Add(int iCoin)
	{
		// Summed as long so a large add saturates at MAX instead of wrapping.
		Set((int)System.Math.Min((long)sCoin + iCoin, MAX));
		if (iCoin > 0) {
			sCount = (int)System.Math.Min((long)sCount + iCoin, int.MaxValue);
		}
	}
}

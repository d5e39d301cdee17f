/*
 * Holds the enemy table imported through EL_XMLImportSingleton and builds an ID map from it in
 * Initialize. GetEnemy returns null for an ID the table lacks, and GetResource loads the asset at
 * Enemies/Enemy_ plus the three-digit ID.
 */
using UnityEngine;
using System;

public class Enemies : EL_XMLImportSingleton<Enemies>
{
	private const string RESOURCE_PATH_FORMAT = "Enemies/Enemy_{0:000}";

	public					Enemy[]					List;

	private static			EL_IDMap<int, Enemy>	sEnemyMap;

	/// <summary>
	/// Usable only after Initialize has built the map.
	/// </summary>
	public static			Enemy					GetEnemy(int iID)				{ return sEnemyMap.ContainsKey(iID) ? sEnemyMap[iID] : null; }

	protected override void Initialize()
	{
		sEnemyMap = new EL_IDMap<int, Enemy>(List, 0);
	}

	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		// ID 12 loads "Enemies/Enemy_012".
		return (T_TYPE)Resources.Load(string.Format(RESOURCE_PATH_FORMAT, iID), typeof(T_TYPE));
	}
}

/// <summary>
/// An enemy's values at rate 1 and the coin its death drops.
/// </summary>
[Serializable]
public class Enemy : EL_IDMapValue<int>
{
	public				int				ID;
	public				float			HP;
	public				float			Power;
	public				float			Speed;
	public				float			Reach;
	public				int				Coin;

	public				int				GetID()					{ return ID; }

	public				T_TYPE			GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Enemies.GetResource<T_TYPE>(ID);
	}
}

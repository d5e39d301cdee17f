/*
 * Holds the gadget table imported through EL_XMLImportSingleton, keeping both the array and an ID
 * map built in Initialize. GetGadget returns null for an unknown ID. Resources load from
 * Gadgets/Gadget_ plus the three-digit ID, so ID 3 gives "Gadgets/Gadget_003".
 */
using UnityEngine;
using System;

public class Gadgets : EL_XMLImportSingleton<Gadgets>
{
	private const string RESOURCE_PATH_FORMAT = "Gadgets/Gadget_{0:000}";

	public					Gadget[]				List;

	private static			Gadget[]				sGadgets		= null;
	private static			EL_IDMap<int, Gadget>	sGadgetMap;

	public static			Gadget[]				GetGadgets()					{ return sGadgets; }
	public static			Gadget					GetGadget(int iID)				{ return sGadgetMap.ContainsKey(iID) ? sGadgetMap[iID] : null; }
	public static			string					GetResourcePath(int iID)		{ return string.Format(RESOURCE_PATH_FORMAT, iID); }

	protected override void Initialize()
	{
		sGadgets = List;
		sGadgetMap = new EL_IDMap<int, Gadget>(sGadgets, 0);
	}

	public static T_TYPE GetResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetResourcePath(iID), typeof(T_TYPE));
	}
}

/// <summary>
/// Gadget 1 is the party gate (its level gives the gate's HP); the others are placed in battle and
/// attack every Interval seconds.
/// </summary>
[Serializable]
public class Gadget : LevelData<Gadget.Level>
{
	[Serializable]
	public class Level
	{
		public int Price;
		public float HP;
		public float Power;
		public float Reach;
		public float Interval;
	};

	public				bool			IsShop;

	/// <summary>
	/// The price of the next level: at level 0 it is Levels[0].Price; at the top level GetLevel
	/// clamps, so with 3 levels, level 3 asks for level 4 and gets Levels[2].Price.
	/// </summary>
	public				int				GetPrice()				{ return GetLevel(GetLevel()+1).Price; }
	/// <summary>
	/// A locked gadget at level 0 is clamped to the first level's HP.
	/// </summary>
	public				float			GetHP()					{ return GetCurrentLevel().HP; }

	public				T_TYPE			GetResource<T_TYPE>() where T_TYPE : UnityEngine.Object
	{
		return Gadgets.GetResource<T_TYPE>(ID);
	}
}

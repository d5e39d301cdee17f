/*
 * Loads the player status list from imported data into static storage, indexes it by ID and starts
 * every status at level 1; it also builds the icon paths that PlayerStatus.GetIconResource loads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PlayerStatuses : EL_XMLImportSingleton<PlayerStatuses>
{
	private static readonly string					ICON_RESOURCE_PATH_FORMAT		= "PlayerStatusIcons/PlayerStatusIcon_{0:000}";

	public					PlayerStatus[]			List;
	private static			EL_IDMap<int, PlayerStatus> sStatusMap;

	private static			PlayerStatus[]			sStatuses						= null;


	public static			PlayerStatus[]			GetStatuses()					{ return sStatuses; }
	/// <summary>
	/// Returns null for an unknown ID.
	/// </summary>
	public static			PlayerStatus			GetStatus(int iID)				{ return sStatusMap.ContainsKey(iID) ? sStatusMap[iID] : null; }


	protected override void Initialize()
	{
		sStatuses = List;
		sStatusMap = new EL_IDMap<int, PlayerStatus>(sStatuses, 0);

		foreach (PlayerStatus aStatus in sStatuses)
		{
			aStatus.SetLevel(1);
		}
	}

	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}
	public static string GetIconResourcePath(int iID)
	{
		// ID 2 gives "PlayerStatusIcons/PlayerStatusIcon_002".
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}
}

/*
 * Each button's name is also the key of a GameDebug flag; pressing one flips that flag and
 * rewrites every flag button's label. Buttons whose names are not in FLAGS go to the base menu,
 * and labels are refreshed each time the menu is brought in.
 */
using UnityEngine;

/// <summary>
/// Debug menu: one toggle button per GameDebug flag, each showing its state.
/// </summary>
public class Menu_Debug : ELEZ_Menu
{
	private static readonly string[] FLAGS = { "BattleDebug", "StopWave", "Night", "PlayerNoAttack", "PlayerNoDamage", "UnlockAll", "DebugRender" };

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( System.Array.IndexOf( FLAGS, iButton.name ) < 0 )
		{
			base.OnButtonPressed( iButton );
			return;
		}
		SetFlag( iButton.name, !IsFlag( iButton.name ) );
		UpdateStatus();
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		UpdateStatus();
	}

	private void UpdateStatus()
	{
		foreach( ELEZ_ButtonAction aButton in GetComponentsInChildren<ELEZ_ButtonAction>() )
		{
			if( System.Array.IndexOf( FLAGS, aButton.name ) < 0 )
			{
				continue;
			}
			// The label reads, for example, "Night : ON".
			aButton.GetComponent<SpriteText>().Text = aButton.name + ( IsFlag( aButton.name ) ? " : ON" : " : OFF" );
		}
	}

	private static bool IsFlag( string iName )
	{
		switch( iName )
		{
		case "BattleDebug":		return GameDebug.IsBattleDebug();
		case "StopWave":		return GameDebug.IsStopWave();
		case "Night":			return GameDebug.IsNight();
		case "PlayerNoAttack":	return GameDebug.IsPlayerNoAttack();
		case "PlayerNoDamage":	return GameDebug.IsPlayerNoDamage();
		case "UnlockAll":		return GameDebug.IsUnlockAll();
		// Reached only by "DebugRender", since callers filter names through FLAGS; a new flag
		// needs an entry in FLAGS and a case in both switches, or it falls through to DebugRender.
		default:				return GameDebug.IsDebugRender();
		}
	}

	private static void SetFlag( string iName, bool iIs )
	{
		switch( iName )
		{
		case "BattleDebug":		GameDebug.SetBattleDebug( iIs );	break;
		case "StopWave":		GameDebug.SetStopWave( iIs );		break;
		case "Night":			GameDebug.SetNight( iIs );			break;
		case "PlayerNoAttack":	GameDebug.SetPlayerNoAttack( iIs );	break;
		case "PlayerNoDamage":	GameDebug.SetPlayerNoDamage( iIs );	break;
		case "UnlockAll":		GameDebug.SetUnlockAll( iIs );		break;
		default:				GameDebug.SetDebugRender( iIs );	break;
		}
	}
}

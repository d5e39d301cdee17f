/*
 * Routes the title buttons: Start requests the main menu scene, while Option and Credits open
 * child menus of this one. The three labels come from GameStrings whenever the menu is brought in
 * or told to update.
 */
using UnityEngine;

/// <summary>
/// Title menu: start the game, options, credits.
/// </summary>
public class Menu_Title : ELEZ_Menu
{
	public SpriteText	StartText;
	public SpriteText	OptionText;
	public SpriteText	CreditsText;

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Presses made while a scene change is under way are dropped, so Start cannot request the
		// scene twice.
		if( SceneManager.IsChangeScene() )
		{
			return;
		}

		if( iButton.name == "Start" )
		{
			SceneManager.RequestScene( Game.Scene.MAIN_MENU );
		}
		else if( iButton.name == "Option" )
		{
			GUIManager.BootChildMenu( this, "Menu_Option" );
		}
		else if( iButton.name == "Credits" )
		{
			GUIManager.BootChildMenu( this, "Menu_Credits" );
		}
		else
		{
			// Any other button falls back to the base menu's handling.
			base.OnButtonPressed( iButton );
		}
	}

	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		UpdateStatus();
	}

	// 言語変更で呼ばれる（GUIManager.UpdateStatusAll）
	private void UpdateStatus()
	{
		StartText.Text = GameStrings.GetString( "Title_Start" );
		OptionText.Text = GameStrings.GetString( "Title_Option" );
		CreditsText.Text = GameStrings.GetString( "Title_Credits" );
	}
}

/*
 * Options menu: toggles BGM and SE, steps the language forward or back through Localize.Language,
 * and asks before returning to the title scene. Each change redraws the switches and labels
 * through UpdateStatus, and a language change also refreshes every menu through GUIManager.
 */
using UnityEngine;

public class Menu_Option : ELEZ_Menu
{
	public UI_Switch BGMSwitch;
	
	public UI_Switch SESwitch;
	
	public UI_Switch TitleSwitch;
	
	public SpriteText Language;
	
	public SpriteText ToTitleText;
	
	/// <summary>
	/// Index into Localize.Language, read from Localize in BringIn and changed only by the arrow
	/// buttons.
	/// </summary>
	private int mCurrentLanguage;

	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() )
		{
			return;
		}
		
		if( iButton.name == "BGM" )
		{
			// Flips the stored setting, then reapplies the master volume so the change takes
			// effect at once.
			SoundManager.SetIsBGM( !SoundManager.IsBGM() );
			SoundManager.UpdateMasterVolumeBGM();
			
			// Update.
			UpdateStatus();
		}
		else if( iButton.name == "SE" )
		{
			SoundManager.SetIsSE( !SoundManager.IsSE() );
			SoundManager.UpdateMasterVolumeSE();
			
			// Update.
			UpdateStatus();
		}
		else if( iButton.name == "ArrowNext" )
		{
			// Cycles through the Localize.Language values before MAX; adding MAX before subtracting
			// keeps the previous step from going negative (0 gives 2).
			mCurrentLanguage = ( mCurrentLanguage + 1 ) % ( int )Localize.Language.MAX;
			// The language is set by its enum name, then all menus redraw their text.
			Localize.SetLanguage( ( ( Localize.Language )mCurrentLanguage ).ToString() );
		
			GUIManager.UpdateStatusAll();
		}
		else if( iButton.name == "ArrowPrevious" )
		{
			mCurrentLanguage = ( mCurrentLanguage + ( int )Localize.Language.MAX - 1 ) % ( int )Localize.Language.MAX;
			Localize.SetLanguage( ( ( Localize.Language )mCurrentLanguage ).ToString() );
		
			GUIManager.UpdateStatusAll();
		}
		// To title.
		else if( iButton.name == "Title" )
		{
			GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "SubMenu_ToTitleQuestion" ) );
		}
		else
		{
			base.OnButtonPressed( iButton );
		}
	}
	
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// Check result.
		if( iDialog.GetResult() == 1 )
		{
			// A result of 1 closes this menu and then requests the title scene.
			Terminate();
			
			// To title scene.
			SceneManager.RequestScene( Game.Scene.TITLE, false );
		}
	}
	
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		
		// Get current language.
		mCurrentLanguage = ( int )Localize.GetLanguage();
		
		UpdateStatus();
	}
	
	private void UpdateStatus()
	{
		// UI_更新.
		{
			BGMSwitch.SetValue( SoundManager.IsBGM() );
			SESwitch.SetValue( SoundManager.IsSE() );
			// The title switch shows off while the title scene is already current.
			TitleSwitch.SetValue( SceneManager.GetCurrentScene() != Game.Scene.TITLE );
			
			// The caption key is Language_ followed by the enum name.
			Language.Text = GameStrings.GetString( "Language_" + ( ( Localize.Language )mCurrentLanguage ).ToString() );
			
			ToTitleText.Text = GameStrings.GetString( "SubMenu_ToTitle" );
		}
	}
}

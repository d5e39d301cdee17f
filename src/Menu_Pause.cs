using UnityEngine;

/// <summary>
/// Pause menu: resume right away, or restart or exit after a yes/no confirmation.
/// </summary>
public class Menu_Pause : ELEZ_Menu
{
	private bool mIsRestartRequest;
	
	private bool mIsExitRequest;
	
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		if( SceneManager.IsChangeScene() )
		{
			return;
		}
		
		// Check resume button.
		if( iButton.name == "Resume" )
		{
			Terminate();
			return;
		}
		
		// Check restart button.
		else if( iButton.name == "Restart" )
		{
			GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "Pause_RestartQuestion" ) );
			mIsRestartRequest = true;
			return;
		}
		
		// Check exit button.
		else if( iButton.name == "Exit" )
		{
			GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "Pause_ExitQuestion" ) );
			mIsExitRequest = true;
			return;
		}
		
		// Pass to base class.
		base.OnButtonPressed( iButton );
	}
	
	protected override void BringIn( GameObject iResumeObject )
	{
		// Call.
		base.BringIn( iResumeObject );
		
		// Reset flag.
		mIsRestartRequest = false;
		mIsExitRequest = false;
	}

	/// <summary>
	/// Each flag is cleared after any answer, so a later dialog cannot trigger a stale request.
	/// </summary>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// Restart request.
		if( mIsRestartRequest )
		{
			// Check result.
			if( iDialog.GetResult() == 1 )
			{
				// Do restart.
				BattleManager.Restart();
			}
			
			mIsRestartRequest = false;
		}

		// Exit request.
		if( mIsExitRequest )
		{
			// Check result.
			if( iDialog.GetResult() == 1 )
			{
				// Do exit.
				BattleManager.Exit();
			}
			
			mIsExitRequest = false;
		}
	}
}

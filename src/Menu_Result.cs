/*
 * Shows the result after a battle: BringIn reads the outcome, fills the drop and unlock slots,
 * writes coins, items, unlocks and stage progress to game data, then starts BringInAnimation. The
 * coroutine opens the treasure boxes in turn on fixed frame steps and only then lets Next
 * continue, possibly by way of a one-time review prompt. Rewards apply on victory or, whatever the
 * outcome, in special mode; coins apply in every case.
 */
using UnityEngine;
using System.Collections;

public class Menu_Result : ELEZ_Menu
{
	public SpriteText GetCoin;
	public SpriteText BonusCoin;
	public SpriteText TotalCoin;
	public Transform ResultLocator;
	public UI_DropItem[] ItemUIs;
	public UI_DropItem[] UnitUIs;
	
	private bool mIsVictory;
	/// <summary>
	/// True on victory or in special mode; it gates drop items, unlocks and the stage advance.
	/// </summary>
	private bool mIsReward;
	/// <summary>
	/// Set at the end of BringInAnimation; Next is ignored until then.
	/// </summary>
	private bool mIsFinishAnimation;
	private int mDropCoin;
	private int mBonusCoin;
	/// <summary>
	/// Keeps the review prompt to one appearance per showing of this screen.
	/// </summary>
	private bool mIsReviewQuestion;
	
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{
		// Check scene change.
		if( SceneManager.IsChangeScene() )
		{
			return;
		}
		
		if( iButton.name == "Next" )
		{
			// The stage index is read after ResultsReflect has already advanced it in normal mode.
			// Once the prompt has been shown, the next press goes to the main menu.
			if( mIsFinishAnimation )
			{
				// Do review ?
				if( mIsVictory && !mIsReviewQuestion && Stages.GetCurrentIndex() == 11 )
				{
					// レビュー推奨メッセージ.
					GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "ReviewMessage_001" ) );
					mIsReviewQuestion = true;
				}
				else
				{
					// To main menu.
					SceneManager.RequestScene( Game.Scene.MAIN_MENU, false );
				}
			}
		}
		else
		{
			base.OnButtonPressed( iButton );
		}
	}
	
	/// <summary>
	/// Only a Dialog_Common result of 1 opens the store reviews.
	/// </summary>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		// Check result.
		if( iDialog.name == "Dialog_Common" && iDialog.GetResult() == 1 )
		{
			// Open review.
			Native.OpenReviews();
		}
	}
	
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		
		// Get result values.
		mIsVictory = BattleManager.IsVictory();
		mIsReward = Game.IsSpecialMode() || mIsVictory;
		mIsFinishAnimation = false;
		mDropCoin = DropItems.GetCoin();
		// Full stage coin on victory and a tenth otherwise, truncated: a stage worth 125 gives 12
		// on a loss.
		mBonusCoin = ( int )( Stages.GetCurrentStage().Coin * ( mIsVictory == true ? 1.0f : 0.1f ) );
		mIsReviewQuestion = false;
		
		// Setup unlock or retry items.
		if( mIsReward )
		{
			// Setup drop item UI.
			for( int i = 0; i < ItemUIs.Length; i++ )
			{
				// Every slot is cleared first; slots past the drop count stay empty, and
				// UpdateStatus hides them.
				ItemUIs[ i ].SetDropItem( null );
				
				if( i >= DropItems.GetItemCount() )
				{
					continue;
				}
				
				ItemUIs[ i ].SetDropItem( new DropItem_Item( DropItems.GetItem( i ) ) );
			}
			
			{
				// Unlocks are packed from slot 0 in the order party, special art, gadget, so a
				// stage that releases only a gadget puts it in slot 0.
				int aReleaseCount = 0;
				Stage aStage = Stages.GetCurrentStage();
				
				Party aParty = Parties.GetParty( aStage.ReleasePartyID );
				if( aParty != null )
				{
					UnitUIs[ aReleaseCount ].SetDropItem( new DropItem_Party( aParty ) );
					aReleaseCount++;
				}
				
				SpecialArt aSpecialArt = SpecialArts.GetSpecialArt( aStage.ReleaseSpecialArtsID );
				if( aSpecialArt != null )
				{
					UnitUIs[ aReleaseCount ].SetDropItem( new DropItem_SpecialArt( aSpecialArt ) );
					aReleaseCount++;
				}
				
				Gadget aGadget = Gadgets.GetGadget( aStage.ReleaseGadgetID );
				if( aGadget != null )
				{
					UnitUIs[ aReleaseCount ].SetDropItem( new DropItem_Gadget( aGadget ) );
					aReleaseCount++;
				}
			}
		}
		
		// Create background.
		Transform aResultUI = null;
		if( mIsVictory )
		{
			aResultUI = GUIManager.CreateUI( "UI_ResultVictory" );
		}
		else
		{
			aResultUI = GUIManager.CreateUI( "UI_ResultLose" );
		}
		
		aResultUI.parent = ResultLocator;
		aResultUI.localPosition = Vector3.zero;
		aResultUI.localRotation = Quaternion.identity;
		
		// Labels are drawn before ResultsReflect, which then adds the coins to the balance,
		// applies the rewards and saves.
		UpdateStatus();
		
		// Reflect results.
		ResultsReflect();
		
		StartCoroutine( BringInAnimation() );
		
		// Sound.
		SoundManager.Play( BGM.RESULT );
	}
	
	/// <summary>
	/// Timing counts 1/30 per frame, not real time. After the menu's own animation, a box opens
	/// about every ten frames, then 30 frames pass; each filled unlock slot then gets an unlock
	/// marker, waits 15 frames, opens its box and waits 54 frames.
	/// </summary>
	public IEnumerator BringInAnimation()
	{
		// Wait.
		while( animation.isPlaying )
		{
			yield return null;
		}
		
		// Do unlock or retry animation.
		if( mIsReward )
		{
			// Open treasure boxes.
			float aSeconds = 0.0f;
			int aIndex = 0;
			while( aIndex < DropItems.GetItemCount() )
			{
				if( aSeconds == 0.0f )
				{
					// ItemUIs is indexed by drop position, so every drop needs a slot.
					ItemUIs[ aIndex ].GetComponent< UI_TreasureBox >().Open();
					aSeconds = 0.3f;
					
					aIndex++;
				}
				
				aSeconds = Mathf.Max( aSeconds - 1.0f / 30.0f, 0.0f );
				
				yield return null;
			}
			
			// Waiting for all opened.
			float aWait = 1.0f;
			aSeconds = 0.0f;
			while( aSeconds < aWait )
			{
				yield return null;
				aSeconds += 1.0f / 30.0f;
			}
		
			// Do unit unlock, one filled unlock box after another.
			for( int i = 0; i < UnitUIs.Length; i++ )
			{
				// Empty unlock slots are skipped without any wait.
				if( UnitUIs[ i ].GetDropItem() != null )
				{
					// Create unlock UI.
					Transform aUnlockUI = GUIManager.CreateUI( "UI_Unlock" );
					aUnlockUI.parent = UnitUIs[ i ].transform;
					aUnlockUI.localPosition = Vector3.zero;
					aUnlockUI.localScale = Vector3.one;
				
					// Wait.
					aWait = 0.5f;
					aSeconds = 0.0f;
					while( aSeconds < aWait )
					{
						yield return null;
						aSeconds += 1.0f / 30.0f;
					}
			
					// Open treasure box.
					UnitUIs[ i ].GetComponent< UI_TreasureBox >().Open();
				
					// Wait.
					aWait = 1.8f;
					aSeconds = 0.0f;
					while( aSeconds < aWait )
					{
						yield return null;
						aSeconds += 1.0f / 30.0f;
					}
				}
			}
		}
		
		// Next is enabled even when there was no reward to animate.
		mIsFinishAnimation = true;
	}
	
	private void UpdateStatus()
	{
		// UI_更新.
		{
			GetCoin.Text = mDropCoin.ToString();
			BonusCoin.Text = mBonusCoin.ToString();
			// The total is drop plus bonus: 40 and 12 show 52.
			TotalCoin.Text = ( mDropCoin + mBonusCoin ).ToString();
			
			// Drop items.
			foreach( UI_DropItem aDropItem in ItemUIs )
			{
				if( aDropItem.GetDropItem() != null )
				{
					aDropItem.UpdateStatus();
					aDropItem.GetComponent< UI_TreasureBox >().Setup();
				}
				else
				{
					// Slots without a drop are deactivated along with their children.
					aDropItem.gameObject.SetActiveRecursively( false );
				}
			}
			
			// Drop units.
			foreach( UI_DropItem aDropItem in UnitUIs )
			{
				if( aDropItem.GetDropItem() != null )
				{
					aDropItem.UpdateStatus();
					aDropItem.GetComponent< UI_TreasureBox >().Setup();
				}
				else
				{
					aDropItem.gameObject.SetActiveRecursively( false );
				}
			}
		}
	}
	
	/// <summary>
	/// Writes the battle outcome into game data and saves it.
	/// </summary>
	private void ResultsReflect()
	{
		// Reset new flags.
		if( !Game.IsSpecialMode() )
		{
			// In normal mode all New marks are cleared first, so only units released by this
			// battle stay marked.
			foreach( Party aParty in Parties.GetParties() )
			{
				aParty.SetNew( false );
			}

			foreach( SpecialArt aSpecialArt in SpecialArts.GetSpecialArts() )
			{
				aSpecialArt.SetNew( false );
			}

			foreach( Gadget aGadget in Gadgets.GetGadgets() )
			{
				aGadget.SetNew( false );
			}
		}
		
		// Coin.
		Coin.Add( mDropCoin );
		// Both amounts are added whether or not the battle was won.
		Coin.Add( mBonusCoin );
		
		if( mIsReward )
		{
			// Items.
			for( int i = 0; i < DropItems.GetItemCount(); i++ )
			{
				Item aItem = DropItems.GetItem( i );
				aItem.AddPossessCount( 1 );
			}
			
			Stage aStage = Stages.GetCurrentStage();
			
			// パーティ.
			Party aParty = Parties.GetParty( aStage.ReleasePartyID );

			// Only units still at level 0 are released, so a replayed stage neither resets nor
			// re-marks them.
			if( aParty != null && aParty.GetLevel() == 0 )
			{
				aParty.SetLevel( 1 );
				aParty.SetNew( true );
			}
			
			// 必殺技.
			SpecialArt aSpecialArt = SpecialArts.GetSpecialArt( aStage.ReleaseSpecialArtsID );

			if( aSpecialArt != null && aSpecialArt.GetLevel() == 0 )
			{
				aSpecialArt.SetLevel( 1 );
				aSpecialArt.SetNew( true );
			}

			// ガジェット.
			Gadget aGadget = Gadgets.GetGadget( aStage.ReleaseGadgetID );

			if( aGadget != null && aGadget.GetLevel() == 0 )
			{
				aGadget.SetLevel( 1 );
				aGadget.SetNew( true );
			}

			// Stage.
			if( !Game.IsSpecialMode() )
			{
				// The stage index advances only in normal mode and only with a reward, which in
				// normal mode means a victory.
				Stages.AddCurrentIndex( 1 );
			}
		}
		
		GameData.Save( true );
	}
}

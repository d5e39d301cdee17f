/*
 * Drives the shop screen: tab buttons rebuild a scroll list of shop entries, and picking an entry
 * selects it and previews it as a model under UnitLocator or as an image. The Buy button routes
 * the selection to an item purchase menu, a store product purchase or restore, or a yes/no
 * confirmation that spends through ShopItem.Buy. Pending confirmations wait in mIsBuyRequest,
 * mRestoreRequest and mRequestProductID until OnDialogFinish reads the dialog result. ChangeTab
 * and SelectItem change state, then UpdateStatus redraws labels, tabs, entries, details and the
 * preview model, while Update animates the preview and, once the Next tween ends, requests the
 * briefing scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class Menu_Main : ELEZ_Menu
{
	public SpriteText Next;
	public SpriteText CoinValue;
	public SpriteText StageValue;
	public UI_TabItem[] TabItems;
	public UI_ScrollList Items;
	public UI_ShopItem ShopItemUI;
	public UI_ShopItemInformations Informations;
	public EL_ObjectLinker UnitLocator;
	public UI_Image Image;
	/// <summary>
	/// Euler angles in degrees, applied as the local rotation of a gadget preview model.
	/// </summary>
	public Vector3 GadgetLotation;
	/// <summary>
	/// Parent for both upgrade popups; each is placed at its origin.
	/// </summary>
	public Transform UpgradeLocator;
	/// <summary>
	/// Material put on every renderer under UnitLocator when the selected entry is still locked.
	/// </summary>
	public Material LockedMaterial;
	
	private enum Tab
	{
		PLAYER,
		SPECIAL_ARTS,
		PARTY,
		GADGET,
		ITEM,
	}
	
	/// <summary>
	/// Tab whose entries are currently in mShopItemUIs; ChangeTab compares against it to skip a
	/// rebuild.
	/// </summary>
	private Tab mTab;
	
	/// <summary>
	/// Entry widgets created by ChangeTab, which destroys and recreates them on every tab change.
	/// </summary>
	private List<UI_ShopItem> mShopItemUIs;
	
	private ShopItem mSelectedItem;
	
	/// <summary>
	/// Set while a yes/no confirmation for a coin purchase is open, so OnDialogFinish knows a
	/// result of 1 means buying one of mSelectedItem.
	/// </summary>
	private bool mIsBuyRequest;
	
	/// <summary>
	/// Set once Next is pressed; it blocks further input and lets Update request the briefing scene
	/// after the tween.
	/// </summary>
	private bool mIsNextTween;
	
	/// <summary>
	/// Preview controllers taken from the models UnitLocator creates; Update drives their actions.
	/// </summary>
	private PlayerController mPlayer;
	
	private PartyController mParty;
	
	private GadgetController mGadget;

	/// <summary>
	/// Popup shown after a successful purchase that is not an ITEM.
	/// </summary>
	private Transform mUpgradeUI;
	/// <summary>
	/// Popup shown while the selection is at maximum level.
	/// </summary>
	private Transform mUpgradeMaxUI;

	/// <summary>
	/// Frame-counted timer for gadget 4: Update adds 1/30 per call and fires at mWaitSeconds.
	/// </summary>
	private float mSeconds;
	
	private float mWaitSeconds;
	
	/// <summary>
	/// Store product ID awaiting confirmation; null when no prompt is pending, which is also what
	/// lets PurchaseControl open a new one.
	/// </summary>
	private string mRequestProductID;
	
	/// <summary>
	/// Set while the restore-purchases confirmation is open.
	/// </summary>
	private bool mRestoreRequest;
	
	public override void SetEnable( bool iEnable )
	{
		base.SetEnable( iEnable );
		
		// The scroll list follows the menu's enabled state.
		Items.SetEnabled( iEnable );
	}

	/// <summary>
	/// Dispatches a press by component, parameter or object name; a tab button is matched before
	/// any name check.
	/// </summary>
	public override void OnButtonPressed( ELEZ_ButtonAction iButton )
	{	
		// Check transition.
		if( mIsNextTween )
		{
			return;
		}
		
		// Input is also ignored while a scene change is in progress.
		if( SceneManager.IsChangeScene() )
		{
			return;
		}
		
		
		
		// Check tab.
		UI_TabItem aTabItem = iButton.GetComponent< UI_TabItem >();
		// A tab press maps by position: TabItems[i] selects the Tab whose integer value is i, so
		// TabItems[3] selects GADGET under the enum's default numbering. A redraw only follows
		// when the tab actually changed.
		if( aTabItem != null )
		{
			for( int i = 0; i < TabItems.Length; i++ )
			{
				if( aTabItem != TabItems[ i ] )
				{
					continue;
				}
				
				Tab[] aTabs = ( Tab[] )System.Enum.GetValues( typeof( Tab ) );
				foreach( Tab aTab in aTabs )
				{
					if( ( int )aTab != i )
					{
						continue;
					}
				
					if( ChangeTab( aTab ) )
					{
						UpdateStatus( false );
					}
				}
				
				break;
			}
		}
		// Check shop item.
		else if( iButton.IsParameter< ShopItem >() )
		{
			ShopItem aShopItem = iButton.GetParameter< ShopItem >();
			// SelectItem returns false when the entry is already selected, which skips the redraw.
			if( SelectItem( aShopItem ) )
			{
				UpdateStatus( false );
			}
		}
		// Check buy button.
		else if( iButton.name == "Buy" )
		{
			if( mSelectedItem != null )
			{
				ShopItemType aType = mSelectedItem.GetItemType();
				
				string aReason;
				// aReason is shown in both outcomes: as the refusal message, or as the yes/no
				// question for entries that are neither items nor products.
				if( mSelectedItem.CheckBuyable( out aReason, 1 ) )
				{
					if( aType == ShopItemType.ITEM )
					{
						// Items go through a separate menu, preloaded so Setup can receive the
						// selection before the menu is booted.
						Menu_BuyItem aMenu = GUIManager.PreLoadMenu<Menu_BuyItem>( "Menu_BuyItem" );
						if( aMenu != null )
						{
							aMenu.Setup( mSelectedItem as ShopItem_Item );
							GUIManager.BootMenu( gameObject, "Menu_BuyItem" );
						}
					}
					else if( aType == ShopItemType.PRODUCT )
					{
						// Store products are handled by PurchaseControl using the entry's ID.
						PurchaseControl( mSelectedItem.GetID() );
					}
					else
					{
						GUIManager.BootCommonDialogYesNo( gameObject, aReason );
						mIsBuyRequest = true;
					}
				}
				else
				{
					GUIManager.BootCommonDialogOK( gameObject, aReason );
				}
			}
		}
		// Check menu.
		else if( iButton.name == "Menu" )
		{
			GUIManager.BootMenu( gameObject, "Menu_Option" );
		}
		else if( iButton.name == "Next" )
		{
			// Update checks the same tween name to know when the transition has ended.
			ExecuteTween( "OnNextButtonPressed" );
			
			// Block button.
			mIsNextTween = true;
		}
		else
		{
			base.OnButtonPressed( iButton );
		}
	}
	
	/// <summary>
	/// Opens the store confirmation for a product, or for an ID of 0 the restore confirmation; both
	/// first refuse with a message when purchasing is disabled or already in progress. Only the
	/// dialog is opened here; the store request itself happens in OnDialogFinish.
	/// </summary>
	private void PurchaseControl( int iProductID )
	{
		// Add require.
		if( iProductID != 0 )
		{
			Product[] aProducts = Products.GetProducts();
			// Product IDs are 1-based here: ID 1 reads element 0 of the product array.
			Product aProduct = aProducts[ iProductID - 1 ];
			
			// Check purchase.
			if( aProduct != null )
			{
				if( !Products.IsPurchase() )
				{
					// 購入できないメッセージ.
					GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_PurchaseLimited" ) );
					return;
				}
				else if( Products.IsPurchaseProcess() )
				{
					// 購入処理中メッセージ.
					GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_PurchaseProcess" ) );
					return;
				}
				
				// Request purchase.
				if( mRequestProductID == null )
				{
					// Refuses coin packs that would push the balance past 999999999: holding
					// 999999500 leaves room for 499, so a pack of 500 is refused.
					if( aProduct.Type == ProductType.COIN && 999999999 - Coin.Get() < aProduct.Count )
					{
						// オーバーヘッドメッセージ.
						GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_TooManyPocket" ) );
						return;
					}
					
					// 広告削除アイテム購入済メッセージ.
					if( aProduct.Type == ProductType.RELEASE_AD && Game.IsReleaseAd() )
					{
						GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_AlreadyPurchased" ) );
						return;
					}
					
					// 購入確認メッセージ.
					GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetStringFormat( "Store_PurchaseQuestion", aProduct.Name ) );
					
					// Stored only after the prompt opens, so the confirmation knows which product
					// to request.
					mRequestProductID = aProduct.ID;
				}
			}
			return;
		}
		
		if( !Products.IsPurchase() )
		{
			// 購入できないメッセージ.
			GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_PurchaseLimited" ) );
			return;
		}
		else if( Products.IsPurchaseProcess() )
		{
			// 購入処理中メッセージ.
			GUIManager.BootCommonDialogOK( gameObject, GameStrings.GetString( "Store_PurchaseProcess" ) );
			return;
		}
		
		// Restore purchase.
		GUIManager.BootCommonDialogYesNo( gameObject, GameStrings.GetString( "Store_RestoreQuestion" ) );
		
		mRestoreRequest = true;
	}
	
	/// <summary>
	/// One pending request is handled per result, checked in the order buy, restore, product; each
	/// flag is cleared whatever the answer, and 1 is the accepting result.
	/// </summary>
	private void OnDialogFinish( ELEZ_Dialog iDialog )
	{
		if( mIsBuyRequest )
		{
			// Check result.
			if( iDialog.GetResult() == 1 )
			{
				// Buy.
				OnBuyItem( 1 );
			}
			
			mIsBuyRequest = false;
		}
		// リストア確認.
		else if( mRestoreRequest )
		{
			// Check result.
			if( iDialog.GetResult() == 1 )
			{
				// Restore.
				EL_Singleton< EL_PurchaseManager >.GetInstance().RestoreTransactions();
			}
			
			mRestoreRequest = false;
		}
		else if( mRequestProductID != null )
		{
			// Check result.
			if( iDialog.GetResult() == 1 )
			{
				// Purchase.
				Products.RequestPurchase( mRequestProductID );
			}
			
			mRequestProductID = null;
		}
	}
	
	/// <summary>
	/// Spends for the selected entry; on success it saves, redraws with force and swaps any earlier
	/// upgrade popup for a new one.
	/// </summary>
	private void OnBuyItem( int iQuantity )
	{
		if( mSelectedItem.Buy( iQuantity ) )
		{
			// Saves right after a successful buy so the spent coins and the new level persist.
			GameData.Save( false );
			
			UpdateStatus( true );
			
			// The previous popup is removed first so repeated buys don't stack popups.
			if( mUpgradeUI != null )
			{
				Destroy( mUpgradeUI.gameObject );
				mUpgradeUI = null;
			}
			
			// アップグレード.
			if( mSelectedItem.GetItemType() != ShopItemType.ITEM )
			{		
				string aUpgradePath = string.Format( "Localize/{0}/UI_Upgrade_000", Localize.GetLanguage() );
				mUpgradeUI = GUIManager.CreateUI( aUpgradePath );
				
				// Assigning parent keeps the world transform and rewrites localScale, so the
				// prefab's own scale is saved here and restored after reparenting.
				Vector3 aLocalScale = mUpgradeUI.localScale;
				mUpgradeUI.parent = UpgradeLocator;
				mUpgradeUI.localPosition = Vector3.zero;
				mUpgradeUI.localRotation = Quaternion.identity;
				mUpgradeUI.localScale = aLocalScale;
				
				SoundManager.Play( SE.UPGRADE );
			}
			
			if( mParty != null )
			{
				// mParty holds the last party model created; once that model is destroyed it
				// compares equal to null under Unity's object equality.
				mParty.ChangeState( UnitState.ACTION_000 );
			}
		}
	}
	
	/// <summary>
	/// Each time the menu opens, it resets the selection and pending flags and rebuilds on the
	/// PLAYER tab.
	/// </summary>
	protected override void BringIn( GameObject iResumeObject )
	{
		base.BringIn( iResumeObject );
		
		// mTab is set to a different tab first so that ChangeTab(Tab.PLAYER) below doesn't return
		// early and always rebuilds the list.
		mTab = Tab.PARTY;
		mSelectedItem = null;
		
		// Reset ui status.
		mIsBuyRequest = false;
		mIsNextTween = false;
		
		// Reset buddy.
		mPlayer = null;
		
		ChangeTab( Tab.PLAYER );
		UpdateStatus( true );
		
		// The completion UI appears only in normal mode, once Stages reports completion.
		if( !Game.IsSpecialMode() && Stages.IsComplete() )
		{
			GUIManager.CreateUI( "UI_Complete" );
		}
		
		DailyBonuses.BootDailyBonusMenu( gameObject );
	}
	
	/// <summary>
	/// Creates the widget list and writes the labels once; the tab setup happens in BringIn.
	/// </summary>
	protected override void Awake()
	{
		// Call.
		base.Awake();
		
		// Set initial status.
		mTab = Tab.PLAYER;
		mShopItemUIs = new List<UI_ShopItem>();
		mSelectedItem = null;
		
		// Reset ui status.
		mIsBuyRequest = false;
		mIsNextTween = false;
		
		// Reset buddy.
		mPlayer = null;
		
		// UI_構築.
		{
			Next.Text = GameStrings.GetString( "Shop_Next" );
			
			for( int i = 0; i < TabItems.Length; i++ )
			{
				SpriteText aComponent = TabItems[ i ].GetComponentInChildren< SpriteText >();
				// Tab captions come from keys numbered by position: index 2 reads Shop_Tab_002.
				aComponent.Text = GameStrings.GetString( string.Format( "Shop_Tab_{0:000}", i ) );
			}
		}
	}
	
	/// <summary>
	/// Finishes the Next transition, and replays the preview action that fits the selected entry
	/// whenever the model allows it.
	/// </summary>
	private void Update()
	{
		// Check transition tween.
		if( mIsNextTween && !IsExecutingTween( "OnNextButtonPressed" ) )
		{
			SceneManager.RequestScene( Game.Scene.BRIEFING, false );
		}
		
		// Play on idle.
		if( mPlayer != null && mPlayer.GetState() == UnitState.IDLE )
		{
			// A player model only exists for STATUS and SPECIAL_ARTS entries; after the locator's
			// children are destroyed, mPlayer compares equal to null and this block stops.
			if( mSelectedItem.GetItemType() == ShopItemType.STATUS )
			{
				int aStatusID = mSelectedItem.GetID();
				if( aStatusID == PlayerStatus.ID_PLAYER_ATTACK_SHORT )
				{
					// Play on rank up.
					mPlayer.ChangeState( UnitState.ACTION_000 );
				}
				else if( aStatusID == PlayerStatus.ID_PLAYER_ATTACK_LONG )
				{
					// Play on purge.
					mPlayer.ChangeState( UnitState.ACTION_001 );
				}
			}
			else if( mSelectedItem.GetItemType() == ShopItemType.SPECIAL_ARTS )
			{
				mPlayer.ActionSpecialArt( SpecialArts.GetSpecialArt( mSelectedItem.GetID() ) );
			}
		}
		
		// Play on idle.
		if( mGadget != null )
		{
			if( mSelectedItem.GetItemType() == ShopItemType.GADGET )
			{
				int aGadgetID = mSelectedItem.GetID();
				// Gadgets 2 and 3 are asked to act on every frame; gadget 4 acts on a timer.
				if( aGadgetID == 2 || aGadgetID == 3 )
				{
					// Play on rank up and purge.
					mGadget.ChangeState( UnitState.ACTION_000 );
				}
				else if( aGadgetID == 4 )
				{
					if( mSeconds >= mWaitSeconds )
					{
						// Play on gadget.
						mGadget.ChangeState( UnitState.ACTION_000 );

						// Reset.
						mSeconds = 0.0f;
					}

					// Counts a fixed 1/30 per call rather than elapsed time, so the 3-second wait
					// set in UpdateStatus is about 90 calls.
					mSeconds += 1.0f / 30.0f;
				}
			}
		}
	}
	
	/// <summary>
	/// Rebuilds the scroll list for a tab and selects its first entry, so the tab must produce at
	/// least one entry. Returns false without changes when the tab is already current, which
	/// callers use to skip UpdateStatus.
	/// </summary>
	private bool ChangeTab( Tab iTab )
	{
		// Check current item.
		if( iTab == mTab )
		{
			return false;
		}
		
		// Clear ui.
		foreach( UI_ShopItem aItemUI in mShopItemUIs )
		{
			Destroy( aItemUI.gameObject );
		}
		
		// Entry widgets are destroyed before the scroll list is cleared and scrolled back to the
		// top.
		mShopItemUIs.Clear();
		
		// Clear list.
		Items.ClearItems();
		Items.Stop();
		
		// Reset scroller.
		Items.SetScroll( Vector2.zero );
		
		// Create shop item ui.
		switch( iTab )
		{
		case Tab.PLAYER:
			
			foreach( PlayerStatus aStatus in PlayerStatuses.GetStatuses() )
			{
				ShopItem aShopItem = new ShopItem_Status( aStatus );
				// Each tab follows one pattern: wrap the data in a ShopItem subtype, clone the
				// ShopItemUI template, register it with the scroll list, then call Setup.
				UI_ShopItem aItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aItemUI.SetShopItem( aShopItem );
				Items.AddItem( aItemUI.GetComponent< UI_ScrollListItem >() );
				aItemUI.Setup();
				
				mShopItemUIs.Add( aItemUI );
			}
			
			break;
		case Tab.SPECIAL_ARTS:
			
			foreach( SpecialArt aSpecialArt in SpecialArts.GetSpecialArts() )
			{
				ShopItem aShopItem = new ShopItem_SpecialArt( aSpecialArt );
				UI_ShopItem aItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aItemUI.SetShopItem( aShopItem );
				Items.AddItem( aItemUI.GetComponent< UI_ScrollListItem >() );
				aItemUI.Setup();
				
				mShopItemUIs.Add( aItemUI );
			}
			
			break;
		case Tab.PARTY:
			
			foreach( Party aParty in Parties.GetParties() )
			{
				ShopItem aShopItem = new ShopItem_Party( aParty );
				UI_ShopItem aItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aItemUI.SetShopItem( aShopItem );
				Items.AddItem( aItemUI.GetComponent< UI_ScrollListItem >() );
				aItemUI.Setup();
				
				mShopItemUIs.Add( aItemUI );
			}
			
			break;
		case Tab.GADGET:
			
			foreach( Gadget aGadget in Gadgets.GetGadgets() )
			{
				// Gadgets not flagged IsShop stay out of the list.
				if( !aGadget.IsShop )
				{
					continue;
				}
				
				ShopItem aShopItem = new ShopItem_Gadget( aGadget );
				UI_ShopItem aItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aItemUI.SetShopItem( aShopItem );
				Items.AddItem( aItemUI.GetComponent< UI_ScrollListItem >() );
				aItemUI.Setup();
				
				mShopItemUIs.Add( aItemUI );
			}
			
			break;
		case Tab.ITEM:
			
			ShopItem aItem = null;
			UI_ShopItem aShopItemUI = null;
			
			foreach( Item aItemInfo in global::Items.GetItems() )
			{
				aItem = new ShopItem_Item( aItemInfo );
				aShopItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aShopItemUI.SetShopItem( aItem );
				Items.AddItem( aShopItemUI.GetComponent< UI_ScrollListItem >() );
				aShopItemUI.Setup();
				
				mShopItemUIs.Add( aShopItemUI );
			}
			
			// Store products follow the items, with the restore dummy product appended as the last
			// entry.
			foreach( Product aProduct in new List<Product>( Products.GetProducts() ) { Products.GetRestoreDummyProduct() } )
			{
				aItem = new ShopItem_Product( aProduct );
				aShopItemUI = ( UI_ShopItem )Instantiate( ShopItemUI );
				aShopItemUI.SetShopItem( aItem );
				Items.AddItem( aShopItemUI.GetComponent< UI_ScrollListItem >() );
				aShopItemUI.Setup();
				
				mShopItemUIs.Add( aShopItemUI );
			}
			
			break;
		}
		
		// Set current tab.
		mTab = iTab;
		
		// Select item.
		SelectItem( mShopItemUIs[ 0 ].GetShopItem() );

		return true;
	}
	
	/// <summary>
	/// Moves the selected flag from the old entry to the new one, drops any pending buy
	/// confirmation and removes both upgrade popups so UpdateStatus decides afresh. Returns false
	/// for the same entry; null clears the selection.
	/// </summary>
	private bool SelectItem( ShopItem iItem )
	{
		// Check current item.
		if( iItem == mSelectedItem )
		{
			return false;
		}
		
		// Pruning previous item.
		if( mSelectedItem != null )
		{
			mSelectedItem.SetSelected( false );
		}
		
		// Set current item.
		mSelectedItem = iItem;
		
		// Reset.
		mIsBuyRequest = false;
		
		if( mSelectedItem != null )
		{
			mSelectedItem.SetSelected( true );
		}

		if( mUpgradeUI != null )
		{
			Destroy( mUpgradeUI.gameObject );
			mUpgradeUI = null;
		}

		if( mUpgradeMaxUI != null )
		{
			Destroy( mUpgradeMaxUI.gameObject );
			mUpgradeMaxUI = null;
		}

		return true;
	}
	
	/// <summary>
	/// The parameterless form always forces the details panel refresh.
	/// </summary>
	public void UpdateStatus()
	{
		UpdateStatus( true );
	}
	
	/// <summary>
	/// Redraws everything from the current state: labels, coin and stage text, tab highlight, entry
	/// widgets, the details panel (given iIsForce) and a freshly built preview.
	/// </summary>
	public void UpdateStatus( bool iIsForce )
	{
		// UI_表示.
		{
			Next.Text = GameStrings.GetString( "Shop_Next" );

			for( int i = 0; i < TabItems.Length; i++ )
			{
				SpriteText aComponent = TabItems[ i ].GetComponentInChildren< SpriteText >();
				aComponent.Text = GameStrings.GetString( string.Format( "Shop_Tab_{0:000}", i ) );
			}
			
			CoinValue.Text = string.Format( "{0}", Coin.Get() );
			if( Game.IsSpecialMode() )
			{
				StageValue.Text = GameStrings.GetString( "Shop_Next_Extra" );
			}
			else
			{
				if( BattleTutorial.IsFinish() )
				{
					// Shows the stage number one-based: current index 4 displays as stage 5.
					StageValue.Text = GameStrings.GetStringFormat( "Shop_Next_Stage", Stages.GetCurrentIndex() + 1 );
				}
				else
				{
					StageValue.Text = GameStrings.GetString( "Shop_Next_Tutorial" );
				}
			}
		}
		
		// Clear model.
		foreach( Transform aChild in UnitLocator.transform )
		{
			// The previous preview model is destroyed before a new one is built under the same
			// locator.
			Destroy( aChild.gameObject );
		}
		
		// Animation reset.
		UnitLocator.animation.Play( "UnitLocator_Idle" );
		
		// Update tab.
		for( int i = 0; i < TabItems.Length; i++ )
		{
			// Only the tab whose position equals mTab's integer value is enabled.
			TabItems[ i ].SetEnabled( i == ( int )mTab );
		}
		
		// Shop item ui.
		foreach( UI_ShopItem aItemUI in mShopItemUIs )
		{
			aItemUI.UpdateStatus();
		}
		
		// Update item informations.
		Informations.SetShopItem( mSelectedItem, iIsForce );
		
		// Set model.
		if( mSelectedItem != null )
		{
			// Init image.
			switch( mSelectedItem.GetItemType() )
			{
			case ShopItemType.PARTY:
				Image.Type = ImageType.PARTY;
				break;
			case ShopItemType.SPECIAL_ARTS:
				Image.Type = ImageType.SPECIAL_ARTS;
				break;
			case ShopItemType.ITEM:
				Image.Type = ImageType.ITEM;
				break;
			case ShopItemType.PRODUCT:
				Image.Type = ImageType.PRODUCT;
				break;
			case ShopItemType.STATUS:
				Image.Type = ImageType.STATUS;
				break;
			case ShopItemType.GADGET:
				Image.Type = ImageType.GADGET;
				break;
			}
			
			// Set special arts or status.
			if( mSelectedItem.GetItemType() == ShopItemType.STATUS
			 || mSelectedItem.GetItemType() == ShopItemType.SPECIAL_ARTS )
			{
				// UnitLocator creates from whatever Object holds, so Object is set just for the
				// Create call and cleared afterwards.
				UnitLocator.Object = ( Transform )Resources.Load( "Objects/Player", typeof( Transform ) );
				Transform aBuddy = UnitLocator.Create();
				UnitLocator.Object = null;
				
				// The player preview is shown at 1.5 times scale and the party preview at 1.2.
				aBuddy.localScale = Vector3.one * 1.5f;
				
				// Get component.
				mPlayer = aBuddy.GetComponent< PlayerController >();
				
				// Setup player.
				mPlayer.SetupViewMode( true );
				
				Image.ResetImage();
			}
			else if( mSelectedItem.GetItemType() == ShopItemType.PARTY )
			{
				Party aParty = Parties.GetParty( mSelectedItem.GetID() );

				UnitLocator.Object = aParty.GetResource< Transform >();
				Transform aBuddy = UnitLocator.Create();
				UnitLocator.Object = null;
				
				aBuddy.localScale = Vector3.one * 1.2f;

				// Get component.
				mParty = aBuddy.GetComponent< PartyController >();
				
				// Setup party.
				mParty.SetupViewMode( aParty, true );
				
				Image.ResetImage();
				
				UnitLocator.animation.Play( "UnitLocator_Party" );
			}
			else if( mSelectedItem.GetItemType() == ShopItemType.GADGET )
			{
				Gadget aGadget = Gadgets.GetGadget( mSelectedItem.GetID() );
				
				UnitLocator.Object = aGadget.GetResource< Transform >();
				Transform aGadgetController = UnitLocator.Create();
				UnitLocator.Object = null;
				
				aGadgetController.localRotation = Quaternion.Euler( GadgetLotation );

				// Get component.
				mGadget = aGadgetController.GetComponent< GadgetController >();

				mGadget.SetupViewMode( aGadget );

				// Gadget 4 gets a 3-second interval for its timed action in Update.
				if( mSelectedItem.GetID() == 4 )
				{
					mWaitSeconds = 3.0f;
				}

				Image.ResetImage();
			}
			else if( mSelectedItem.GetItemType() == ShopItemType.ITEM
			 	  || mSelectedItem.GetItemType() == ShopItemType.PRODUCT )
			{
				// Items and products show an image by ID instead of a model; the old model was
				// already destroyed above.
				Image.SetImage( mSelectedItem.GetID() );
			}
			
			// Check locked.
			if( !mSelectedItem.IsUnlocked() )
			{
				// A locked entry's model is drawn with LockedMaterial on every renderer under the
				// locator.
				foreach( Renderer aRenderer in UnitLocator.GetComponentsInChildren<Renderer>() )
				{
					aRenderer.material = LockedMaterial;
				}
			}
		}

		// Update upgrade prompt.
		if( mSelectedItem.IsLevelMax() && mUpgradeMaxUI == null )
		{
			// The max-level popup is created only when none exists; SelectItem removes it when the
			// selection changes.
			string aUpgradePath = string.Format( "Localize/{0}/UI_Upgrade_001", Localize.GetLanguage() );
			mUpgradeMaxUI = GUIManager.CreateUI( aUpgradePath );
			
			Vector3 aLocalScale = mUpgradeMaxUI.localScale;
			mUpgradeMaxUI.parent = UpgradeLocator;
			mUpgradeMaxUI.localPosition = Vector3.zero;
			mUpgradeMaxUI.localRotation = Quaternion.identity;
			mUpgradeMaxUI.localScale = aLocalScale;
		}
	}
}

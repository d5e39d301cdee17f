/*
 * Keeps the product catalogue and turns store purchase events into in-game rewards. Each store
 * event is queued as a product ID and a state, written to PlayerPrefs at once, and later dequeued
 * one at a time by OpenPurchaseDialog, which grants or reverses coins or ad removal and shows a
 * message. Because the queue is saved before anything is granted and reloaded in Initialize, a
 * purchase received during battle or just before the app closes is still handled later. Update
 * keeps retrying outside battle until the queue is empty.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[System.Serializable]
public class Product : EL_IDMapValue<string>
{
	public				string		ID;
	public				Localize.String	Name;
	public				ProductType	Type;
	public				int			Count;
	public				Localize.String	Description;
	public				bool		IsConsumable;

	public				string		GetID()		{ return ID; }
}

public class Products : EL_XMLImportSingleton<Products>
{
	private const string FORMAT_PURCHASE_PREFIX	= "Products_Purchase_{0:000}_";
	private const string KEY_PURCHASE_COUNT		= "Products_PurchaseCount";
	private const string KEY_PRODUCT_ID			= "ID";
	private const string KEY_STATE				= "State";

	private const string PURCHASE_STATE_SUCCEEDED = "Succeeded";	//購入成功
	private const string PURCHASE_STATE_CANCELLED = "Cancelled";	//購入キャンセル
	private const string PURCHASE_STATE_REFUNDED	= "Refunded";	//払い戻し
	private const string PURCHASE_STATE_FAILED	= "Failed";			//その他の理由による失敗

	public const string	ICON_RESOURCE_PATH_FORMAT		= "ProductIcons/Product_{0:000}";
	public const string	RESTORE_PRODUCT_ID				= "Common_Restore_ID";


	public				Product[]	List;
	private static EL_IDMap<string, Product> sProductMap;

	private static Queue<Purchase> sPurchases;
	private static bool sIsOpenDialog;

	private static Product[]	sProducts = null;

	public static Product[]		GetProducts()							{ return sProducts; }
	public static Product		GetProduct(string iID)					{ return sProductMap.ContainsKey(iID) ? sProductMap[iID] : null; }
	/// <summary>
	/// Builds a fresh product that is not in the map, for the restore entry; Type, Count and
	/// IsConsumable keep their default values.
	/// </summary>
	public static Product		GetRestoreDummyProduct()
	{
		return new Product()
		{
			ID = RESTORE_PRODUCT_ID,
			Name = GameStrings.GetGameString("Shop_RestoreName"),
			Description = GameStrings.GetGameString("Shop_RestoreDescribe"),
		};
	}

	public static bool IsPurchase()
	{
		return EL_Singleton<EL_PurchaseManager>.GetInstance().IsPurchase();
	}
	public static bool IsPurchaseProcess()
	{
		return EL_Singleton<EL_PurchaseManager>.GetInstance().IsPurchasingProcess();
	}
	public static bool RequestPurchase(string iProductID)
	{
		return EL_Singleton<EL_PurchaseManager>.GetInstance().RequestPurchase(iProductID);
	}


	protected override void Initialize()
	{
		sProducts = List;
		sProductMap = new EL_IDMap<string, Product>(sProducts, string.Empty);
		sPurchases = new Queue<Purchase>();
		sIsOpenDialog = true;
		// Load runs before the event handlers are attached, so saved entries are queued ahead of
		// any new event.
		Load();

		EL_PurchaseManager.PurchaseSucceededEvent				+= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent				+= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent				+= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent					+= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent		+= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent		+= OnRestoreTransactionFailed;

		// The manager is enabled only after all handlers are attached.
		EL_Singleton<EL_PurchaseManager>.GetInstance().SetEnable(true);
	}
	private void Start()
	{
		EL_PurchaseManager aPurchaseManager = EL_Singleton<EL_PurchaseManager>.GetInstance();
		// Products are registered only when RegisterProductBegin returns true; the consumable flag
		// picks which registration call is used.
		if (aPurchaseManager.RegisterProductBegin())
		{
			foreach (Product aProduct in GetProducts())
			{
				if (aProduct.IsConsumable)	aPurchaseManager.RegisterProduct_Consumable(aProduct.ID);
				else						aPurchaseManager.RegisterProduct_NonConsumable(aProduct.ID);
			}
			aPurchaseManager.RegisterProductEnd();
		}
	}
	private void OnDestroy()
	{
		// A duplicate instance being destroyed returns here, so it neither disables the purchase
		// manager nor detaches handlers.
		if (EL_Singleton<Products>.GetInstance() != this)	return;
		if (EL_Singleton<EL_PurchaseManager>.GetInstance() != null)
		{
			EL_Singleton<EL_PurchaseManager>.GetInstance().SetEnable(false);
		}

		EL_PurchaseManager.PurchaseSucceededEvent				-= OnPurchaseSucceeded;
		EL_PurchaseManager.PurchaseCancelledEvent				-= OnPurchaseCancelled;
		EL_PurchaseManager.PurchaseRefundedEvent				-= OnPurchaseRefunded;
		EL_PurchaseManager.PurchaseFailedEvent					-= OnPurchaseFailed;
		EL_PurchaseManager.RestoreTransactionSucceededEvent		-= OnRestoreTransactionSucceeded;
		EL_PurchaseManager.RestoreTransactionFailedEvent		-= OnRestoreTransactionFailed;
	}

	private void OnPurchaseSucceeded(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_SUCCEEDED);
		// Saving before the dialog keeps the entry on disk even when the dialog cannot open yet.
		Save();
		OpenPurchaseDialog();
	}
	private void OnPurchaseCancelled(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_CANCELLED);
		Save();
		OpenPurchaseDialog();
	}
	private void OnPurchaseRefunded(string iProductID)
	{
		//一度チェックされたトランザクションは Refunded によるコールがあっても、
		//PurchaseComplete( sProductID ) を呼ばない限り、引き換えられないプロダクト状態のまま。
		//プロダクト側の処置としてこのタイミングでキャンセル処理を行う
		EnqueuePurchase(iProductID, PURCHASE_STATE_REFUNDED);
		Save();
		OpenPurchaseDialog();
	}
	private void OnPurchaseFailed(string iProductID)
	{
		EnqueuePurchase(iProductID, PURCHASE_STATE_FAILED);
		Save();
		OpenPurchaseDialog();
	}
	private void OnPurchaseRestored(string iProductID)
	{
		PurchaseComplete(iProductID);
		Save();
	}
	private void OnRestoreTransactionSucceeded()
	{
	}
	private void OnRestoreTransactionFailed()
	{
	}

	private void EnqueuePurchase(string iProductID, string iState)
	{
		// Null IDs or states, such as the PlayerPrefs misses in Load, are dropped rather than
		// queued.
		if ((iProductID == null) || (iState == null))	return;
		Purchase aPurchase = new Purchase();
		aPurchase.ProductID = iProductID;
		aPurchase.State = iState;
		sPurchases.Enqueue(aPurchase);
	}
	private void OpenPurchaseDialog()
	{
		// Each guard leaves the queue untouched, so Update retries on a later frame; only one
		// entry is handled per opened dialog.
		if (!sIsOpenDialog)		return;
		if (sPurchases.Count == 0)	return;
		if (GUIManager.IsBootPurchaseDialog())			return;
		if (SceneManager.GetCurrentScene() == Game.Scene.BATTLE)		return;

		Purchase aPurchase = sPurchases.Dequeue();
		Product aProduct = GetProduct(aPurchase.ProductID);
		// An entry for an unknown product has already been dequeued here, so it is discarded
		// without a message and without a save.
		if (aProduct == null)	return;
		// Only Succeeded grants the reward and only Refunded reverses it, for example a COIN
		// product with Count 100 subtracts 100 coins; Cancelled and Failed only show their
		// message.
		if (aPurchase.State == PURCHASE_STATE_SUCCEEDED)
		{
			PurchaseComplete(aPurchase.ProductID);
		}
		else if (aPurchase.State == PURCHASE_STATE_REFUNDED)
		{
			//キャンセル処理
			if (aProduct.Type == ProductType.COIN)		Coin.Add(-aProduct.Count);
			else if (aProduct.Type == ProductType.RELEASE_AD)	Game.SetReleaseAd(false);
		}
		// Saving the shortened queue together with game data stores the reward and the removal of
		// its entry at the same point.
		Save();
		GameData.Save(true);
		GUIManager.UpdateStatusAll();
		// The state names the message key, for example "Products_PurchaseMessage_Succeeded", and
		// the product name fills the format.
		string aFormat = GameStrings.GetString("Products_PurchaseMessage_" + aPurchase.State);
		string aMessage = string.Format(aFormat, aProduct.Name);
		GUIManager.BootPurchaseDialog(base.gameObject, aMessage);
	}
	private void PurchaseComplete(string iProductID)
	{
		Product aProduct = GetProduct(iProductID);
		if (aProduct == null)	return;
		if (aProduct.Type == ProductType.COIN)		Coin.Add(aProduct.Count);
		else if (aProduct.Type == ProductType.RELEASE_AD)	Game.SetReleaseAd(true);
	}

	private void Load()
	{
		// Entries are read back in index order, so the queue keeps its saved order.
		int aCount = PlayerPrefs.GetInt(KEY_PURCHASE_COUNT, 0);
		for (int aLoop = 0; aLoop < aCount; aLoop++)
		{
			string aPrefix = string.Format(FORMAT_PURCHASE_PREFIX, aLoop);

			string aKeyProductID = aPrefix + KEY_PRODUCT_ID;
			string aKeyState = aPrefix + KEY_STATE;

			EnqueuePurchase(PlayerPrefs.GetString(aKeyProductID, null), PlayerPrefs.GetString(aKeyState, null));
		}
	}
	private void Save()
	{
		// Example: two queued entries write count 2 and keys Products_Purchase_000_ID,
		// Products_Purchase_000_State, Products_Purchase_001_ID and Products_Purchase_001_State;
		// Load reads only indices below the count.
		PlayerPrefs.SetInt(KEY_PURCHASE_COUNT, sPurchases.Count);

		int aLoop = 0;
		foreach (Purchase aPurchase in sPurchases)
		{
			string aPrefix = string.Format(FORMAT_PURCHASE_PREFIX, aLoop);

			string aKeyProductID = aPrefix + KEY_PRODUCT_ID;
			string aKeyState = aPrefix + KEY_STATE;

			PlayerPrefs.SetString(aKeyProductID, aPurchase.ProductID);
			PlayerPrefs.SetString(aKeyState, aPurchase.State);
			aLoop++;
		}
		PlayerPrefs.Save();
	}
	private void Update()
	{
		if (SceneManager.GetCurrentScene() == Game.Scene.BATTLE)	return;
		if (sPurchases.Count > 0)	OpenPurchaseDialog();
	}

	private class Purchase
	{
		public				string	ProductID;
		public				string	State;
	}
}

// Stand-in for the studio library: EL_PurchaseManager, the in-app billing, which answers unpaid.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// No store is reached. On the first Update after the request's frame, a purchase still pending is
/// answered Cancelled and a restore Succeeded. AnswerForTest can answer a purchase before then, but
/// only one whose ID matches the pending request clears it.
/// </summary>
public class EL_PurchaseManager : EL_Singleton<EL_PurchaseManager>
{
	public static event Action<string> PurchaseSucceededEvent;
	public static event Action<string> PurchaseCancelledEvent;
	public static event Action<string> PurchaseRefundedEvent;
	public static event Action<string> PurchaseFailedEvent;
	public static event Action RestoreTransactionSucceededEvent;
	public static event Action RestoreTransactionFailedEvent;

	private bool mIsEnable;
	private List<string> mProductIDs;
	private string mRequestID;
	private bool mIsRestore;
	private int mRequestFrame;

	public void SetEnable(bool iIsEnable) { mIsEnable = iIsEnable; }
	public bool IsPurchase() { return mIsEnable; }
	public bool IsPurchasingProcess() { return mRequestID != null || mIsRestore; }

	public bool RegisterProductBegin()
	{
		mProductIDs = new List<string>();
		return true;
	}
	public void RegisterProduct_Consumable(string iProductID) { mProductIDs.Add(iProductID); }
	public void RegisterProduct_NonConsumable(string iProductID) { mProductIDs.Add(iProductID); }
	public void RegisterProductEnd()
	{
		Debug.Log("[billing] products: " + string.Join(", ", mProductIDs));
	}

	public bool RequestPurchase(string iProductID)
	{
		Debug.Log("[billing] purchase " + iProductID + " requested: no payment is made here");
		mRequestID = iProductID;
		mRequestFrame = Time.frameCount;
		return true;
	}

	public void RestoreTransactions()
	{
		Debug.Log("[billing] restore requested: nothing was bought");
		mIsRestore = true;
		mRequestFrame = Time.frameCount;
	}

	// For tests only: the store's answer for a product, state Succeeded, Cancelled, Refunded or Failed.
	public void AnswerForTest(string iProductID, string iState)
	{
		if (iProductID == mRequestID) mRequestID = null;
		Answer(iProductID, iState);
	}

	// Handlers of a world dropped without OnDestroy must not hear this one.
	protected override void Initialize()
	{
		PurchaseSucceededEvent = PurchaseCancelledEvent = PurchaseRefundedEvent = PurchaseFailedEvent = null;
		RestoreTransactionSucceededEvent = RestoreTransactionFailedEvent = null;
	}

	private void Update()
	{
		if (Time.frameCount <= mRequestFrame) return;
		if (mRequestID != null) {
			string aID = mRequestID;
			mRequestID = null;
			Answer(aID, "Cancelled");
		}
		if (mIsRestore) {
			mIsRestore = false;
			if (RestoreTransactionSucceededEvent != null) RestoreTransactionSucceededEvent();
		}
	}

	private void Answer(string iProductID, string iState)
	{
		Action<string> aEvent = iState == "Succeeded" ? PurchaseSucceededEvent : iState == "Refunded" ? PurchaseRefundedEvent
			: iState == "Failed" ? PurchaseFailedEvent : PurchaseCancelledEvent;
		if (aEvent != null) aEvent(iProductID);
	}
}

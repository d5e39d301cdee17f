/*
 * Purchase dialog for one shop item. Setup stores the item and resets the quantity, BringIn fills
 * labels and values, and the count buttons adjust the quantity within the owned-count limit. Buy
 * asks the item whether the purchase is allowed and opens a yes/no or OK dialog with its message.
 * A confirmed dialog closes this menu and reports the quantity to the caller.
 */
using UnityEngine;

public class Menu_BuyItem : ELEZ_Menu
{
	public SpriteText	NameValue;
	public SpriteText	PriceLabel;
	public SpriteText	PriceValue;
	public SpriteText	CountLabel;
	public SpriteText	CountValue;
	public SpriteText	TotalLabel;
	public SpriteText	TotalValue;
	public SpriteText	BuyLabel;
	public SpriteText	CancelLabel;
	
	private ShopItem_Item	mItem;		// 購入対象
	private int	mQuantity;			// 購入数
	

#region

	/// <summary>
	/// Must run before BringIn, because UpdateStatus and SetCount read mItem.
	/// </summary>
	public void Setup(ShopItem_Item iItem)
	{
		mItem = iItem;
		mQuantity = 1;
	}

#endregion

#region overrides ELEZ_Menu
	
	public override void OnButtonPressed(ELEZ_ButtonAction iButton)
	{
		if (SceneManager.IsChangeScene()) {
			return;
		}


		if (iButton.name == "Increment") {
			AddCount(1);
			UpdateStatus();
		}

		else if (iButton.name == "Decrement") {
			AddCount(-1);
			UpdateStatus();
		}

		else if (iButton.name == "Buy") {
			if (mItem != null) {
				string aMessage;
				if (mItem.CheckBuyable(out aMessage, mQuantity)) {
					GUIManager.BootCommonDialogYesNo(gameObject, aMessage);
				} else {
					GUIManager.BootCommonDialogOK(gameObject, aMessage);
				}
			}
		}

		else {
			base.OnButtonPressed(iButton);
		}
	}

	private void OnDialogFinish(ELEZ_Dialog iDialog)
	{
		// Only result 1 completes the purchase; Terminate runs before the OnBuyItem callback
		// passes mQuantity.
		if (iDialog.GetResult() == 1) {
			Terminate();
			CallbackMessage("OnBuyItem", mQuantity);
		}
	}

	protected override void BringIn(GameObject iResumeObject)
	{
		base.BringIn(iResumeObject);

		PriceLabel.Text = GameStrings.GetString("Shop_Price");
		CountLabel.Text = GameStrings.GetString("Shop_Count");
		TotalLabel.Text = GameStrings.GetString("Shop_Total");
		BuyLabel.Text = GameStrings.GetString("Shop_Buy");
		CancelLabel.Text = GameStrings.GetString("Shop_Cancel");

		UpdateStatus();
	}

#endregion

#region

	protected override void Awake()
	{
		base.Awake();
		
		mItem = null;
		mQuantity = 1;
	}

	/// <summary>
	/// Quantity stays between 1 and 99 minus owned count, e.g. owning 95 caps it at 4; with 99
	/// owned it stays 1.
	/// </summary>
	private void SetCount(int iCount)
	{
		int aMax = Mathf.Max(Item.POSSESS_MAX - mItem.GetItem().GetPossessCount(), 1);
		mQuantity = Mathf.Clamp(iCount, 1, aMax);
	}

	private int GetCount()
	{
		return mQuantity;
	}

	/// <summary>
	/// Returns the change actually applied: at quantity 1, adding -1 clamps back to 1 and returns
	/// 0.
	/// </summary>
	private int AddCount(int iCount)
	{
		int aPreviousCount = GetCount();
		SetCount(aPreviousCount + iCount);
		return GetCount() - aPreviousCount;
	}

	private void UpdateStatus()
	{
		Item aItem = mItem.GetItem();
		NameValue.Text = aItem.Name;
		PriceValue.Text = aItem.Price.ToString();
		CountValue.Text = mQuantity.ToString();
		// The total is price times quantity, so a price of 120 with quantity 3 shows 360.
		TotalValue.Text = (aItem.Price * mQuantity).ToString();
	}

#endregion
}

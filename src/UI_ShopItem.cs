using UnityEngine;

/// <summary>
/// A shop row: a button carrying its ShopItem, showing its name, level, price and marks.
/// </summary>
public class UI_ShopItem : MonoBehaviour
{
	public SpriteText Level;
	public SpriteText Price;
	public SpriteText Mark;

	private ShopItem mItem;

	public void SetShopItem(ShopItem iItem)		{ mItem = iItem; }
	public ShopItem GetShopItem()				{ return mItem; }

	public void Setup()
	{
		GetComponent<ELEZ_ButtonAction>().SetParameter(mItem);
		UpdateStatus();
	}

	public void UpdateStatus()
	{
		GetComponent<SpriteText>().Text = mItem.GetName();
		Level.Text = mItem.GetLevelText();
		Price.Text = mItem.GetPriceText();
		Mark.Text = ((mItem.IsSelected() ? ">" : string.Empty) + " " + (mItem.IsNew() ? GameStrings.GetString("Shop_New") : string.Empty)).Trim();
	}
}

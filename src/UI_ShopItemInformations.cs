using UnityEngine;

/// <summary>
/// The selected shop item's details beside the Buy button.
/// </summary>
public class UI_ShopItemInformations : MonoBehaviour
{
	public SpriteText Name;
	public SpriteText Description;
	public SpriteText Level;
	public SpriteText Price;
	public SpriteText BuyLabel;

	private ShopItem mItem;

	// Without iIsForce the same item is not shown again.
	public void SetShopItem(ShopItem iItem, bool iIsForce)
	{
		if (iItem == mItem && !iIsForce) {
			return;
		}
		mItem = iItem;
		Name.Text = iItem.GetName();
		Description.Text = iItem.GetDescription();
		Level.Text = iItem.GetLevelText();
		string aPrice = iItem.GetPriceText();
		Price.Text = (aPrice.Length > 0 ? GameStrings.GetString("Shop_Price") + " " + aPrice : string.Empty);
		BuyLabel.Text = GameStrings.GetString("Shop_Buy");
	}
}

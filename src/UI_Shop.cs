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

/// <summary>
/// A tab button; the current tab shows its mark.
/// </summary>
public class UI_TabItem : MonoBehaviour
{
	public SpriteText Mark;

	public void SetEnabled(bool iIsEnabled)
	{
		Mark.Hide(!iIsEnabled);
	}
}

public enum ImageType
{
	PARTY,
	SPECIAL_ARTS,
	ITEM,
	PRODUCT,
	STATUS,
	GADGET,
}

/// <summary>
/// A picture on its Renderer; Menu_Main shows those of items and products, and models for the rest.
/// </summary>
public class UI_Image : MonoBehaviour
{
	public ImageType Type;

	public void SetImage(int iID)
	{
		string aPath = (Type == ImageType.PRODUCT ? string.Format(Products.ICON_RESOURCE_PATH_FORMAT, iID) : Items.GetImageResourcePath(iID));
		GetComponent<Renderer>().material = (Material)Resources.Load(aPath, typeof(Material));
	}

	public void ResetImage()
	{
		GetComponent<Renderer>().material = null;
	}
}

using UnityEngine;

public enum ShopItemType
{
	STATUS,
	SPECIAL_ARTS,
	PARTY,
	GADGET,
	ITEM,
	PRODUCT,
}

/// <summary>
/// One row of the shop: an upgrade bought a level at a time or an item bought by count, paid in
/// coins; a product row is bought in the store instead.
/// </summary>
public abstract class ShopItem
{
	private bool mIsSelected;

	public abstract ShopItemType GetItemType();
	public abstract int GetID();
	public abstract string GetName();
	public abstract string GetDescription();
	public abstract int GetPrice();
	public abstract int GetLevel();
	public abstract int GetLevelMax();
	public abstract bool Buy(int iQuantity);

	public virtual bool IsUnlocked()	{ return true; }
	public virtual bool IsNew()			{ return false; }
	public virtual bool IsLevelMax()	{ return GetLevel() >= GetLevelMax(); }

	public void SetSelected(bool iIsSelected)	{ mIsSelected = iIsSelected; }
	public bool IsSelected()					{ return mIsSelected; }

	/// <summary>
	/// False with the reason it cannot be bought, true with the question confirming the purchase.
	/// </summary>
	public virtual bool CheckBuyable(out string oMessage, int iQuantity)
	{
		// The price is asked last: at the max level there is no next price.
		string aReason = !IsUnlocked() ? "Shop_Locked"
			: IsLevelMax() ? "Shop_LevelMax"
			: Coin.Get() < GetPrice() * iQuantity ? "Shop_NotEnoughCoin"
			: null;
		oMessage = (aReason != null ? GameStrings.GetString(aReason) : GetQuestion(iQuantity));
		return aReason == null;
	}

	public virtual string GetLevelText()
	{
		return IsUnlocked() ? string.Format("Lv {0}/{1}", GetLevel(), GetLevelMax()) : GameStrings.GetString("Shop_Locked");
	}

	public virtual string GetPriceText()
	{
		return (IsUnlocked() && !IsLevelMax() ? GetPrice().ToString() : string.Empty);
	}

	protected virtual string GetQuestion(int iQuantity)
	{
		return GameStrings.GetStringFormat("Shop_UpgradeQuestion", GetName(), GetLevel() + 1, GetPrice());
	}

	protected bool Pay(int iQuantity)
	{
		string aMessage;
		if (!CheckBuyable(out aMessage, iQuantity)) {
			return false;
		}
		Coin.Add(-GetPrice() * iQuantity);
		return true;
	}
}

public class ShopItem_Status : ShopItem
{
	private PlayerStatus mStatus;

	public ShopItem_Status(PlayerStatus iStatus)		{ mStatus = iStatus; }

	public override ShopItemType GetItemType()			{ return ShopItemType.STATUS; }
	public override int GetID()							{ return mStatus.ID; }
	public override string GetName()					{ return mStatus.Name; }
	public override string GetDescription()				{ return mStatus.Description; }
	public override int GetPrice()						{ return mStatus.GetPrice(); }
	public override int GetLevel()						{ return mStatus.GetLevel(); }
	public override int GetLevelMax()					{ return mStatus.GetLevelMax(); }

	// Upgrades are bought one level at a time, whatever the quantity.
	public override bool Buy(int iQuantity)
	{
		if (!Pay(1)) {
			return false;
		}
		mStatus.AddLevel(1);
		return true;
	}
}

/// <summary>
/// Shared part of the party, special art and gadget rows: level 0 is locked until a stage unlocks it.
/// </summary>
public abstract class ShopItem_LevelData<T_LEVEL> : ShopItem
{
	protected LevelData<T_LEVEL> mData;

	public override int GetID()							{ return mData.ID; }
	public override string GetName()					{ return mData.Name; }
	public override string GetDescription()				{ return mData.Description; }
	public override int GetLevel()						{ return mData.GetLevel(); }
	public override int GetLevelMax()					{ return mData.GetLevelMax(); }
	public override bool IsUnlocked()					{ return mData.IsUnlocked(); }
	public override bool IsNew()						{ return mData.IsNew(); }

	public override bool Buy(int iQuantity)
	{
		if (!Pay(1)) {
			return false;
		}
		mData.AddLevel(1);
		return true;
	}
}

public class ShopItem_SpecialArt : ShopItem_LevelData<SpecialArt.Level>
{
	public ShopItem_SpecialArt(SpecialArt iSpecialArt)	{ mData = iSpecialArt; }
	public override ShopItemType GetItemType()			{ return ShopItemType.SPECIAL_ARTS; }
	public override int GetPrice()						{ return ((SpecialArt)mData).GetPrice(); }
}

public class ShopItem_Party : ShopItem_LevelData<Party.Level>
{
	public ShopItem_Party(Party iParty)					{ mData = iParty; }
	public override ShopItemType GetItemType()			{ return ShopItemType.PARTY; }
	public override int GetPrice()						{ return ((Party)mData).GetPrice(); }
}

public class ShopItem_Gadget : ShopItem_LevelData<Gadget.Level>
{
	public ShopItem_Gadget(Gadget iGadget)				{ mData = iGadget; }
	public override ShopItemType GetItemType()			{ return ShopItemType.GADGET; }
	public override int GetPrice()						{ return ((Gadget)mData).GetPrice(); }
}

/// <summary>
/// An item bought by count; its "level" is the owned count, up to Item.POSSESS_MAX.
/// </summary>
public class ShopItem_Item : ShopItem
{
	private Item mItem;

	public ShopItem_Item(Item iItem)					{ mItem = iItem; }

	public Item GetItem()								{ return mItem; }
	public override ShopItemType GetItemType()			{ return ShopItemType.ITEM; }
	public override int GetID()							{ return mItem.ID; }
	public override string GetName()					{ return mItem.Name; }
	public override string GetDescription()				{ return mItem.Description; }
	public override int GetPrice()						{ return mItem.Price; }
	public override int GetLevel()						{ return mItem.GetPossessCount(); }
	public override int GetLevelMax()					{ return Item.POSSESS_MAX; }
	public override string GetLevelText()				{ return string.Format("x{0}", GetLevel()); }

	protected override string GetQuestion(int iQuantity)
	{
		return GameStrings.GetStringFormat("Shop_BuyQuestion", GetName(), GetPrice() * iQuantity);
	}

	public override bool Buy(int iQuantity)
	{
		if (!Pay(iQuantity)) {
			return false;
		}
		mItem.AddPossessCount(iQuantity);
		return true;
	}
}

/// <summary>
/// A store product, or the restore row (Products.GetRestoreDummyProduct()). It has no coin price nor
/// level: Menu_Main hands it to PurchaseControl, which makes the store's checks.
/// </summary>
public class ShopItem_Product : ShopItem
{
	private Product mProduct;

	public ShopItem_Product(Product iProduct)			{ mProduct = iProduct; }

	public override ShopItemType GetItemType()			{ return ShopItemType.PRODUCT; }
	// 1-based place in Products.GetProducts(); the restore row has none and gives 0.
	public override int GetID()							{ return System.Array.IndexOf(Products.GetProducts(), mProduct) + 1; }
	public override string GetName()					{ return mProduct.Name; }
	public override string GetDescription()				{ return mProduct.Description; }
	public override int GetPrice()						{ return 0; }
	public override int GetLevel()						{ return 0; }
	public override int GetLevelMax()					{ return 0; }
	public override bool IsLevelMax()					{ return false; }
	public override string GetLevelText()				{ return string.Empty; }
	public override string GetPriceText()				{ return string.Empty; }

	public override bool CheckBuyable(out string oMessage, int iQuantity)
	{
		oMessage = mProduct.Name;
		return true;
	}

	// Paid in the store, never with coins.
	public override bool Buy(int iQuantity)				{ return false; }
}

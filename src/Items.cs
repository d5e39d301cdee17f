/*
 * Keeps the imported item list in static state for item lookup, a fixed set of equipment slots and
 * a weighted drop lottery. Initialize copies List into the statics and precomputes integer drop
 * rates, so every static accessor depends on it having run first. Slots hold Item references;
 * AddItemSlot and SetItemSlot fill them and PackSlots compacts them. The resource helpers turn an
 * item ID into a zero-padded resource path.
 */
using UnityEngine;

public class Items : EL_XMLImportSingleton<Items>
{
	public const int SLOT_MAX = 5;
	private const string ICON_RESOURCE_PATH_FORMAT = "ItemIcons/ItemIcon_{0:000}";
	private const string ICON_SMALL_RESOURCE_PATH_FORMAT = "ItemIcons/ItemIconSmall_{0:000}";
	private const string IMAGE_RESOURCE_PATH_FORMAT = "ItemImages/ItemImage_{0:000}";
	private const int DROP_RATE_TOTAL = 10000;
	public const int ITEM_ID_AWAMORI = 1;
	
	public Item[] List;
	
	
#region static members

	static Item[] sItems = null;
	static EL_IDMap<int, Item> sItemMap = null;
	static Item[] sItemSlots;

	static int[] sDropRates = null;

	public static Item[] GetItems() 
	{
		return sItems;
	}

	public static Item GetItem(int iItemID) 
	{
		return (sItemMap.ContainsKey(iItemID) ? sItemMap[iItemID] : null);
	}

	public static Item[] GetItemSlots()
	{
		return sItemSlots;
	}
	
	public static Item GetItemSlot(int iSlot) 
	{
		return sItemSlots[iSlot];
	}

	public static int GetItemSlotCount(int iItemID)
	{
		int aCount = 0;
		for (int i = 0; i < SLOT_MAX; i++) {
			if (sItemSlots[i] != null && sItemSlots[i].ID == iItemID) {
				aCount++;
			}
		}
		return aCount;
	}

	public static void SetItemSlot(int iSlot, int iItemID)
	{
		sItemSlots[iSlot] = GetItem(iItemID);
	}

	public static bool AddItemSlot(int iItemID)
	{
		Item aItem = GetItem(iItemID);
		if (aItem == null) {
			return false;
		}
		// An item can fill only as many slots as copies owned: owning 2 with 2 already slotted
		// rejects a third.
		if (aItem.GetPossessCount() - GetItemSlotCount(iItemID) <= 0) {
			return false;
		}
		int aEmptySlot = GetEmptySlot();
		if (aEmptySlot == SLOT_MAX) {
			return false;
		}
		sItemSlots[aEmptySlot] = aItem;
		return true;
	}

	/// <summary>
	/// Returns SLOT_MAX, which is not a valid index, when every slot is filled; AddItemSlot
	/// compares against it.
	/// </summary>
	public static int GetEmptySlot()
	{
		int i = 0;
		for (; i < SLOT_MAX; i++) {
			if (sItemSlots[i] == null) {
				break;
			}
		}
		return i;
	}

	/// <summary>
	/// Moves filled slots forward in their existing order and nulls the tail, so [A, null, B, null,
	/// C] becomes [A, B, C, null, null].
	/// </summary>
	public static void PackSlots()
	{
		int j = 0;
		for (int i = 0; i < SLOT_MAX; i++) {
			if (sItemSlots[i] == null) {
				continue;
			}
			sItemSlots[j] = sItemSlots[i];
			j++;
		}
		for (; j < SLOT_MAX; j++) {
			sItemSlots[j] = null;
		}
	}

	/// <summary>
	/// Walks cumulative ranges over a roll in 0..9999. With rates 2500 and 5000, a roll of 3000
	/// skips the first (3000 ≥ 2500), leaves 500 and picks the second. Rolls beyond the summed
	/// rates return null.
	/// </summary>
	public static Item Lottery()
	{
		int aRate = Random.Range(0, DROP_RATE_TOTAL);
		for (int i = 0; i < sDropRates.Length; i++) {
			if (aRate < sDropRates[i]) {
				return sItems[i];
			}
			aRate -= sDropRates[i];
		}
		return null;
	}
#endregion

#region overrides Singleton

	protected override void Initialize()
	{
		sItems = List;
		sItemMap = new EL_IDMap<int, Item>(List, 0);
		sItemSlots = new Item[SLOT_MAX];
		
		sDropRates = new int[sItems.Length];
		for (int i = 0; i < sDropRates.Length; i++) {
			// DropRate is a fraction of DROP_RATE_TOTAL and is truncated, so 0.25 becomes 2500.
			sDropRates[i] = (int)(sItems[i].DropRate * DROP_RATE_TOTAL);
		}
	}

#endregion

#region resource accessors

	public static T_TYPE GetIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetIconResourcePath(iID), typeof(T_TYPE));
	}

	public static T_TYPE GetSmallIconResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetSmallIconResourcePath(iID), typeof(T_TYPE));
	}

	public static T_TYPE GetImageResource<T_TYPE>(int iID) where T_TYPE : UnityEngine.Object
	{
		return (T_TYPE)Resources.Load(GetImageResourcePath(iID), typeof(T_TYPE));
	}

	public static string GetIconResourcePath(int iID)
	{
		return string.Format(ICON_RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetSmallIconResourcePath(int iID)
	{
		return string.Format(ICON_SMALL_RESOURCE_PATH_FORMAT, iID);
	}

	public static string GetImageResourcePath(int iID)
	{
		return string.Format(IMAGE_RESOURCE_PATH_FORMAT, iID);
	}

#endregion
	
}

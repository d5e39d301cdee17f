/*
 * Shows the item's name, or "-" for an unknown ID.
 */
using UnityEngine;

public class UI_ItemSlot : MonoBehaviour
{
	public void SetItemID(int iID)
	{
		Item aItem = Items.GetItem(iID);
		GetComponent<SpriteText>().Text = (aItem != null ? aItem.Name.Get() : "-");
	}
}

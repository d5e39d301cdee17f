using UnityEngine;

/// <summary>
/// A briefing list choice: a button carrying its SelectItem, showing its name, its level or owned
/// count, and a mark while it sits in a slot.
/// </summary>
public class UI_SelectItem : MonoBehaviour
{
	public SpriteText Status;

	private SelectItem mItem;

	public void SetSelectItem(SelectItem iItem)		{ mItem = iItem; }

	public void Setup()
	{
		GetComponent<ELEZ_ButtonAction>().SetParameter(mItem);
		GetComponent<SpriteText>().Text = mItem.GetName();
		UpdateStatus();
	}

	public void UpdateStatus()
	{
		Status.Text = (mItem.IsSlotted() ? "* " : string.Empty) + mItem.GetStatus();
	}
}

using UnityEngine;

/// <summary>
/// A prize of the result screen: its name and icon.
/// </summary>
public class UI_DropItem : MonoBehaviour
{
	public SpriteText Name;

	private DropItem mItem;

	public void SetDropItem(DropItem iItem)		{ mItem = iItem; }
	public DropItem GetDropItem()				{ return mItem; }

	public void UpdateStatus()
	{
		Name.Text = mItem.GetName();
		GetComponent<Renderer>().material = (Material)Resources.Load(mItem.GetIconPath(), typeof(Material));
	}
}

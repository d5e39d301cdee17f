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

/// <summary>
/// The box a prize comes in: closed after Setup, showing the prize once opened.
/// </summary>
public class UI_TreasureBox : MonoBehaviour
{
	public SpriteText Box;
	public SpriteText Contents;

	public void Setup()
	{
		Box.Hide(false);
		Contents.Hide(true);
	}

	public void Open()
	{
		Box.Hide(true);
		Contents.Hide(false);
	}
}

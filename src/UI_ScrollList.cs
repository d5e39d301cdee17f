using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A row of items, VIEW_WIDTH of it seen at once, dragged with the pointer while enabled. Items
/// become its children, so their buttons reach the menu above it.
/// </summary>
public class UI_ScrollList : UI_Scroll
{
	private const float ITEM_WIDTH = 100f;
	private const float VIEW_WIDTH = 400f;

	private List<UI_ScrollListItem> mItems = new List<UI_ScrollListItem>();
	private bool mIsEnabled = true;
	private bool mIsDrag;
	private float mDragX;

	public void AddItem(UI_ScrollListItem iItem)
	{
		iItem.transform.parent = transform;
		mItems.Add(iItem);
		SetScroll(mScroll);
	}

	// The items themselves are their owner's to destroy.
	public void ClearItems()
	{
		mItems.Clear();
		SetScroll(Vector2.zero);
	}

	public void SetEnabled(bool iIsEnabled)
	{
		mIsEnabled = iIsEnabled;
		Stop();
	}

	public void Stop()
	{
		mIsDrag = false;
	}

	public void SetScroll(Vector2 iScroll)
	{
		mScrollMax = new Vector2(Mathf.Max(mItems.Count * ITEM_WIDTH - VIEW_WIDTH, 0f), 0f);
		mScroll = new Vector2(Mathf.Clamp(iScroll.x, -mScrollMax.x, 0f), 0f);
		for (int i = 0; i < mItems.Count; i++) {
			mItems[i].transform.localPosition = new Vector3(mScroll.x + i * ITEM_WIDTH, 0f, 0f);
		}
	}

	private void Update()
	{
		if (!mIsEnabled || !Input.GetMouseButton(0)) {
			Stop();
			return;
		}
		float aX = Input.mousePosition.x;
		if (mIsDrag) {
			SetScroll(new Vector2(mScroll.x + aX - mDragX, 0f));
		}
		mDragX = aX;
		mIsDrag = true;
	}
}

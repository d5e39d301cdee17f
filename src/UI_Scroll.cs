using UnityEngine;

/// <summary>
/// A scroll position along x: 0 shows the start, -GetScrollMax().x the end.
/// </summary>
public class UI_Scroll : MonoBehaviour
{
	protected Vector2 mScroll;
	protected Vector2 mScrollMax;

	public Vector2 GetScroll()		{ return mScroll; }
	public Vector2 GetScrollMin()	{ return Vector2.zero; }
	public Vector2 GetScrollMax()	{ return mScrollMax; }
}

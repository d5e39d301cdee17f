// Stand-in for the UI toolkit: SpriteText, a text shown on screen.
using UnityEngine;

public class SpriteText : MonoBehaviour
{
	public string Text;

	private bool mIsHidden;

	public void Hide(bool iIsHide) { mIsHidden = iIsHide; }
	public bool IsHidden() { return mIsHidden; }
}

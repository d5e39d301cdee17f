using UnityEngine;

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

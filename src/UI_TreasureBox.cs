using UnityEngine;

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

using UnityEngine;

/// <summary>
/// An on/off value shown on its own text.
/// </summary>
public class UI_Switch : MonoBehaviour
{
	public void SetValue(bool iValue)
	{
		GetComponent<SpriteText>().Text = GameStrings.GetString(iValue ? "Option_On" : "Option_Off");
	}
}

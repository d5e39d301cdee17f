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

/// <summary>
/// Warns for a while, at the gate, that the party gate is losing HP.
/// </summary>
public class UI_GateAlert : MonoBehaviour
{
	private const float SHOW_SECONDS = 1.0f;

	private float mSeconds;

	public void Damage(float iHPRate, Transform iGate)
	{
		transform.position = iGate.position;
		GetComponent<SpriteText>().Text = GameStrings.GetStringFormat("Battle_GateAlert", Mathf.CeilToInt(iHPRate * 100f));
		mSeconds = SHOW_SECONDS;
	}

	private void Update()
	{
		if (mSeconds <= 0f) {
			return;
		}
		mSeconds -= Time.deltaTime;
		if (mSeconds <= 0f) {
			GetComponent<SpriteText>().Text = string.Empty;
		}
	}
}

/// <summary>
/// The size of what an object holds (Menu_Credits wraps its scroll by it).
/// </summary>
public class UI_Area : MonoBehaviour
{
	public Vector2 Size;
}

using UnityEngine;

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

using UnityEngine;

/// <summary>
/// Base of the slots cast in battle: shows the label and counts the cool-down in scaled time, so a
/// pause freezes it.
/// </summary>
public abstract class UI_CastSlot : MonoBehaviour
{
	protected float mCoolDown;

	// Null for an empty slot.
	protected abstract string GetLabel();

	protected void Update()
	{
		mCoolDown = Mathf.Max(mCoolDown - Time.deltaTime, 0f);
		string aLabel = GetLabel();
		if (aLabel != null && mCoolDown > 0f) {
			aLabel = string.Format("{0} ({1})", aLabel, Mathf.CeilToInt(mCoolDown));
		}
		GetComponent<SpriteText>().Text = aLabel ?? "-";
	}
}

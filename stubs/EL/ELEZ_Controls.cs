// Stand-in for the studio library: ELEZ_ButtonAction (a button of a menu) and ELEZ_Gauge (a bar gauge).
using UnityEngine;

public class ELEZ_ButtonAction : MonoBehaviour
{
	private object mParameter;

	// A tap goes to the nearest menu above the button (its own object included) if that menu takes input.
	public void Press()
	{
		for (Transform aTransform = transform; aTransform != null; aTransform = aTransform.parent) {
			ELEZ_Menu aMenu = aTransform.GetComponent<ELEZ_Menu>();
			if (aMenu == null) continue;
			if (aMenu.IsBoot() && aMenu.IsEnable()) aMenu.OnButtonPressed(this);
			return;
		}
	}

	public void SetParameter(object iParameter) { mParameter = iParameter; }
	public bool IsParameter<T>() { return mParameter is T; }
	public T GetParameter<T>() { return (T)mParameter; }
}

public class ELEZ_Gauge : MonoBehaviour
{
	public Transform Bar;
	public float Length = 1f;

	private float mValue;

	// The bar is drawn at full length with scale x 1.
	public void SetValue(float iValue)
	{
		mValue = Mathf.Clamp01(iValue);
		Vector3 aScale = Bar.localScale;
		aScale.x = mValue;
		Bar.localScale = aScale;
	}

	public Vector3 GetEnd()
	{
		return Bar.localPosition + Vector3.right * (Length * mValue);
	}
}

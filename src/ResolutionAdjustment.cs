/*
 * Stretches the object's local scale along one axis from a measured width ratio:
 * OnResolutionAdjustment picks the axis and rate, and Adjustment applies them to the base Scale.
 * When IsUpdateAdjustment is on, LateUpdate reapplies them whenever Scale changes; otherwise Start
 * disables the component and the base is the scale the object had at Awake.
 */
using UnityEngine;


public class ResolutionAdjustment : MonoBehaviour
{
	public enum AdjustType
	{
		AUTO,
		WIDTH,
		HEIGHT,
	}
	public		AdjustType			AdjustmentType;
	public		bool				IsUpdateAdjustment;
	public		Vector3				Scale		= Vector3.one;

	private		Transform			mTransform;
	private		Vector3				mCurrentScale;
	private		float				mCurrentScaleWidth;

	private		AdjustType			mType;
	private		float				mRate;


	private void OnResolutionAdjustment(float iScaleWidth)
	{
		if (iScaleWidth == mCurrentScaleWidth)	return;	//幅が変わらなければ更新しない

		// AUTO example: 0.8 picks HEIGHT with rate 0.8, so y is scaled by 0.8; 1.25 picks WIDTH
		// with rate 1/1.25 = 0.8, so x is scaled by 0.8.
		mType = (AdjustmentType == AdjustType.AUTO)	? (iScaleWidth < 1.0f)	? AdjustType.HEIGHT
																			: AdjustType.WIDTH
													: AdjustmentType;
		switch (mType)
		{
		case AdjustType.WIDTH:		mRate = 1.0f / iScaleWidth;	break;	//調整なし状態で合うと定義した幅が測定した幅より小さかったら
		case AdjustType.HEIGHT:		mRate = iScaleWidth;		break;
		}
		Adjustment();
		mCurrentScaleWidth = iScaleWidth;
	}
	private void Adjustment()
	{
		Vector3 aScale = Scale;
		switch (mType)
		{
		case AdjustType.WIDTH:		aScale.x *= mRate;	break;
		case AdjustType.HEIGHT:		aScale.y *= mRate;	break;
		}
		mTransform.localScale = aScale;
		mCurrentScale = Scale;
	}
	private void UpdateScale()
	{
		if (Scale != mCurrentScale)	Adjustment();
	}


	private void Awake()
	{
		mTransform = transform;
		mCurrentScale = Scale;
		mCurrentScaleWidth = 1.0f;
		mType = AdjustmentType;
		mRate = 1.0f;

		if (!IsUpdateAdjustment)	Scale = mTransform.localScale;	//起動時のスケール値で調整する
	}
	private void Start()
	{
		//有効化
		this.enabled = IsUpdateAdjustment;
	}
	private void LateUpdate()
	{
		UpdateScale();
	}
}

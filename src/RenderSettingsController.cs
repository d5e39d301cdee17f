/*
 * Applies scene-specific global render settings for the life of one component. Awake copies the
 * current RenderSettings values into private fields and writes the inspector values, and OnDestroy
 * writes the copies back. Because RenderSettings is global, two overlapping controllers restore
 * correctly only when they are destroyed in the reverse order of their Awake calls; otherwise an
 * older state is written back last.
 */
using UnityEngine;

/**
 * RenderSettingsに不可視空間コントロールクラス。
 * RenderSettingsがstaticなクラスのため、個体ごとにwakeupさせて、
 * OnDestroyで解除する。
 */
public class RenderSettingsController : MonoBehaviour
{
	//## public
	public				bool				Fog;
	/// <summary>
	/// Each public field is written to the matching RenderSettings property only in Awake, so
	/// changing it afterwards has no effect.
	/// </summary>
	public				FogMode				FogMode;
	public				Color				FogColor;
	public				float				FogDensity;
	public				float				FogStartDistance;
	public				float				FogEndDistance;
	public				Color				AmbientLight;
	public				float				HaloStrength;
	public				float				FlareStrength;
	public				Material			Skybox;


	//## private
	private				bool				mFog;
	/// <summary>
	/// Values captured from RenderSettings in Awake, before the override, and written back in
	/// OnDestroy.
	/// </summary>
	private				FogMode				mFogMode;
	private				Color				mFogColor;
	private				float				mFogDensity;
	private				float				mFogStartDistance;
	private				float				mFogEndDistance;
	private				Color				mAmbientLight;
	private				float				mHaloStrength;
	private				float				mFlareStrength;
	private				Material			mSkybox;


	//##
	// wakeup直後の状態をold に覚えて、wakeupで指定されたRenderSettingsの値をオーバーライドする
	private void		Awake()
	{
		//old
		mFog				= RenderSettings.fog;
		mFogMode			= RenderSettings.fogMode;
		mFogColor			= RenderSettings.fogColor;
		mFogDensity			= RenderSettings.fogDensity;
		mFogStartDistance	= RenderSettings.fogStartDistance;
		mFogEndDistance		= RenderSettings.fogEndDistance;
		mAmbientLight		= RenderSettings.ambientLight;
		mHaloStrength		= RenderSettings.haloStrength;
		mFlareStrength		= RenderSettings.flareStrength;
		mSkybox				= RenderSettings.skybox;

		//wakeup
		RenderSettings.fog					= Fog;
		RenderSettings.fogMode				= FogMode;
		RenderSettings.fogColor				= FogColor;
		RenderSettings.fogDensity			= FogDensity;
		RenderSettings.fogStartDistance		= FogStartDistance;
		RenderSettings.fogEndDistance		= FogEndDistance;
		RenderSettings.ambientLight			= AmbientLight;
		RenderSettings.haloStrength			= HaloStrength;
		RenderSettings.flareStrength		= FlareStrength;
		RenderSettings.skybox				= Skybox;
	}
	// oldの値に戻す
	private void		OnDestroy()
	{
		RenderSettings.fog					= mFog;
		RenderSettings.fogMode				= mFogMode;
		RenderSettings.fogColor				= mFogColor;
		RenderSettings.fogDensity			= mFogDensity;
		RenderSettings.fogStartDistance		= mFogStartDistance;
		RenderSettings.fogEndDistance		= mFogEndDistance;
		RenderSettings.ambientLight			= mAmbientLight;
		RenderSettings.haloStrength			= mHaloStrength;
		RenderSettings.flareStrength		= mFlareStrength;
		RenderSettings.skybox				= mSkybox;
	}
}

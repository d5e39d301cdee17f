/*
 * Plays one looping BGM and one SE at a time through two AudioSources added to the singleton's
 * object, loading clips from Resources by kind and enum name. The static on/off switches become a
 * volume of 1 or 0. A BGM fade-out scales that volume by the share of its time left, ticked per
 * frame in Update, until StopBGM ends it.
 */
using UnityEngine;

public enum BGM
{
	TITLE,
	BRIEFING,
	BATTLE,
	RESULT,
}

public enum SE
{
	BATTLE_START,
	ENEMY_GENERATE,
	PARTY_GENERATE,
	UPGRADE,
}

/**************************************************************/
/*
 * サウンドマネージャ：BGM１本とSE、保存されるON/OFFスイッチ
 */
/**************************************************************/
public class SoundManager : EL_Singleton<SoundManager>
{
	private const string CLIP_PATH_FORMAT	= "Sounds/{0}_{1}";

	// GameData sets the switches before the manager exists, so they are static.
	private static bool			sIsBGM = true;
	private static bool			sIsSE = true;

	private AudioSource			mBGMSource;
	private AudioSource			mSESource;
	private BGM					mBGM;
	private bool				mIsPlayingBGM;
	private float				mFadeSeconds;		// フェードアウトの長さ（0:フェードなし）
	private float				mFadeTime;			// フェードアウトの残り

	public static bool			IsBGM()							{ return sIsBGM; }
	public static void			SetIsBGM(bool iIsBGM)			{ sIsBGM = iIsBGM; }
	public static bool			IsSE()							{ return sIsSE; }
	public static void			SetIsSE(bool iIsSE)				{ sIsSE = iIsSE; }
	// BGMが鳴っているか（フェードアウト中も含む）
	public static bool			IsPlayingBGM()					{ return GetInstance().mIsPlayingBGM; }

	// BGM再生　同じBGMが鳴っていればそのまま
	public static void			Play(BGM iBGM)
	{
		SoundManager aThis = GetInstance();
		// Only a fade-out of the same BGM counts as a change, and it restarts that clip at full
		// volume.
		if (aThis.mIsPlayingBGM && (aThis.mBGM == iBGM) && (aThis.mFadeSeconds == 0f))	return;
		aThis.mBGM = iBGM;
		aThis.mIsPlayingBGM = true;
		aThis.mFadeSeconds = 0f;
		aThis.mBGMSource.Stop();
		// BGM.TITLE loads "Sounds/BGM_TITLE".
		aThis.mBGMSource.clip = LoadClip("BGM", iBGM.ToString());
		UpdateMasterVolumeBGM();
		aThis.mBGMSource.Play();
		Debug.Log("[sound] BGM " + iBGM);
	}
	// SE再生
	public static void			Play(SE iSE)
	{
		SoundManager aThis = GetInstance();
		// The single SE source is reused, so a new SE cuts the previous one off.
		aThis.mSESource.clip = LoadClip("SE", iSE.ToString());
		aThis.mSESource.Play();
	}
	// BGMを指定秒数でフェードアウトして止める
	public static void			Stop(float iFadeSeconds)
	{
		SoundManager aThis = GetInstance();
		if (!aThis.mIsPlayingBGM)	return;
		aThis.mFadeSeconds = iFadeSeconds;
		aThis.mFadeTime = iFadeSeconds;
		// A fade of zero or less stops the BGM at once.
		if (iFadeSeconds <= 0f)		aThis.StopBGM();
	}
	// スイッチを鳴っている音に反映
	public static void			UpdateMasterVolumeBGM()
	{
		SoundManager aThis = GetInstance();
		// After Stop(2) and 30 frames, mFadeTime is 1, so the volume is 0.5.
		float aRate = (aThis.mFadeSeconds > 0f) ? (aThis.mFadeTime / aThis.mFadeSeconds) : 1f;
		aThis.mBGMSource.volume = (sIsBGM ? 1f : 0f) * aRate;
	}
	public static void			UpdateMasterVolumeSE()
	{
		GetInstance().mSESource.volume = sIsSE ? 1f : 0f;
	}

	private static AudioClip	LoadClip(string iKind, string iName)
	{
		return (AudioClip)Resources.Load(string.Format(CLIP_PATH_FORMAT, iKind, iName), typeof(AudioClip));
	}

	private void				StopBGM()
	{
		mBGMSource.Stop();
		mIsPlayingBGM = false;
		mFadeSeconds = 0f;
	}

	protected override void		Initialize()
	{
		mBGMSource = gameObject.AddComponent<AudioSource>();
		mBGMSource.loop = true;
		mSESource = gameObject.AddComponent<AudioSource>();
		mIsPlayingBGM = false;
		mFadeSeconds = 0f;
		UpdateMasterVolumeBGM();
		UpdateMasterVolumeSE();
	}

	// フェードは実フレームで数える（ポーズ中も進む）
	private void				Update()
	{
		if (mFadeSeconds <= 0f)		return;
		// Each frame takes away a 30th of a second, so a 2-second fade lasts 60 frames whatever
		// the frame rate.
		mFadeTime -= 1f / 30f;
		if (mFadeTime <= 0f)		StopBGM();
		else						UpdateMasterVolumeBGM();
	}
}

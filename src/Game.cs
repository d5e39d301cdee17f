/// <summary>
/// Game-wide modes and switches.
/// </summary>
public class Game
{
	public enum Scene
	{
		TITLE,
		MAIN_MENU,
		BRIEFING,
		BATTLE,
	}

	private static bool sIsReleaseAd = false;

	public static bool IsSpecialMode()					{ return false; }

	public static bool IsReleaseAd()					{ return sIsReleaseAd; }
	internal static void SetReleaseAd(bool iIsReleaseAd)	{ sIsReleaseAd = iIsReleaseAd; }

	/// <summary>
	/// The banner stays hidden once the release flag is set, even when false is passed.
	/// </summary>
	public static void SetHideAd(bool iIsHide)			{ Native.SetHideAd(iIsHide || IsReleaseAd()); }
}

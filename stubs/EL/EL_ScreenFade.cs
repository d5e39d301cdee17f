// Stand-in for the studio library: EL_ScreenFade, screen fades timed in frames (they run while timeScale is 0).
using UnityEngine;

public class EL_ScreenFade : EL_Singleton<EL_ScreenFade>
{
	private const int FADE_FRAMES = 6;

	private static int sFrames;
	private static GameObject sTarget;
	private static string sMessage;

	public static void Fade(bool iIsIn)
	{
		Fade(iIsIn, null, null);
	}

	// Headless there is no screen to darken: a fade in or out is its time and the message at its end.
	public static void Fade(bool iIsIn, GameObject iTarget, string iMessage)
	{
		sFrames = FADE_FRAMES;
		sTarget = iTarget;
		sMessage = iMessage;
	}

	public static bool IsFading()
	{
		return sFrames > 0;
	}

	protected override void Initialize()
	{
		sFrames = 0;
		sTarget = null;
	}

	private void Update()
	{
		if (sFrames == 0 || --sFrames > 0) return;
		if (sTarget != null && sMessage != null) sTarget.SendMessage(sMessage, SendMessageOptions.DontRequireReceiver);
	}
}

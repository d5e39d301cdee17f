// Stand-in for the Android activity's Java side (called through AndroidJNI): game services, full-screen ads, store review.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainActivity
{
	private const int AD_FRAMES = 30;	// one second

	public static MainActivity sInstance = new MainActivity();

	private bool mIsAuthenticated;
	private Dictionary<string, double> mProgresses = new Dictionary<string, double>();
	private int mAdFrame = -AD_FRAMES;

	// Sign-in succeeds and lasts for the process.
	public void Authenticate()
	{
		mIsAuthenticated = true;
		Debug.Log("[services] signed in to game services");
	}

	public bool IsAuthenticated() { return mIsAuthenticated; }

	// As the service does, progress never goes down.
	public void ReportAchievementProgressImmidiate(string iID, double iProgress)
	{
		double aProgress;
		mProgresses.TryGetValue(iID, out aProgress);
		mProgresses[iID] = System.Math.Max(aProgress, iProgress);
		Debug.Log(string.Format("[services] achievement {0} {1:0.##}%", iID, mProgresses[iID]));
	}

	public void ShowAchievementUI()
	{
		Debug.Log("[services] achievements: " + string.Join(", ", mProgresses.Select(aPair => aPair.Key + " " + aPair.Value + "%")));
	}

	public void ShowFullScreenAds()
	{
		mAdFrame = Time.frameCount;
		Debug.Log("[services] full-screen ad shown for one second");
	}

	// A frame count below the ad's start is a fresh world: the ad is gone.
	public bool IsFullScreenAds()
	{
		return Time.frameCount >= mAdFrame && Time.frameCount < mAdFrame + AD_FRAMES;
	}

	public void OpenReviews()
	{
		Debug.Log("[services] store review asked: nothing opens here");
	}

	public void SetHideAd(bool iIsHide)
	{
		Debug.Log("[services] banner ad " + (iIsHide ? "hidden" : "shown"));
	}
}

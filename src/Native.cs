/*
 * Initialize finds the activity class over JNI, keeps a global reference to its static sInstance
 * and caches the IDs of four methods. The static calls then invoke those methods on that
 * reference. When the class is missing, it logs an error, clears the pending Java exception and
 * returns with the reference and IDs left zero, so later calls depend on Initialize having found
 * it.
 */
using System;
using UnityEngine;

/// <summary>
/// Full-screen ads, the banner ad and the store review, over JNI to the activity as AchievementManager does.
/// </summary>
public class Native : EL_Singleton<Native> {
	// The activity that AchievementManager binds to.
	private const string ACTIVITY_CLASS = AchievementManager.ACTIVITY_PACKAGE + "/" + AchievementManager.ACTIVITY_CLASS_NAME;

	private static readonly jvalue[] NO_PARAMS = new jvalue[1];

	private static IntPtr sReference_Activity = IntPtr.Zero;

	private static IntPtr sFunction_ShowFullScreenAds = IntPtr.Zero;
	private static IntPtr sFunction_IsFullScreenAds = IntPtr.Zero;
	private static IntPtr sFunction_OpenReviews = IntPtr.Zero;
	private static IntPtr sFunction_SetHideAd = IntPtr.Zero;

	protected override void Initialize() {
		IntPtr pClass = AndroidJNI.FindClass( ACTIVITY_CLASS );
		if( IntPtr.Zero.Equals( pClass ) )
		{
			Debug.LogError( string.Format( "Class \"{0}\" is not found.", ACTIVITY_CLASS ) );
			// Leaving a Java exception pending would make the next JNI calls fail.
			AndroidJNI.ExceptionClear();
			return;
		}

		IntPtr pFieldId = AndroidJNI.GetStaticFieldID( pClass, "sInstance", EL_JNISignature.Class( ACTIVITY_CLASS ) );
		// A global reference stays valid after the current JNI local frame ends, unlike the local
		// one GetStaticObjectField returns.
		sReference_Activity = AndroidJNI.NewGlobalRef( AndroidJNI.GetStaticObjectField( pClass, pFieldId ) );

		sFunction_ShowFullScreenAds = AndroidJNI.GetMethodID( pClass, "ShowFullScreenAds", EL_JNISignature.Function( EL_JNISignature.VOID ) );
		sFunction_IsFullScreenAds = AndroidJNI.GetMethodID( pClass, "IsFullScreenAds", EL_JNISignature.Function( EL_JNISignature.BOOL ) );
		sFunction_OpenReviews = AndroidJNI.GetMethodID( pClass, "OpenReviews", EL_JNISignature.Function( EL_JNISignature.VOID ) );
		// Its signature takes one boolean and returns void.
		sFunction_SetHideAd = AndroidJNI.GetMethodID( pClass, "SetHideAd", EL_JNISignature.Function( EL_JNISignature.VOID, EL_JNISignature.BOOL ) );
	}

	public static void ShowFullScreenAds() {
		AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_ShowFullScreenAds, NO_PARAMS );
	}

	public static bool IsFullScreenAds() {
		return AndroidJNI.CallBooleanMethod( sReference_Activity, sFunction_IsFullScreenAds, NO_PARAMS );
	}

	public static void OpenReviews() {
		AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_OpenReviews, NO_PARAMS );
	}

	// 広告バナーを隠す
	public static void SetHideAd( bool iIsHide ) {
		jvalue[] pParams = new jvalue[1];
		// A Java boolean argument travels in the jvalue's z field.
		pParams[0].z = iIsHide;
		AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_SetHideAd, pParams );
	}
}

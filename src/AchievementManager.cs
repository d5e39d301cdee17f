/*
 * Bridges to a Java activity through raw JNI so the game can sign in, report achievement progress
 * and open the achievements screen. Initialize resolves the activity class, pins its static
 * instance with a global reference and caches one method ID per Java call. The static methods then
 * invoke those cached IDs on the pinned instance, so Initialize must have run before any of them.
 * Arguments for the progress call are converted by MakeParams into a jvalue array that matches the
 * Java method's descriptor.
 */
using System;
using UnityEngine;

public class AchievementManager : EL_Singleton<AchievementManager> {
	public const string ACTIVITY_PACKAGE = "com/summer/time/studio/OkinawasSummoner";
	public const string ACTIVITY_CLASS_NAME = "MainActivity";

	/// <summary>
	/// One zero-initialised jvalue, passed to every Java method that takes no arguments.
	/// </summary>
	private static readonly jvalue[] NO_PARAMS = new jvalue[1];

	/// <summary>
	/// Global reference to the activity's static sInstance, kept so the handle stays valid between
	/// JNI calls; it stays IntPtr.Zero if the class lookup fails.
	/// </summary>
	private static IntPtr sReference_Activity = IntPtr.Zero;

	private static IntPtr sFunction_Authenticate = IntPtr.Zero;
	private static IntPtr sFunction_IsAuthenticated = IntPtr.Zero;
	private static IntPtr sFunction_UnlockAchievement = IntPtr.Zero;
	private static IntPtr sFunction_ShowAchievementUI = IntPtr.Zero;

	private static bool sIsAuthenticated = false;

	protected override void Initialize() {
		string aClassName = CombinePackage( ACTIVITY_PACKAGE, ACTIVITY_CLASS_NAME );
		IntPtr pClass = AndroidJNI.FindClass( aClassName );
		// On a missing class the pending Java exception is cleared and every handle is left at
		// IntPtr.Zero.
		if( IntPtr.Zero.Equals( pClass ) )
		{
			Debug.LogError( string.Format( "Class \"{0}\" is not found.", aClassName ) );
			AndroidJNI.ExceptionClear();
			return;
		}

		IntPtr pFieldId = AndroidJNI.GetStaticFieldID( pClass, "sInstance", EL_JNISignature.Class( aClassName ) );
		IntPtr pActivityRef = AndroidJNI.GetStaticObjectField( pClass, pFieldId );
		// A global reference is needed because the object returned by GetStaticObjectField is only
		// a local reference.
		sReference_Activity = AndroidJNI.NewGlobalRef( pActivityRef );
		
		sFunction_Authenticate = AndroidJNI.GetMethodID( pClass, "Authenticate", EL_JNISignature.Function( "V" ) );
		sFunction_IsAuthenticated = AndroidJNI.GetMethodID( pClass, "IsAuthenticated", EL_JNISignature.Function( "Z" ) );
		// The descriptor pieces mean a void return taking a java.lang.String and a double, so the
		// arguments must be passed in that order.
		sFunction_UnlockAchievement = AndroidJNI.GetMethodID( pClass, "ReportAchievementProgressImmidiate", EL_JNISignature.Function( "V", "Ljava/lang/String;", "D" ) );
		sFunction_ShowAchievementUI = AndroidJNI.GetMethodID( pClass, "ShowAchievementUI", EL_JNISignature.Function( "V" ) );
	}

	/// <summary>
	/// Asks Java whether sign-in has already happened and starts it only if not; the cached flag
	/// keeps the value read before that call.
	/// </summary>
	public static void Authenticate() {
		sIsAuthenticated = AndroidJNI.CallBooleanMethod( sReference_Activity, sFunction_IsAuthenticated, NO_PARAMS );
		if( ! sIsAuthenticated )
		{
			AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_Authenticate, NO_PARAMS );
		}
	}

	public static bool IsAuthorized() {
		sIsAuthenticated = AndroidJNI.CallBooleanMethod( sReference_Activity, sFunction_IsAuthenticated, NO_PARAMS );
		return sIsAuthenticated;
	}

	/// <summary>
	/// Example: ("ach_1", 40.0) becomes a Java string handle followed by a jvalue whose d field
	/// holds 40.0.
	/// </summary>
	public void ReportAchievementProgressImmidiate( string iID, double iProgress ) {
		AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_UnlockAchievement, MakeParams( iID, iProgress ) );
	}

	public static void ShowAchievementsUI() {
		AndroidJNI.CallVoidMethod( sReference_Activity, sFunction_ShowAchievementUI, NO_PARAMS );
	}

	private static string CombinePackage( string iFirst, string iSecond ) {
		return ( iFirst + "/" + iSecond );
	}

	/// <summary>
	/// Builds one jvalue per argument, choosing the union field from the argument's runtime type.
	/// </summary>
	private static jvalue[] MakeParams( params object[] iParams ) {
		jvalue[] pParams = new jvalue[iParams.Length];
		for( int pi = 0; pi < iParams.Length; pi++ )
		{
			jvalue jVal = new jvalue();
			object value = iParams[pi];
			// A null argument throws here, because GetType is called on it.
			System.Type type = value.GetType();
			
			// Strings become new Java strings, and any other type must unbox to IntPtr, otherwise
			// the cast throws InvalidCastException.
			if     ( type == typeof( bool ) ) 			jVal.z = (bool)value;
			else if( type == typeof( byte ) ) 			jVal.b = (byte)value;
			else if( type == typeof( char ) ) 			jVal.c = (char)value;
			else if( type == typeof( short ) ) 			jVal.s = (short)value;
			else if( type == typeof( int ) ) 			jVal.i = (int)value;
			else if( type == typeof( long ) ) 			jVal.j = (long)value;
			else if( type == typeof( float ) ) 			jVal.f = (float)value;
			else if( type == typeof( double ) ) 		jVal.d = (double)value;
			else if( type == typeof( string ) ) 		jVal.l = AndroidJNI.NewStringUTF( (string)value );
			else 										jVal.l = (IntPtr)value;
			
			pParams[pi] = jVal;
		}
		return pParams;
	}
}

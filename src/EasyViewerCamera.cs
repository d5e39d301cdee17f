/*
 * Left-mouse-drag camera control with three modes picked from an on-screen grid: pan, orbit around
 * a point ahead, and zoom toward that point. Awake aims the camera at the origin and stores its
 * distance, which orbit and zoom use as the pivot range and the Initialize button restores. Each
 * dragged frame turns the mouse movement since the last frame into a change in the camera's local
 * space.
 */
using UnityEngine;

public class EasyViewerCamera : MonoBehaviour {
	public enum ControlType : int {
		TRANSRATE,
		ROTATION,
		ZOOM,
		/// <summary>
		/// MAX only counts the modes and sizes the grid labels.
		/// </summary>
		MAX,
	};

	public float TransrateRate = 0.5f;
	public float RotationRate = 1.0f;
	public float ZoomRate = 0.5f;

	private static readonly Rect INITIALIZE_BUTTON_AREA = new Rect( 0, 0, 128, 64 );
	private static readonly Rect CONTROL_GRID_AREA = new Rect( INITIALIZE_BUTTON_AREA.x + INITIALIZE_BUTTON_AREA.width + 32, 0, 256, 64 );

	private Transform mTransform = null;
	private string[] mControlTypeNames = null;
	private int mControlType = (int)ControlType.TRANSRATE;
	private float mInitialLength = 0f;
	private float mLookAtLength = 0f;
	private Vector3 mPreviousPosition = Vector3.zero;
	

	// Use this for initialization
	private void Awake () {
		mTransform = transform;
		mControlTypeNames = new string[(int)ControlType.MAX];
		for( int pi = 0; pi < mControlTypeNames.Length; pi++ )
			mControlTypeNames[pi] = ( (ControlType)pi ).ToString();

		mTransform.LookAt( Vector3.zero );
		mLookAtLength = mTransform.position.magnitude;
		mInitialLength = mLookAtLength;
	}
		
	// Update is called once per frame
	private void Update () {
		if( ! Input.GetMouseButton( 0 ) ) return;

		// On the press frame only the position is recorded, which avoids a jump from a stale
		// previous position.
		if( ! Input.GetMouseButtonDown( 0 ) )
		{
			Vector3 pos = Input.mousePosition - mPreviousPosition;
			switch( (ControlType)mControlType )
			{
			case ControlType.TRANSRATE:
				pos *= TransrateRate;
				break;

			case ControlType.ROTATION:
				pos *= RotationRate;
				
				// Finds the pivot mLookAtLength ahead, rotates the camera, then sets it back the
				// same distance so it orbits that point.
				Vector3 lookat = mTransform.position + ( mTransform.rotation * ( Vector3.forward * mLookAtLength ) );
				mTransform.rotation = mTransform.rotation * Quaternion.Euler( -pos.y, pos.x, 0 );
				mTransform.position = lookat + ( mTransform.rotation * ( Vector3.back * mLookAtLength ) );
				// Zeroed so the shared translation below does nothing after an orbit.
				pos = Vector3.zero;
				break;

			case ControlType.ZOOM:
				pos *= ZoomRate;
				
				// Upward drag is capped at the pivot distance: with distance 10, a 30-pixel drag
				// at rate 0.5 gives 15, which is capped to 10, so the camera reaches the pivot and
				// the distance becomes 0. Downward drag moves back with no cap.
				pos.z = pos.y > 0f ? Mathf.Min( pos.y, mLookAtLength ) : pos.y;
				pos.x = 0f;
				pos.y = 0f;
				mLookAtLength -= pos.z;
				break;
			}

			// The offset is rotated into camera space, so a pan follows the camera's own axes.
			mTransform.position += mTransform.rotation * pos;
		}
		mPreviousPosition = Input.mousePosition;
	}

	private void OnGUI() {
		if( GUI.Button( INITIALIZE_BUTTON_AREA, "Initialize" ) )
		{
			// Restores the starting distance on the negative Z axis, looking at the origin.
			mLookAtLength = mInitialLength;
			mTransform.position = Vector3.back * mLookAtLength;
			mTransform.LookAt( Vector3.zero );
		}
		mControlType = GUI.SelectionGrid( CONTROL_GRID_AREA, mControlType, mControlTypeNames, mControlTypeNames.Length );
	}
}

using UnityEngine;

/// <summary>
/// Destroys its object once the child Animation stops playing.
/// </summary>
public class AnimationWait : MonoBehaviour {
	private Animation mAnimation = null;

	// Use this for initialization
	private void Start () {
		mAnimation = GetComponentInChildren<Animation>();
	}
	
	// Update is called once per frame
	private void Update () {
		// Needs an Animation in the children; if none is found this throws every frame.
		if( ! mAnimation.isPlaying )
		{
			Destroy( gameObject );
		}
	}
}

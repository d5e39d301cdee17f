// Stand-in for the studio library: EL_InputManager, EL_FrameAnimation and EL_ObjectLinker.
using UnityEngine;

public class EL_InputManager : EL_Singleton<EL_InputManager>
{
}

public class EL_FrameAnimation : MonoBehaviour
{
	private Animation mAnimation;

	public void Setup(Animation iAnimation) { mAnimation = iAnimation; }
	public Animation GetAnimation() { return mAnimation; }
}

public class EL_ObjectLinker : MonoBehaviour
{
	public UnityEngine.Object Object;

	// An instance of Object (a component's object) as this one's child at local zero.
	public Transform Create()
	{
		Transform aTransform = ((Component)Instantiate(Object)).transform;
		aTransform.parent = transform;
		aTransform.localPosition = Vector3.zero;
		aTransform.localRotation = Quaternion.identity;
		return aTransform;
	}
}

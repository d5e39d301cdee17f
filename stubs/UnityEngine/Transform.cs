// Stand-in for the Unity engine: Transform (hierarchy and pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Transform : Component, IEnumerable
	{
		private Transform mParent;
		private readonly List<Transform> mChildren = new List<Transform>();
		public Vector3 localPosition = Vector3.zero;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal Transform() { }

		// Setting the parent keeps the world pose, as the engine does.
		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int iIndex) { return mChildren[iIndex]; }
		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		/// <summary>
		/// This is public in the engine but internal here, so game code can reparent only through
		/// parent, which always keeps the world pose.
		/// </summary>
		internal void SetParent(Transform iParent, bool iKeepWorld)
		{
			if ((object)iParent == mParent) return;
			for (Transform t = iParent; t != null; t = t.mParent) if ((object)t == this) return;
			Vector3 aPosition = position, aScale = lossyScale;
			Quaternion aRotation = rotation;
			if (mParent != null) mParent.mChildren.RemoveAt(mParent.mChildren.FindIndex(t => (object)t == this));
			mParent = iParent;
			if (iParent != null) iParent.mChildren.Add(this);
			if (!iKeepWorld) return;
			position = aPosition;
			rotation = aRotation;
			localScale = iParent == null ? aScale : Divide(aScale, iParent.lossyScale);
		}

		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Quaternion rotation
		{
			get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
			set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
		}
		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }

		public Vector3 TransformPoint(Vector3 iPoint)
		{
			Vector3 aPoint = localRotation * Vector3.Scale(localScale, iPoint) + localPosition;
			return mParent == null ? aPoint : mParent.TransformPoint(aPoint);
		}
		public Vector3 InverseTransformPoint(Vector3 iPoint)
		{
			Vector3 aPoint = mParent == null ? iPoint : mParent.InverseTransformPoint(iPoint);
			return Divide(Quaternion.Inverse(localRotation) * (aPoint - localPosition), localScale);
		}

		public void LookAt(Vector3 iTarget)
		{
			Vector3 aDirection = iTarget - position;
			if (aDirection.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(aDirection);
		}

		// A child by name, or a "/"-separated path of names.
		public Transform Find(string iPath)
		{
			Transform aFound = this;
			foreach (string aName in iPath.Split('/'))
			{
				aFound = aFound.mChildren.Find(t => t.name == aName);
				if (aFound == null) return null;
			}
			return aFound;
		}

		private static Vector3 Divide(Vector3 a, Vector3 b)
		{
			return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
		}
	}
}

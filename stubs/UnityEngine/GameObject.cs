// Stand-in for the Unity engine: GameObject.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal bool mInWorld;
		private readonly Transform mTransform;

		public string tag = "Untagged";
		public bool active = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string iName) : this(iName, true) { }
		// Out of the world (prefabs, clones being built) until Engine.Join.
		internal GameObject(string iName, bool iInWorld)
		{
			mName = iName;
			mTransform = new Transform();
			Attach(mTransform);
			if (iInWorld) Engine.Join(this);
		}

		public Transform transform { get { return mTransform; } }
		public Animation animation { get { return GetComponent<Animation>(); } }

		/// <summary>
		/// A tag that no active object has gives null in this stub, whereas Unity throws for a tag
		/// that is not defined in its tag settings.
		/// </summary>
		public static GameObject FindWithTag(string iTag) { return Engine.FindAll(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(o => o.tag == iTag); }
		public void SetActiveRecursively(bool iActive)
		{
			active = iActive;
			foreach (Transform aChild in mTransform) aChild.gameObject.SetActiveRecursively(iActive);
		}

		internal void Attach(Component iComponent)
		{
			iComponent.mGameObject = this;
			mComponents.Add(iComponent);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type iType)
		{
			Component aComponent = (Component)Activator.CreateInstance(iType, true);
			Attach(aComponent);
			// Awake runs at once even when this object is inactive; Unity waits until the object
			// is activated.
			if (mInWorld) Engine.Join(aComponent);
			return aComponent;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type iType) { return mComponents.FirstOrDefault(iType.IsInstanceOfType); }
		public T[] GetComponents<T>() { return mComponents.OfType<T>().ToArray(); }
		// As the engine: only objects that are active, unless asked for the inactive ones too.
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component GetComponentInChildren(Type iType) { return InChildren(iType, false).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool iIncludeInactive = false) { return InChildren(typeof(T), iIncludeInactive).Cast<T>().ToArray(); }

		private IEnumerable<Component> InChildren(Type iType, bool iIncludeInactive)
		{
			if (!active && !iIncludeInactive) yield break;
			foreach (Component aComponent in mComponents.ToArray()) if (iType.IsInstanceOfType(aComponent)) yield return aComponent;
			foreach (Transform aChild in mTransform)
				foreach (Component aComponent in aChild.gameObject.InChildren(iType, iIncludeInactive)) yield return aComponent;
		}

		public void SendMessage(string iName, object iValue = null, SendMessageOptions iOptions = SendMessageOptions.RequireReceiver) { Engine.Send(new[] { this }, iName, iValue, iOptions); }
		public void SendMessage(string iName, SendMessageOptions iOptions) { SendMessage(iName, null, iOptions); }
		public void BroadcastMessage(string iName, object iValue = null, SendMessageOptions iOptions = SendMessageOptions.RequireReceiver)
		{
			Engine.Send(GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToArray(), iName, iValue, iOptions);
		}
	}
}

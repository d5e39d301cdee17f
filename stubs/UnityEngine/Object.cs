// Stand-in for the Unity engine: Object, Component, Behaviour, MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		internal string mName;
		internal bool mDestroyed;

		public virtual string name { get { return mName; } set { mName = value; } }

		// As the engine: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool aNull = (object)a == null || a.mDestroyed, bNull = (object)b == null || b.mDestroyed;
			return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static Object Instantiate(Object iOriginal) { return Engine.Clone(iOriginal); }
		public static void Destroy(Object iObject) { Engine.Destroy(iObject); }
		public static Object[] FindObjectsOfType(Type iType) { return Engine.FindAll(iType); }
	}

	public class Component : Object
	{
		internal GameObject mGameObject;
		internal bool mAwoken, mStarted;

		public GameObject gameObject { get { return mGameObject; } }
		public Transform transform { get { return mGameObject.transform; } }
		public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
		public Animation animation { get { return mGameObject.animation; } }

		public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
		public Component GetComponent(Type iType) { return mGameObject.GetComponent(iType); }
		public T[] GetComponents<T>() { return mGameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool iIncludeInactive = false) { return mGameObject.GetComponentsInChildren<T>(iIncludeInactive); }

		public void SendMessage(string iName, SendMessageOptions iOptions) { mGameObject.SendMessage(iName, null, iOptions); }

		// Engine side of Awake (MonoBehaviour: the message; Animation: play on awake).
		internal virtual void EngineAwake() { }
		// After Instantiate copied the fields: deep-copy what must not be shared.
		internal virtual void OnCloned() { }
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;
		/// <summary>
		/// Setting enabled sends no OnEnable or OnDisable in this stub; Unity sends them when the
		/// value changes.
		/// </summary>
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void EngineAwake() { Engine.Call(this, "Awake"); }

		public Coroutine StartCoroutine(IEnumerator iRoutine) { return Engine.StartCoroutine(this, iRoutine); }
	}
}

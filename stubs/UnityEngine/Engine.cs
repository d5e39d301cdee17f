// Stand-in for the Unity engine: the world, the frame loop, messages, coroutines, Instantiate and Destroy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		public static string ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		public static Action<string> Log = Console.WriteLine;

		private static readonly List<GameObject> sObjects = new List<GameObject>();
		private static readonly List<Component> sComponents = new List<Component>();
		private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		private static readonly List<Object> sDestroys = new List<Object>();
		private static readonly Dictionary<(Type, string), MethodInfo> sMethods = new Dictionary<(Type, string), MethodInfo>();

		public static IEnumerable<GameObject> Objects { get { return sObjects.ToArray(); } }

		public static void Reset()
		{
			foreach (GameObject aObject in sObjects) { aObject.mDestroyed = true; aObject.mComponents.ForEach(c => c.mDestroyed = true); }
			sObjects.Clear(); sComponents.Clear(); sCoroutines.Clear(); sDestroys.Clear();
			Resources.Reset();
			Time.Reset();
			Application.isQuitRequested = false;
			Input.Reset();
			GUI.Reset();
			RenderSettings.Reset();
		}

		public static void Frames(int iCount) { for (int i = 0; i < iCount; i++) Frame(); }
		private static void Frame()
		{
			Input.BeginFrame();
			Time.Advance();
			Component[] aComponents = sComponents.ToArray();
			foreach (Component c in aComponents)
				if (!c.mStarted && IsRunning(c)) { c.mStarted = true; Call(c, "Start"); }
			foreach (Component c in aComponents) if (c.mStarted && IsRunning(c)) Call(c, "Update");
			foreach (Coroutine c in sCoroutines.ToArray())
			{
				if (!sCoroutines.Contains(c)) continue;
				// Only a destroyed owner ends its coroutines here, and they go on stepping while
				// the owner's object is inactive; Unity also stops a behaviour's coroutines when
				// its object is deactivated.
				if (c.mOwner.mDestroyed) sCoroutines.Remove(c);
				else if (c.mStep < Time.frameCount && !(c.mWait is Coroutine w && !w.mDone) && !(c.mWait is AsyncOperation o && !o.isDone)) Step(c);
			}
			foreach (Component c in aComponents) if (c is Animation a && IsRunning(a)) a.Advance(Time.deltaTime);
			foreach (Component c in aComponents) if (c.mStarted && IsRunning(c)) Call(c, "LateUpdate");
			// OnGUI runs once a frame here, so a queued click meets each button once; Unity calls
			// OnGUI at least twice a frame, once for layout and once for repaint, and again for
			// each input event.
			foreach (Component c in aComponents) if (c.mStarted && IsRunning(c)) Call(c, "OnGUI");
			GUI.EndFrame();
			while (sDestroys.Count > 0)
			{
				Object[] aDestroys = sDestroys.ToArray();
				sDestroys.Clear();
				foreach (Object o in aDestroys) DestroyNow(o);
			}
		}

		private static bool IsRunning(Component c) { return !c.mDestroyed && c.gameObject.active && (!(c is Behaviour b) || b.enabled); }

		public static void SendToAll(string iMessage, object iArg)
		{
			foreach (Component c in sComponents.ToArray()) if (!c.mDestroyed) Call(c, iMessage, iArg);
		}

		// Joins the world: the object and its children, then Awake in hierarchy order.
		internal static void Join(GameObject iRoot)
		{
			Transform[] aAll = iRoot.GetComponentsInChildren<Transform>(true);
			foreach (Transform t in aAll)
			{
				t.gameObject.mInWorld = true;
				sObjects.Add(t.gameObject);
				sComponents.AddRange(t.gameObject.mComponents.Where(c => !(c is Transform)));
			}
			// Awake runs here on every component that is new to the world, even on objects that
			// are inactive; Unity holds Awake back until the object is first activated.
			foreach (Transform t in aAll)
				foreach (Component c in t.gameObject.mComponents.ToArray())
					if (!c.mAwoken && !c.mDestroyed) { c.mAwoken = true; c.EngineAwake(); }
		}
		internal static void Join(Component iComponent)
		{
			sComponents.Add(iComponent);
			iComponent.mAwoken = true;
			iComponent.EngineAwake();
		}

		internal static Object[] FindAll(Type iType)
		{
			IEnumerable<Object> aFound = typeof(GameObject).IsAssignableFrom(iType) ? sObjects.Where(o => o.active)
				: sObjects.Where(o => o.active).SelectMany(o => o.mComponents).Where(iType.IsInstanceOfType);
			Object[] aList = aFound.ToArray();
			Array aTyped = Array.CreateInstance(iType, aList.Length);
			Array.Copy(aList, aTyped, aList.Length);
			return (Object[])aTyped;
		}

		// ---- Messages: found by name, public or private, on the most derived class declaring one.
		private static MethodInfo FindMethod(Type iType, string iName)
		{
			if (sMethods.TryGetValue((iType, iName), out MethodInfo aMethod)) return aMethod;
			for (Type t = iType; aMethod == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				aMethod = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
					.Where(m => m.Name == iName && m.GetParameters().Length <= 1).OrderBy(m => m.GetParameters().Length).FirstOrDefault();
			return sMethods[(iType, iName)] = aMethod;
		}

		// Calls the message if the component has it (a method without parameter gets no argument).
		internal static bool Call(Component iComponent, string iName, object iArg = null)
		{
			MethodInfo aMethod = iComponent is MonoBehaviour ? FindMethod(iComponent.GetType(), iName) : null;
			if (aMethod == null) return false;
			try { aMethod.Invoke(iComponent, aMethod.GetParameters().Length == 0 ? null : new[] { iArg }); }
			catch (Exception e) { Report(e is TargetInvocationException ? e.InnerException : e); }
			return true;
		}

		private static void Report(Exception e) { Log("Error: " + e); }

		internal static void Send(GameObject[] iObjects, string iName, object iArg, SendMessageOptions iOptions)
		{
			bool aReceived = false;
			foreach (GameObject aObject in iObjects)
				foreach (Component c in aObject.mComponents.ToArray()) aReceived |= Call(c, iName, iArg);
			if (!aReceived && iOptions == SendMessageOptions.RequireReceiver) Log("Error: SendMessage " + iName + " has no receiver!");
		}

		// ---- Coroutines: run at once to the first yield; then one step a frame once what they wait for is done.
		internal static Coroutine StartCoroutine(MonoBehaviour iOwner, IEnumerator iRoutine)
		{
			Coroutine aCoroutine = new Coroutine { mOwner = iOwner, mRoutine = iRoutine };
			sCoroutines.Add(aCoroutine);
			Step(aCoroutine);
			return aCoroutine;
		}

		private static void Step(Coroutine c)
		{
			c.mStep = Time.frameCount;
			c.mWait = null;
			bool aMore = false;
			try { aMore = c.mRoutine.MoveNext(); }
			catch (Exception e) { Report(e); }
			if (!aMore)
			{
				c.mDone = true;
				sCoroutines.Remove(c);
				// What waits for it goes on at once.
				Coroutine aWaiter = c.mWaiter;
				if (aWaiter != null && sCoroutines.Contains(aWaiter) && !aWaiter.mOwner.mDestroyed) Step(aWaiter);
				return;
			}
			object aYield = c.mRoutine.Current;
			if (aYield is Coroutine aChild && !aChild.mDone) { c.mWait = aChild; aChild.mWaiter = c; }
			else if (aYield is AsyncOperation) c.mWait = aYield;
		}

		// ---- Destroy: at the end of the frame, children too, OnDestroy on each awoken component.
		internal static void Destroy(Object iObject) { if (iObject != null) sDestroys.Add(iObject); }

		internal static void DestroyNow(Object iObject)
		{
			// Destroying a Transform is silently ignored here; Unity refuses it too, but logs an
			// error.
			if (iObject == null || iObject is Transform) return;
			if (iObject is GameObject aObject)
			{
				foreach (Component c in aObject.mComponents.ToArray()) if (c.mAwoken && !(c is Transform)) Call(c, "OnDestroy");
				foreach (Transform aChild in aObject.transform) DestroyNow(aChild.gameObject);
				aObject.transform.SetParent(null, false);
				RemoveRef(sObjects, aObject);
				foreach (Component c in aObject.mComponents) { RemoveRef(sComponents, c); c.mDestroyed = true; }
			}
			else if (iObject is Component aComponent)
			{
				if (aComponent.mAwoken) Call(aComponent, "OnDestroy");
				RemoveRef(aComponent.gameObject.mComponents, aComponent);
				RemoveRef(sComponents, aComponent);
			}
			iObject.mDestroyed = true;
		}

		private static void RemoveRef<T>(List<T> iList, T iItem)
		{
			int aIndex = iList.FindIndex(x => ReferenceEquals(x, iItem));
			if (aIndex >= 0) iList.RemoveAt(aIndex);
		}

		// ---- Instantiate: deep clone of the hierarchy; references into it point at the clones.
		internal static Object Clone(Object iOriginal)
		{
			GameObject aSource = iOriginal as GameObject ?? ((Component)iOriginal).gameObject;
			Dictionary<object, object> aMap = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject aClone = CloneTree(aSource, aMap);
			foreach (KeyValuePair<object, object> aPair in aMap.ToArray())
			{
				if (!(aPair.Key is Component aFrom) || aFrom is Transform) continue;
				// Every instance field is copied, private and non-serialized ones too; Unity's
				// Instantiate copies only serialized fields and leaves the others at their
				// defaults.
				for (Type t = aFrom.GetType(); t != typeof(Component); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
						f.SetValue(aPair.Value, Remap(f.GetValue(aFrom), aMap));
				((Component)aPair.Value).OnCloned();
			}
			aClone.name = aSource.name + "(Clone)";
			aClone.transform.localPosition = aSource.transform.position;
			aClone.transform.localRotation = aSource.transform.rotation;
			Join(aClone);
			return (Object)aMap[iOriginal];
		}

		private static GameObject CloneTree(GameObject iSource, Dictionary<object, object> iMap)
		{
			GameObject aClone = new GameObject(iSource.name, false) { tag = iSource.tag, active = iSource.active };
			iMap[iSource] = aClone;
			Transform aFrom = iSource.transform, aTo = aClone.transform;
			iMap[aFrom] = aTo;
			aTo.localPosition = aFrom.localPosition; aTo.localRotation = aFrom.localRotation; aTo.localScale = aFrom.localScale;
			foreach (Component c in iSource.mComponents)
			{
				if (c is Transform) continue;
				Component aCopy = (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				aClone.Attach(aCopy);
				iMap[c] = aCopy;
			}
			foreach (Transform aChild in aFrom) CloneTree(aChild.gameObject, iMap).transform.SetParent(aTo, false);
			return aClone;
		}

		// Object references into the clone are remapped; arrays and collections are copied, not shared.
		private static object Remap(object iValue, Dictionary<object, object> iMap)
		{
			if (iValue is Object) return iMap.TryGetValue(iValue, out object aMapped) ? aMapped : iValue;
			if (iValue is Array aArray)
			{
				Array aCopy = (Array)aArray.Clone();
				for (int i = 0; i < aCopy.Length; i++) aCopy.SetValue(Remap(aArray.GetValue(i), iMap), i);
				return aCopy;
			}
			Type aType = iValue?.GetType();
			if (!(iValue is IEnumerable) || !aType.IsGenericType || aType.Namespace != "System.Collections.Generic") return iValue;
			if (aType.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList aList = (IList)Activator.CreateInstance(aType);
				foreach (object aItem in (IList)iValue) aList.Add(Remap(aItem, iMap));
				return aList;
			}
			try { return Activator.CreateInstance(aType, iValue); }
			catch (Exception) { return iValue; }
		}

		// A new object in the world holding one component whose members are set (as prefab attributes) before Awake;
		// "position" sets the object's position.
		public static Component AddObject(string iName, Type iType, IEnumerable<KeyValuePair<string, string>> iMembers)
		{
			GameObject aObject = new GameObject(iName, false);
			Component aComponent = aObject.AddComponent(iType);
			foreach (KeyValuePair<string, string> aMember in iMembers)
			{
				if (aMember.Key == "position") aObject.transform.localPosition = (Vector3)Resources.Parse(aMember.Value, typeof(Vector3), aObject);
				else Resources.SetMember(aComponent, aMember.Key, aMember.Value, aObject);
			}
			Join(aObject);
			return aComponent;
		}
	}
}

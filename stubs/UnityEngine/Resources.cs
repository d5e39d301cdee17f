// Stand-in for the Unity engine: Resources, TextAsset and the loader of the XML prefabs in Resources/.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		private static readonly Dictionary<(string, Type), Object> sCache = new Dictionary<(string, Type), Object>();
		private static Dictionary<string, Type> sTypes;

		internal static void Reset()
		{
			foreach (Object o in sCache.Values.Where(o => (object)o != null)) o.mDestroyed = true;
			sCache.Clear();
		}

		public static Object Load(string iPath, Type iType)
		{
			string aFile = Path.Combine(Engine.ResourcesFolder, iPath);
			bool aIsComponent = typeof(Component).IsAssignableFrom(iType);
			if ((aIsComponent || iType == typeof(Object) || iType == typeof(GameObject)) && File.Exists(aFile + ".prefab"))
			{
				GameObject aRoot = (GameObject)Cached(iPath, typeof(GameObject), () => LoadPrefab(iPath, aFile + ".prefab"));
				return aIsComponent ? aRoot.GetComponent(iType) : aRoot;
			}
			// Only .xml files become a TextAsset here, while the engine also reads other text
			// extensions such as .txt and .json.
			if ((iType == typeof(TextAsset) || iType == typeof(Object)) && File.Exists(aFile + ".xml"))
				return Cached(iPath, typeof(TextAsset), () => new TextAsset { mName = Path.GetFileName(iPath), text = File.ReadAllText(aFile + ".xml") });
			// Art has no files here: a blank placeholder named after the asset.
			if (typeof(Texture).IsAssignableFrom(iType) || typeof(Material).IsAssignableFrom(iType) || typeof(AudioClip).IsAssignableFrom(iType))
				return Cached(iPath, iType, () => { Object o = (Object)Activator.CreateInstance(iType); o.mName = Path.GetFileName(iPath); return o; });
			return null;
		}

		/// <summary>
		/// Unlike the engine, nothing is unloaded here, and only an operation object is returned.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { mDoneFrame = -1 }; }

		private static Object Cached(string iPath, Type iType, Func<Object> iCreate)
		{
			if (!sCache.TryGetValue((iPath, iType), out Object aObject)) aObject = iCreate();
			return sCache[(iPath, iType)] = aObject;
		}

		// ---- Prefabs: built once, kept out of the world; fields set once the whole tree is built.
		private static GameObject LoadPrefab(string iPath, string iFile)
		{
			List<(Component, XElement)> aComponents = new List<(Component, XElement)>();
			GameObject aRoot = Build(XDocument.Load(iFile).Root, null, aComponents);
			sCache[(iPath, typeof(GameObject))] = aRoot;
			foreach ((Component aComponent, XElement aElement) in aComponents)
				foreach (XAttribute aAttribute in aElement.Attributes()) SetMember(aComponent, aAttribute.Name.LocalName, aAttribute.Value, aRoot);
			return aRoot;
		}

		private static GameObject Build(XElement iElement, Transform iParent, List<(Component, XElement)> iComponents)
		{
			// A loaded prefab's root takes its name from the name attribute, or GameObject, and
			// not from the file name as in Unity.
			GameObject aObject = new GameObject((string)iElement.Attribute("name") ?? "GameObject", false);
			aObject.tag = (string)iElement.Attribute("tag") ?? aObject.tag;
			aObject.active = iElement.Attribute("active") == null || (bool)Parse((string)iElement.Attribute("active"), typeof(bool), null);
			Transform aTransform = aObject.transform;
			if (iElement.Attribute("position") != null) aTransform.localPosition = (Vector3)Parse((string)iElement.Attribute("position"), typeof(Vector3), null);
			if (iElement.Attribute("rotation") != null) aTransform.localRotation = Quaternion.Euler((Vector3)Parse((string)iElement.Attribute("rotation"), typeof(Vector3), null));
			if (iElement.Attribute("scale") != null) aTransform.localScale = (Vector3)Parse((string)iElement.Attribute("scale"), typeof(Vector3), null);
			aTransform.SetParent(iParent, false);
			foreach (XElement aChild in iElement.Elements())
			{
				string aName = aChild.Name.LocalName;
				if (aName == "GameObject") Build(aChild, aTransform, iComponents);
				else if (aName != "Transform")
				{
					Type aType = FindType(aName);
					if (aType == null) Engine.Log("Error: prefab component type not found: " + aName);
					else iComponents.Add((aObject.AddComponent(aType), aChild));
				}
			}
			return aObject;
		}

		// Component types by simple name: the global namespace (game, stand-ins) first, then UnityEngine.
		private static Type FindType(string iName)
		{
			if (sTypes != null && sTypes.TryGetValue(iName, out Type aFound)) return aFound;
			// The game's assembly may not be loaded yet.
			string aGame = Path.Combine(AppContext.BaseDirectory, "Game.dll");
			if (File.Exists(aGame) && !AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == "Game")) Assembly.LoadFrom(aGame);
			sTypes = new Dictionary<string, Type>();
			IEnumerable<Type> aTypes = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a =>
			{
				try { return a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); }
			}).Where(t => typeof(Component).IsAssignableFrom(t) && (t.Namespace == null || t.Namespace == "UnityEngine"));
			foreach (Type t in aTypes.OrderBy(t => t.Namespace == null ? 0 : 1)) sTypes.TryAdd(t.Name, t);
			return sTypes.GetValueOrDefault(iName);
		}

		// Sets a public (or the stand-ins' internal) field or settable property from its prefab text.
		internal static void SetMember(Component iComponent, string iName, string iValue, GameObject iRoot)
		{
			const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			FieldInfo aField = iComponent.GetType().GetField(iName, FLAGS);
			PropertyInfo aProperty = aField == null ? iComponent.GetType().GetProperty(iName, FLAGS) : null;
			if (aField != null) aField.SetValue(iComponent, Parse(iValue, aField.FieldType, iRoot));
			else if (aProperty != null && aProperty.CanWrite) aProperty.SetValue(iComponent, Parse(iValue, aProperty.PropertyType, iRoot));
			else Engine.Log("Error: " + iComponent.GetType().Name + " has no member " + iName);
		}

		internal static object Parse(string iText, Type iType, GameObject iRoot)
		{
			CultureInfo aCulture = CultureInfo.InvariantCulture;
			if (iType == typeof(string)) return iText;
			if (iType.IsEnum) return Enum.Parse(iType, iText.Trim());
			if (iType.IsPrimitive) return Convert.ChangeType(iText.Trim(), iType, aCulture);
			if (iType.IsArray)
			{
				string[] aItems = iText.Trim() == "" ? new string[0] : iText.Split(',');
				Array aArray = Array.CreateInstance(iType.GetElementType(), aItems.Length);
				for (int i = 0; i < aItems.Length; i++) aArray.SetValue(Parse(aItems[i].Trim(), iType.GetElementType(), iRoot), i);
				return aArray;
			}
			if (iType == typeof(Vector2) || iType == typeof(Vector3) || iType == typeof(Color))
			{
				float[] v = iText.Split(new[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries).Select(s => float.Parse(s, aCulture)).ToArray();
				float At(int i, float iDefault) { return i < v.Length ? v[i] : iDefault; }
				if (iType == typeof(Vector2)) return new Vector2(At(0, 0f), At(1, 0f));
				return iType == typeof(Vector3) ? new Vector3(At(0, 0f), At(1, 0f), At(2, 0f)) : (object)new Color(At(0, 0f), At(1, 0f), At(2, 0f), At(3, 1f));
			}
			if (typeof(Object).IsAssignableFrom(iType))
			{
				if (iText.StartsWith("@")) return Load(iText.Substring(1), iType);
				Transform aFound = iText == "" || iText == "." ? iRoot.transform : iRoot.transform.Find(iText);
				object aValue = aFound == null ? null : iType == typeof(GameObject) ? aFound.gameObject : (object)aFound.GetComponent(iType);
				if (aValue == null) Engine.Log("Error: prefab " + iRoot.name + " has no " + iType.Name + " at " + iText);
				return aValue;
			}
			Engine.Log("Error: prefab values of type " + iType.Name + " are not read");
			return null;
		}
	}
}

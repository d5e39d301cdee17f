// Stand-in for the Unity engine: PlayerPrefs, kept in memory and saved as a plain XML file.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		private static readonly Dictionary<string, object> sValues = new Dictionary<string, object>();

		// Where Save writes; null writes nothing.
		public static string FilePath;

		public static void SetInt(string iKey, int iValue) { sValues[iKey] = iValue; }
		public static void SetFloat(string iKey, float iValue) { sValues[iKey] = iValue; }
		public static void SetString(string iKey, string iValue) { sValues[iKey] = iValue; }
		// As the engine: a key holding another type gives the default.
		public static int GetInt(string iKey, int iDefault) { return Get(iKey, iDefault); }
		public static float GetFloat(string iKey, float iDefault) { return Get(iKey, iDefault); }
		public static string GetString(string iKey, string iDefault) { return Get(iKey, iDefault); }
		public static void DeleteAll() { sValues.Clear(); }

		private static T Get<T>(string iKey, T iDefault)
		{
			object aValue;
			return sValues.TryGetValue(iKey, out aValue) && aValue is T ? (T)aValue : iDefault;
		}

		public static void Save()
		{
			if (FilePath == null) return;
			XElement aRoot = new XElement("PlayerPrefs");
			foreach (KeyValuePair<string, object> aPair in sValues) {
				string aType = aPair.Value is int ? "Int" : aPair.Value is float ? "Float" : "String";
				aRoot.Add(new XElement(aType, new XAttribute("key", aPair.Key), string.Format(CultureInfo.InvariantCulture, "{0}", aPair.Value)));
			}
			aRoot.Save(FilePath);
		}

		/// <summary>
		/// Not part of the engine's API: it remembers the path for Save and adds the file's keys to
		/// those already in memory, so keys the file lacks stay.
		/// </summary>
		public static void Load(string iPath)
		{
			FilePath = iPath;
			if (!File.Exists(iPath)) return;
			foreach (XElement aElement in XElement.Load(iPath).Elements()) {
				string aKey = (string)aElement.Attribute("key");
				switch (aElement.Name.LocalName) {
				case "Int": SetInt(aKey, int.Parse(aElement.Value, CultureInfo.InvariantCulture)); break;
				case "Float": SetFloat(aKey, float.Parse(aElement.Value, CultureInfo.InvariantCulture)); break;
				default: SetString(aKey, aElement.Value); break;
				}
			}
		}
	}
}

// Stand-in for the studio library: EL_Singleton and EL_XMLImportSingleton (data read from Resources/Data).
using System;
using System.IO;
using System.Reflection;
using System.Xml.Serialization;
using UnityEngine;

public class EL_Singleton<T> : MonoBehaviour where T : EL_Singleton<T>
{
	private static T sInstance;

	public static T GetInstance()
	{
		return sInstance != null ? sInstance : null;
	}

	// The first live instance registers and initializes; a later one removes itself while it lives.
	protected virtual void Awake()
	{
		if (GetInstance() != null) {
			Destroy(gameObject);
			return;
		}
		sInstance = (T)this;
		Import();
		Initialize();
	}

	internal virtual void Import() { }

	protected virtual void Initialize() { }
}

public class EL_XMLImportSingleton<T> : EL_Singleton<T> where T : EL_XMLImportSingleton<T>
{
	private static XmlSerializer sSerializer;

	// Fills the public array field List from Data/<T>.xml (root <List>, one element per entry).
	internal override void Import()
	{
		FieldInfo aField = typeof(T).GetField("List");
		string aPath = "Data/" + typeof(T).Name;
		TextAsset aText = Resources.Load(aPath, typeof(TextAsset)) as TextAsset;
		if (aText == null) {
			Debug.LogError(aPath + " is not found.");
			aField.SetValue(this, Array.CreateInstance(aField.FieldType.GetElementType(), 0));
			return;
		}
		if (sSerializer == null) sSerializer = new XmlSerializer(aField.FieldType, new XmlRootAttribute("List"));
		aField.SetValue(this, sSerializer.Deserialize(new StringReader(aText.text)));
	}
}

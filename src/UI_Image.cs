using UnityEngine;

public enum ImageType
{
	PARTY,
	SPECIAL_ARTS,
	ITEM,
	PRODUCT,
	STATUS,
	GADGET,
}

/// <summary>
/// A picture on its Renderer; Menu_Main shows those of items and products, and models for the rest.
/// </summary>
public class UI_Image : MonoBehaviour
{
	public ImageType Type;

	public void SetImage(int iID)
	{
		string aPath = (Type == ImageType.PRODUCT ? string.Format(Products.ICON_RESOURCE_PATH_FORMAT, iID) : Items.GetImageResourcePath(iID));
		GetComponent<Renderer>().material = (Material)Resources.Load(aPath, typeof(Material));
	}

	public void ResetImage()
	{
		GetComponent<Renderer>().material = null;
	}
}

using UnityEngine;

/// <summary>
/// The size of what an object holds (Menu_Credits wraps its scroll by it).
/// </summary>
public class UI_Area : MonoBehaviour
{
	public Vector2 Size;
}

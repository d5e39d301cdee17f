/*
 * An empty marker component for the rows UI_ScrollList holds.
 */
using UnityEngine;

public class UI_ScrollListItem : MonoBehaviour
{
}

// Stand-in for NGUI (Tasharen): UIAnchor. Holds the screen side and offset it sticks to.
using UnityEngine;

public class UIAnchor : MonoBehaviour
{
	public enum Side { BottomLeft, Left, TopLeft, Top, TopRight, Right, BottomRight, Bottom, Center }

	public Side side = Side.Center;
	public Vector2 relativeOffset = Vector2.zero;
}

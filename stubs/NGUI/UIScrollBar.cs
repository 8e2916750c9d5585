// Stand-in for NGUI (Tasharen): UIScrollBar. Holds its value.
using UnityEngine;

public class UIScrollBar : MonoBehaviour
{
	public float value;
}

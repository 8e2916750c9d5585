// Stand-in for NGUI (Tasharen): UIRoot. Holds the UI's design height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

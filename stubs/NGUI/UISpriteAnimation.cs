// Stand-in for NGUI (Tasharen): UISpriteAnimation. Holds its settings; no atlas frames to play here.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public bool pixelPerfect = true;
}

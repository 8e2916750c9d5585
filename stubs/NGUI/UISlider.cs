// Stand-in for NGUI (Tasharen): UISlider. The game only keeps a reference to it.
using UnityEngine;

public class UISlider : MonoBehaviour
{
}

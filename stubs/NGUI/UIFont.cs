// Stand-in for NGUI (Tasharen): UIFont, a bitmap font asset that labels refer to. No glyph data.
using UnityEngine;

public class UIFont : MonoBehaviour
{
}

// Stand-in for NGUI (Tasharen): UITable. The game only keeps a reference to it.
using UnityEngine;

public class UITable : MonoBehaviour
{
}

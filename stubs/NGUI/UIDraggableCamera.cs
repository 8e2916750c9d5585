// Stand-in for NGUI (Tasharen): UIDraggableCamera. The game only hands it to a UIDragCamera.
using UnityEngine;

public class UIDraggableCamera : MonoBehaviour
{
}

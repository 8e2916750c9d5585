// Stand-in for NGUI (Tasharen): UIDragCamera. Holds the camera that dragging this object moves.
using UnityEngine;

public class UIDragCamera : MonoBehaviour
{
	public UIDraggableCamera draggableCamera;
}

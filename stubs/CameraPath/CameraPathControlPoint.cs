// Stand-in for Camera Path Animator (Jasper Stocker): CameraPathControlPoint, a point of a CameraPath and the way the camera looks there
// (a component on the path's object, as in Camera Path Animator).
using UnityEngine;

public class CameraPathControlPoint : MonoBehaviour
{
    public Vector3 worldPosition;
    public Vector3 trackDirection = Vector3.forward;
}

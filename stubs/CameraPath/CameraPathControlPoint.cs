// Stand-in for Camera Path Animator (Jasper Stocker): CameraPathControlPoint, a point of a CameraPath and the way the camera looks there.
using UnityEngine;

public class CameraPathControlPoint
{
    public Vector3 worldPosition;
    public Vector3 trackDirection = Vector3.forward;
}

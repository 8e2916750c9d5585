// Stand-in for Camera Path Animator (Jasper Stocker): CameraPath, the path's control points in order.
using System.Collections.Generic;
using UnityEngine;

public class CameraPath : MonoBehaviour
{
    public List<CameraPathControlPoint> points = new List<CameraPathControlPoint>();

    public int numberOfPoints { get { return points.Count; } }
    public CameraPathControlPoint this[int index] { get { return points[index]; } }
}

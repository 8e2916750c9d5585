// Stand-in for Camera Path Animator (Jasper Stocker): CameraPathAnimator. After Play it moves animationObject along the
// CameraPath's control points (on the same object) at pathSpeed in the frame loop, looking at orientationTarget when there is one
// (else along the points' trackDirection), and stops at the last point.
using UnityEngine;

public class CameraPathAnimator : MonoBehaviour
{
    public Transform animationObject;
    public Transform orientationTarget;
    public float pathSpeed = 10f;

    private bool isPlaying = false;
    private int iSegment = 0;       // from point iSegment to iSegment + 1
    private float fOnSegment = 0f;  // distance gone on it

    public void Play()
    {
        isPlaying = true;
        iSegment = 0;
        fOnSegment = 0f;
    }

    public void Stop()
    {
        isPlaying = false;
    }

    void Update()
    {
        if (!isPlaying) return;
        CameraPath path = GetComponent<CameraPath>();
        fOnSegment += pathSpeed * Time.deltaTime;
        while (iSegment + 1 < path.numberOfPoints && fOnSegment >= Vector3.Distance(path[iSegment].worldPosition, path[iSegment + 1].worldPosition))
        {
            fOnSegment -= Vector3.Distance(path[iSegment].worldPosition, path[iSegment + 1].worldPosition);
            iSegment++;
        }
        if (iSegment + 1 >= path.numberOfPoints)
        {
            if (path.numberOfPoints > 0) Place(path[path.numberOfPoints - 1].worldPosition, path[path.numberOfPoints - 1].trackDirection);
            isPlaying = false;
            return;
        }
        CameraPathControlPoint a = path[iSegment], b = path[iSegment + 1];
        float f = fOnSegment / Vector3.Distance(a.worldPosition, b.worldPosition);
        Place(Vector3.Lerp(a.worldPosition, b.worldPosition, f), Vector3.Lerp(a.trackDirection, b.trackDirection, f));
    }

    void Place(Vector3 position, Vector3 direction)
    {
        if (animationObject == null) return;
        animationObject.position = position;
        if (orientationTarget != null) animationObject.LookAt(orientationTarget);
        else animationObject.rotation = Quaternion.LookRotation(direction);
    }
}

/*
 * Each LateUpdate keeps this object at a fixed offset from the main camera. The offset stays zero
 * until InitDeltaPosition records it.
 */
using UnityEngine;

/// <summary>
/// 天空盒跟着主相机走，保持开始时的相对位置
/// </summary>
public class SkyboxManager : MonoBehaviour
{
    public Camera mainCamera;
    Vector3 v3DeltaPosition = Vector3.zero;

    public void InitDeltaPosition()
    {
        v3DeltaPosition = transform.position - mainCamera.transform.position;
    }

    void LateUpdate()
    {
        if (mainCamera)
        {
            transform.position = mainCamera.transform.position + v3DeltaPosition;
        }
    }
}

/*
 * Moves cameraObject from a start pose to a pose in front of the boss over fTime seconds, then
 * calls end once. InitialPos and InitialAim set both poses before ActiveCamera starts the move.
 * Update then lerps the position and the look-at point each frame.
 */
using UnityEngine;

// Boss镜头：从主相机的位置移到Boss前方看着Boss，结束时回调
public class BossCamera : MonoBehaviour
{
    public string cameraName;
    public Vector3 posOffset = new Vector3(0, 3f, 8f);     // 镜头在Boss坐标系中的位置
    public float fAimHeight = 2f;
    public float fTime = 2f;                                // 镜头时长
    [HideInInspector]
    public GameObject cameraObject;
    public CameraEnd end;
    public delegate void CameraEnd();

    private Vector3 posStart, aimStart, posEnd, aimEnd;
    private float fTimeCur;
    private bool bRunning = false;

    public void InitialPos(Vector3 pos, Vector3 aim)
    {
        posStart = pos;
        aimStart = aim;
    }

    public void InitialAim(Vector3 posBoss, Quaternion rotBoss)
    {
        // posOffset is turned by the boss rotation, so the default (0,3,8) sits 3 up and 8 along
        // the boss's forward axis.
        posEnd = posBoss + rotBoss * posOffset;
        aimEnd = posBoss + Vector3.up * fAimHeight;
    }

    public void ActiveCamera()
    {
        fTimeCur = 0;
        bRunning = true;
        SetCamera(0);
    }

    void Update()
    {
        if (!bRunning)
        {
            return;
        }
        fTimeCur += Time.deltaTime;
        // Clamping makes the last frame land exactly on the end pose; with fTime 2, a frame at 1.5
        // s gives t 0.75.
        float t = Mathf.Clamp01(fTimeCur / fTime);
        SetCamera(t);
        if (t >= 1)
        {
            bRunning = false;
            if (end != null)
            {
                end();
            }
        }
    }

    void SetCamera(float t)
    {
        cameraObject.transform.position = Vector3.Lerp(posStart, posEnd, t);
        cameraObject.transform.LookAt(Vector3.Lerp(aimStart, aimEnd, t));
    }
}

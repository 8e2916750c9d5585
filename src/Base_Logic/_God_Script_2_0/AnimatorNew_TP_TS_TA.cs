/*
 * On Start, the object is shifted down by orderIndex × fOrderSpace and DestroySelf is scheduled
 * after fShowTime seconds. DestroySelf reports orderIndex through OnDestroyMyCall and then
 * destroys the object.
 */
using UnityEngine;

/// <summary>
/// 弹幕特效的动画（TweenPosition、TweenScale、TweenAlpha）：按弹幕位次排开，展示一段时间后消失，
/// 消失时通知 DanMuUI 释放位次。
/// </summary>
public class AnimatorNew_TP_TS_TA : MonoBehaviour
{
    public delegate void DestroyMyCall(int index);
    public DestroyMyCall OnDestroyMyCall;

    public int orderIndex;
    public float fShowTime = 2f;    //旋转、过渡、展示、缩小到位置的总时长
    public float fOrderSpace = 50f; //每个位次向下错开的距离

    void Start()
    {
        // orderIndex 2 with fOrderSpace 50 moves it 100 units down. orderIndex must be set before
        // Start runs.
        transform.localPosition -= orderIndex * fOrderSpace * Vector3.up;
        Invoke("DestroySelf", fShowTime);
    }

    void DestroySelf()
    {
        if (OnDestroyMyCall != null)
        {
            OnDestroyMyCall(orderIndex);
            // Cleared so the slot is reported only once.
            OnDestroyMyCall = null;
        }
        Destroy(gameObject);
    }
}

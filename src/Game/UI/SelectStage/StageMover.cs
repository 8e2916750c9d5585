/*
 * Scrolls the stage path so the current stage sits at the resting position. Initial records that
 * position once and sets a target one interval up per stage. Update eases toward the target each
 * frame after an optional delay.
 */
using UnityEngine;

/// <summary>
/// 选关界面的关卡路：移到当前关卡处
/// </summary>
public class StageMover : MonoBehaviour
{
    //星星飞完之前不移动
    public float fDelay_noway = 0f;
    public float fMoveSpeed = 5f;

    int iStageIndex;
    int iStageIndexMax;
    float fInterval;
    Vector3 posStart;
    Vector3 posTarget;
    bool isInit = false;

    /// <summary>
    /// 相邻关卡相距interval，把当前关卡移到起始位置
    /// </summary>
    public void Initial(int stageIndex, int stageIndexMax, float interval)
    {
        if (!isInit)
        {
            posStart = transform.localPosition;
            isInit = true;
        }
        // The index is clamped to 1..max, and a maximum below 1 counts as 1. With stage 4 and
        // interval 100, the target is 300 units above the start.
        iStageIndex = Mathf.Clamp(stageIndex, 1, Mathf.Max(stageIndexMax, 1));
        iStageIndexMax = stageIndexMax;
        fInterval = interval;
        posTarget = posStart + Vector3.up * fInterval * (iStageIndex - 1);
    }

    void Update()
    {
        if (!isInit)
        {
            return;
        }
        if (fDelay_noway > 0f)
        {
            fDelay_noway -= Time.deltaTime;
            return;
        }
        // The blend factor is capped at 1, so a long frame snaps to the target instead of
        // overshooting.
        transform.localPosition = Vector3.Lerp(transform.localPosition, posTarget, Mathf.Min(1f, fMoveSpeed * Time.deltaTime));
    }
}

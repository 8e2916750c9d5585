/*
 * Counts elapsed time only while working: Start zeroes the total and sets a 100-second limit,
 * Update adds each delta and returns true once the total exceeds it, and End stops counting.
 */
using UnityEngine;
using dradevan.Tools;

/// <summary>
/// 便携型计数器
/// </summary>
public class MiniTimer
{
    public float fTotalTime = 0.0f;
    public bool bWork = false;
    public float fReplyTime = 0.0f;

    public void Start()
    {
        fTotalTime = 0.0f;
        fReplyTime = 100.0f;
        bWork = true;
    }

    public bool Update(float fDelta)
    {
        if (bWork)
        {
            fTotalTime += fDelta;

            if (fTotalTime > fReplyTime)
                return true;
        }
        
        return false;
    }

    public void End()
    {
        fTotalTime = 0.0f;
        bWork = false;
    }

}

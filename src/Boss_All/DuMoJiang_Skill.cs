/*
 * Skill steps a boss skill runs through: horizontal and vertical moves, a timed wait, and a
 * posture attack. Each step starts its work in BeginTheStep and answers CanSkipTheStep. The move
 * steps report true once the boss reaches their target lane or distance, while the wait and
 * posture steps always report false.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan;

public class BS_HoriMoveStep : BossSkillStep
{
    public Enum_BossHorizonState eBH_Aim;
    public float fHSpeed;
    public int iAnimatorID;

    public override void BeginTheStep()
    {
        if (BasicBoss.ins.effectBossMove != null)
        {
            BasicBoss.ins.EffectBossMove(true);
        }

        BasicBoss.ins.HorizonMove_myAimRoad(fHSpeed);
        // An animator ID of 0 means keep the current animation.
        if(iAnimatorID != 0)
        {
            BasicBoss.ins.ChangeAnimator_DoAttack(iAnimatorID);
        }
    }

    public override bool CanSkipTheStep()
    {
        // The aim lane is refreshed here from eBH_Aim; BeginTheStep moves toward whatever
        // myAimRoad holds.
        BasicBoss.ins.Refresh_myAimRoad(this.eBH_Aim);
        if (!BasicBoss.ins.InRoadState())
        {
            return false;
        }
        return true;
    }
}

public class BS_WaitStep : BossSkillStep
{
    public float fWaitTime;
    public BS_WaitStep.TimeOut timeOut = null;

    private int nTimeCounterIndex = 0;

    public override void BeginTheStep()
    {
        // Without a timeOut delegate no timer is set; when one fires, TimeEnd ends the whole skill
        // through BasicBoss.
        if(timeOut != null)
        {
            nTimeCounterIndex = TimeCounter.AddTimeData(fWaitTime, TimeEnd, null, true);
        }
    }

    public override bool CanSkipTheStep()
    {
        return false;
    }

    public void Pause()
    {
        TimeCounter.PauseTimeData(nTimeCounterIndex);
    }

    public void Resume()
    {
        TimeCounter.ResumeTimeData(nTimeCounterIndex);
    }

    public void TimeEnd(List<object> list)
    {
        BasicBoss.ins.SkillEnd();
    }

    public delegate void TimeOut();
}

public class BS_PostureStep :BossSkillStep
{
    public string strPostureName;
    public BossPosture posture = null;

    public override void BeginTheStep()
    {
        if(posture != null)
        {
            posture.DoAttack();
        }
    }
    public override bool CanSkipTheStep()
    {
        return false;
    }
}

public class BS_VertMoveStep : BossSkillStep
{
    public Enum_BossDisState eBV_Aim;
    public float fVSpeed;
    public int iAnimatorID;

    public override void BeginTheStep()
    {
        // Moves toward the distance state eBV_Aim; the step may be skipped once InDisState reports
        // it has been reached.
        BasicBoss.ins.VerticalMove(fVSpeed, this.eBV_Aim);
        if (iAnimatorID != 0)
        {
            BasicBoss.ins.ChangeAnimator_DoAttack(iAnimatorID);
        }
    }

    public override bool CanSkipTheStep()
    {
        if (!BasicBoss.ins.InDisState(this.eBV_Aim))
        {
            return false;
        }
        return true;
    }
}

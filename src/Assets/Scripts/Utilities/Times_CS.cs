/*
 * Runs several real-time counters on one component, chosen by attrCountType and checked each frame
 * in Update. ResumeGame is a revive countdown that reports the remaining whole seconds to
 * GameMainBLL. LianJiTime hides the combo display after one second. GameTime is the running game
 * clock: realtimeSinceStartup minus its start and minus time lost to pauses. While the game is
 * paused, ComputeTimeLose_NSNS keeps raising the lost time so the clock picks up where it stopped.
 * A coroutine chain started by timeBegin2 separately counts ConstValue.timeGame in whole seconds.
 */
using UnityEngine;
using System.Collections;
using dradevan.Tools;

public class Times_CS : MonoBehaviour
{

    public enum Enum_TimeType_NSNS
    {
        None = 0,
        Pause_GameTime_NSNS,
        Add_GameTime_NSNS,  //断线重连GameTime增加
        Low_GameTime_NSNS,  //PC游戏时间电脑修改时间展为负数
        GameTime_NSNS
    }

    public enum Enum_TimeCountType
    {
        None = 0,
        ResumeGame,
        LianJiTime,
        JiQiaoTime,
        GameTime
    }
    /// <summary>
    /// Pause_GameTime_NSNS freezes the game clock; GameTime_NSNS lets it run.
    /// </summary>
    public Times_CS.Enum_TimeType_NSNS timeType = Times_CS.Enum_TimeType_NSNS.None;
    private Times_CS.Enum_TimeCountType type;
    /// <summary>
    /// 复活时间倒数
    /// </summary>
    public float timeDelay = 1f;
    public int timeTaken = 0;
    /// <summary>
    /// fTimeStart and fTakenTime serve the ResumeGame and LianJiTime counters; each update adds the
    /// real time since fTimeStart and moves the mark.
    /// </summary>
    private float fTimeStart;
    private float fTakenTime;
    public Times_CS.Enum_TimeCountType attrCountType
    {
        get { return type; }
        set { type = value; }
    }

    public static Times_CS ins = null;

    // ---- 非实时时间 ：GameTime_NSNS ----------------
    public int timeTaken_NSNS = 0;
    private float fTimeStart_NSNS;
    /// <summary>
    /// Real seconds left out of the game clock, such as time spent paused.
    /// </summary>
    private float fTimeLose_NSNS;
    private float fTakenTime_NSNS;
    public float fChangeTime_NSNS = 0;

    /// <summary>
    /// 当前时间
    /// </summary>
    public float fTime_Curr_NSNS { get { return fTakenTime_NSNS; } }


    void Start()
    {
        // The first instance to run Start becomes the shared ins; later instances leave it
        // unchanged.
        if (ins == null)
        {
            ins = this;
        }
    }

    void Update()
    {
        switch (attrCountType)
        {
            case Times_CS.Enum_TimeCountType.ResumeGame:
                DelayTimeMethod();
                ComputeTimeLose_NSNS();
                break;
            case Times_CS.Enum_TimeCountType.LianJiTime:
                DelayTimeMethod_1();
                break;
            default:

                break;
        }

        // 游戏时间
        if (GodBLL.gameState == Enum_GameState.Game_Running)
        {
            // The clock and its UI value advance only in GameTime mode while the clock is not
            // marked paused; otherwise the last value stays.
            if (attrCountType == Times_CS.Enum_TimeCountType.GameTime &&
                timeType != Times_CS.Enum_TimeType_NSNS.Pause_GameTime_NSNS
                && GameMainBLL.ins != null
                && GameMainBLL.ins.uiRootBLL != null)
            {
                TimeRun();
                GameMainBLL.ins.uiRootBLL.Updata_GameTime_Curr(fTakenTime_NSNS);
            }

            switch (timeType)
            {
                case Times_CS.Enum_TimeType_NSNS.GameTime_NSNS:
                    break;
                case Times_CS.Enum_TimeType_NSNS.Pause_GameTime_NSNS:
                    // Holds the clock still by recomputing lost time, so a later TimeRun gives the
                    // stored value again.
                    ComputeTimeLose_NSNS();

                    break;
            }
        }
        else if (GodBLL.gameState == Enum_GameState.Game_UI_Pause)
        {
            // A UI pause freezes the clock the same way.
            ComputeTimeLose_NSNS();
        }

        if (ConstValue.isEndless && GameMainBLL.ins != null && PlayerManager.ins !=null)
        {
            // In endless mode the player's distance is copied every frame.
            ConstValue.iDistance = PlayerManager.ins.attrSumStraightDis;
        }


    }

    public void SetGameTime()
    {
        RestartGameTime_NSNS();
    }

    public void SetGameTime_2()
    {
        attrCountType = Times_CS.Enum_TimeCountType.GameTime;
    }

    public void SetGameTime_3()
    {
        if (ConstValue.isEndless)
        {
            RestartGameTime_NSNS();
        }
        else
        {
            // Outside endless mode the clock continues from its existing start and lost time
            // instead of restarting.
            attrCountType = Times_CS.Enum_TimeCountType.GameTime;
            timeType = Times_CS.Enum_TimeType_NSNS.GameTime_NSNS;
            GodBLL.gameState = Enum_GameState.Game_Running;
        }
    }

    void OnApplicationPause()
    {
        if (attrCountType == Times_CS.Enum_TimeCountType.None)
            return;
        // Adds the real time since fTimeStart when the app pauses.
        fTakenTime += Time.realtimeSinceStartup - fTimeStart;
    }

    void OnApplicationFocus()
    {
        if (attrCountType == Times_CS.Enum_TimeCountType.None)
            return;
        fTimeStart = Time.realtimeSinceStartup;
        // Restarts the count from zero for the revive countdown; other modes keep the total that
        // OnApplicationPause added and only move the start mark.
        ResetTimeBegin();
    }

    /// <summary>
    /// 泰剧交互播放1秒clear掉连击时间
    /// </summary>
    public void ClearDelay_1()
    {
        GameMainBLL.ins.uiRootBLL.HideLianJi();
        attrCountType = Times_CS.Enum_TimeCountType.None;
        fTakenTime = 0f;
    }

    public void SetBegin()
    {
        fTakenTime = 0;
        fTimeStart = Time.realtimeSinceStartup;
    }

    void DelayTimeMethod_1()
    {
        fTakenTime += Time.realtimeSinceStartup - fTimeStart;
        fTimeStart = Time.realtimeSinceStartup;
        if (GameMainBLL.ins != null && GameMainBLL.ins.uiRootBLL != null)
        {
            // Once a full second has built up and the UI is available, the combo display is hidden
            // and this counter stops.
            if (fTakenTime >= 1)
            {
                ClearDelay_1();
            }
        }
    }

    void DelayTimeMethod()
    {
        fTakenTime += Time.realtimeSinceStartup - fTimeStart;
        fTimeStart = Time.realtimeSinceStartup;
        if (GameMainBLL.ins != null)
        {
            // Whole seconds elapsed; the callback gets timeTaken minus this. For example, with
            // timeTaken 3 it gets 3, 2, 1, 0 and then -1 at 4 s, when the count goes back to 0 and
            // repeats unless the mode changes.
            int tmpCurNum = (int)fTakenTime;
            GameMainBLL.ins.TimesCallback(timeTaken - tmpCurNum);
            if (tmpCurNum > timeTaken)
            {
                fTakenTime = 0f;
            }
        }
    }

    public void timeBegin(float t, int taken)
    {
        timeDelay = t;
        timeTaken = taken;
        fTakenTime = 0;
        attrCountType = Times_CS.Enum_TimeCountType.ResumeGame;
        fTimeStart = Time.realtimeSinceStartup;
    }

    void ResetTimeBegin()
    {
        if (attrCountType == Times_CS.Enum_TimeCountType.ResumeGame)
        {
            fTakenTime = 0;
            fTimeStart = Time.realtimeSinceStartup;
        }
    }

    public void timeBegin2()
    {
        // Stops every coroutine on this component so that only one second-counting chain runs.
        StopAllCoroutines();
        StartCoroutine(DelayTime2());
    }

    IEnumerator DelayTime2()
    {
        yield return new WaitForSeconds(1);
        if (GameMainBLL.ins != null)
        {
            // While the game is paused, over or won, the second is not counted but the chain keeps
            // going; if GameMainBLL.ins is missing, the chain ends.
            if (GodBLL.isPause || GameMainBLL.ins.isGameOver || GameMainBLL.ins.isGameWin)
            {
                StartCoroutine(DelayTime2());
                yield break;
            }
            ConstValue.timeGame++;
            StartCoroutine(DelayTime2());

        }
    }

    public void TimeRun()
    {
        // For example, a start of 10 with 15 s lost gives 16 at time 41.
        fTakenTime_NSNS = Time.realtimeSinceStartup - fTimeStart_NSNS - fTimeLose_NSNS;
    }

    public void ComputeTimeLose_NSNS()
    {
        // Solves TimeRun's formula for lost time while holding the current clock value; for
        // example, start 10, clock 15 and now 40 give 15 lost, so the clock still reads 15.
        fTimeLose_NSNS = Time.realtimeSinceStartup - fTimeStart_NSNS - fTakenTime_NSNS;
    }

    void RestartGameTime_NSNS()
    {
        bool isReviveEndless = false;
        float tmpResultTime = 0;
        if ((ConstValue.isEndless || ConstValue.attrStageMode == Enum_StageMode.无尽模式) && GameMainBLL.ins.isRevive)
        {
            // Taken before the clock reset, from the value the clock reached before the revive.
            tmpResultTime = PlayerManager.ins.fEndlessModelStartTime - fTakenTime_NSNS;
            isReviveEndless = true;
        }
        fChangeTime_NSNS = 0;
        fTakenTime_NSNS = 0;
        fTimeLose_NSNS = 0;
        attrCountType = Times_CS.Enum_TimeCountType.GameTime;
        fTimeStart_NSNS = Time.realtimeSinceStartup;
        GodBLL.gameState = Enum_GameState.Game_Running;
        timeType = Times_CS.Enum_TimeType_NSNS.GameTime_NSNS;
        if (isReviveEndless)
        {
            if (tmpResultTime < PlayerManager.ins.iEndlessReviveTime)
            {
                tmpResultTime = PlayerManager.ins.iEndlessReviveTime;
            }
            // Moves the start back so the clock resumes at fEndlessModelStartTime - tmpResultTime,
            // which is the old clock value capped at fEndlessModelStartTime - iEndlessReviveTime;
            // for example, with 60 and 20, a clock of 50 resumes at 40 and a clock of 30 resumes
            // at 30.
            fTimeStart_NSNS -= (PlayerManager.ins.fEndlessModelStartTime - tmpResultTime);
        }
        dradevan.Tools.Debug.Log("重新启动计算游戏时间 函数: " + fTimeStart_NSNS + "  GodBLL.gameState: " + GodBLL.gameState);
    }

}

/*
 * Holds the state of one countdown timer for TimeCounter: the total duration it needs, the time
 * accounted so far and the callbacks to run when it expires. Elapsed time is gathered in steps:
 * IsTimeOut and Pause add the time since fStartTime to fTakenTime, and IsTimeOut also moves
 * fStartTime forward. Resume resets fStartTime without counting the paused span. Set
 * re-initialises a pooled instance for reuse as a new timer, and TimeOutMethod runs and then drops
 * whichever callbacks are set.
 */
using UnityEngine;
using System.Collections.Generic;

public class TimeData
{
    /// <summary>
    /// Callback that receives only the stored parameter list.
    /// </summary>
    public delegate void TimeOut(List<object> list);
    /// <summary>
    /// Callback that also receives the timer id, so one handler can serve several timers.
    /// </summary>
    public delegate void TimeOutWithKey(List<object> List, int key);

    /// <summary>
    /// fStartTime is the clock reading where the current uncounted stretch began, fNeedTime is the
    /// total number of seconds to run and fTakenTime is the number of seconds counted so far.
    /// </summary>
    private float fStartTime, fNeedTime, fTakenTime;
    public TimeOut OnTimeOut; public TimeOutWithKey OnTimeOutWithKey;

    private List<object> listParam;
    public int iIndex;
    /// <summary>
    /// True between Pause and Resume; while it is set, IsTimeOut neither adds time nor reports
    /// expiry.
    /// </summary>
    private bool isPause;
    /// <summary>
    /// Marks the timers that TimeCounter's PauseSomeCounter and ResumeSomeCounter act on.
    /// </summary>
    public bool isNeedPause;
    /// <summary>
    /// Chooses the clock that GetTime reads: unscaled real time when true, scaled game time
    /// otherwise.
    /// </summary>
    public bool ignoreTimeScale;

    public string strCounterName = string.Empty;

    public TimeData(float needTime, TimeOut delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = GetTime();
        this.fNeedTime = needTime;
        this.OnTimeOut = delegateEvent;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        // The default name is the id padded to at least three digits; for example, 7 gives "007"
        // and 1000 gives "1000".
        this.SetName(index.ToString("000"));
    }

    public TimeData(float needTime, TimeOutWithKey delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = GetTime();
        this.fNeedTime = needTime;
        this.OnTimeOutWithKey = delegateEvent;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.SetName(index.ToString("000"));
    }

    public TimeData(float needTime, TimeOut delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale, string name)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = GetTime();
        this.fNeedTime = needTime;
        this.OnTimeOut = delegateEvent;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.SetName(name);
    }

    private void SetName(string name)
    {
        this.strCounterName = name;
    }

    public float attrTakenTime
    {
        get
        {
            return this.fTakenTime;
        }
    }

    public void Set(float needTime, TimeOut delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = this.GetTime();
        this.fNeedTime = needTime;
        this.OnTimeOut = delegateEvent;
        // A pooled node needs both elapsed time and pause state reset; values left from its last
        // use would shorten or freeze the new countdown.
        this.fTakenTime = 0f;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.isPause = false;
        this.SetName(index.ToString("000"));
    }

    public void Set(float needTime, TimeOut delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale, string name)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = this.GetTime();
        this.fNeedTime = needTime;
        this.OnTimeOut = delegateEvent;
        this.fTakenTime = 0f;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.isPause = false;
        this.SetName(name);
    }

    public void Set(float needTime, TimeOutWithKey delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = this.GetTime(); this.fTakenTime = 0f;
        this.fNeedTime = needTime;
        this.OnTimeOutWithKey = delegateEvent;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.isPause = false;
        this.SetName(index.ToString("000"));
    }

    public void Set(float needTime, TimeOutWithKey delegateEvent, List<object> listParam, int index, bool needPause, bool ignoreTimeScale, string name)
    {
        this.iIndex = index;
        this.ignoreTimeScale = ignoreTimeScale;
        this.fStartTime = this.GetTime(); this.fTakenTime = 0f;
        this.fNeedTime = needTime;
        this.OnTimeOutWithKey = delegateEvent;
        this.listParam = listParam;
        this.isNeedPause = needPause;
        this.isPause = false;
        this.SetName(name);
    }

    public void Pause()
    {
        // Adds the time since the last start mark; the paused span is never counted, because
        // Resume moves fStartTime to the moment of resuming.
        this.fTakenTime += this.GetTime() - this.fStartTime;
        this.isPause = true;
    }

    public void Resume()
    {
        // Resume on a running timer does nothing, so it cannot discard uncounted time by moving
        // fStartTime.
        if (!this.isPause) { return; }
        this.isPause = false;
        this.fStartTime = this.GetTime();
    }

    public void AddTime(float deltaTime, TimeOut delegateEvent, List<object> listParam)
    {
        // Extends the timer rather than restarting it: elapsed time is kept, and the timer fires
        // once fTakenTime reaches the old duration plus the added one.
        this.fNeedTime += deltaTime;
        this.OnTimeOut = delegateEvent;
        this.listParam = listParam;
    }

    public void AddTime(float deltaTime, TimeOutWithKey delegateEvent, List<object> listParam)
    {
        this.fNeedTime += deltaTime;
        this.OnTimeOutWithKey = delegateEvent;
        this.listParam = listParam;
    }

    public void SetTime(float deltaTime, TimeOut delegateEvent, List<object> listParam)
    {
        // The value becomes the whole new duration, counted from now, whatever the parameter name
        // says.
        this.fNeedTime = deltaTime;
        this.fStartTime = GetTime(); this.fTakenTime = 0;
        this.OnTimeOut = delegateEvent;
        this.listParam = listParam;
    }

    public float GetReleaseTime()
    {
        // Remaining time is needed minus taken, clamped at 0; for example, 5 needed and 3.2 taken
        // gives 1.8.
        float releaseTime = this.fNeedTime - this.fTakenTime;
        releaseTime = releaseTime > 0 ? releaseTime : 0;
        return releaseTime;
    }

    public bool IsTimeOut()
    {
        if (isPause) { return false; }

        var tmpTime = this.GetTime();
        // Adds the time since the previous check and moves the start mark, so successive polls add
        // up without counting any span twice; for example, a 0.25 s timer polled every 0.1 s
        // expires on the third poll.
        this.fTakenTime += tmpTime - this.fStartTime;
        this.fStartTime = tmpTime;
        if (this.fTakenTime >= this.fNeedTime) { return true; }
        return false;
    }

    private float GetTime()
    {
        // Time.time follows Time.timeScale and stands still when it is 0, while
        // realtimeSinceStartup keeps running.
        return this.ignoreTimeScale ? Time.realtimeSinceStartup : Time.time;
    }

    public void TimeOutMethod()
    {
        // Both callbacks run if both are set, and each is cleared after it returns, so calling
        // this again after they have run does nothing.
        if (this.OnTimeOut != null)
        {
            this.OnTimeOut(this.listParam);
            this.OnTimeOut = null;
        }

        if (this.OnTimeOutWithKey != null)
        {
            this.OnTimeOutWithKey(this.listParam, this.iIndex);
            this.OnTimeOutWithKey = null;
        }
    }

    public void Clear()
    {
        this.OnTimeOut = null;
        this.OnTimeOutWithKey = null;
    }

    public override string ToString()
    {
        // Describes each callback as its target and method name, along with the name, id, progress
        // and pause state, for logging.
        var tmpOutString = "null";
        if (OnTimeOut != null)
        {
            tmpOutString = OnTimeOut.Target.ToString() + ":" + OnTimeOut.Method.Name;
        }

        var tmpOutKeyString = "null";
        if (OnTimeOutWithKey != null)
        {
            tmpOutKeyString = OnTimeOutWithKey.Target.ToString() + ":" + OnTimeOutWithKey.Method.Name;
        }
        return string.Format("[TimeData: name={0}/{6}, attrTakenTime={1}/{2}, isPause={3}, OnTimeOut={4}, OnTimeOutWithKey={5}]", strCounterName, attrTakenTime, fNeedTime, isPause, tmpOutString, tmpOutKeyString, iIndex);
    }

    public override bool Equals(object obj)
    {
        // Two timers count as equal when their ids match; TimeCounter's List.Remove relies on
        // this.
        TimeData target = obj as TimeData;
        return target.iIndex == this.iIndex;
    }
}

/*
 * Keeps a static set of countdown timers, keyed by integer ids, that run a callback once their
 * needed time has passed. Callers create or extend timers through the AddTimeData and SetTimeData
 * overloads, which reuse pooled TimeData objects and return the id. A component instance in the
 * scene polls every timer from Run ten times a second. Removal is deferred: cancelled or fired
 * timers go to a delete buffer, and the next Run moves them from the active list into the reuse
 * pool, so callbacks can add or re-arm timers while Run is looping.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using dradevan.Tools;

public class TimeCounter : MonoBehaviour
{
    /// <summary>
    /// Active timers; every lookup by id is a linear scan over this list.
    /// </summary>
    private static List<TimeData> listData = new List<TimeData>();
    /// <summary>
    /// Id for the next timer created; it starts at 1000 and GetNextIndex advances it after each
    /// creation, so the first timer gets 1000 and the next gets 1001.
    /// </summary>
    private static int iIndex = 1000;
    /// <summary>
    /// Retired TimeData objects that GetTimeData reuses before allocating new ones; only Run adds
    /// to this pool.
    /// </summary>
    private static List<TimeData> listDataBuffer = new List<TimeData>();
    /// <summary>
    /// Timers waiting to leave listData at the start of the next Run; until then they still sit in
    /// listData.
    /// </summary>
    private static List<TimeData> listDeleBuffer = new List<TimeData>();


    void Start()
    {
        // Polls every 0.1 s from the start, so a timer fires up to about 0.1 s after its time is
        // reached; the lists are static, so each extra instance would poll them again.
        InvokeRepeating("Run", 0f, 0.1f);
    }

    public static void Clear()
    {
        ClearAll();
    }

    public static bool ContainsKey(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        return td != null;
    }

    public static void ClearTimeData(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // Only the callbacks are dropped here; the node itself leaves listData on the next
            // Run.
            td.Clear();
            AddNodeToDeleList(td);
        }
    }

    public static void ClearTimeDataAndCallback(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // Runs the callback at once with the stored parameters, then cancels the timer the
            // same way ClearTimeData does.
            td.TimeOutMethod();
            td.Clear();
            AddNodeToDeleList(td);
        }
    }

    private static void ClearAll()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            listData[i].Clear();
            AddNodeToDeleList(listData[i]);
        }
        listData.Clear();
    }

    public static void PauseTimeData(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            td.Pause();
        }
    }

    public static void ResumeTimeData(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            td.Resume();
        }
    }

    public static void PauseAllCounter()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            listData[i].Pause();
        }
    }

    public static void ResumeAllCounter()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            listData[i].Resume();
        }
    }

    public static void PauseSomeCounter()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            // Only timers created with needPause true react to the partial pause and resume; the
            // All variants ignore that flag.
            if (listData[i].isNeedPause) listData[i].Pause();
        }
    }

    public static void ResumeSomeCounter()
    {
        for (int i = 0; i < listData.Count; i++)
        {
            if (listData[i].isNeedPause) listData[i].Resume();
        }
    }

    public static float GetReleaseTime(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // Remaining seconds, never negative; this reflects elapsed time only as of the last
            // Run check or Pause, so it can lag by up to one polling interval.
            return td.GetReleaseTime();
        }
        return 0;
    }

    public static float GetTakenTime(int key)
    {
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // Accumulated seconds, updated only when Run checks the timer or when it is paused.
            return td.attrTakenTime;
        }
        return 0;
    }

    public static int AddTimeData(int key, float needTime, TimeData.TimeOutWithKey delegateEvent, List<object> listParam, bool needPause)
    {
        // Durations below 0.00001 are ignored, and the key passed in comes back unchanged.
        if (needTime < 0.00001f) { return key; }
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // An existing timer keeps its elapsed time, gains the extra duration and has its
            // callback and parameters replaced; for example, a 3 s timer that is 1 s in and gets 2
            // s more fires at 5 s elapsed.
            td.AddTime(needTime, delegateEvent, listParam);
            return key;
        }

        // With no timer under this key, a new one is created under a fresh id rather than the key
        // passed in, so callers must store the returned value.
        return AddTimeData(needTime, delegateEvent, listParam, needPause);
    }

    public static int AddTimeData(int key, float needTime, TimeData.TimeOut delegateEvent, List<object> listParam, bool needPause)
    {
        if (needTime < 0.00001f) { return key; }
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            td.AddTime(needTime, delegateEvent, listParam);
            return key;
        }
        return AddTimeData(needTime, delegateEvent, listParam, needPause);
    }

    public static int SetTimeData(int key, float needTime, TimeData.TimeOut delegateEvent, List<object> listParam = null, bool needPause = true)
    {
        if (needTime < 0.00001f) { return key; }
        TimeData td = listData.FirstOrDefault(n => n.iIndex == key);
        if (td != null)
        {
            // Pulls the node out of the delete buffer (by reference) so that a timer that just
            // fired or was cancelled stays alive; for example, a callback that calls SetTimeData
            // on its own key during Run restarts that timer, because Run queued it before running
            // the callback.
            listDeleBuffer.RemoveAll(n => n == td);
            // Unlike AddTimeData, this resets the elapsed time and restarts the countdown from
            // zero.
            td.SetTime(needTime, delegateEvent, listParam);
            return key;
        }
        return AddTimeData(needTime, delegateEvent, listParam, needPause);
    }

    public static int AddTimeData(float needTime, TimeData.TimeOutWithKey delegateEvent, List<object> listParam, bool needPause)
    {
        // Keyless creation reports a duration that is too short with -1, not with a key.
        if (needTime < 0.00001f) { return -1; }
        TimeData td = GetTimeData(needTime, delegateEvent, listParam, needPause, false);
        return td.iIndex;
    }
    public static int AddTimeData(float needTime, TimeData.TimeOut delegateEvent, List<object> listParam = null, bool needPause = true)
    {
        if (needTime < 0.00001f) { return -1; }
        TimeData td = GetTimeData(needTime, delegateEvent, listParam, needPause, false);
        return td.iIndex;
    }

    public static int AddTimeData(float needTime, TimeData.TimeOut delegateEvent, List<object> listParam, bool needPause, string name)
    {
        if (needTime < 0.00001f) { return -1; }
        TimeData td = GetTimeData(needTime, delegateEvent, listParam, needPause, false, name);
        return td.iIndex;
    }
    private static TimeData GetTimeData(float needTime, TimeData.TimeOut delegateEvent, List<object> listParam, bool needPause, bool ignoreTimeScale, string name)
    {
        TimeData td = null;
        // Takes the most recently retired node from the end of the pool, so RemoveAt does not
        // shift the list.
        if (listDataBuffer.Count > 0)
        {
            var listBufferLen = listDataBuffer.Count;
            td = listDataBuffer[listBufferLen - 1];
            td.Set(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale, name);
            listDataBuffer.RemoveAt(listBufferLen - 1);
        }
        else
        {
            td = new TimeData(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale, name);
        }
        // The node takes the current iIndex before the counter advances, so ids are handed out in
        // order.
        iIndex = GetNextIndex();
        listData.Add(td);
        return td;
    }

    public static int AddTimeData(float needTime, TimeData.TimeOut delegateEvent, List<object> listParam, bool needPause, bool ignoreTimeScale)
    {
        if (needTime < 0.00001f) { return -1; }
        TimeData td = GetTimeData(needTime, delegateEvent, listParam, needPause, ignoreTimeScale);
        return td.iIndex;
    }
    private static TimeData GetTimeData(float needTime, TimeData.TimeOutWithKey delegateEvent, List<object> listParam, bool needPause, bool ignoreTimeScale)
    {
        TimeData td = null;
        if (listDataBuffer.Count > 0)
        {
            var listBufferLen = listDataBuffer.Count;
            td = listDataBuffer[listBufferLen - 1];
            td.Set(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale);
            listDataBuffer.RemoveAt(listBufferLen - 1);
        }
        else
        {
            td = new TimeData(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale);
        }
        iIndex = GetNextIndex();
        listData.Add(td);
        return td;
    }


    private static TimeData GetTimeData(float needTime, TimeData.TimeOut delegateEvent, List<object> listParam, bool needPause, bool ignoreTimeScale)
    {
        TimeData td = null;
        if (listDataBuffer.Count > 0)
        {
            var listBufferLen = listDataBuffer.Count;
            td = listDataBuffer[listBufferLen - 1];
            td.Set(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale);
            listDataBuffer.RemoveAt(listBufferLen - 1);
        }
        else
        {
            td = new TimeData(needTime, delegateEvent, listParam, iIndex, needPause, ignoreTimeScale);
        }
        iIndex = GetNextIndex();
        listData.Add(td);
        return td;
    }

    private static int GetNextIndex()
    {
        // Pre-increments and wraps to 0 when the counter would reach Int32.MaxValue; for example,
        // after Int32.MaxValue - 1 the next id is 0.
        iIndex = (++iIndex) < Int32.MaxValue ? iIndex : 0;
        return iIndex;
    }

    private static void AddNodeToDeleList(TimeData node)
    {
        listDeleBuffer.Add(node);
    }


    private void Run()
    {
        // With no active timers the whole pass is skipped, including the delete buffer.
        if (listData.Count == 0) { return; }
        TimeData td = null;
        var listLen = 0;

        listLen = listDeleBuffer.Count - 1;
        // Deletions queued since the last pass are applied first. List.Remove matches through
        // TimeData.Equals, which compares ids, and only nodes that are actually removed return to
        // the pool, so a node queued twice is pooled once.
        for (; listLen >= 0; listLen--)
        {
            td = listDeleBuffer[listLen];
            if (listData.Remove(td))
            {
                listDataBuffer.Add(td);
            }
        }
        listDeleBuffer.Clear();

        // Walks backwards from the current last index, so timers that callbacks append during this
        // pass are first checked on the next pass.
        listLen = listData.Count - 1;
        for (; listLen >= 0; listLen--)
        {
            td = listData[listLen];
            if (td.IsTimeOut())
            {
                // Queued for removal before its callback runs, so the callback can re-arm it
                // through SetTimeData.
                AddNodeToDeleList(td);
                // A callback that throws is logged, and the loop goes on to the other timers.
                try
                {
                    td.TimeOutMethod();
                }
                catch (Exception ex)
                {
                    dradevan.Tools.Debug.LogError(ex.ToString());
                }
            }
        }
    }




}

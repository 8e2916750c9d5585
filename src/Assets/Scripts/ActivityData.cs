/*
 * Keeps one lazily created table of activity records, keyed by the first value of each config row,
 * with the row's remaining values stored in order. LoadData adds one row per call, isOpen reports
 * whether an ID has a row, and getData returns that row or null.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class ActivityData
{
    public enum EActivityID
    {
        E_ACTIVITY_ID_103 = 103,
        E_ACTIVITY_ID_104 = 104,
        E_ACTIVITY_ID_105 = 105,
    }
    //static ActivityData
    static private ActivityData ins = null;
    /// <summary>
    /// The first call creates the instance and runs Init, which makes the empty dictionary. Later
    /// calls return the same object.
    /// </summary>
    static public ActivityData Singleton()
    {
        if (ins == null)
        {
            ins = new ActivityData();
            ins.Init();
        }
        return ins;
    }
    private bool bInit = false;
    private Dictionary<int, List<ushort>> _activityData;
    //@: 活动是否开启
    //ID<配置表中的第一个整型数值>
    //数据<活动时间内剩余的时间单位：天>
    public void LoadData(configNet.ConfigData netData)
    {
        // Rows of any other type are logged and skipped, so nothing is added for them.
        if (netData.type != 254)
        {
            Debug.Log("Error ActivityData LoadData.");
            return;
        }

        List<ushort> data = new List<ushort>();
        // Index 0 is the key, so copying starts at 1. A row that holds only a key stores an empty
        // list.
        for (int i = 1; i < netData.data.Count; ++i)
        {
            data.Add(netData.data[i]);
        }

        // Dictionary.Add throws if the same ID is loaded twice. Reading data[0] throws on an empty
        // row.
        _activityData.Add(netData.data[0], data);
    }
    //@是否开启活动
    public bool isOpen(EActivityID ID)
    {
        // An activity counts as open only because a row exists for its ID. The stored values are
        // not checked.
        return _activityData.ContainsKey((int)ID);
    }

    public string ToString()
    {
        // Key 103 with values 5 and 7 gives "ID:103:5:7:". The same text is logged and then
        // returned.
        StringBuilder str = new StringBuilder(1024);
        foreach (int i in _activityData.Keys)
        {
            str.Append("ID:");
            str.Append(i);
            str.Append(":");
            foreach (ushort val in _activityData[i])
            {
                str.Append(val);
                str.Append(":");
            }
        }
        Debug.LogError(str.ToString());
        return str.ToString();
    }
    public List<ushort> getData(EActivityID ID)
    {
        if (_activityData.ContainsKey((int)ID))
            return _activityData[(int)(ID)];
        else
        {
            return null;
        }
    }



    private void Init()
    {
        bInit = false;

        _activityData = new Dictionary<int, List<ushort>>();
    }
}

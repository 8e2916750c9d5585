/*
 * Lazily created singleton that shows a PayPause prefab on the UI root at (0,200). The prefab is
 * removed through TimeCounter callbacks, either 0.5 seconds after hid or after autoHideTime
 * seconds.
 */
using UnityEngine;
using System.Timers;
using dradevan.Tools;

public class netConnectPauseView
{
    private Transform prefab;
    private Timer time;
    private float autoHideTime = 15f;
    private int timeKey = -1;

    private static netConnectPauseView ins = null;
    public bool isShowing { get; set; }

    public static netConnectPauseView Singleton()
    {
        if (ins == null) {
            ins = new netConnectPauseView();
            ins.Init();
        }
        return ins;
    }

    public void show()
    {
        create();
    }
    public void hid()
    {
        TimeCounter.AddTimeData(0.5f, TimeOutDestroy, null, false);
    }

    private void create()
    {
        // Any earlier prefab and its pending auto-hide timer are removed first, so at most one
        // prefab exists.
        destroy();
        prefab = ConstTools.NewPrefab(Enum_PrefabName.PayPause.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        prefab.localPosition = new Vector3(0, 200, 0);

        timeKey = TimeCounter.AddTimeData(autoHideTime, TimeOutDestroy, null, false);
    }
    private void destroy()
    {
        // Only a key above zero counts as a pending timer, and it is reset to -1 once cleared.
        if (timeKey > 0) {
            TimeCounter.ClearTimeData(timeKey);
            timeKey = -1;
        }
        if (prefab != null) {
            GameObject.Destroy(prefab.gameObject);
            prefab = null;
        }
    }

    private void Init()
    {
    }

    void TimeOutDestroy(System.Collections.Generic.List<object> list)
    {
        destroy();
    }
}

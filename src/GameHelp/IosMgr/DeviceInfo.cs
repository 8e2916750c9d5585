/*
 * Lazily creates one shared instance and computes the UI root height that keeps 960 units across
 * the screen width.
 */
using UnityEngine;

/// <summary>
/// 设备信息：UI按设计宽度960适配时UIRoot需要的高度
/// </summary>
public class DeviceInfo
{
    private static DeviceInfo ins;
    private const int iDesignWidth = 960;
    private const int iDesignHeight = 640;

    public static DeviceInfo Instance()
    {
        if (ins == null)
        {
            ins = new DeviceInfo();
        }
        return ins;
    }

    public int getResolution()
    {
        if (Screen.width <= 0)
        {
            return iDesignHeight;
        }
        // Integer math: 1136×640 gives 540, raised to the 640 minimum; 960×720 gives 720.
        return Mathf.Max(iDesignHeight, Screen.height * iDesignWidth / Screen.width);
    }
}

/*
 * Names a view and, on OnDestroy, has Unity unload every asset no longer referenced.
 */
using UnityEngine;

/// <summary>
/// 一个界面(按名字)用过的资源；OnDestroy在离开界面后把不再用的资源卸下
/// </summary>
public class ResNode
{
    public string strName;

    public ResNode(string name)
    {
        strName = name;
    }

    public void OnDestroy()
    {
        Resources.UnloadUnusedAssets();
    }
}

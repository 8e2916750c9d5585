/*
 * Tracks four on-screen slots for DanMu effects. Load_DanMu claims the first free slot, spawns the
 * effect prefab named after the enum value, and passes the effect its slot index and a callback
 * that frees the slot. When all four slots are taken, the request is dropped. Load_DanMu_Normal
 * spawns the effect without using a slot.
 */
using UnityEngine;
using dradevan.Tools;
using PathologicalGames;

public class DanMuUI
{

    //弹幕相关数据
    static bool[] objDanMu = new bool[4];
    public static void InitDanMu()
    {
        for (int i = 0; i < objDanMu.Length; i++)
        {
            objDanMu[i] = false;
        }
    }

    static int GetDanMu()
    {
        for (int i = 0; i < objDanMu.Length; i++)
        {
            if (!objDanMu[i])
            {
                return i;
            }
        }

        // -1 means every slot is taken; InitDanMu frees them all again.
        return -1;
    }

    static void OnDestroyMyCall(int index)
    {
        objDanMu[index] = false;
    }

    /// <summary>
    /// 临时会换复杂弹幕
    /// 基础：旋转，过度，展示，缩小，到指定位置，消失
    /// </summary>
    /// <param name="effcet_DanMu"></param>
    public static void Load_DanMu(Enum_Effect_DanMu_UI effcet_DanMu, Transform objParentThis)
    {
        int index = GetDanMu();
        if (index == -1)
        {
            return;
        }


        objDanMu[index] = true;



        GameObject objEffect = null;
        objEffect = ConstTools.NewPrefab_Effect(effcet_DanMu.ToString(), objParentThis);
        AnimatorNew_TP_TS_TA script = objEffect.GetComponent<AnimatorNew_TP_TS_TA>();
        script.orderIndex = index;
        script.OnDestroyMyCall = OnDestroyMyCall;
    }

    public static void Load_DanMu_Normal(Enum_Effect_DanMu_UI effcet_DanMu, Transform objParentThis)
    {
        GameObject objEffect = null;
        objEffect = ConstTools.NewPrefab_Effect(effcet_DanMu.ToString(), objParentThis);
    }
}

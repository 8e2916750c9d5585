/*
 * Keeps one static table, shared by every subclass, that maps callback names to string handlers.
 * Registering a name replaces any earlier handler.
 */
using UnityEngine;
using System.Collections.Generic;

public class OC2UCallBackBase : MonoBehaviour {

    public delegate void func(string param);

    // 回调名称 -> 回调处理函数
    protected static Dictionary<string, func> dic = new Dictionary<string, func>();

    public static void register(string flag)
    {
        register(flag, null);
    }

    public static void register(string flag, func f)
    {
        if (dic.ContainsKey(flag))
        {
            dic.Remove(flag);
        }

        // Without a handler, an empty default is stored, so looking up a registered name always
        // finds a callable entry.
        if (null == f)
        {
            dic.Add(flag, new func(CB_defaultFunc));
        }
        else
        {
            dic.Add(flag, f);
        }
    }

    protected static void CB_defaultFunc(string param)
    {
    }
}

/*
 * Lazily created singleton that counts failures per error type in PlayerPrefs, keyed by the enum
 * member's name.
 */
using UnityEngine;

/// <summary>
/// 网络错误记录: 发送失败的次数存到本地
/// </summary>
public class NetErrorHandler
{
    public enum NetErrorType
    {
        NetErrorType_FirstSendPaiHangFailed,    // 第一次提交名字失败
        NetErrorType_SendPaiHangFailed,         // 提交分数失败
    }

    private static NetErrorHandler ins = null;

    public static NetErrorHandler getSingleton()
    {
        if (ins == null)
        {
            ins = new NetErrorHandler();
        }
        return ins;
    }

    public void saveNetError(NetErrorType type)
    {
        // Reads the stored count (0 if absent), adds one and saves immediately, so the third
        // failure stores 3.
        PlayerPrefs.SetInt(type.ToString(), PlayerPrefs.GetInt(type.ToString(), 0) + 1);
        PlayerPrefs.Save();
    }
}

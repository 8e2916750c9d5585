/*
 * Lazily created shared instance that keeps every debug string in lstInfo and also passes it to
 * the project logger.
 */
using System.Collections.Generic;

/// <summary>
/// 收集调试信息（真机上看不到控制台时用）
/// </summary>
public class DebugInfoStr
{
    private static DebugInfoStr ins;
    public List<string> lstInfo = new List<string>();

    public static DebugInfoStr Singleton()
    {
        if (ins == null)
        {
            ins = new DebugInfoStr();
        }
        return ins;
    }

    public void AddDebugInfo(string str)
    {
        lstInfo.Add(str);
        dradevan.Tools.Debug.Log(str);
    }
}

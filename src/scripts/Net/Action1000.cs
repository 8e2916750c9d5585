/*
 * Builds the parameters for the name-and-score submission and decodes its reply. The list order is
 * user ID (−1 when none is stored), then player name, then high score. decodePackage reads one int
 * from the body and stores it as the user ID.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using GameRanking.Pack;

/// <summary>
/// 1000 提交玩家名字和最高分; 服务器回玩家ID (新玩家由服务器分配)
/// </summary>
public class Action1000
{
    public static List<object> getParamLst()
    {
        List<object> lst = new List<object>();
        lst.Add(PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyUserID.ToString(), -1));
        lst.Add(dradevan.Tools.ConstValue.strPlayerName);
        lst.Add(GodBLL.HighMeter);
        return lst;
    }

    public static ResponsePack decodePackage(PackageHead head, BinaryReader reader)
    {
        // Overwrites the stored ID with the server's value, so the next submission sends that ID
        // back.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyUserID.ToString(), reader.ReadInt32());
        PlayerPrefs.Save();
        return new ResponsePack() { ErrorInfo = head.Description };
    }
}

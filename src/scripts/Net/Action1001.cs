/*
 * Sends the player's high score as the only parameter. The reply body is decoded as a count
 * followed by that many rows of int ID, string name and int score.
 */
using System.Collections.Generic;
using System.IO;
using GameRanking.Pack;

/// <summary>
/// 1001 取排行榜; 带上自己的最高分, 服务器算出名次
/// </summary>
public class Action1001
{
    public static List<object> getParamLst()
    {
        List<object> lst = new List<object>();
        lst.Add(GodBLL.HighMeter);
        return lst;
    }

    public static Response1001Pack decodePackage(PackageHead head, BinaryReader reader)
    {
        Response1001Pack pack = new Response1001Pack() { ErrorInfo = head.Description, Items = new List<RankData>() };
        int num = reader.ReadInt32();
        for (int i = 0; i < num; i++)
        {
            // Object initializers evaluate in order, so the fields are read as ID, then name, then
            // score, matching the order of the bytes.
            pack.Items.Add(new RankData() { UserID = reader.ReadInt32(), UserName = reader.ReadString(), Score = reader.ReadInt32() });
        }
        return pack;
    }
}

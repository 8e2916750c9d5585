/*
 * Links pay points to prices and names. The price table is indexed by the enum value, a member
 * name parses back to its pay point, and a gift-pack point is one whose name ends in 礼包.
 */
using System;

/// <summary>
/// 计费点：名字与道具表(礼包)里的 textName 一致
/// </summary>
public class SomeCode
{
    public enum Enum_PayCodeType
    {
        None = -1,
        冲客满级 = 0,
        道具满级 = 1,
        能量瓶 = 2,
        复活大礼包 = 3,
        冲关大礼包 = 4,
        购买道具 = 5,
        终极冲客 = 6,
        冠军冲客 = 7,
        体验礼包 = 8,
        理工男礼包 = 9,
        挑战大礼包 = 10,
        碎片礼包 = 11,
    }

    /// <summary>
    /// 每个计费点的价格(元)，下标是 Enum_PayCodeType 的值(同 dradevan.productions.Enum_PayID)
    /// </summary>
    public static int[] arrRMB = new int[] { 6, 10, 2, 8, 3, 4, 10, 15, 1, 18, 6, 5 };

    public static int GetPrice(Enum_PayCodeType eCode)
    {
        // None is -1 and throws an IndexOutOfRangeException; 能量瓶 (2) gives a price of 2.
        return arrRMB[(int)eCode];
    }

    /// <summary>
    /// 中文名 转 计费点，不是计费点的返回 None
    /// </summary>
    public static Enum_PayCodeType StringCN_To_Enum(string strName)
    {
        Enum_PayCodeType eCode;
        // TryParse also accepts numbers, so "3" gives 复活大礼包, while "99" gives a value that no
        // member has.
        return Enum.TryParse(strName, out eCode) ? eCode : Enum_PayCodeType.None;
    }

    /// <summary>
    /// 是否是礼包的计费点
    /// </summary>
    public static bool is_SomeCode_in_LiBao(Enum_PayCodeType eCode)
    {
        return eCode.ToString().EndsWith("礼包");
    }
}

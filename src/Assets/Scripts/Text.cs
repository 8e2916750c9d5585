/*
 * Static text tables. At type initialization BuildItemTable makes one row per Enum_ItemID with
 * defaults derived from the member name, overwrites name and description for the items listed in
 * arrKnown, and GetColumn copies single columns out for the name, description and icon lookups.
 */
using System;
using dradevan.Item;

/// <summary>
/// 游戏的文字表：加载提示、剧情、公告、道具名称和说明
/// </summary>
public class Text
{
    public static string[] textPublic = new string[]
    {
        "确定", "取消", "返回", "购买", "领取", "已领取", "未解锁", "金币不足，",
    };

    public static string[] arrLoadingInfo = new string[]
    {
        "左右滑动屏幕可以切换跑道",
        "向上滑动可以跳跃，向下滑动可以滑铲",
        "能量满了之后可以变身冲客",
        "收集星星可以解锁新的关卡",
        "升级冲客可以获得更多的金币加成",
        "每天登录都可以领取奖励",
    };

    public static string[] arrGongGao = new string[]
    {
        "欢迎来到男神女神冲冲冲！",
        "每日登录即可领取丰厚奖励，连续登录奖励更多。",
    };

    // 剧情 (第几关通过后、进下一关前)：文字, 出场人物ID(小于100为Boss: 0 诸天童子, 1 独魔将, 与下一关的Boss一致；空为旁白)
    public static string[,] arrStory = new string[,]
    {
        { "城市里出现了奇怪的怪物，冲客们出发吧！", "" },
        { "哈哈哈，想追上我？先过了这条街再说！", "1" },
        { "前面就是水上乐园，小心脚下！", "" },
        { "你们竟然追到了这里……", "0" },
    };

    /// <summary>
    /// The index equals the digit, e.g. entry 7 is '7_a'.
    /// </summary>
    public static string[] arrNumName_a = new string[]
    {
        "0_a", "1_a", "2_a", "3_a", "4_a", "5_a", "6_a", "7_a", "8_a", "9_a",
    };

    // 无尽模式开局道具：图标, 名称, 说明, 道具ID
    public static string[,] arrItemText_Endless = new string[,]
    {
        { "CiTie", "WuDi", "DoubleEnergy", "JinBiShuangBei" },
        { "磁铁", "无敌", "双倍能量", "金币双倍" },
        { "开局自动吸取金币", "开局无敌冲刺", "开局能量获得翻倍", "开局金币获得翻倍" },
        { "0", "1", "2", "3" },
    };

    // 道具表(Enum_ItemID)：名称, 说明, 图标, 价格, 预制件 (列见Enum_ItemConfigValue)
    public static string[,] arrItem_Name_MiaoShu = BuildItemTable();
    /// <summary>
    /// Static fields initialize in textual order, so these column copies must stay below
    /// arrItem_Name_MiaoShu; moved above it they would read a null table and fail.
    /// </summary>
    public static string[] arrItemName = GetColumn(Enum_ItemConfigValue.Name);
    public static string[] arrItemMiaoShu = GetColumn(Enum_ItemConfigValue.MiaoShu);
    public static string[] arrItemIconName = GetColumn(Enum_ItemConfigValue.IconName);

    private static string[,] BuildItemTable()
    {
        string[,] arrKnown = new string[,]
        {
            { "CiTie", "磁铁", "一段时间内自动吸取金币" },
            { "WuDi", "无敌", "一段时间内不受伤害" },
            { "DoubleEnergy", "双倍能量", "一段时间内能量获得翻倍" },
            { "JinBiShuangBei", "金币双倍", "一段时间内金币获得翻倍" },
            { "ChaoJiBianShen", "超级变身", "立即变身冲客" },
            { "KaiJu100", "开局冲刺100", "开局冲刺100米" },
            { "KaiJu200", "开局冲刺200", "开局冲刺200米" },
            { "KaiJu500", "开局冲刺500", "开局冲刺500米" },
            { "Revive", "复活", "失败后原地复活" },
            { "XiaoJinBi", "金币", "获得少量金币" },
            { "ZhongJinBi", "金币袋", "获得一袋金币" },
            { "DaJinBi", "金币箱", "获得一箱金币" },
            { "AddSpeed", "加速", "一段时间内速度提升" },
            { "HPItem", "生命", "增加一条生命" },
            { "EnergyItem", "能量", "能量增加" },
            { "GuanQianPingZheng", "关卡凭证", "用于开启寻宝关卡" },
        };
        // Rows come from Enum_ItemID.EnumLength and columns from Enum_ItemConfigValue.EnumLength,
        // which is five.
        string[,] arr = new string[(int)Enum_ItemID.EnumLength, (int)Enum_ItemConfigValue.EnumLength];
        for (int i = 0; i < arr.GetLength(0); i++)
        {
            string strName = ((Enum_ItemID)i).ToString();
            // For example, a member CiTie gets icon 'icon_CiTie' and prefab 'Item_CiTie'; any name
            // starting with 'LiBao' shares one generic pack label instead of its own name.
            arr[i, (int)Enum_ItemConfigValue.Name] = strName.StartsWith("LiBao") ? "礼包" : strName;
            arr[i, (int)Enum_ItemConfigValue.MiaoShu] = string.Empty;
            arr[i, (int)Enum_ItemConfigValue.IconName] = "icon_" + strName;
            // The price is '0' for every row, and the description stays empty unless arrKnown
            // supplies one.
            arr[i, (int)Enum_ItemConfigValue.Price] = "0";
            arr[i, (int)Enum_ItemConfigValue.Prefab] = "Item_" + strName;
        }
        for (int k = 0; k < arrKnown.GetLength(0); k++)
        {
            // Enum.Parse throws if a key in arrKnown is not an Enum_ItemID name, which would fail
            // the type's static initialization.
            int i = (int)Enum.Parse(typeof(Enum_ItemID), arrKnown[k, 0]);
            arr[i, (int)Enum_ItemConfigValue.Name] = arrKnown[k, 1];
            arr[i, (int)Enum_ItemConfigValue.MiaoShu] = arrKnown[k, 2];
        }
        return arr;
    }

    private static string[] GetColumn(Enum_ItemConfigValue column)
    {
        // One entry per item row, so the result is indexed by (int)Enum_ItemID.
        string[] arr = new string[arrItem_Name_MiaoShu.GetLength(0)];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = arrItem_Name_MiaoShu[i, (int)column];
        }
        return arr;
    }
}

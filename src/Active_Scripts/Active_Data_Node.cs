/*
 * Holds one activity record from the server as raw strings in strStageStarData, indexed by the
 * enums below, together with fields parsed from those strings. For drop activities,
 * ParseActivityData must run first. It fills the stage mode and the weight/item table that
 * GetActivityDropID rolls against.
 */
using UnityEngine;
using dradevan.Tools;
/// <summary>
/// 服务器发送来的活动开启列表数据 参数
/// </summary>
public class Active_Data_Node
{
    //状态 
    public Enum_Active_Finished enum_Active_Finished = Enum_Active_Finished.None;
    //活动数据节点 服务器配置
    public string[] strStageStarData;

    //需要解析的数据
    //活动类型
    public int TypeActive;
    //掉落ID 道具
    private int[,] arrActivityDrop;

    //显示的关卡
    public Enum_StageMode enumActivityDropMode;

    //=========解析函数
    public void ParseActivityData()
    {
        // Enum.Parse accepts either the member name or its numeric string; any other text throws.
        enumActivityDropMode = (Enum_StageMode)(int)System.Enum.Parse(typeof(Enum_StageMode), strStageStarData[(int)Enum_Active_Data_Index_Drop.关卡模式]);

        string[] tmp = strStageStarData[(int)Enum_Active_Data_Index_Drop.掉落道具].Split('*');
        string[] robot = strStageStarData[(int)Enum_Active_Data_Index_Drop.掉落几率].Split('*');
        // Row 0 holds the weights from the probability field and row 1 the item IDs from the item
        // field, paired by position. robot needs at least as many entries as tmp, or the indexing
        // throws.
        arrActivityDrop = new int[2, tmp.Length];
        for (int i = 0, max = tmp.Length; i < max; i++)
        {
            arrActivityDrop[0, i] = int.Parse(robot[i]);
            arrActivityDrop[1, i] = int.Parse(tmp[i]);
        }
    }
    //======算出来道具 掉落ID
    public int GetActivityDropID()
    {
        // A roll happens only when the current stage mode matches. Weights are added up until the
        // roll fits. For example, with weights 30, 50, 20 and a roll of 45: 30 < 45, then 80 ≥ 45,
        // so the second item ID is returned.
        if (ConstValue.attrStageMode == enumActivityDropMode)
        {
            int ran = ConstTools.RandomInRange(0,100);
            ConstTools.LogError("random num " + ran);
            int max = 0;

            for (int i = 0, iMax = arrActivityDrop.GetLength(1); i < iMax; i++)
            {
                max += arrActivityDrop[0,i];
                if (ran <= max)
                {
                    return arrActivityDrop[1, i];
                }
            }
        }
        // Returns 0 when the mode differs or the roll exceeds the sum of all weights.
        return 0;
    }


    //服务器配置表的索引
    public enum Enum_Active_Data_Index
    {
        活动ID  = 0,
        活动类型   , //点此变换活动类型
        类型说明   ,
        活动期限   ,
        活动名称   ,
        图标ICON   ,

        完成内容说明,
        完成需求UI显示,
        需求数量    ,

        奖励道具,
        奖励金币,
        /// <summary>
        /// In each enum here, the last member's value equals the number of members before it.
        /// </summary>
        长度数量,
    }

    //服务 掉落活动
    public enum Enum_Active_Data_Index_Drop
    {
        起始时间 = 0,
        截至时间,
        关卡模式,
        掉落道具,
        掉落几率,
        长度数量
    }

    //服务 转盘活动
    public enum Enum_Active_Data_ZhuanPan 
    {
        转盘宝箱ID = 0,
        对应宝箱特效等级,
        抽选宝箱概率,
        宝箱内道具组,
        对应权重,
        长度数量
    }

    //显示
    public enum Enum_Active_Finished
    {
        None,
        进行中,
        完成未领取,
        已领取,
        已经过期,
        长度数量,

    }
}

/*
 * Keeps activity state in one shared instance reached through ins. That state covers
 * remaining-time values, PlayerPrefs counters and the completion count for activity 103.
 * Judge_Words spends the required items for each complete set, grants that activity's rewards and
 * fills the reward tables. JieSuan_JiangLi_PiaoZi later pops those rewards up, so Judge_Words must
 * run first. The last two methods look up and spend the trial item tied to a role form type.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
/// <summary>
/// 以前用到的活动静态类 组队  单人
/// </summary>
public class Active_Data_Static 
{
    public static Active_Data_Static ins;
    
    public string KeyActive = "KeyActive";
    [HideInInspector]
    public string key_playerprebs_times = Enum_KeyPlayerPrefs.KeyActive_GetTimes.ToString();
    [HideInInspector]
    public string Key_Times_PayALL = "Key_Times_PayALL";

    [HideInInspector]
    public string Key_Load_Active = "Key_Load_Active";

    //游戏次数 满了之后自动获取
    public int iGameTimes;
    //起始星数 12
    public int starsFrom = 12;
    //游戏星数 到星数之后自动获取
    public int iGameStars_From12;
    //活动 type_num book 主公英雄 灵石
    public List<Dictionary<int, int>> list_Form = new List<Dictionary<int,int>>();
    //类型 [天,小时,分钟, 秒]  //活动剩余时间
    [HideInInspector]
    public List<int> list_DateTimeCurr = new List<int> { 0, 0, 0, 0 }; // 服务器没给时间: 0
    [HideInInspector]
    public double seconds;
    //自动结算次数
    [HideInInspector]
    public int AutoCompelteTimes;
    /// <summary>
    /// Counts the completions found during the current Judge_Words pass and is reset at its end. It
    /// separates new completions from those already counted in AutoCompelteTimes.
    /// </summary>
    private int newCompleteTimes;
    //开启游戏获得金币活动要求次数
    public int enterGameTimes_Need;
    //开启游戏获得金币活动要求星数
    public int starsNum_Need;

    private DaoJu_Node_33[] array_Daoju;
    
    //重置---加载相关
    [HideInInspector]
    public enum EnumActiveLoadType
    {
        None,
        可重复活动,//每次开启可以显示一个活动的新东西
        不可重复活动,
        加载不显示,
        本活动已完成,//结果显示 已经显示结算了 但是打开的时候没有领取
    }
    //获取玩家数据
    public enum Enum_KeyPlayerPrefs
    {
        KeyActive_Have = 0,
        KeyActive_GameTimes,
        KeyActive_GameStars,
        KeyActive_GetTimes,
    }

    public int GetLoadActivePlayerPrefs(int id)
    {
        int a = 0;
        // The key is the prefix plus the ID; for example, ID 104 gives "Key_Load_Active104".
        string key = Key_Load_Active + id;
        bool isKey = PlayerPrefs.HasKey(key);
        if (isKey)
        {
            a = PlayerPrefs.GetInt(key);
        }
        else
        {
            // The first read for an ID stores a default: 103, 104 and 105 map to 1, 2 and 3, and
            // any other ID maps to 0. Later reads return the stored value.
            switch (id)
            {
                case 103://每日活动1
                    a = 1;
                    break;
                case 104://每日活动2
                    a = 2;
                    break;
                case 105://每日活动3
                    a = 3;
                    break;
            }
            
            PlayerPrefs.SetInt(key, a);
        }
        PlayerPrefs.Save();

        dradevan.Tools.Debug.Log(isKey + " " + key + "  " + a);
        return a;
    }

    public void SavaActivePlayerPrefs(int id,int iValue)
    {
        string key = Key_Load_Active + id;
        PlayerPrefs.SetInt(key, iValue);
        PlayerPrefs.Save();
    }

    public void SaveData_PayTimes()
    {
        // The counter starts at 1 when the key is absent and otherwise grows by one.
        int a = 0;
        bool IsBool = PlayerPrefs.HasKey(Key_Times_PayALL);
        if (IsBool)
        {
           a = PlayerPrefs.GetInt(Key_Times_PayALL);
           a++;
        }
        else
        {
            a = 1;
        }
        PlayerPrefs.SetInt(Key_Times_PayALL, a);
        PlayerPrefs.Save();
        dradevan.Tools.Debug.LogError(IsBool + "   SaveData_PayTimes: " + a);
    }

    public int GetPayTimse()
    {
        // Returns 0 if nothing has been saved yet.
        int payTimes = 0;
        if (PlayerPrefs.HasKey(Key_Times_PayALL))
        {
            payTimes = PlayerPrefs.GetInt(Key_Times_PayALL);
        }
        return payTimes;
    }

    /// <summary>
    /// Reward tables with one row per completion and one column per reward entry, filled by
    /// Judge_Words.
    /// </summary>
    int[,] id_jiangli;
    int[,] num_jiangli;
    //结算  每日跑团一次 奖励
    public void JieSuan_JiangLi_PiaoZi(Transform transform)
    {
        // Does nothing for a null transform. Otherwise it plays the effect once, pops up every
        // reward for every counted completion, and then lowers the count by one. id_jiangli must
        // have at least AutoCompelteTimes rows.
        if (transform != null)
        {
            if (AutoCompelteTimes > 0)
            {
                ConstTools.NewPrefab_Effect("Eff_DanMu_HDWC", transform);
                for (int j = 0; j < AutoCompelteTimes; j++)
                {
                    for (int i = 0, iMax = id_jiangli.GetLength(1); i < iMax; i++)
                    {
                        PopupLabelBLL.ShowEarnItem(Vector3.zero, GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(id_jiangli[j,i]),
                            num_jiangli[j, i].ToString(), GodBLL.publicData.Get_JiangLi_DaoJu_IconName(id_jiangli[j, i]));
                    }
                }
                AutoCompelteTimes--;
            }
        }
    }

    public void Judge_Words()
    {
        Active_Data_Node node = GodBLL.publicData.Get_Active_Data(103);
        if (node != null)
        {
            // Fields 8 and 9 are the 需求数量 and 奖励道具 positions of Enum_Active_Data_Index.
            // Requirements are ':'-separated entries, each split on '*': part 1 is the needed
            // count and part 2 the item key. Each entry needs at least three parts, or the
            // indexing throws.
            string str2 = node.strStageStarData[8];
            string[] arrOne = str2.Split(':');

            int[] a = new int[arrOne.Length];
            int[] b = new int[arrOne.Length];
            string[] c = new string[arrOne.Length];
            bool[] d = new bool[arrOne.Length];
            for (int i = 0; i < arrOne.Length; i++)
            {
                d[i] = false;
                string[] arrTow = arrOne[i].Split('*');
                b[i] = int.Parse(arrTow[1]);
                c[i] = arrTow[2];
                a[i] = GodBLL.publicData.Activity_GetWordNum(c[i]);
                dradevan.Tools.Debug.LogError("当前:" + a[i] + "   活动需求:" + b[i] + "  需求道具ID:" + c[i]);
                if (a[i] >= b[i])
                {
                    d[i] = true;
                }
            }

            int num = 0;
            for (int i = 0; i < d.Length; i++)
            {
                if (d[i])
                {
                    num++;
                }
            }

            // When every requirement is met, one set is spent and the method calls itself again.
            // It repeats until some item falls short. For example, needing 3 while holding 7 gives
            // two completions and leaves 1.
            if (num == d.Length)
            {
                AutoCompelteTimes++;
                newCompleteTimes++;
                dradevan.Tools.Debug.LogError("自动奖励结算的次数: " + AutoCompelteTimes);
                for (int i = 0; i < d.Length; i++)
                {
                    GodBLL.publicData.Activity_ChangeWordNum(c[i], -b[i]);
                }
                Judge_Words();
            }
            else
            {
                if (AutoCompelteTimes > 0)
                {
                    string j = node.strStageStarData[9];
                    //结算显示增加的道具
                    string[] spl = j.Split(':');
                    // The tables are sized for all counted completions, and every row holds the
                    // same parsed rewards.
                    id_jiangli = new int[AutoCompelteTimes, spl.Length];
                    num_jiangli = new int[AutoCompelteTimes, spl.Length];
                    dradevan.Tools.Debug.LogError("------活动奖励: " + j + "  spp.Length:  " + spl.Length);
                    for (int k = 0; k < AutoCompelteTimes; k++)
                    {
                        for (int s = 0; s < spl.Length; s++)
                        {
                            //判断解析
                            string[] spp = spl[s].Split('*');
                            id_jiangli[k, s] = int.Parse(spp[0]);
                            num_jiangli[k, s] = int.Parse(spp[1]);
                            // Only the last newCompleteTimes rows grant items, so completions
                            // counted earlier are not paid again. For example, 1 earlier
                            // completion plus 2 new ones grants rows 1 and 2.
                            if (k >= AutoCompelteTimes - newCompleteTimes)
                                GodBLL.publicData.ChangeItemNum_No_PiaoZi((dradevan.Item.Enum_ItemID)GodBLL.publicData.DaoJu_EnumIndex_To_Int(id_jiangli[k, s]), num_jiangli[k, s]);
                        }
                    }
                }
                newCompleteTimes = 0;
                dradevan.Tools.Debug.LogError("-------跳出---------活动奖励次数: " + AutoCompelteTimes);
            }
        }
    }

    /// <summary>
    /// 获取试用次数
    /// </summary>
    /// <param name="formType"></param>
    /// <param name="level"></param>
    /// <param name="times"></param>
    public void GetActive_JiangLi_FormType(RoleData.NSNS_FormType formType, ref int level, ref int times)
    {
        int enumIndex = 0;
        // Fills the item index and level for the form type through the ref arguments. times is
        // then the player's stock of that item.
        GodBLL.publicData.Get_JiangLi_DaoJu_Num(formType,ref enumIndex, ref level);
        times = GodBLL.publicData.GetItemNum((dradevan.Item.Enum_ItemID)enumIndex);
        dradevan.Tools.Debug.Log("enumIndex: " + enumIndex);
        dradevan.Tools.Debug.Log(" " + (int)formType + "  formType试用: " + formType + "   ----------level:  " + level + "-----------times: " + times);
    }

    /// <summary>
    /// 结算 去掉活动试用次数
    /// </summary>
    /// <param name="formType"></param>
    public void Cut_Try_Times(RoleData.NSNS_FormType formType)
    {
        {
            int enumIndex = 0;
            int level = 0;
            GodBLL.publicData.Get_JiangLi_DaoJu_Num(formType, ref enumIndex, ref level);
            int times = 0;
            // An index of 0 skips spending. When the stock falls to zero or below, the selected
            // form type is reset.
            if (enumIndex > 0)
            {
                dradevan.Item.Enum_ItemID id = (dradevan.Item.Enum_ItemID)enumIndex;

                GodBLL.publicData.ChangeItemNum_No_PiaoZi(id, -1);

                times = GodBLL.publicData.GetItemNum(id);
                //防止使用角色 作弊
                if (times <= 0)
                {
                    GodBLL.ResetFormType();
                }
            }
            dradevan.Tools.Debug.LogError(" 非寻宝模式 >这里计算减少试用次数>>>>当前人物>" + GodBLL.formType_NSNS + "  当前次数:" + times);
        }
    }

}

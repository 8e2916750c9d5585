/*
 * Holds one condition row from a mission or achievement table, decides whether collected play
 * statistics meet it, and turns its progress into a string for saving and back. The constructor
 * hands the row to InitData, which fills fields column by column and then calls InitCheckType to
 * set whether the condition is checked during a stage. IsMeetCondition filters on
 * ConstValue.isInStage and that flag before CheckCondition reads the counter for the condition's
 * type from a CollectData and compares it with iConditionNum. GetMissionSaveData and
 * ParseMissionSaveData both work on the dataMission field, which must be assigned before either is
 * called, and use the same counter for each type.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class MissionCondition
{
    /// <summary>
    /// Unfinished and YiLingQu use separate bits (1 and 2), while Finished is 0, so a bitwise AND
    /// with Finished is always 0 and Finished can only be detected by comparing for equality.
    /// </summary>
    public enum Enum_ChengJiuState
    {
        Unfinished = (1 << 0),
        Finished = 0,
        
        YiLingQu = (1 << 1)
    }

    #region record variables
    /// <summary>
    /// Backing value for attrFinish; InitData and the checks never set it, so it changes only
    /// through the attrFinish setter.
    /// </summary>
    bool isFinish = false;
    /// <summary>
    /// 该任务条件是否处于运行时就要检测的。Some condition需要在运行时直接就检测效果
    /// </summary>
    bool isRuntimeCheck = false;
    #endregion

    /// <summary>
    /// InitData casts the table's Type column straight to this enum, so the numbers must match the
    /// table. A number with no member still casts, falls to the default branches, leaves
    /// isRuntimeCheck false, and makes CheckCondition return false.
    /// </summary>
    public enum missionType
    {
        None = 0,

        // 统计值
        TiaoYue = 91,
        DiHua = 92,
        ChiJinBi = 93,
        JiShaGuaiWu = 94,
        ShouJiDaoJu = 95,
        QianDaoJiangLi = 97,  //签到奖励
        JueSeSiWang = 98,  //角色死亡

        // ALL条件
        TongGuanShiJian = 10,
        DuoGuoZhangAi = 11,
        ManXueTongGuan = 13,
        SunXueYiDi = 14,
        ShiFangJiNeng = 15,
        JiShaBOSS = 16,
        JiShaBOSS_Time = 17,
        JieSuoGuanQia = 18,
        ChiNengLiangDou = 19,
        FuHuoCiShu = 20,
        JiNengShengJi = 21,
        DaoJuShengJi = 22,
        ZhuangBeiShengJi = 23,
        JueSeShengJi = 24,
        ChiNuQiDou = 25,
        ChiTouZi = 26,
        ChiHuDun = 27,
        ChiCiTie = 28,
        ChiJiaSu = 29,
        ShiFangJiNeng_2=30,  //单局内限制技能使用

        PaiHangBang_MingCi = 31,
    }



    public int iID;
    public string strName;
    public string strDescription;
    public missionType type;
    /// <summary>
    /// Threshold for CheckCondition. Most types pass when the counter is at least this value.
    /// TongGuanShiJian, JiShaBOSS_Time and PaiHangBang_MingCi pass at or below it, and
    /// ShiFangJiNeng_2 passes only when the counter is strictly below it.
    /// </summary>
    public short iConditionNum;  //tong guan condition
    /// <summary>
    /// Stays -1 when the column is empty. ChiNengLiangDou and ChiJinBi cast this to Enum_ItemID to
    /// choose which item count to read or write.
    /// </summary>
    public short iItemID = -1;  //shou ji dao ju condition
    public short iActionID = -1;
    /// <summary>
    /// Stays -1 when the column is empty. For JiShaGuaiWu, -1 selects the total over all enemies
    /// and any other value selects that single Enum_EnemyType.
    /// </summary>
    public short iEnemyID = -1;


    /// <summary>
    /// Filled only when the PlayerLevel cell contains a '-'; "5-20" gives 5 and 20, while a cell
    /// such as "7" leaves both levels at 0.
    /// </summary>
    public byte bPlayerMinLevel;  //tong guan condition
    public byte bPlayerMaxLevel;  //tong guan condition
    public short iAwardExp;
    public short iAwardMoney;
    public string strAwardItem;
    /// <summary>
    /// 前置条件。当单个条件检验成功后，才会检测前置条件。只有所有的前置条件都检测完成后，这个条件才真正完成
    /// </summary>
    public short iBeforeConditionID;



    /// <summary>
    /// True only when the table cell parses to exactly 1; 0, 2 or an empty cell all leave it false.
    /// </summary>
    public bool isAddUp = false;
    public byte bDifficultyLevel;
    
    /// <summary>
    /// Filled directly from the RefreshTime column; a value above 65535 makes ushort.Parse throw.
    /// </summary>
    public ushort iRefreshTime;
    /// <summary>
    /// iPoint and iJinBi_XiaoHao come from the same AchievePoint column, and only one of them is
    /// filled, depending on the global load mode when the row is built.
    /// </summary>
    public ushort iPoint;
    public ushort iJinBi_XiaoHao;
    /// <summary>
    /// InitData never writes this, so it keeps "0000" unless other code assigns it.
    /// </summary>
    public string strID = "0000";
    /// <summary>
    /// Read by GetMissionSaveData and ParseMissionSaveData without a null check, so it must be
    /// assigned first; a null here throws NullReferenceException in every branch that reads or
    /// writes a counter.
    /// </summary>
    public CollectData dataMission;
    //成就完成情况，领取奖励，问号，已领取。 在不同界面把状态上传数据库
    public Enum_ChengJiuState enumChengJiuState = 
        Enum_ChengJiuState.Unfinished;


    public MissionCondition(string[,] data, int index)
    {
        // Parsing happens once here; changing the load mode later does not re-split AchievePoint
        // into iPoint or iJinBi_XiaoHao.
        InitData(data, index);
    }

    /// <summary>
    /// Returns the text between the first and second '|' in strDescription, or the whole string
    /// when there is none. For example, "head|text" gives "text", "a|b|c" gives "b", "x|" gives "",
    /// and null or "" gives string.Empty.
    /// </summary>
    public string description
    {
        get
        {
            if (string.IsNullOrEmpty(strDescription))
            {
                return string.Empty;
            }

            if (strDescription.IndexOf('|') == -1)
            {
                return strDescription;
            }

            // There is at least one '|' at this point, so Split always returns two or more parts.
            string[] strs = strDescription.Split('|');

            if (strs.Length >= 2)
            {
                return strs[1];
            }
            else
            {
                return strDescription;
            }
        }
    }

    public bool attrFinish
    {
        get { return isFinish; }
        set { isFinish = value; }
    }
    /// <summary>
    /// 该任务条件是否处于运行时就要检测的。Some condition需要在运行时直接就检测效果
    /// </summary>
    public bool attrRuntimeCheck
    {
        get { return isRuntimeCheck; }
    }
    #region Init Data
    /// <summary>
    /// Reads row index of the table, treating column k as MissionData.Enum_StarCondition value k,
    /// so the table's column order must follow that enum. Empty cells are skipped and keep their
    /// field defaults, such as iItemID -1. Numeric cells use Parse, so non-numeric text throws
    /// FormatException and out-of-range text (such as 40000 in a short column) throws
    /// OverflowException. Columns with no matching case are ignored.
    /// </summary>
    private void InitData(string[,] data, int index)
    {
        int iTemp = 0;
        string[] strs = null;
        // GetLength(1) is the column count, so every column of the chosen row is visited once.
        for (int k = 0, num = data.GetLength(1); k < num; k++)
        {
            if (string.IsNullOrEmpty(data[index, k]))
            {
                continue;
            }

            MissionData.Enum_StarCondition type =
                (MissionData.Enum_StarCondition)k;
            switch (type)
            {
                case MissionData.Enum_StarCondition.ID:
                    this.iID = int.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.Name:
                    this.strName = data[index, k];
                    break;
                case MissionData.Enum_StarCondition.Description:
                    this.strDescription = data[index, k];
                    break;
                case MissionData.Enum_StarCondition.Type:
                    // The integer is cast without a range check; see the missionType enum for what
                    // happens with unknown numbers.
                    iTemp = int.Parse(data[index, k]);
                    this.type = (missionType)iTemp;
                    break;
                case MissionData.Enum_StarCondition.Num:
                    this.iConditionNum = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.ItemID:
                    this.iItemID = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.ActionID:
                    this.iActionID = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.EnemyID:
                    this.iEnemyID = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.PlayerLevel:
                    // Only the first two parts are used, so "1-10-99" gives min 1 and max 10; a
                    // cell without a '-' sets neither.
                    strs = data[index, k].Split('-');
                    if (strs.Length > 1)
                    {
                        this.bPlayerMinLevel = byte.Parse(strs[0]);
                        this.bPlayerMaxLevel = byte.Parse(strs[1]);
                    }
                    
                    break;
                case MissionData.Enum_StarCondition.AwardExp:
                    this.iAwardExp = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.AwardMoney:
                    this.iAwardMoney = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.AwardItem:
                    this.strAwardItem = data[index, k];
                    break;
                case MissionData.Enum_StarCondition.BeforeCondition:
                    this.iBeforeConditionID = short.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.SingleStageOrAddUp:
                    iTemp = int.Parse(data[index, k]);
                    // Any integer other than 1 counts as not cumulative; non-numeric text throws
                    // before this line.
                    this.isAddUp = (iTemp == 1 ? true : false);
                    break;
                case MissionData.Enum_StarCondition.DifficultyLevel:
                    this.bDifficultyLevel = byte.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.RefreshTime:
                    this.iRefreshTime = ushort.Parse(data[index, k]);
                    break;
                case MissionData.Enum_StarCondition.AchievePoint:
                    // Reads the singleton's current load mode, so rows must be built after that
                    // mode is set for the list being loaded. In the 日常任务 mode the column goes to
                    // iJinBi_XiaoHao, and otherwise it goes to iPoint.
                    if (GodBLL.ins.enum_MissionType_Load ==
                        GodBLL.Enum_MissionType_Load.日常任务)
                    {
                        this.iJinBi_XiaoHao = ushort.Parse(data[index, k]);
                    }
                    else
                    {
                        this.iPoint = ushort.Parse(data[index, k]);
                    }
                    break;
                default:
                    break;
            }
        }

        // 检测RuntimeCheck的条件
        InitCheckType();
    }

    #region Init Check Type
    /// <summary>
    /// Runs at the end of InitData, after type has been parsed. Types that are counted during play
    /// get isRuntimeCheck true, and the end-of-stage types plus QianDaoJiangLi get false. None and
    /// any unlisted number hit default and keep the field's initial false.
    /// </summary>
    private void InitCheckType()
    {
        switch (type)
        {
            #region 统计值先从GameAnalytics取
            #endregion
            #region 游戏中统计量
            case missionType.DuoGuoZhangAi:
            case missionType.ShiFangJiNeng:
            case missionType.JiShaBOSS:
            case missionType.ChiNengLiangDou:
            case missionType.FuHuoCiShu:
            case missionType.ChiNuQiDou:
            case missionType.ChiTouZi:
            case missionType.ChiHuDun:
            case missionType.ChiCiTie:
            case missionType.ChiJiaSu:
            case missionType.ShiFangJiNeng_2:
            #endregion 以及统计型:2. 日常任务里有不少运行时统计的任务
            #region 游戏中统计量:日常任务类型5个
            case missionType.TiaoYue:
            case missionType.DiHua:
            case missionType.ChiJinBi:
            case missionType.JiShaGuaiWu:
            case missionType.ShouJiDaoJu:
            #endregion
            case missionType.JueSeSiWang:
                // Every case label above falls through to this assignment, so all of those types
                // share the same flag.
                isRuntimeCheck = true;
                break;
            #region 需要在关卡结束通关时检测
            case missionType.TongGuanShiJian:
            case missionType.ManXueTongGuan:
            case missionType.SunXueYiDi:
            case missionType.JiShaBOSS_Time:
            case missionType.JieSuoGuanQia:
            case missionType.JiNengShengJi:
            case missionType.DaoJuShengJi:
            case missionType.ZhuangBeiShengJi:
            case missionType.JueSeShengJi:
            case missionType.PaiHangBang_MingCi:
            #endregion
            case missionType.QianDaoJiangLi:  //这个随着玩游戏也没有时间限制
                // The labels from TongGuanShiJian down through QianDaoJiangLi end here, so while a
                // stage is running IsMeetCondition skips them.
                isRuntimeCheck = false;
                break;
            default:
                break;

        }

    }
    #endregion
    #endregion



    #region Check Condition
    /// <summary>
    /// 判断当前运行时状态是否满足任务条件
    /// </summary>
    /// <param name="data"></param>
    /// <param name="currentNum"></param>
    /// <returns></returns>
    public bool IsMeetCondition(CollectData data, ref int currentNum)
    {
        // During a stage, only runtime-check conditions are evaluated. The others return false at
        // once without touching currentNum, so the caller's previous value stays as it was.
        if (ConstValue.isInStage &&
            !isRuntimeCheck)
        {
            // 在游戏状态下不检测
            return false;
        }

        return CheckCondition(data, ref currentNum);
    }


    /// <summary>
    /// Every branch that reads a counter writes it to currentNum before comparing, so the caller
    /// receives the progress value even when the result is false. Branches that read nothing leave
    /// currentNum unchanged and reach the final return false.
    /// </summary>
    private bool CheckCondition(CollectData data, ref int currentNum)
    {
        switch (type)
        {
            case missionType.TiaoYue:
                // Counts for jump actions, held in the passed CollectData and not in dataMission.
                currentNum = data.GetPlayerActionTime(Enum_PlayerAction.Jump);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.DiHua:
                currentNum = data.GetPlayerActionTime(Enum_PlayerAction.Slide);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ShouJiDaoJu:
                // Uses the total across all items, not iItemID.
                currentNum = data.GetAllItemNum();
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ChiNengLiangDou:
            case missionType.ChiJinBi:
                // The item comes from the table's ItemID column; if that column was empty, the
                // cast value is -1.
                currentNum = data.GetItemNum((Enum_ItemID)iItemID);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.JiShaGuaiWu:
                // -1 means no enemy was set in the table, so kills of every type count together.
                if (iEnemyID == -1)
                {
                    currentNum = data.GetTotalKillEnemyNum();
                    if (currentNum >= iConditionNum)
                    {
                        return true;
                    }
                }
                else
                {
                    currentNum = data.GetKillEnemyNum(
                        (Enum_EnemyType)iEnemyID);
                    if (currentNum >= iConditionNum)
                    {
                        return true;
                    }
                }
                break;
            case missionType.QianDaoJiangLi:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.SignInNum);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.JueSeSiWang:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerDead);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.TongGuanShiJian:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.StageClearTime);
                // The stored clear time is copied to currentNum first, but the condition can only
                // pass once ConstValue.isWinOrFail is true.
                if (!ConstValue.isWinOrFail)
                {
                    return false;
                }
                // A lower time is better: with iConditionNum 60, a clear time of 45 passes and 75
                // fails.
                if (currentNum <= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.DuoGuoZhangAi:
                // Reads the left/right action count rather than a single named action.
                currentNum = data.GetPlayerLeftRightActionTime();
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ManXueTongGuan:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.FullHpClearStageTime);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.SunXueYiDi:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.LoseOneHpClearStageTime);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ShiFangJiNeng:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerUseSkill);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ShiFangJiNeng_2:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerUseSkill);
                // Like TongGuanShiJian, the skill limit is judged only after
                // ConstValue.isWinOrFail is set; before that, any count returns false.
                if (!ConstValue.isWinOrFail)
                {
                    return false;
                }
                // Strictly less: with a limit of 3, using 2 skills passes and using exactly 3
                // fails.
                if (currentNum < iConditionNum)   //限制技能使用次数
                {
                    return true;
                }
                break;
            case missionType.JiShaBOSS:
                currentNum = data.GetKillBossNum();
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.JiShaBOSS_Time:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.KillBossTime);
                // The boss kill count is read before the isWinOrFail check so that both values
                // come from the same data.
                int iKillBossNum = data.GetKillBossNum();
                if (!ConstValue.isWinOrFail)
                {
                    return false;
                }
                // Both parts must hold: with iConditionNum 90, killing a boss in 80 passes, while
                // a time of 80 with zero boss kills fails.
                if (currentNum <= iConditionNum &&
                    iKillBossNum >= 1)
                {
                    return true;
                }
                break;
            case missionType.JieSuoGuanQia:
                // Uses the global highest stage index, not the passed data, so the result is the
                // same for any CollectData.
                currentNum = ConstValue.iStageIndexMax;
                if (ConstValue.iStageIndexMax >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.FuHuoCiShu:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerRevive);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.JiNengShengJi:
                ThrowException();
                break;
            case missionType.DaoJuShengJi:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.ItemUpdateTime);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ZhuangBeiShengJi:
                currentNum = data.GetOtherCount(
                    CollectData.Enum_CountType.EquipmentUpdateTime);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.JueSeShengJi:
                ThrowException();
                break;
            case missionType.ChiNuQiDou:
                break;
            case missionType.ChiTouZi:
                currentNum = data.GetItemNum(Enum_ItemID.TouZi);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ChiHuDun:
                // Each of these item types reads a fixed Enum_ItemID and ignores iItemID.
                currentNum = data.GetItemNum(Enum_ItemID.WuDi);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ChiCiTie:
                currentNum = data.GetItemNum(Enum_ItemID.CiTie);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.ChiJiaSu:
                currentNum = data.GetItemNum(Enum_ItemID.AddSpeed);
                if (currentNum >= iConditionNum)
                {
                    return true;
                }
                break;
            case missionType.PaiHangBang_MingCi:
                // Rank comes from the static GodBLL.iMingCi. Zero or below is treated as no rank
                // and fails, whatever iConditionNum is.
                currentNum = GodBLL.iMingCi;
                if (currentNum <= 0)
                {
                    return false;
                }
                // A smaller rank number is better: with iConditionNum 10, rank 5 passes and rank
                // 12 fails.
                if (currentNum <= iConditionNum)
                {
                    return true;
                }
                break;
            default:
                break;
        }

        // Reached by every branch that did not return true earlier, including types with no case.
        return false;
    }
    #endregion


    #region 成就，需要与服务器通信
    /// <summary>
    /// 获取该成就的完成度。一般都是者星途数据最大就是8位数
    /// </summary>
    /// <returns></returns>
    public string GetMissionSaveData()
    {
        CollectData data = dataMission;
        // -9999 marks that no integer was read, so the check near the end can tell an integer
        // result from a string result.
        int iCheckNum = -9999;
        string strData = null;
        switch (type)
        {
            case missionType.TiaoYue:
                iCheckNum = data.GetPlayerActionTime(Enum_PlayerAction.Jump);
                break;
            case missionType.DiHua:
                iCheckNum = data.GetPlayerActionTime(Enum_PlayerAction.Slide);
                break;
            case missionType.ShouJiDaoJu:
                // The whole item record is saved, not one count; ParseMissionSaveData hands this
                // string back to ParseItemData.
                strData = data.GetItemSaveData();
                break;
            case missionType.ChiNengLiangDou:
            case missionType.ChiJinBi:
                iCheckNum = data.GetItemNum((Enum_ItemID)iItemID);
                break;
            case missionType.JiShaGuaiWu:
                if (iEnemyID == -1)
                {
                    // With no specific enemy, the full kill record is saved; a specific enemy
                    // saves only its count as an integer.
                    strData = data.GetKillEnemySaveData();
                }
                else
                {
                    iCheckNum = data.GetKillEnemyNum(
                        (Enum_EnemyType)iEnemyID);
                }
                break;
            case missionType.QianDaoJiangLi:
                ThrowException();
                break;
            case missionType.JueSeSiWang:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerDead);
                break;
            case missionType.TongGuanShiJian:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.StageClearTime);
                break;
            #region 游戏中统计量
            case missionType.DuoGuoZhangAi:
                strData = data.GetPlayerActionSaveData();
                break;
            #endregion
            case missionType.ManXueTongGuan:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.FullHpClearStageTime);
                break;
            case missionType.SunXueYiDi:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.LoseOneHpClearStageTime);
                break;
            case missionType.ShiFangJiNeng:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerUseSkill);
                break;
            case missionType.ShiFangJiNeng_2:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerUseSkill);
                break;
            case missionType.JiShaBOSS:
                // JiShaBOSS saves the same kill record string as JiShaGuaiWu with no enemy, and
                // ParseMissionSaveData restores it through ParseKillEnemyData.
                strData = data.GetKillEnemySaveData();
                break;
            case missionType.JiShaBOSS_Time:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.KillBossTime);
                break;
            case missionType.JieSuoGuanQia:
                // The value comes from the global stage index, and the JieSuoGuanQia branch in
                // ParseMissionSaveData writes nothing back into dataMission.
                iCheckNum = ConstValue.iStageIndexMax;
                break;
            #region 游戏中统计量
            case missionType.FuHuoCiShu:
                iCheckNum = data.GetOtherCount(
                    CollectData.Enum_CountType.PlayerRevive);
                break;
            #endregion
            case missionType.JiNengShengJi:
                ThrowException();
                break;
            case missionType.DaoJuShengJi:
                ThrowException();
                break;
            case missionType.ZhuangBeiShengJi:
                ThrowException();
                break;
            case missionType.JueSeShengJi:
                ThrowException();
                break;
            #region 游戏中统计量
            case missionType.ChiNuQiDou:
                break;
            case missionType.ChiTouZi:
                iCheckNum = data.GetItemNum(Enum_ItemID.TouZi);
                break;
            case missionType.ChiHuDun:
                iCheckNum = data.GetItemNum(Enum_ItemID.WuDi);
                break;
            case missionType.ChiCiTie:
                iCheckNum = data.GetItemNum(Enum_ItemID.CiTie);
                break;
            case missionType.ChiJiaSu:
                iCheckNum = data.GetItemNum(Enum_ItemID.AddSpeed);
                break;
            #endregion
            default:
                break;
        }

        // When a branch set strData and left iCheckNum alone, strData is returned unchanged; for
        // example, a count of 12 becomes "12".
        if (iCheckNum != -9999)
        {
            strData = iCheckNum.ToString();
        }
        return strData;
    }

    /// <summary>
    /// Reverses GetMissionSaveData for the same type, writing into dataMission. Integer types use
    /// the parsed iResult, and serialized types pass the raw string to the matching CollectData
    /// parser. The value must come from GetMissionSaveData for a condition of the same type and
    /// iItemID or iEnemyID, or it lands in the wrong counter.
    /// </summary>
    public void ParseMissionSaveData(string database)
    {
        CollectData data = dataMission;
        int iResult = 0;
        // TryParse leaves iResult at 0 when database is null or not a whole number, such as a
        // serialized record. Integer branches would then store 0, while serialized branches ignore
        // iResult.
        int.TryParse(database, out iResult);

        switch (type)
        {
            case missionType.TiaoYue:
                // For example, a saved "37" sets the Jump action count to 37.
                data.SetPlayerActionTime(Enum_PlayerAction.Jump, iResult);
                break;
            case missionType.DiHua:
                data.SetPlayerActionTime(Enum_PlayerAction.Slide, iResult);
                break;
            case missionType.ShouJiDaoJu:
                // ShouJiDaoJu passes the raw string straight to ParseItemData, matching the
                // GetItemSaveData output.
                data.ParseItemData(database);
                break;
            case missionType.ChiNengLiangDou:
            case missionType.ChiJinBi:
                data.SetItemNum((Enum_ItemID)iItemID, iResult);
                break;
            case missionType.JiShaGuaiWu:
                if (iEnemyID == -1)
                {
                    data.ParseKillEnemyData(database);
                }
                else
                {
                    // Must follow the same -1 test as GetMissionSaveData, or a single integer
                    // would reach ParseKillEnemyData or a record string would be stored as 0.
                    data.SetKillEnemy((Enum_EnemyType)iEnemyID, iResult);
                }
                break;
            case missionType.QianDaoJiangLi:
                ThrowException();
                break;
            case missionType.JueSeSiWang:
                data.SetOtherCount(CollectData.Enum_CountType.PlayerDead,
                    iResult);
                break;
            case missionType.TongGuanShiJian:
                data.SetOtherCount(CollectData.Enum_CountType.StageClearTime,
                    iResult);
                break;
            #region 游戏中统计量
            case missionType.DuoGuoZhangAi:
                data.ParsePlayerActionData(database);
                break;
            #endregion
            case missionType.ManXueTongGuan:
                data.SetOtherCount(
                    CollectData.Enum_CountType.FullHpClearStageTime,
                    iResult);
                break;
            case missionType.SunXueYiDi:
                data.SetOtherCount(
                    CollectData.Enum_CountType.LoseOneHpClearStageTime,
                    iResult);
                break;
            case missionType.ShiFangJiNeng:
                data.SetOtherCount(CollectData.Enum_CountType.PlayerUseSkill,
                    iResult);
                break;
            case missionType.ShiFangJiNeng_2:
                // ShiFangJiNeng and ShiFangJiNeng_2 write the same PlayerUseSkill counter, so
                // restoring either one replaces the value that both read.
                data.SetOtherCount(CollectData.Enum_CountType.PlayerUseSkill,
                    iResult);
                break;
            #region 游戏中统计量
            case missionType.JiShaBOSS:
                // JiShaBOSS progress is restored through the full kill record, matching
                // GetKillEnemySaveData on the save side.
                data.ParseKillEnemyData(database);
                break;
            #endregion
            case missionType.JiShaBOSS_Time:
                data.SetOtherCount(CollectData.Enum_CountType.KillBossTime,
                    iResult);
                break;
            case missionType.JieSuoGuanQia:
                ThrowException();
                break;
            #region 游戏中统计量
            case missionType.FuHuoCiShu:
                data.SetOtherCount(CollectData.Enum_CountType.PlayerRevive,
                    iResult);
                break;
            #endregion
            case missionType.JiNengShengJi:
                ThrowException();
                break;
            case missionType.DaoJuShengJi:
                ThrowException();
                break;
            case missionType.ZhuangBeiShengJi:
                ThrowException();
                break;
            case missionType.JueSeShengJi:
                ThrowException();
                break;
            #region 游戏中统计量
            case missionType.ChiNuQiDou:
                break;
            case missionType.ChiTouZi:
                // Each item type writes a fixed Enum_ItemID, matching the ID that CheckCondition
                // and GetMissionSaveData read.
                data.SetItemNum(Enum_ItemID.TouZi, iResult);
                break;
            case missionType.ChiHuDun:
                data.SetItemNum(Enum_ItemID.WuDi, iResult);
                break;
            case missionType.ChiCiTie:
                data.SetItemNum(Enum_ItemID.CiTie, iResult);
                break;
            case missionType.ChiJiaSu:
                data.SetItemNum(Enum_ItemID.AddSpeed, iResult);
                break;
            #endregion
            default:
                break;
        }
    }
    private void ThrowException()
    {
    }

    #endregion
}

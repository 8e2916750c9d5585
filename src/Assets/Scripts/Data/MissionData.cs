/*
 * Loads the daily-task and achievement tables through ReadBTB callbacks, restores their progress
 * from PlayerPrefs, and keeps every tracked CollectData in listUpdate so one AddOtherCount call
 * advances all of them. Daily tasks occupy iMissionNum slots; slot index draws from rows index,
 * index+iMissionNum, index+2*iMissionNum and so on, and index_mission_order records which step is
 * active. CheckMission and CheckAllChengJiu set completion when IsMeetCondition passes, and the
 * two save methods write '#'-joined strings in the same slot or row order that SetData splits on
 * reading.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 日常任务和成就：读表(RiChang/ChengJiu.btb)、统计、检测、存档；还有每日登录奖励
/// </summary>
public class MissionData
{
    /// <summary>
    /// 任务表的列
    /// </summary>
    public enum Enum_StarCondition
    {
        ID,
        Name,
        Description,
        Type,
        Num,
        ItemID,
        ActionID,
        EnemyID,
        PlayerLevel,
        AwardExp,
        AwardMoney,
        AwardItem,
        BeforeCondition,
        SingleStageOrAddUp,
        DifficultyLevel,
        RefreshTime,
        AchievePoint,
    }

    /// <summary>
    /// 引起成就检测的统计
    /// </summary>
    public enum Enum_ChengJiuCheckType
    {
        PlayerControl,
        PlayerAction,
        EarnItem,
        KillEnemy,
        OtherCount,
    }

    /// <summary>
    /// 7天登录奖励：道具ID*数量
    /// </summary>
    public string[] LOGIN_REWARD = new string[] { "40037*500", "40009*1", "40001*2", "40037*1000", "40000*2", "40009*2", "40037*3000" };

    /// <summary>
    /// 同时进行的日常任务个数
    /// </summary>
    public int iMissionNum = 3;
    /// <summary>
    /// One task per slot; a slot stays null once its row sequence runs out.
    /// </summary>
    public MissionCondition[] arrCurrentMissionData;
    /// <summary>
    /// 每个位置当前任务在该位置任务序列里的序号
    /// </summary>
    public int[] index_mission_order;
    /// <summary>
    /// Achievements in table row order; a row's position is also its position in the saved strings.
    /// </summary>
    public List<MissionCondition> listChengJiu = new List<MissionCondition>();
    /// <summary>
    /// 游戏中要一起统计的数据(任务、成就、本局)
    /// </summary>
    public List<CollectData> listUpdate = new List<CollectData>();

    /// <summary>
    /// Every daily-task row in table order, indexed by GetNewMission as order * iMissionNum + slot.
    /// </summary>
    private List<MissionCondition> listRiChang = new List<MissionCondition>();

    public MissionData()
    {
        arrCurrentMissionData = new MissionCondition[iMissionNum];
        index_mission_order = new int[iMissionNum];
        Read123.ReadBTB(Read_Data_33.Enum_ReadType.RiChang.ToString(), SetData, Read_Data_33.Enum_ReadType.RiChang);
        Read123.ReadBTB(Read_Data_33.Enum_ReadType.ChengJiu.ToString(), SetData, Read_Data_33.Enum_ReadType.ChengJiu);
    }

    /// <summary>
    /// Shared callback for both tables: the type argument picks the target list and the restore
    /// branch, and is also published on GodBLL.ins.enum_MissionType_Load.
    /// </summary>
    private void SetData(string[,] data, Read_Data_33.Enum_ReadType type)
    {
        bool isRiChang = type == Read_Data_33.Enum_ReadType.RiChang;
        GodBLL.ins.enum_MissionType_Load = isRiChang ? GodBLL.Enum_MissionType_Load.日常任务 : GodBLL.Enum_MissionType_Load.成就;
        List<MissionCondition> list = isRiChang ? listRiChang : listChengJiu;
        for (int i = 0; i < data.GetLength(0); i++)
        {
            // Trims every cell of the passed array in place before the row is parsed.
            for (int k = 0; k < data.GetLength(1); k++) data[i, k] = data[i, k].Trim(); // 去掉换行
            MissionCondition con = new MissionCondition(data, i);
            con.dataMission = new CollectData();
            list.Add(con);
        }

        if (isRiChang)
        {
            // The three saved strings are parallel, with one '#'-separated field per slot; for
            // example order '0#2#1' puts rows 0, 2*3+1 = 7 and 1*3+2 = 5 into slots 0, 1 and 2.
            string[] arrOrder = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyMissionID_Order.ToString()).Split('#');
            string[] arrFinish = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyMissionID.ToString()).Split('#');
            string[] arrData = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyMissionData.ToString()).Split('#');
            for (int i = 0; i < iMissionNum; i++)
            {
                int iOrder = 0;
                // A missing or unparsable entry leaves iOrder at 0, the slot's first task.
                if (i < arrOrder.Length) int.TryParse(arrOrder[i], out iOrder);
                MissionCondition con = GetNewMission(i, iOrder);
                if (con == null) continue;
                // GetNewMission has just reset the counters and finish flag, so saved values are
                // applied on top of a clean state.
                if (i < arrData.Length) con.dataMission.ParseSaveData(arrData[i]);
                con.attrFinish = i < arrFinish.Length && arrFinish[i] == "1";
                // SetNewMission also registers the counters in listUpdate and writes the save
                // straight back.
                SetNewMission(con, i);
            }
        }
        else
        {
            string[] arrState = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyChengJiuState.ToString()).Split('#');
            string[] arrData = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyChengJiuData.ToString()).Split('#');
            for (int i = 0; i < listChengJiu.Count; i++)
            {
                int iState;
                // Saved states are matched by row position, and entries that are missing or not
                // numeric keep the default state.
                if (i < arrState.Length && int.TryParse(arrState[i], out iState)) listChengJiu[i].enumChengJiuState = (MissionCondition.Enum_ChengJiuState)iState;
                if (i < arrData.Length) listChengJiu[i].dataMission.ParseSaveData(arrData[i]);
                listUpdate.Add(listChengJiu[i].dataMission);
            }
        }
    }

    #region 日常任务
    /// <summary>
    /// 第index个位置的第iOrder个任务(位置index的任务是表里第 index, index+3, index+6...行)，没有了返回null
    /// </summary>
    public MissionCondition GetNewMission(int index, int iOrder)
    {
        // Example with three slots: index 1 and iOrder 2 give row 7.
        int i = iOrder * iMissionNum + index;
        if (i >= listRiChang.Count) return null;
        MissionCondition con = listRiChang[i];
        // Returns the shared row instance rather than a copy, after clearing its counters and
        // finish flag.
        con.dataMission.ResetAll();
        con.attrFinish = false;
        return con;
    }

    public void SetNewMission(MissionCondition con, int index)
    {
        // The replaced task's counters leave listUpdate so they stop advancing.
        if (arrCurrentMissionData[index] != null) listUpdate.Remove(arrCurrentMissionData[index].dataMission);
        arrCurrentMissionData[index] = con;
        // Recovers the step from the row, e.g. row 7 / 3 = 2.
        index_mission_order[index] = listRiChang.IndexOf(con) / iMissionNum;
        listUpdate.Add(con.dataMission);
        SaveMissionData(false);
    }

    /// <summary>
    /// 检测当前的日常任务是否完成
    /// </summary>
    public void CheckMission()
    {
        foreach (MissionCondition con in arrCurrentMissionData)
        {
            int iNum = 0;
            // Empty slots are skipped and a finished task is never rechecked; the progress count
            // is ignored here.
            if (con != null && !con.attrFinish && con.IsMeetCondition(con.dataMission, ref iNum))
            {
                con.attrFinish = true;
            }
        }
    }

    public string GetMissionState(MissionCondition con)
    {
        return GetState(con);
    }

    /// <summary>
    /// 日常任务存档，bCheck为true时先检测
    /// </summary>
    public void SaveMissionData(bool bCheck)
    {
        if (bCheck) CheckMission();
        // Arrays are written in slot order so that SetData's split fields line up with the same
        // slots.
        string[] arrOrder = new string[iMissionNum];
        string[] arrFinish = new string[iMissionNum];
        string[] arrData = new string[iMissionNum];
        for (int i = 0; i < iMissionNum; i++)
        {
            MissionCondition con = arrCurrentMissionData[i];
            arrOrder[i] = index_mission_order[i].ToString();
            arrFinish[i] = con != null && con.attrFinish ? "1" : "0";
            // An empty slot still writes a field so later slots keep their positions.
            arrData[i] = con == null ? string.Empty : con.dataMission.GetAllSaveData();
        }
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyMissionID_Order.ToString(), string.Join("#", arrOrder));
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyMissionID.ToString(), string.Join("#", arrFinish));
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyMissionData.ToString(), string.Join("#", arrData));
        PlayerPrefs.Save();
    }
    #endregion

    #region 成就
    /// <summary>
    /// Delegates without saving, so every check type re-evaluates all unfinished achievements.
    /// </summary>
    public void CheckChengJiu(Enum_ChengJiuCheckType type)
    {
        CheckAllChengJiu(false);
    }

    /// <summary>
    /// 检测所有未完成的成就，bSave为true时存档
    /// </summary>
    public void CheckAllChengJiu(bool bSave)
    {
        foreach (MissionCondition con in listChengJiu)
        {
            int iNum = 0;
            // Only Unfinished entries are tested, so Finished and YiLingQu never revert.
            if (con.enumChengJiuState == MissionCondition.Enum_ChengJiuState.Unfinished && con.IsMeetCondition(con.dataMission, ref iNum))
            {
                con.enumChengJiuState = MissionCondition.Enum_ChengJiuState.Finished;
            }
        }
        if (bSave) SaveChengJiuData();
    }

    public string GetChengJiuState(MissionCondition con)
    {
        return GetState(con);
    }

    public ushort GetChengJiuPoint(MissionCondition con)
    {
        return con.iPoint;
    }

    /// <summary>
    /// 领取成就奖励：金币、成就点、道具
    /// </summary>
    public bool LingQuChengJiu(MissionCondition con)
    {
        // Only a Finished achievement can be claimed; its state becomes YiLingQu before rewards
        // are granted, so a second call returns false.
        if (con.enumChengJiuState != MissionCondition.Enum_ChengJiuState.Finished) return false;

        con.enumChengJiuState = MissionCondition.Enum_ChengJiuState.YiLingQu;
        GodBLL.publicData.JinBi_Add(con.iAwardMoney);
        GodBLL.publicData.ChengJiu_Add(con.iPoint);
        // The item reward is 'itemID*count', e.g. '12*3' gives three of item 12; an ID with no
        // count passes 0, and an empty value or '0' grants no item.
        if (!string.IsNullOrEmpty(con.strAwardItem) && con.strAwardItem != "0")
        {
            string[] spl = con.strAwardItem.Split('*');
            GodBLL.publicData.ChangeItemNum(int.Parse(spl[0]), spl.Length > 1 ? int.Parse(spl[1]) : 0);
        }
        SaveChengJiuData();
        return true;
    }

    public void SaveChengJiuData()
    {
        // Both arrays are parallel to listChengJiu, which is the order SetData reads them back in.
        string[] arrState = new string[listChengJiu.Count];
        string[] arrData = new string[listChengJiu.Count];
        for (int i = 0; i < listChengJiu.Count; i++)
        {
            arrState[i] = ((int)listChengJiu[i].enumChengJiuState).ToString();
            arrData[i] = listChengJiu[i].dataMission.GetAllSaveData();
        }
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyChengJiuState.ToString(), string.Join("#", arrState));
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.KeyChengJiuData.ToString(), string.Join("#", arrData));
        PlayerPrefs.Save();
    }
    #endregion

    #region 统计
    public void AddOtherCount(CollectData.Enum_CountType type, int delta = 1)
    {
        // listUpdate holds the active tasks' and all achievements' counters, so one call advances
        // both before they are rechecked and saved.
        foreach (CollectData data in listUpdate)
        {
            data.AddOtherCount(type, delta);
        }
        CheckMission();
        CheckChengJiu(Enum_ChengJiuCheckType.OtherCount);
        SaveMissionData(false);
        SaveChengJiuData();
    }

    /// <summary>
    /// 新的一关开始：本关星数清零
    /// </summary>
    public void InitStar()
    {
        foreach (CollectData data in listUpdate)
        {
            data.ID_Star = 0;
        }
    }

    /// <summary>
    /// 新的一关开始：不累计(单局)的任务和成就重新统计
    /// </summary>
    public void ResetNoAddUpMissionData()
    {
        foreach (MissionCondition con in arrCurrentMissionData)
        {
            // Cumulative entries and ones already finished keep their counts; only single-stage
            // ones still open start over.
            if (con != null && !con.isAddUp && !con.attrFinish) con.dataMission.ResetAll();
        }
        foreach (MissionCondition con in listChengJiu)
        {
            if (!con.isAddUp && con.enumChengJiuState == MissionCondition.Enum_ChengJiuState.Unfinished) con.dataMission.ResetAll();
        }
    }
    #endregion

    // 进度：当前值/目标值
    private string GetState(MissionCondition con)
    {
        int iNum = 0;
        // Called only for its progress output; the shown value is capped at the target, e.g. 7
        // with a target of 5 shows '(5/5)'.
        con.IsMeetCondition(con.dataMission, ref iNum);
        return "(" + Mathf.Min(iNum, con.iConditionNum) + "/" + con.iConditionNum + ")";
    }
}

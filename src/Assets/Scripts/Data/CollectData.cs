/*
 * Keeps play statistics in four fixed-size ushort count arrays: player actions, items, enemy kills
 * and the Enum_CountType counters. Each array is indexed by an enum cast to int. Add, Set, Get and
 * Reset methods each edit one array, while GetAllSaveData and ParseSaveData turn all four arrays
 * into one text record and back. In the record, each array's values are joined with '|' and the
 * four sections with '*', always in the order actions, items, kills, other, so parsing depends on
 * that same order. Instances are told apart by a creation index, not by their counts.
 */
using UnityEngine;
using System.Text;
using dradevan.Item;

public class CollectData
{
    /// <summary>
    /// 统计计数类型
    /// </summary>
    public enum Enum_CountType : int
    {
        PlayerDead = 0,
        PlayerRevive,
        PlayerUseSkill,
        StageClearTime,
        FullHpClearStageTime,
        LoseOneHpClearStageTime,
        KillBossTime,
        KillBossNum,
        UnlockStageNum,
        SkillUpdateTime,
        ItemUpdateTime,
        EquipmentUpdateTime,
        RoleUpdateTime,
        SignInNum,

        /// <summary>
        /// EnumLength equals the number of counters above it, 14, which matches the size of
        /// arrOtherCount.
        /// </summary>
        EnumLength,
    }

    /// <summary>
    /// 通关的星数
    /// </summary>
    public int ID_Star;
    /// <summary>
    /// The enum values used as indexes must stay below these sizes (4, 77, 16 and 14), or the
    /// methods below throw IndexOutOfRangeException; the sizes also fix how many '|'-separated
    /// values each save section holds.
    /// </summary>
    public ushort[] arrPlayerActionTime = new ushort[4];
    public ushort[] arrItemNum = new ushort[77];
    public ushort[] arrKillEnemy = new ushort[16];
    public ushort[] arrOtherCount = new ushort[14];

    /// <summary>
    /// iIndex is taken from the static iCounter at construction, so every instance gets its own
    /// number, and Equals compares only that number.
    /// </summary>
    private int iIndex;
    private static int iCounter = 0;

    public CollectData()
    {
        iIndex = iCounter;
        iCounter++;
    }

    #region 玩家动作
    /// <summary>
    /// 增加动作的次数
    /// </summary>
    public void AddPlayerActionTime(Enum_PlayerAction actionType)
    {
        // Incrementing a ushort wraps, so a count already at 65535 becomes 0.
        arrPlayerActionTime[(int)actionType]++;
    }
    /// <summary>
    /// 设置玩家动作次数
    /// </summary>
    public void SetPlayerActionTime(Enum_PlayerAction actionType, int num)
    {
        // The cast keeps only the low 16 bits: 70000 is stored as 4464 and -1 as 65535.
        arrPlayerActionTime[(int)actionType] = (ushort)num;
    }
    /// <summary>
    /// 获取玩家动作次数
    /// </summary>
    public int GetPlayerActionTime(Enum_PlayerAction actionType)
    {
        return arrPlayerActionTime[(int)actionType];
    }
    /// <summary>
    /// 获取左右移动总次数
    /// </summary>
    public int GetPlayerLeftRightActionTime()
    {
        // Reads slots 2 and 3 by position rather than through Enum_PlayerAction, so reordering
        // that enum changes which actions this total covers.
        return arrPlayerActionTime[2] + arrPlayerActionTime[3];
    }
    /// <summary>
    /// 重置所有玩家动作次数
    /// </summary>
    public void ResetPlayerActionTime()
    {
        for (int i = arrPlayerActionTime.Length - 1; i >= 0; i--)
        {
            arrPlayerActionTime[i] = 0;
        }
    }
    /// <summary>
    /// 获取动作数据保存字符串
    /// </summary>
    /// <returns></returns>
    public string GetPlayerActionSaveData()
    {
        StringBuilder sb = new StringBuilder();
        int length = arrPlayerActionTime.Length;
        for (int i = 0; i < length; i++)
        {
            sb.Append(arrPlayerActionTime[i]);
            // Example: counts {3,0,1,2} give "3|0|1|2"; no separator follows the last value.
            if ((i + 1) < length)
            {
                sb.Append('|');
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 解析动作数据字符串
    /// </summary>
    /// <param name="data"></param>
    public void ParsePlayerActionData(string data)
    {
        // data must be a non-empty string here: nothing checks for null before the split, and an
        // empty string gives one empty field that ushort.Parse rejects with FormatException.
        ParseSaveData(data, ref arrPlayerActionTime);
    }
    #endregion

    #region 物品项目
    /// <summary>
    /// 增加物品的数量
    /// </summary>
    public void AddItemNum(Enum_ItemID id)
    {
        // None is ignored on add and reads as 0 in GetItemNum, but SetItemNum has no such check
        // and writes to whatever slot None casts to.
        if (id == Enum_ItemID.None)
        {
            return;
        }
        arrItemNum[(int)id]++;
    }
    /// <summary>
    /// 设置物品数量
    /// </summary>
    public void SetItemNum(Enum_ItemID id, int num)
    {
        arrItemNum[(int)id] = (ushort)num;
    }
    /// <summary>
    /// 获取物品数量
    /// </summary>
    public int GetItemNum(Enum_ItemID id)
    {
        if (id == Enum_ItemID.None)
        {
            return 0;
        }
        return arrItemNum[(int)id];
    }
    public int GetAllItemNum()
    {
        int sum = 0;
        int length = arrItemNum.Length;
        Enum_ItemID type;
        for (int i = 0; i < length; i++)
        {
            type = (Enum_ItemID)i;
            // Only index 0 and the DoubleEnergy, WuDi and JinBiShuangBei slots are added; every
            // other item is left out. Example: 2 at index 0, 1 at WuDi and 5 in any other slot
            // give 3.
            if (((int)type == 0) ||
                (type == Enum_ItemID.DoubleEnergy) ||
                (type == Enum_ItemID.WuDi) ||
                (type == Enum_ItemID.JinBiShuangBei)
                )
            {
                sum += arrItemNum[i];
            }
        }
        return sum;
    }
    /// <summary>
    /// 重置所有物品数量
    /// </summary>
    public void ResetItemNum()
    {
        for (int i = arrItemNum.Length - 1; i >= 0; i--)
        {
            arrItemNum[i] = 0;
        }
    }
    /// <summary>
    /// 获取物品数据保存字符串
    /// </summary>
    /// <returns></returns>
    public string GetItemSaveData()
    {
        StringBuilder sb = new StringBuilder();
        int length = arrItemNum.Length;
        for (int i = 0; i < length; i++)
        {
            sb.Append(arrItemNum[i]);
            if ((i + 1) < length)
            {
                sb.Append('|');
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 解析物品数据字符串
    /// </summary>
    /// <param name="data"></param>
    public void ParseItemData(string data)
    {
        ParseSaveData(data, ref arrItemNum);
    }
    #endregion

    #region 杀死怪物数
    public void KillEnemy(Enum_EnemyType type)
    {
        if (type == Enum_EnemyType.None)
        {
            return;
        }
        // Like the other counters, a kill count at 65535 wraps to 0 on the next kill.
        arrKillEnemy[(int)type]++;
    }
    public void SetKillEnemy(Enum_EnemyType type, int num)
    {
        arrKillEnemy[(int)type] = (ushort)num;
    }
    public int GetKillEnemyNum(Enum_EnemyType type)
    {
        if (type == Enum_EnemyType.None)
        {
            return 0;
        }
        return arrKillEnemy[(int)type];
    }
    public int GetTotalKillEnemyNum()
    {
        int num = 0;
        for (int i = arrKillEnemy.Length - 1; i >= 0; i--)
        {
            // The total is summed in int, so it does not wrap even when the sixteen ushort counts
            // add up past 65535.
            num += arrKillEnemy[i];
        }
        return num;
    }
    public int GetKillBossNum()
    {
        string bosstag = "Boss_";
        string str = null;
        int num = 0;
        int length = arrKillEnemy.Length;
        for (int i = 0; i < length; i++)
        {
            // A slot counts as a boss when its Enum_EnemyType name contains "Boss_"; an index with
            // no named member prints as its number and never matches, so renaming enum members
            // changes this total.
            str = ((Enum_EnemyType)i).ToString();
            if (str.IndexOf(bosstag) != -1)
            {
                num += arrKillEnemy[i];
            }
        }
        return num;
    }
    /// <summary>
    /// 重置杀死怪物数量
    /// </summary>
    public void ResetKillEnemyNum()
    {
        for (int i = arrKillEnemy.Length - 1; i >= 0; i--)
        {
            arrKillEnemy[i] = 0;
        }
    }
    /// <summary>
    /// 获取怪物数据保存字符串
    /// </summary>
    /// <returns></returns>
    public string GetKillEnemySaveData()
    {
        StringBuilder sb = new StringBuilder();
        int length = arrKillEnemy.Length;
        for (int i = 0; i < length; i++)
        {
            sb.Append(arrKillEnemy[i]);
            if ((i + 1) < length)
            {
                sb.Append('|');
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 解析怪物数据字符串
    /// </summary>
    /// <param name="data"></param>
    public void ParseKillEnemyData(string data)
    {
        ParseSaveData(data, ref arrKillEnemy);
    }
    #endregion

    #region 其他项目
    public void AddOtherCount(Enum_CountType type, int delta)
    {
        // The delta is cast to ushort before the add, so a negative delta acts as a decrease: a
        // count of 5 with delta -1 becomes 5 + 65535, which wraps to 4, while 0 with delta -1
        // gives 65535.
        arrOtherCount[(int)type] += (ushort)delta;
        arrOtherCount[(int)type] = (ushort)Mathf.Clamp(arrOtherCount[(int)type], 0, ushort.MaxValue);
    }
    public ushort GetOtherCount(Enum_CountType type)
    {
        return arrOtherCount[(int)type];
    }
    public void SetOtherCount(Enum_CountType type, int num)
    {
        // As in SetPlayerActionTime, the cast keeps only the low 16 bits of num before the clamp
        // sees it.
        arrOtherCount[(int)type] = (ushort)num;
        arrOtherCount[(int)type] = (ushort)Mathf.Clamp(arrOtherCount[(int)type], 0, ushort.MaxValue);
    }
    public void ResetOtherCount(Enum_CountType type)
    {
        arrOtherCount[(int)type] = 0;
    }
    /// <summary>
    /// 重置统计记录
    /// </summary>
    public void ResetOtherCount()
    {
        for (int i = arrOtherCount.Length - 1; i >= 0; i--)
        {
            arrOtherCount[i] = 0;
        }
    }
    /// <summary>
    /// 获取统计数据保存字符串
    /// </summary>
    /// <returns></returns>
    public string GetOtherSaveData()
    {
        StringBuilder sb = new StringBuilder();
        int length = arrOtherCount.Length;
        for (int i = 0; i < length; i++)
        {
            sb.Append(arrOtherCount[i]);
            if ((i + 1) < length)
            {
                sb.Append('|');
            }
        }
        return sb.ToString();
    }
    /// <summary>
    /// 解析统计数据字符串
    /// </summary>
    /// <param name="data"></param>
    public void ParseOtherData(string data)
    {
        ParseSaveData(data, ref arrOtherCount);
    }
    #endregion

    #region 综合处理

    /// <summary>
    /// 获取动作，物品，杀死怪物，其他统计保存数据的字符串
    /// </summary>
    /// <returns></returns>
    public string GetAllSaveData()
    {
        // Sections are built in the order ParseSaveData(string) expects: actions, items, kills,
        // other. Example: all-zero counts give "0|0|0|0*", then 77 zeros, 16 zeros and 14 zeros,
        // each section joined by '|' and separated by '*'.
        string str_action = GetPlayerActionSaveData();
        string str_item = GetItemSaveData();
        string str_killEnemy = GetKillEnemySaveData();
        string str_other = GetOtherSaveData();
        StringBuilder sb = new StringBuilder();
        sb.Append(str_action);
        sb.Append('*');
        sb.Append(str_item);
        sb.Append('*');
        sb.Append(str_killEnemy);
        sb.Append('*');
        sb.Append(str_other);
        return sb.ToString();
    }

    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="data"></param>
    public void ParseSaveData(string data)
    {
        // A null or empty record leaves every count unchanged rather than resetting it.
        if (string.IsNullOrEmpty(data))
        {
            return;
        }

        string[] arrStr = data.Split('*');
        int length = arrStr.Length;
        for (int i = 0; i < length; i++)
        {
            // An empty section is skipped, so "**5|6" changes only the first two kill counts and
            // leaves everything else as it was; any section past the fourth is ignored.
            if (string.IsNullOrEmpty(arrStr[i]))
            {
                continue;
            }
            switch (i)
            {
                case 0:
                    ParseSaveData(arrStr[i], ref arrPlayerActionTime);
                    break;
                case 1:
                    ParseSaveData(arrStr[i], ref arrItemNum);
                    break;
                case 2:
                    ParseSaveData(arrStr[i], ref arrKillEnemy);
                    break;
                case 3:
                    ParseSaveData(arrStr[i], ref arrOtherCount);
                    break;
                default:
                    break;
            }
        }
    }
    /// <summary>
    /// 解析数据
    /// </summary>
    /// <param name="data">字符串</param>
    /// <param name="array">要解析到的数据结构</param>
    public void ParseSaveData(string data, ref ushort[] array)
    {
        // Only the first min(field count, array length) slots are written, so a short record
        // leaves the remaining slots at their current values and extra fields are dropped. A
        // non-numeric field, or one above 65535, makes ushort.Parse throw, and the slots parsed
        // before it keep their new values.
        string[] arrStr = data.Split('|');
        for (int i = 0, length = Mathf.Min(arrStr.Length, array.Length); i < length; i++)
        {
            array[i] = ushort.Parse(arrStr[i]);
        }
    }
    /// <summary>
    /// 重置
    /// </summary>
    public void ResetAll()
    {
        // Clears all four arrays in place; because ParseSaveData only overwrites the slots it
        // reads, calling this first makes a short or partial record load onto zeros.
        ResetPlayerActionTime();
        ResetItemNum();
        ResetKillEnemyNum();
        ResetOtherCount();
    }
    #endregion
    public override bool Equals(object obj)
    {
        CollectData data = obj as CollectData;
        // Equality rests on the creation index alone, so two separately built objects with
        // identical counts are not equal.
        return (data != null) && (this.iIndex == data.iIndex);
    }
}

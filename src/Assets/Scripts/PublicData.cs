/*
 * Keeps the player's persistent economy and progress: gold, GouYu, achievement points, account
 * level and experience, and a 77-slot item count array. Each is held Encode'd in memory and in
 * PlayerPrefs. ChangeItemNum and its variants send coin and coin-bag ids to the gold paths
 * (JinBi_Add or AddJinBi_No_PiaoZi) and write every other id into arrItemNum, then save the whole
 * array. Gift packs found in list_DaoJu_LiBao are granted entry by entry through those same paths,
 * or unlock roles. Many lookups read the lists of the static GodBLL.publicData instance rather
 * than this, and the constructor runs InitData before any encoded field can be read.
 */
using UnityEngine;
using System;
using dradevan.Tools;
using System.Collections.Generic;
using dradevan.Item;
using System.Text;
using Umeng;
using Debug = dradevan.Tools.Debug;
using BonusSource = Umeng.GA.BonusSource;

/// <summary>
/// Derives from EncryptionData, which supplies the Encode, Decode, iKeyIndex, GetKeyByIndex and
/// CreateKey members used throughout.
/// </summary>
public class PublicData : EncryptionData
{
    public LiBaoPushBLL liBaoPushBLL;
    /// <summary>
    /// GetRoleSpecialType ties Special_* values to roles, and None sits between them and the
    /// Common_* values. GetSpecialLimit gives a range for each listed member and logs for None.
    /// </summary>
    public enum Enum_PlayerSpecial
    {
        Special_CiTie,
        Special_DoubleGold,
        Special_DoubleEnergy,
        Special_HuDun,
        Special_BaseSpeedAdd,
        Special_CD_Reduce,
        Special_ScoreAdd,

        None,

        Common_GoldBonus,
        Common_SpeedUp_Time,
    }

    /// <summary>
    /// Order matters: InitData restores the key and loads every encoded field and arrItemNum first,
    /// then the push helper is created, then Read_Data_33.Read_All runs.
    /// </summary>
    public PublicData()
    {
        InitData();
        liBaoPushBLL = new LiBaoPushBLL();
        Read_Data_33.Read_All();
    }

    /// <summary>
    /// Each member is a column index into arrRoleAttr, so the order must match the 16 columns of
    /// every row. For example, Price_LevelUp is 12 and reads the '*'-separated upgrade prices.
    /// </summary>
    public enum Enum_RoleAttrIndex
    {
        ID,
        Name,
        HeadSprite,
        SpeedUp_Time,
        GoldBonus,
        SpecialDescribe_Title,
        SpecialDescribe_DataWithLevel,
        Speed_Base,
        SkillSpeed,
        Price_Buy,
        ExchangeDrop,//老礼包兑换
        ExchangeAchievement,
        Price_LevelUp,
        ChongKeType,
        SpecialDescribe,
        SpecialDescribeSprite,
    }

    /// <summary>
    /// Five rows of five per-level values, indexed [row, level], with level 0 zero in every row.
    /// </summary>
    public static float[,] fRoleAttribute = new float[,] 
    {
        { 0, 2, 5, 8, 10 },
        { 0, 0.5f, 1, 1.5f, 2 },
        { 0, 0.5f, 1, 1.5f, 2 },
        { 0, 0.2f, 0.4f, 0.6f, 0.8f },
        { 0, 0.2f, 0.4f, 0.6f, 0.8f },
    };// 每级获得的数据
    /// <summary>
    /// Rows are indexed by (int)NSNS_FormType and columns by Enum_RoleAttrIndex. Per-level columns
    /// separate their values with '*', and ExchangeDrop holds two '*'-separated parts. Every row
    /// must keep all 16 columns, since a rectangular array initializer with a short row does not
    /// compile.
    /// </summary>
    public static string[,] arrRoleAttr = new string[,] 
    {
        //name_role *title* *cailiao* data0 data1 data2
        {"0","李教练","head_6","3*3.5*4*4.5*5","0*10*20*30*40",
            "金币双倍时间延长","0*1.5*3*4.5*6","21","27","150",
                "40019*10","0",
                "1000*3000*9000*15000","0",
                    "[ffff00]变身自带金币翻倍[-]",
                        "JinBiShuangBei"},

        {"1","广场舞大妈","head_3","4*4.5*5*5.5*6","0*10*20*30*40",
            "磁铁时间延长","0*1*2*3*4","25","30","0",
                "40019*50",
                    "300",
                        "3000*7000*12000*20000","0",
                            "[ffff00]变身自带磁铁效果[-]",
                                "CiTie"},

        {"2","理工男","head_4","3.5*4.1*4.7*5.3*5.9","0*10*25*40*55",
            "技能cd减少","0*0.5*1*1.5*2","23","30","8000",
                "40019*200",
                    "0",
                        "2000*6000*11000*18000","1",
                            "[ffff00]变身自带护盾效果[-]",
                                "WuDi"},

        {"3","乐小白","head_5","3.5*4*4.5*5*5.5","0*25*50*75*100",
            "无尽积分加成","0*15*30*45*60","20","30","12000",
                "40019*60",
                    "0",
                        "3000*7000*12000*20000","0",
                            "[ffff00]变身即可使用技能[-]",
                                "AddSpeed"},
        {"4","炫动奶奶","head_1","3.5*4*4.5*5*5.5","0*10*20*30*40",
            "基础速度提升","0*1*2*3*4","20","32","12000",
                "40019*60",
                    "0",
                        "3000*7000*12000*20000","0",
                            "[ffff00]变身自带金币翻倍[-]",
                                "JinBiShuangBei"}
    };// 角色属性

    //---------------------------------------------------------------------------JinBi
    public delegate void delegate_JinBi_Add();
    public delegate void delegate_JinBi_Cut();
    /// <summary>
    /// JinBi_Add and JinBi_Cut invoke these after attrJinBi has already changed, so handlers read
    /// the new total. AddJinBi_No_PiaoZi changes gold without raising either.
    /// </summary>
    public delegate_JinBi_Add On_JinBi_Add;
    public delegate_JinBi_Cut On_JinBi_Cut;

    private int iAccountLevel = 11;// 默认设置为11级

    /// <summary>
    /// Upgrade gold cost indexed [role type index, current level]. LvevlUpJinBi returns -1 for
    /// level 5 and above, and the cost of 0 at level 0 makes GetCurrRole_JinBi report false.
    /// </summary>
    private int[,] data_LevelUp_JinBi = new int[,]{
        {0,99,299,2999,5999},
        {0,99,299,2999,5999},
        {0,99,299,2999,5999},
        {0,99,299,2999,5999},
        {0,99,299,2999,5999}
    };

    /// <summary>
    /// Encoded backing fields: each holds the Encode'd value, is written to PlayerPrefs in that
    /// form, and is read through Decode in its matching property.
    /// </summary>
    private int iJinBi;
    private int iGouYu;
    /// <summary>
    /// Encoded count per Enum_ItemID, indexed by the enum's int value. LoadItemNum sizes it to 77
    /// on both of its paths.
    /// </summary>
    private int[] arrItemNum;
    private int iChengJiu;
    private int iAccountExp;

    public int[] data_BuyRole = new int[5]; // 0:解锁   >0  金钱购买解锁
    /// <summary>
    /// 升级用的道具
    /// </summary>
    public List<DaoJu_Node_33> list_DaoJu_ShengJi = new List<DaoJu_Node_33>();
    /// <summary>
    /// 初始的道具
    /// </summary>
    public List<DaoJu_Node_33> list_DaoJu_ChuShou = new List<DaoJu_Node_33>();
    /// <summary>
    /// 礼包
    /// </summary>
    public List<DaoJu_Node_33> list_DaoJu_LiBao = new List<DaoJu_Node_33>();
    public List<DaoJu_Node_33> list_DaoJu_QiTa = new List<DaoJu_Node_33>();

    /// <summary>
    /// DaoJu_EnumIndex_To_Int, Get_DaoJu_Node and the Get_JiangLi_* lookups scan this list
    /// linearly, going through GodBLL.publicData's copy. It maps the five-digit itemId to
    /// enumIndex, names, icons, trial data and pack contents.
    /// </summary>
    public List<DaoJu_Node_33> list_DaoJu_EachOf = new List<DaoJu_Node_33>();
    /// <summary>
    /// 装备表 (Weapon.btb) 的行
    /// </summary>
    public List<string[]> list_Weapon = new List<string[]>();


    public List<MissionOther_Node_33> list_Mission_Other = new List<MissionOther_Node_33>();// 原 ChengJiu_Data_Node

    #region--读取  关卡的奖励
    public List<StageStar_Node> List_JiangLi_Stage = new List<StageStar_Node>(); // 关卡奖励  读表
    /// <summary>
    /// 成就 任务 里用到的关卡信息
    /// </summary>
    public short[] Mission_Other_GetItem = new short[77];
    public MissionOther_Node_33[] missionOther;
    #endregion

    #region--读取  活动数据
    public List<Active_Data_Node> List_Active_Data = new List<Active_Data_Node>(); // 活动  读表
    public List<Active_Data_Node> List_Active_Data_Drop = new List<Active_Data_Node>(); // 活动  读表
    public List<Active_Data_Node> List_Active_Data_ZhuanPan = new List<Active_Data_Node>(); // 活动  读表
    #endregion

    #region--主线任务
    public List<MissionMain_Data_Node> list_Mission_Main = new List<MissionMain_Data_Node>();
    /// <summary>
    /// 主线任务 目前进度  索引
    /// </summary>
    public int index_Mission_Main = 0;

    public string key_Mission_Main = "KeyMissionMainIndex";
    #endregion

    [HideInInspector]
    public string Key_ShiYong_Times_ = "Key_ShiYong_Times_";

    [HideInInspector]
    public string Key_ShiYong_Level_ = "Key_ShiYong_Level_";

    public StageStar_Node StageStar_Node_Curr;

    /// <summary>
    /// Every set encodes, stores and flushes PlayerPrefs at once. A compound update such as
    /// attrJinBi += 50 therefore decodes, adds, re-encodes and writes a single save. The other attr
    /// properties follow the same pattern with their own keys.
    /// </summary>
    public int attrJinBi
    {
        get
        {
            return Decode(iJinBi);
        }

        set
        {
            iJinBi = Encode(value);
            Save(Enum_PlayerPrefsKey.KeyMoneyNum, iJinBi);
        }
    }

    public int attrGouYu
    {
        get
        {
            return Decode(iGouYu);
        }
        set
        {
            iGouYu = Encode(value);
            Save(Enum_PlayerPrefsKey.KeyGouYuNum, iGouYu);
        }
    }

    public int attrChengJiu
    {
        get
        {
            return Decode(iChengJiu);
        }
        set
        {
            iChengJiu = Encode(value);
            Save(Enum_PlayerPrefsKey.KeyChengJiuNum, iChengJiu);
        }
    }

    public int attrAccountLevel
    {
        get
        {
            return Decode(iAccountLevel);
        }
        set
        {
            iAccountLevel = Encode(value);
            Save(Enum_PlayerPrefsKey.KeyAccountLevel, iAccountLevel);
        }
    }

    public int attrAccountExp
    {
        get
        {
            return Decode(iAccountExp);
        }
        set
        {
            iAccountExp = Encode(value);
            Save(Enum_PlayerPrefsKey.KeyAccountExp, iAccountExp);
        }
    }

    /// <summary>
    /// 公共数据i种子存储 加密
    /// </summary>
    private void InitData()
    {
        // The key index is read from PlayerPrefs when present. Otherwise CreateKey makes one and
        // its index is persisted right away, so later launches restore the same key through
        // GetKeyByIndex before the saved values are loaded.
        string strKeyName = Enum_PlayerPrefsKey.KeyPublicDataKeyIndex.ToString();

        if (PlayerPrefs.HasKey(strKeyName))
        {
            iKeyIndex = PlayerPrefs.GetInt(strKeyName);
            GetKeyByIndex(iKeyIndex);
        }
        else
        {
            CreateKey();
            PlayerPrefs.SetInt(strKeyName, iKeyIndex);
            PlayerPrefs.Save();
        }

        // 金钱
        Load(Enum_PlayerPrefsKey.KeyMoneyNum, ref iJinBi);
        // 元宝
        Load(Enum_PlayerPrefsKey.KeyGouYuNum, ref iGouYu);
        // 成就
        Load(Enum_PlayerPrefsKey.KeyChengJiuNum, ref iChengJiu);
        // 账号等级
        Load(Enum_PlayerPrefsKey.KeyAccountLevel, ref iAccountLevel);
        // 账号经验
        Load(Enum_PlayerPrefsKey.KeyAccountExp, ref iAccountExp);

        // Item counts load last, after the key is in place. On a first run all 77 slots get an
        // encoded zero.
        LoadItemNum();
    }

    /// <summary>
    /// Indexes arrItemNum directly, so an id outside 0..76, including -1, throws
    /// IndexOutOfRangeException.
    /// </summary>
    public int GetItemNum(Enum_ItemID id)
    {
        return Decode(arrItemNum[(int)id]);
    }

    /// <summary>
    /// Coin and coin-bag ids are never stored here. AddJinBi treats num as a multiplier and adds
    /// gold with a popup instead, so SetItemNum(DaCaiBuDai, 2) adds 600 gold. Any other id
    /// overwrites its count with no clamping, and the whole array is saved.
    /// </summary>
    public void SetItemNum(Enum_ItemID id, int num)
    {
        if (AddJinBi(id, num))
        {
            return;
        }

        arrItemNum[(int)id] = Encode(num);

        SaveItemNum();
    }

    /// <summary>
    /// Applies a delta and shows popups. Coin ids go to AddJinBi; other counts are clamped at 0,
    /// and the two trial items are capped at 9, so 8 + 3 stores 9. ConstValue.iPingZhengNum
    /// receives the raw num rather than the clamped change.
    /// </summary>
    public void ChangeItemNum(Enum_ItemID id, int num)
    {
        if (id == Enum_ItemID.None)
        {
            Debug.LogError("道具编号错误.");
            return;
        }

        if (AddJinBi(id, num))
        {
            return;
        }

        int _temp = GetItemNum(id);
        _temp += num;
        if (_temp < 0)
        {
            _temp = 0;
        }

        if (id == Enum_ItemID.ShiYong_DaBai || id == Enum_ItemID.ShiYong_ligong)
        {
            if (_temp > 9)
            {
                _temp = 9;
            }
        }

        arrItemNum[(int)id] = Encode(_temp);
        SaveItemNum();

        if (id == Enum_ItemID.GuanQianPingZheng)
        {
            ConstValue.iPingZhengNum += num;
        }

        // Only gains show a popup. PopupLabelBLL is used when no GameRootBLL instance exists, and
        // the in-game GamePopupBLL queue otherwise.
        if (num > 0)
        {
            if (GameRootBLL.ins == null)
            {
                PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(id), num.ToString(), ConstValue.GetPngNameItem(id));
            }
            else
            {
                GamePopupBLL.AddEarnItemPopup(ConstValue.GetNameItem(id), num.ToString(), ConstValue.GetPngNameItem(id));
            }
        }
    }

    /// <summary>
    /// Same clamping and trial cap as ChangeItemNum, but with no popups. Coin ids go to
    /// AddJinBi_No_PiaoZi, which sets attrJinBi directly, so the counter animation and On_JinBi_Add
    /// are skipped as well.
    /// </summary>
    public void ChangeItemNum_No_PiaoZi(Enum_ItemID id, int num)
    {
        if (id == Enum_ItemID.None)
        {
            Debug.LogError("道具编号错误.");
            return;
        }

        if (AddJinBi_No_PiaoZi(id, num))
        {
            return;
        }

        int _temp = GetItemNum(id);
        _temp += num;
        if (_temp < 0)
        {
            _temp = 0;
        }

        if (id == Enum_ItemID.ShiYong_DaBai || id == Enum_ItemID.ShiYong_ligong)
        {
            if (_temp > 9)
            {
                _temp = 9;
            }
        }

        arrItemNum[(int)id] = Encode(_temp);
        SaveItemNum();

        if (id == Enum_ItemID.GuanQianPingZheng)
        {
            ConstValue.iPingZhengNum += num;
        }
    }

    /// <summary>
    /// Converts a five-digit table id to an Enum_ItemID through list_DaoJu_EachOf before applying
    /// the delta. An id missing from the table yields -1 from DaoJu_EnumIndex_To_Int, which is then
    /// cast.
    /// </summary>
    public void ChangeItemNum(int ID_5, int num)
    {
        ChangeItemNum((Enum_ItemID)(DaoJu_EnumIndex_To_Int(ID_5)), num);
    }

    /// <summary>
    /// Unlike the two-argument overload, this one has no cap of 9 on trial items and does not touch
    /// iPingZhengNum. It can also display losses: outside a game scene, a negative num is shown as
    /// its absolute value with bIsCut set.
    /// </summary>
    public void ChangeItemNum(Enum_ItemID id, int num, bool bShow)
    {
        if (id == Enum_ItemID.None)
        {
            Debug.LogError("道具编号错误.");
            return;
        }

        if (AddJinBi(id, num))
        {
            return;
        }

        int _temp = GetItemNum(id);
        _temp += num;
        if (_temp < 0)
        {
            _temp = 0;
        }

        arrItemNum[(int)id] = Encode(_temp);
        SaveItemNum();

        if (bShow)
        {

            if (GameRootBLL.ins == null)
            {
                bool bIsCut = num < 0;
                PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(id), Mathf.Abs(num).ToString(), ConstValue.GetPngNameItem(id), bIsCut);
            }
            else
            {
                GamePopupBLL.AddEarnItemPopup(ConstValue.GetNameItem(id), num.ToString(),
                    ConstValue.GetPngNameItem(id));
            }
        }
    }

    public void ChangeItemNum(int ID_5, int num, bool bShow)
    {
        ChangeItemNum((Enum_ItemID)(DaoJu_EnumIndex_To_Int(ID_5)), num, bShow);
    }

    /// <summary>
    /// ID: 50000 转化为  int: 0     大菜布袋  
    /// </summary>
    /// <param name="ID_5"></param>
    /// <returns></returns>
    public int DaoJu_EnumIndex_To_Int(int ID_5)
    {
        // Returns -1 when no entry has that itemId. If ids repeat, the first match wins.
        int iEnumIndex = -1;

        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (ID_5 == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                iEnumIndex = GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex;
                break;
            }
        }
        return iEnumIndex;
    }

    /// <summary>
    /// 处理 物品 结算时的 金钱和 菜篮子.
    /// </summary>
    public bool AddJinBi_No_PiaoZi(Enum_ItemID id, int multiple)
    {
        // multiple scales the bag value: DaCaiBuDai is 300 gold, ZhongCaiBuDai 100, XiaoCaiBuDai
        // 50 and each coin size 1, so 3 XiaoCaiBuDai add 150. Any other id returns false so
        // callers fall through to the item array.
        switch (id)
        {
            case Enum_ItemID.DaCaiBuDai:
                attrJinBi += 300 * multiple;
                break;
            case Enum_ItemID.ZhongCaiBuDai:
                attrJinBi += 100 * multiple;
                break;
            case Enum_ItemID.XiaoCaiBuDai:
                attrJinBi += 50 * multiple;
                break;
            case Enum_ItemID.XiaoJinBi:
            case Enum_ItemID.ZhongJinBi:
            case Enum_ItemID.DaJinBi:
                attrJinBi += 1 * multiple;
                break;
            default:
                return false;
        }
        return true;
    }
    /// <summary>
    /// 处理 物品 结算时的 金钱和 菜篮子.
    /// </summary>
    private bool AddJinBi(Enum_ItemID id, int multiple)
    {
        // Same values as AddJinBi_No_PiaoZi, but routed through JinBi_Add, so gains pop up,
        // animate AnchorRT2 and raise On_JinBi_Add. A negative multiple lowers gold with no popup
        // and no floor.
        switch (id)
        {
            case Enum_ItemID.DaCaiBuDai:
                JinBi_Add(300 * multiple);
                break;
            case Enum_ItemID.ZhongCaiBuDai:
                JinBi_Add(100 * multiple);
                break;
            case Enum_ItemID.XiaoCaiBuDai:
                JinBi_Add(50 * multiple);
                break;
            case Enum_ItemID.XiaoJinBi:
            case Enum_ItemID.ZhongJinBi:
            case Enum_ItemID.DaJinBi:
                JinBi_Add(1 * multiple);
                break;
            default:
                return false;
        }
        return true;
    }


    /// <summary>
    /// Each call flushes PlayerPrefs to storage. Callers pass the already encoded value, never the
    /// plain one.
    /// </summary>
    public void Save(Enum_PlayerPrefsKey key, int num)
    {

        PlayerPrefs.SetInt(key.ToString(), num);
        PlayerPrefs.Save();

    }

    /// <summary>
    /// 存在则读取, 不存在则走默认值.
    /// </summary>
    /// <param name="key"></param>
    /// <param name="num"></param>
    private void Load(Enum_PlayerPrefsKey key, ref int num)
    {
        string strTemp = key.ToString();

        // A missing key yields Encode(0) rather than a raw 0, keeping the field in the same
        // encoded form as a loaded value.
        if (PlayerPrefs.HasKey(strTemp))
        {
            num = PlayerPrefs.GetInt(strTemp);
        }
        else
        {
            num = 0;
            num = Encode(num);
        }
    }

    /// <summary>
    /// Writes the encoded counts joined by '|', so slots a, b, c become "a|b|c", as one string
    /// under KeyItemNum. Each call rewrites the whole array, whichever item changed.
    /// </summary>
    public void SaveItemNum()
    {
        string strKeyName = Enum_PlayerPrefsKey.KeyItemNum.ToString();
        StringBuilder _builder = new StringBuilder();
        int len = arrItemNum.Length;
        for (int i = 0; i < len; i++)
        {
            _builder.Append(arrItemNum[i]);
            if (i + 1 < len)
            {
                _builder.Append('|');
            }
        }
        PlayerPrefs.SetString(strKeyName, _builder.ToString());
        PlayerPrefs.Save();
    }

    private void LoadItemNum()
    {
        string strKeyName = Enum_PlayerPrefsKey.KeyItemNum.ToString();

        // The slot count is fixed at 77. A saved string with fewer fields pads the rest with
        // Encode(0), one with more fields is cut at 77, and ids of 77 or above have no slot.
        int itemListLength = 77;

        if (PlayerPrefs.HasKey(strKeyName))
        {
            string _str = PlayerPrefs.GetString(strKeyName);
            string[] strArr = _str.Split('|');
            int strArrLength = strArr.Length;
            arrItemNum = new int[itemListLength];
            strArrLength = UnityEngine.Mathf.Min(strArrLength, itemListLength);
            for (int i = 0; i < itemListLength; i++)
            {
                // Stored fields are already encoded, so they are parsed as they are; int.Parse
                // throws on a non-numeric field.
                arrItemNum[i] = i < strArrLength ? int.Parse(strArr[i]) : Encode(0);
            }
        }
        else
        {
            arrItemNum = new int[itemListLength];

            for (int i = 0; i < itemListLength; i++)
            {
                arrItemNum[i] = 0;
                arrItemNum[i] = Encode(arrItemNum[i]);
            }
        }
    }

    /// <summary>
    /// level is the current level, and the result is the cost of the next step. Levels 5 and above
    /// return -1, and an index past 4 throws.
    /// </summary>
    public int LvevlUpJinBi(int index, int level)
    {
        if (level >= 5)
        {
            return -1;
        }

        return data_LevelUp_JinBi[index, level];
    }

    public bool GetCurrRole_JinBi(RoleData.RoleType role)
    {
        // feature serves both as the GodBLL.roleData index and as the cost table row.
        int feature = GodBLL.GetTypeName(role);

        int tempCurrLevel = GodBLL.roleData[feature].level;
        int iNeedJinBi = LvevlUpJinBi(feature, tempCurrLevel);

        // True only when the role is below levelMax, the table cost is neither 0 nor -1, and gold
        // covers it. Level 2 costs 299, so 300 gold gives true and 298 gives false.
        if (tempCurrLevel < GodBLL.roleData[feature].levelMax && iNeedJinBi != 0 && iNeedJinBi != -1)
        {
            if (attrJinBi >= iNeedJinBi)
            {
                return true;
            }
        }

        return false;
    }

    public bool GetCurrWeapon_JinBi(RoleData.RoleType role)
    {
        return false;
    }

    /// <summary>
    /// index 为 0、1 或者 2.
    /// 0: 武器
    /// 1: 护甲
    /// 2: 鞋子
    /// </summary>
    private int GetLevelWeapon(int index)
    {
        // Reads the role selected in GodBLL.roleType, not a parameter. An index other than 0, 1 or
        // 2 returns -1.
        int characterNum = (int)GodBLL.roleType;

        RoleData characterData = GodBLL.roleData[characterNum];

        switch (index)
        {
            case 0:
                return characterData.levelWeapon;
            case 1:
                return characterData.levelCamail;
            case 2:
                return characterData.levelShoes;
        }

        return -1;
    }

    private int GetLevelWeaponMaxLevel(int index)
    {
        // Same selection as GetLevelWeapon, but returns the maximum level for weapon, camail or
        // shoes, and -1 for any other index.
        int characterNum = (int)GodBLL.roleType;
        RoleData characterData = GodBLL.roleData[characterNum];

        switch (index)
        {
            case 0:
                return characterData.iLevelWeaponMax;
            case 1:
                return characterData.iLevelCamailMax;
            case 2:
                return characterData.iLevelShoesMax;
        }

        return -1;


    }

    /// <summary>
    /// hang counts only among rows whose first column equals ID, so hang 1 is the second such row.
    /// Too few matching rows throws ArgumentOutOfRangeException, and too few columns throws
    /// IndexOutOfRangeException.
    /// </summary>
    public string GetWeaponData(int ID, int hang, int lie)
    {
        return list_Weapon.FindAll(row => row[0] == ID.ToString())[hang][lie];
    }

    /// <summary>
    /// Animates the counter from the old total to the new one before the property changes, then
    /// raises On_JinBi_Add. It never refuses, so the return is always true, and a negative num
    /// simply lowers gold without a popup.
    /// </summary>
    public bool JinBi_Add(int num)
    {
        if (num > 0)
        {
            if (GameRootBLL.ins == null)
            {
                PopupLabelBLL.ShowEarnItem(Vector3.zero, "金钱", num.ToString(), "XiaoJinBi");
            }
            else
            {
                GamePopupBLL.AddEarnItemPopup("金钱", num.ToString(), "XiaoJinBi");
            }
        }

        if (AnchorRT2.ins)
        {
            AnchorRT2.ins.DrawJinBi(attrJinBi, attrJinBi + num, true, 0.5F);
        }
        attrJinBi += num;

        if (On_JinBi_Add != null)
        {
            On_JinBi_Add();
        }
        return true;
    }

    /// <summary>
    /// Returns false with no side effects when gold is short. Otherwise it shows the red loss
    /// label, animates, subtracts and raises On_JinBi_Cut. A negative num passes the check and
    /// raises gold.
    /// </summary>
    public bool JinBi_Cut(int num)
    {
        if (attrJinBi < num)
        {
            return false;
        }
        else
        {
            PopupLabelBLL.ShowLabelAndIcon(Vector3.zero, "金钱-" + num, Color.red, "XiaoJinBi");

            if (AnchorRT2.ins)
            {
                AnchorRT2.ins.DrawJinBi(attrJinBi, attrJinBi - num, true, 0.5F);
            }
            attrJinBi -= num;

            if (On_JinBi_Cut != null)
            {
                On_JinBi_Cut();
            }
            return true;
        }
    }

    /// <summary>
    /// Same check-then-subtract pattern for achievement points, but with no counter animation and
    /// no event.
    /// </summary>
    public bool ChengJiu_Cut(int num)
    {
        if (attrChengJiu < num)
        {
            return false;
        }
        else
        {
            PopupLabelBLL.ShowLabelAndIcon(Vector3.zero, "成就-" + num, Color.red, "XiaoJinBi");
            attrChengJiu -= num;
            return true;
        }
    }

    /// <summary>
    /// Rejects only negative amounts; zero passes and still shows a label.
    /// </summary>
    public bool ChengJiu_Add(int num)
    {
        if (num < 0)
        {
            return false;
        }
        else
        {
            PopupLabelBLL.ShowLabelAndIcon(Vector3.zero, "成就+" + num, Color.red, "XiaoJinBi");
            attrChengJiu += num;
            return true;
        }
    }

    #region--任务奖励------------------------------------------------
    /// <summary>
    /// Maps a five-digit table id to its Enum_ItemID and returns None when the table lacks the id.
    /// This is the same scan as DaoJu_EnumIndex_To_Int, with None as the fallback instead of -1.
    /// </summary>
    public dradevan.Item.Enum_ItemID Get_JiangLi_DaoJu(int itemId)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                return (dradevan.Item.Enum_ItemID)GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex;
            }
        }

        return dradevan.Item.Enum_ItemID.None;
    }

    /// <summary>
    /// 成就的充刻
    /// </summary>
    public int Get_JiangLi_DaoJu_ID5(Enum_ItemID itemId)
    {
        // Reverse lookup from enumIndex to the five-digit table id; 0 means no entry matched.
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if ((int)itemId == GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex)
            {
                return GodBLL.publicData.list_DaoJu_EachOf[i].itemId;
            }
        }

        return 0;
    }

    /// <summary>
    /// 成就的充刻
    /// </summary>
    public int Get_JiangLi_DaoJu_ID5_String(string itemId)
    {
        // Matches enum_name with string.Equals, which is ordinal and case-sensitive; returns 0
        // when nothing matches.
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId.Equals(GodBLL.publicData.list_DaoJu_EachOf[i].enum_name))
            {
                return GodBLL.publicData.list_DaoJu_EachOf[i].itemId;
            }
        }

        return 0;
    }

    /// <summary>
    /// 礼包中的试用权
    /// </summary>
    public void Get_JiangLi_DaoJu_Times_Level_ShiYong(int itemId, ref string type_level, ref int times)
    {
        // Leaves both ref arguments untouched when the id is absent, so callers get back whatever
        // they passed in.
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                type_level = GodBLL.publicData.list_DaoJu_EachOf[i].roleType_level;
                times = GodBLL.publicData.list_DaoJu_EachOf[i].times_shiyong;
                break;
            }
        }
    }

    /// <summary>
    /// This getter and the two icon getters below return string.Empty for an unknown id.
    /// </summary>
    public string Get_JiangLi_DaoJu_Name_CHN(int itemId)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                return (GodBLL.publicData.list_DaoJu_EachOf[i].textName);
            }
        }

        return string.Empty;
    }

    public string Get_JiangLi_DaoJu_IconName(int itemId)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                return (GodBLL.publicData.list_DaoJu_EachOf[i].iconName);
            }
        }

        return string.Empty;
    }

    public string Get_JiangLi_DaoJu_IconName_bg(int itemId)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                return (GodBLL.publicData.list_DaoJu_EachOf[i].iconName_bg);
            }
        }

        return string.Empty;
    }

    /// <summary>
    /// Returns the stored node itself, so changes made through it are visible in list_DaoJu_EachOf.
    /// Returns null for an unknown id.
    /// </summary>
    public DaoJu_Node_33 Get_DaoJu_Node(int itemId)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                return (GodBLL.publicData.list_DaoJu_EachOf[i]);
            }
        }

        return null;
    }

    /// <summary>
    /// 获取角色礼包的 种类 等级 信息
    /// </summary>
    public void Get_JiangLi_DaoJu_Num(RoleData.NSNS_FormType formType, ref int enumIndex, ref int level)
    {
        bool isHaved = false;

        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            int itemId = GodBLL.publicData.list_DaoJu_EachOf[i].itemId;
            // Only ids from 50010 to 50099 count as role packs. Their roleType_level reads
            // "form*level", so "2*3" matches form 2 and sets level 3. The first match wins; with
            // no match, both refs are set to 0.
            if (itemId >= 50010 && itemId < 50100)
            {
                string strTemp = GodBLL.publicData.list_DaoJu_EachOf[i].roleType_level;
                string[] str_4 = strTemp.Split('*');

                if ((int)formType == int.Parse(str_4[0]))
                {
                    isHaved = true;
                    enumIndex = GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex;
                    level = int.Parse(str_4[1]);
                    break;
                }
            }
        }

        if (isHaved)
        {
        }
        else
        {
            enumIndex = 0;
            level = 0;
        }
    }

    /// <summary>
    /// Returns the owned count for a five-digit table id, or 0 when the table lacks the id.
    /// </summary>
    public int Get_JiangLi_DaoJu_Num(int itemId)
    {
        int iNum = -1;
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                iNum = GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex;
                break;
            }
        }

        if (iNum == -1)
        {
            return 0;
        }
        else
        {
            return GetItemNum((Enum_ItemID)iNum);
        }
    }


    /// <summary>
    /// 清除 道具列表.
    /// </summary>
    public void ClearDaoJu_List()
    {
        // Empties the five item lists in place and keeps the list objects, so references held
        // elsewhere see the cleared contents.
        if (list_DaoJu_ShengJi != null)
        {
            list_DaoJu_ShengJi.Clear();
        }

        if (list_DaoJu_ChuShou != null)
        {
            list_DaoJu_ChuShou.Clear();
        }

        if (list_DaoJu_LiBao != null)
        {
            list_DaoJu_LiBao.Clear();
        }

        if (list_DaoJu_QiTa != null)
        {
            list_DaoJu_QiTa.Clear();
        }

        if (list_DaoJu_EachOf != null)
        {
            list_DaoJu_EachOf.Clear();
        }

    }
    #endregion

    #region 主线任务

    /// <summary>
    /// Loads the saved index, or writes 0 on first use so the key exists afterwards. IsTanHao_RenWu
    /// calls this on every check, which replaces any unsaved value of index_Mission_Main.
    /// </summary>
    public void Have_MissionMainPlayerPrefs()
    {
        if (PlayerPrefs.HasKey(key_Mission_Main))
        {
            index_Mission_Main = PlayerPrefs.GetInt(key_Mission_Main);
        }
        else
        {
            index_Mission_Main = 0;
            PlayerPrefs.SetInt(key_Mission_Main, index_Mission_Main);
            PlayerPrefs.Save();
        }

        Debug.Log("主线任务 索引 index_Mission_Main: " + index_Mission_Main);
    }

    /// <summary>
    /// Sets the field and flushes it to PlayerPrefs; the index is not checked against
    /// list_Mission_Main.Count.
    /// </summary>
    public void Save_MissionMainPlayerPrefs(int index)
    {
        index_Mission_Main = index;
        PlayerPrefs.SetInt(key_Mission_Main, index_Mission_Main);
        PlayerPrefs.Save();

        Debug.Log("主线任务 保存----索引 index_Mission_Main: " + index_Mission_Main);
    }

    public void ClearMissionMain_List()
    {
        if (list_Mission_Main != null)
        {
            list_Mission_Main.Clear();
        }
    }

    #endregion

    #region--任务--成就--------------------------------------------------------------------

    /// <summary>
    /// 清除 成就 列表.
    /// </summary>
    public void ClearMission_List()
    {
        if (list_Mission_Other != null)
        {
            list_Mission_Other.Clear();
        }
    }

    /// <summary>
    /// 清除 成就任务 中 获得了 道具 的记录.
    /// </summary>
    public void ClearMission_Other_GetItem()
    {
        if (Mission_Other_GetItem != null)
        {
            // Zeroes the counters in place rather than reallocating, so the array keeps its 77
            // slots.
            for (int i = 0; i < Mission_Other_GetItem.Length; i++)
            {
                Mission_Other_GetItem[i] = 0;
            }
        }
    }

    /// <summary>
    /// An id of -1 is ignored; any other id must lie within 0..76. Counts are short, so in the
    /// default unchecked context they wrap past 32767.
    /// </summary>
    public void Set_Mission_Other_GetItem(Enum_ItemID itemID)
    {
        if (Mission_Other_GetItem != null)
        {
            int index = (int)itemID;

            if (index == -1)
            {
                return;
            }

            Mission_Other_GetItem[index]++;
        }
    }
    /// <summary>
    /// Returns -1 both for id -1 and for a null array, so -1 never means a count.
    /// </summary>
    public int Get_Mission_Other_GetItem(Enum_ItemID itemID)
    {
        if (Mission_Other_GetItem != null)
        {
            int index = (int)itemID;

            if (index == -1)
            {
                return -1;
            }

            return Mission_Other_GetItem[index];
        }

        return -1;
    }

    public Active_Data_Node Get_Active_Data(int id_3)
    {
        for (int i = 0; i < List_Active_Data.Count; i++)
        {
            // Compares numerically: each row's first column goes through int.Parse, so "007"
            // matches 7. A non-numeric first column throws before later rows are checked.
            int id_temp = int.Parse(List_Active_Data[i].strStageStarData[0]);
            if (id_3 == id_temp)
            {
                return (List_Active_Data[i]);
            }
        }

        return null;
    }

    public void Clear_Active_Data_List()
    {
        if (List_Active_Data != null)
        {
            List_Active_Data.Clear();
        }
    }

    /// <summary>
    /// Removes the first entry equal to item; nothing happens when it is absent.
    /// </summary>
    public void Remove_Active_Data_List(Active_Data_Node item)
    {
        if (List_Active_Data != null)
        {
            List_Active_Data.Remove(item);
        }
    }

    public void Clear_Active_Data_List_Drop()
    {
        if (List_Active_Data_Drop != null)
        {
            List_Active_Data_Drop.Clear();
        }
    }

    public void Clear_Active_Data_List_ZhuanPan()
    {
        if (List_Active_Data_ZhuanPan != null)
        {
            List_Active_Data_ZhuanPan.Clear();
        }
    }

    /// <summary>
    /// Returns the first drop row whose mode equals stageMode, or null when there is none.
    /// </summary>
    public Active_Data_Node Get_Active_Drop_Data(Enum_StageMode stageMode)
    {
        if (List_Active_Data_Drop != null)
        {
            for (int i = 0; i < List_Active_Data_Drop.Count; i++)
            {
                if (List_Active_Data_Drop[i].enumActivityDropMode == stageMode)
                {
                    return List_Active_Data_Drop[i];
                }
            }
        }
        return null;
    }
    
    public void ClearStageStar_Mission_List()
    {
        if (List_JiangLi_Stage != null)
        {
            List_JiangLi_Stage.Clear();
        }
    }
    /// <summary>
    /// Unlike Get_Active_Data, this compares the first column as text, so "0101" does not match
    /// "101".
    /// </summary>
    public StageStar_Node Get_StageStar_ID4(string id4)
    {
        if (List_JiangLi_Stage != null)
        {
            for (int i = 0; i < List_JiangLi_Stage.Count; i++)
            {
                if (id4.Equals(List_JiangLi_Stage[i].strStageStarData[0]))
                {
                    return List_JiangLi_Stage[i];
                }
            }
        }
        return null;
    }
    public int Get_StageType(int id_stage)
    {
        int iType = -1;

        if (List_JiangLi_Stage != null)
        {
            StageStar_Node node = null;
            for (int i = 0; i < List_JiangLi_Stage.Count; i++)
            {
                if (id_stage.ToString().Equals(List_JiangLi_Stage[i].strStageStarData[0]))
                {
                    node = List_JiangLi_Stage[i];
                    break;
                }
            }

            if (node != null)
            {
                // Column 19 of the matching row holds the stage type. The result is -1 when no row
                // matches or the cell is not an integer, and a row with fewer than 20 columns
                // throws.
                if (!int.TryParse(node.strStageStarData[19], out iType))
                {
                    iType = -1; 
                }
            }
        }

        Debug.Log("关卡类型: " + iType);
        return iType;
    }

    /// <summary>
    /// Both values accumulate: the times key adds times, and the level key adds level, to what is
    /// already stored. A stored 2 plus times 3 saves 5. With no stored value, the argument is
    /// written as it is.
    /// </summary>
    public void Set_JiangLi_FormType(RoleData.NSNS_FormType formType, int level, int times)
    {
        string temp = Key_ShiYong_Times_ + ((int)formType);

        bool isHaved = PlayerPrefs.HasKey(temp);
        int getTimesHave = 0;
        if (isHaved)
        {
            getTimesHave = PlayerPrefs.GetInt(temp);
            getTimesHave += times;
        }
        else
        {
            getTimesHave = times;
        }

        PlayerPrefs.SetInt(temp, getTimesHave);
        PlayerPrefs.Save();

        Debug.Log(temp + "试用: " + formType + "  isHaved: " + isHaved + "-----------times: " + getTimesHave);


        //----level
        getTimesHave = 0;
        isHaved = false;
        temp = Key_ShiYong_Level_ + ((int)formType);
        isHaved = PlayerPrefs.HasKey(temp);

        if (isHaved)
        {
            getTimesHave = PlayerPrefs.GetInt(temp);
            getTimesHave += level;
        }
        else
        {
            getTimesHave = level;
        }

        PlayerPrefs.SetInt(temp, getTimesHave);
        PlayerPrefs.Save();

        Debug.Log(temp + "试用: " + formType + "  isHaved: " + isHaved + "------level: " + getTimesHave);
    }

    public string GetRoleAttr(RoleData.NSNS_FormType roleType, Enum_RoleAttrIndex index, int level = 0)
    {
        // For the four per-level columns, the cell is split on '*' and level picks a part: row 0's
        // Price_LevelUp is "1000*3000*9000*15000", so level 2 gives "9000". A level outside the
        // parts, such as 4 here or -1, logs an error and returns "10000". Other columns return the
        // whole cell and ignore level.
        if (index == Enum_RoleAttrIndex.Price_LevelUp ||
            index == Enum_RoleAttrIndex.SpeedUp_Time ||
            index == Enum_RoleAttrIndex.GoldBonus ||
            index == Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel)
        {
            string strTemp = arrRoleAttr[(int)roleType, (int)index];
            string[] strArr_1 = strTemp.Split('*');

            if (level >= 0 && level < strArr_1.Length)
            {
                return strArr_1[level];
            }
            else
            {
                Debug.LogError("冲客升级的金币数额有错误！");
                return "10000";
            }
        }
        else
        {
            return arrRoleAttr[(int)roleType, (int)index];
        }
    }
    /// <summary>
    /// ExchangeDrop must split into exactly two parts: "40019*10" gives str1 "40019" and str2 "10".
    /// Any other part count logs and leaves both refs unchanged. Other columns fill only str1.
    /// </summary>
    public void GetRoleAttr(RoleData.NSNS_FormType roleType, Enum_RoleAttrIndex index, ref string str1, ref string str2)
    {
        if (index == Enum_RoleAttrIndex.ExchangeDrop)//--兑换掉落
        {
            string strTemp = arrRoleAttr[(int)roleType, (int)index];
            string[] strArr_1 = strTemp.Split('*');
            if (strArr_1.Length != 2)
            {
                Debug.LogError("表格中存在数据错误.");
            }
            else
            {
                str1 = strArr_1[0];
                str2 = strArr_1[1];
            }
        }
        else
        {
            str1 = arrRoleAttr[(int)roleType, (int)index];
        }
    }

    /// <summary>
    /// Only four forms have a special; any other form yields None, which makes
    /// GetData_ByRoleSpecial return 0.
    /// </summary>
    public Enum_PlayerSpecial GetRoleSpecialType(RoleData.NSNS_FormType eForm)
    {
        switch (eForm)
        {
            case RoleData.NSNS_FormType.Nvchongke:
                return Enum_PlayerSpecial.Special_DoubleGold;
            case RoleData.NSNS_FormType.Dama:
                return Enum_PlayerSpecial.Special_CiTie;
            case RoleData.NSNS_FormType.Lgn:
                return Enum_PlayerSpecial.Special_CD_Reduce;
            case RoleData.NSNS_FormType.Dabai:
                return Enum_PlayerSpecial.Special_ScoreAdd;
            default:
                return Enum_PlayerSpecial.None;
        }
    }

    /// <summary>
    /// 不是当前等级的特殊数据。
    /// </summary>
    public float GetData_ByRoleSpecial(RoleData.NSNS_FormType eForm, int iLevel, Enum_PlayerSpecial eSpecial)
    {
        // iLevel is 1-based and becomes index iLevel - 1. With the cell "0*1.5*3*4.5*6", level 3
        // reads "3" and returns 3f. Level 0 gives index -1, so GetRoleAttr's fallback "10000" is
        // parsed. A mismatched eSpecial returns 0 without reading the table.
        if (eSpecial == GetRoleSpecialType(eForm))
        {
            string strData = GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel, iLevel - 1);
            // InvariantCulture makes "1.5" parse as 1.5 even where the device culture uses a comma
            // as the decimal separator.
            return float.Parse(strData, System.Globalization.CultureInfo.InvariantCulture);
        }

        return 0;
    }

    /// <summary>
    /// 当前等级的特殊数据。
    /// </summary>
    public float GetData_ByRoleSpecial(RoleData.NSNS_FormType eForm, Enum_PlayerSpecial eSpecial)
    {
        if (eSpecial == GetRoleSpecialType(eForm))
        {
            // Takes the form's current level from GodBLL.NSNS_formData, then follows the same
            // 1-based lookup as the overload above.
            int iLevel = GodBLL.NSNS_formData[(int)eForm].level;
            string strData = GetRoleAttr(eForm, PublicData.Enum_RoleAttrIndex.SpecialDescribe_DataWithLevel, iLevel - 1);
            return float.Parse(strData, System.Globalization.CultureInfo.InvariantCulture);
        }

        return 0;
    }

    /// <summary>
    /// For None and any unlisted value, only an error is logged, and the refs keep the caller's
    /// values.
    /// </summary>
    public void GetSpecialLimit(Enum_PlayerSpecial eSpecial, ref float fMin, ref float fMax)
    {
        switch (eSpecial)
        {
            case Enum_PlayerSpecial.Special_CiTie:
                fMin = 0f;
                fMax = 10;
                break;
            case Enum_PlayerSpecial.Special_DoubleGold:
                fMin = 0;
                fMax = 6;
                break;
            case Enum_PlayerSpecial.Special_DoubleEnergy:
                fMin = 0;
                fMax = 5;
                break;
            case Enum_PlayerSpecial.Special_HuDun:
                fMin = 0;
                fMax = 10;
                break;
            case Enum_PlayerSpecial.Special_BaseSpeedAdd:
                fMin = 0;
                fMax = 10;
                break;
            case Enum_PlayerSpecial.Special_CD_Reduce:
                fMin = 0;
                fMax = 5;
                break;
            case Enum_PlayerSpecial.Special_ScoreAdd:
                fMin = 0;
                fMax = 150;
                break;
            case Enum_PlayerSpecial.None:
                ConstTools.LogError("尼玛啊，这是什么错误？");
                break;
            case Enum_PlayerSpecial.Common_GoldBonus:
                fMin = 0;
                fMax = 150;
                break;
            case Enum_PlayerSpecial.Common_SpeedUp_Time:
                fMin = 2;
                fMax = 10;
                break;
            default:
                ConstTools.LogError("尼玛啊，这是什么错误？");
                break;
        }
    }

    public float GetRate_OnSpecial(Enum_PlayerSpecial eSpecial, float fData)
    {
        float fMin = 0;
        float fMax = 0;
        GetSpecialLimit(eSpecial, ref fMin, ref fMax);

        if (fData < fMin)
        {
            ConstTools.LogError("输入值超过下限");
            fData = fMin;
        }
        else if (fData > fMax)
        {
            ConstTools.LogError("输入值超过上限");
            fData = fMax;
        }

        // Maps the clamped value onto 0..1. CiTie's range is 0..10, so 4 gives 0.4 and 12 logs and
        // gives 1. Common_SpeedUp_Time's range is 2..10, so 6 gives 0.5.
        return (fData - fMin) / (fMax - fMin);

    }

    /// <summary>
    /// 成就是否 感慨号
    /// </summary>
    public bool IsTanHao_ChengJiu()
    {
        // Refreshes achievement states with CheckAllChengJiu(false) before scanning, and returns
        // true at the first entry in the Finished state.
        List<MissionCondition> tempCheck = GodBLL.missionData.listChengJiu;

        GodBLL.missionData.CheckAllChengJiu(false);

        for (int i = 0; i < GodBLL.missionData.listChengJiu.Count; i++)
        {
            if (tempCheck[i].enumChengJiuState == MissionCondition.Enum_ChengJiuState.Finished)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// 是否 包含 任务 完成
    /// </summary>
    public bool IsTanHao_RenWu()
    {
        // Current missions are checked first. Only when none is finished is the current main
        // mission judged. An index at or past list_Mission_Main.Count means no main mission is
        // left, and the result is false.
        bool isOver = false;

        GodBLL.missionData.CheckMission();

        for (int i = 0; i < GodBLL.missionData.arrCurrentMissionData.Length; i++)
        {
            if (GodBLL.missionData.arrCurrentMissionData[i].attrFinish)
            {
                isOver = true;
                break;
            }
        }

        //--如果完成了 则不用 判断 主线任务
        if (isOver)
        {
            return true;
        }

        Have_MissionMainPlayerPrefs();
        if (index_Mission_Main < GodBLL.publicData.list_Mission_Main.Count)
        {
            MissionMain_Data_Node tempNode = GodBLL.publicData.list_Mission_Main[index_Mission_Main];
            // Column 3 holds the mission type read by JudgeType, and column 2 the text template.
            int missionType = int.Parse(tempNode.strMissionMainData[3]);
            bool isOvered = false;

            string neirong = tempNode.strMissionMainData[2];

            string str_show = string.Empty;
            string label = string.Empty;
            int iNum_X = 0;
            int iNum_Y = 0;
            int iNum_Z = 0;

            GetDataMissionMain(tempNode, neirong, ref iNum_X, ref iNum_Y, ref iNum_Z, ref str_show);

            JudgeType(missionType, str_show, iNum_X, iNum_Y, iNum_Z, ref isOvered, ref label);

            isOver = isOvered;
        }

        return isOver;
    }

    /// <summary>
    /// Columns 4, 5 and 6 hold X, Y and Z, with "k" marking an unused slot. Each used value
    /// replaces every occurrence of its capital letter in the template: "X of Y" with "10" and "k"
    /// gives "10 of Y" and iNum_X 10. Unused refs keep their prior values.
    /// </summary>
    public void GetDataMissionMain(MissionMain_Data_Node mmNode, string neirong, ref int iNum_X, ref int iNum_Y, ref int iNum_Z, ref string str_show)
    {
        //--收集 x
        string strX = mmNode.strMissionMainData[4];
        if (!strX.Equals("k"))
        {
            iNum_X = int.Parse(strX);
            neirong = neirong.Replace("X", iNum_X.ToString());
        }

        //--收集 y
        string strY = mmNode.strMissionMainData[5];
        if (!strY.Equals("k"))
        {
            iNum_Y = int.Parse(strY);
            neirong = neirong.Replace("Y", iNum_Y.ToString());
        }

        //--收集 z
        string strZ = mmNode.strMissionMainData[6];
        if (!strZ.Equals("k"))
        {
            iNum_Z = int.Parse(strZ);
            neirong = neirong.Replace("Z", iNum_Z.ToString());
        }

        str_show = neirong;
    }

    /// <summary>
    /// 101 is met when stage X has a star state from 1 to 3; 102 when stage X's state equals Y
    /// exactly; 103 when the ChongKe count at level Y reaches X; 104 when the Get_XunBao_Model
    /// value reaches X. Any other type leaves isOvered false and label unchanged.
    /// </summary>
    public void JudgeType(int missionType, string str_show, int iNum_X, int iNum_Y, int iNum_Z, ref bool isOvered, ref string label)
    {
        isOvered = false;
        switch (missionType)
        {
            case 101:
                //通关
                int tempStateX0 = GodBLL.ins.GetPrefab_StageStar(iNum_X);

                if (tempStateX0 >= 1 && tempStateX0 <= 3)
                {
                    isOvered = true;
                }

                label = str_show;
                break;
            case 102:
                int tempStateX = GodBLL.ins.GetPrefab_StageStar(iNum_X);
                if (tempStateX == iNum_Y)
                {
                    isOvered = true;

                }

                label = str_show;
                break;
            case 103:
                //培训
                int iNum = GodBLL.GetChongkeNum_OnLevel(iNum_Y);
                if (iNum >= iNum_X)
                {
                    isOvered = true;
                }

                label = str_show;
                break;
            case 104:
                //炒股
                int stockNum = GodBLL.ins.Get_XunBao_Model();
                if (stockNum >= iNum_X)
                {
                    isOvered = true;
                }

                label = string.Empty;
                if (isOvered)
                {
                    // Progress label for type 104: 3 of 5 shows 3 in red and /5 in yellow, while 5
                    // of 5 shows everything in yellow. The color tags come from ConstValue.
                    label = str_show + " " + ConstValue.strColor_yellow + stockNum + "/" + iNum_X + "[-]";
                }
                else
                {
                    label = str_show + " " + ConstValue.strColor_red + stockNum + "[-]" + ConstValue.strColor_yellow + "/" + iNum_X + "[-]";
                }

                break;
        }
    }

    /// <summary>
    /// 每日 推送
    /// </summary>
    public void Click_LiBao_Push(Read_Data_33.Enum_ID_LiBao ID)
    {
        // Spawns a new gift-pack view on every call, places it locally at (-6000, 6000, 0) and
        // marks it as a single view. Nothing is returned; Click_LiBao_Push_2 does the same and
        // returns the script, or null when the prefab did not spawn.
        Transform liBaoRoot = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (liBaoRoot)
        {
            liBaoRoot.localPosition = new Vector3(-6000, 6000, 0);
            new_LiBaoView_CS script = liBaoRoot.GetComponent<new_LiBaoView_CS>();
            script.InitLiBaoView((int)ID);
            script.isOneView = true;
        }
    }
    /// <summary>
    /// 每日 推送
    /// </summary>
    public new_LiBaoView_CS Click_LiBao_Push_2(Read_Data_33.Enum_ID_LiBao ID)
    {
        Transform liBaoRoot = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (liBaoRoot)
        {
            liBaoRoot.localPosition = new Vector3(-6000, 6000, 0);
            new_LiBaoView_CS script = liBaoRoot.GetComponent<new_LiBaoView_CS>();
            script.InitLiBaoView((int)ID);
            script.isOneView = true;

            return script;
        }
        return null;
    }


    /// <summary>
    /// 道具界面是否 感慨号
    /// </summary>
    public bool IsTanHao_DaoJu()
    {
        // Each item's level is stored as a string under ConstValue.keyLV plus its table id and
        // defaults to 1. Items at DaoJuUiRoot.levelFinal are skipped; the rest compare
        // jinbi_up[level - 1] with gold, so level 2 reads jinbi_up[1]. Returns true at the first
        // affordable upgrade.
        for (int i = 0; i < list_DaoJu_ShengJi.Count; i++)
        {
            //---默认为 1 级.
            int _itemID_5 = list_DaoJu_ShengJi[i].itemId;
            int curLvl = 1;
            string _iKeyLv = ConstValue.keyLV + _itemID_5;
            if (PlayerPrefs.HasKey(_iKeyLv))
            {
                curLvl = int.Parse(PlayerPrefs.GetString(_iKeyLv));
            }
            if (curLvl == DaoJuUiRoot.levelFinal)
            {
                continue;
            }
            if (list_DaoJu_ShengJi[i].jinbi_up[curLvl - 1] <= attrJinBi)
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// 寻宝界面，开启50-60
    /// </summary>
    public void XunBao_Model_Open()
    {
        // Picks the stages whose id text has exactly four characters and sets XunBao_<id> to 2 for
        // each, flushing PlayerPrefs inside the loop.
        for (int i = 0; i < List_JiangLi_Stage.Count; i++)
        {
            if (List_JiangLi_Stage[i].strStageStarData[0].Length == 4)
            {
                int id4 = int.Parse(List_JiangLi_Stage[i].strStageStarData[0]);

                string key_xunBao = Enum_PlayerPrefsKey.XunBao_.ToString() + id4;
                PlayerPrefs.SetInt(key_xunBao, 2);

                PlayerPrefs.Save();
            }
        }
    }
    #endregion

    #region //-----------------------------------------------------------------礼包新添加 33

    /// <summary>
    /// The enum value doubles as the pack's table itemId. A pack missing from list_DaoJu_LiBao logs
    /// an error and grants nothing. Otherwise LiBao_Read_Save grants it, tagged with
    /// BonusSource.兑换码, which also reports one use of the pack.
    /// </summary>
    public void LiBao_LingQu(Read_Data_33.Enum_ID_LiBao ID_LiBao)
    {
        int itemId_5 = (int)ID_LiBao;

        DaoJu_Node_33 dNode = null;
        foreach (DaoJu_Node_33 curNode in GodBLL.publicData.list_DaoJu_LiBao)
        {
            if (curNode.itemId == itemId_5)
            {
                dNode = curNode;
                break;
            }
        }

        if (dNode == null)
        {
            Debug.LogError(itemId_5 + " 加载 礼包 错误!!  " + itemId_5);
            return;
        }

        LiBao_Read_Save(dNode, BonusSource.兑换码);
    }

    public void DuiHuanMa_LingQu(Enum_ActivationSequenceType eASType)
    {
        Read_Data_33.Enum_ID_LiBao ID_LiBao = Read_Data_33.Enum_ID_LiBao.None;

        // Each code type maps to one pack. An unmapped type logs an error, keeps None and still
        // calls LiBao_LingQu, which logs again and returns if no pack has None's id.
        switch (eASType)
        {
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_XinShou_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.新手兑换礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_AnHuiTai_1:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.安徽台独家礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_360_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.独家预约礼包_360;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BuChang_A_100:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.补偿礼包A;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BuChang_B_100:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.补偿礼包B;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BuChang_C_100:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.补偿礼包C;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BuChang_D_100:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.补偿礼包D;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BuChang_E_100:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.补偿礼包E;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_Super360_10000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.超值礼包_360;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_ChaoZhi_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.超值礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_TuHao_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.土豪礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_TeQuan_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.特权礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_ShuangKuai_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.爽快礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_KuaiGan_30000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.快感礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_360NewPlayer_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.新手礼包_360;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_360Only_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.独家礼包_360;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_ErTongJie_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.儿童节礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_DuanWuJie_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.端午节礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_KaiJu_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.开局礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_BinFen_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.缤纷礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_XiaRi_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.夏日礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_KaiXin_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.开心礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_HuanLe_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.欢乐礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_HuanXiang_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.欢享礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_JiSu_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.极速礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_ChongCi_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.冲刺礼包;
                break;
            case Enum_ActivationSequenceType.ASType_NSNSDuiHuan_KuangBiao_50000:
                ID_LiBao = Read_Data_33.Enum_ID_LiBao.狂飙礼包;
                break;
            default:
                ConstTools.LogError("yanzhongcuowu");
                break;
        }

        LiBao_LingQu(ID_LiBao);
    }
    /// <summary>
    /// 点击心形礼包
    /// </summary>
    /// <param name="ID_LiBao"></param>
    public void LiBao_PiaoZi(Read_Data_33.Enum_ID_LiBao ID_LiBao)
    {
        // Shows one popup per pack entry without granting anything; LiBao_Read_Save_No_PiaoZi is
        // the opposite, granting without popups.
        int itemId_5 = (int)ID_LiBao;

        DaoJu_Node_33 dNode = null;
        foreach (DaoJu_Node_33 curNode in GodBLL.publicData.list_DaoJu_LiBao)
        {
            if (curNode.itemId == itemId_5)
            {
                dNode = curNode;
                break;
            }
        }

        if (dNode == null)
        {
            Debug.LogError(itemId_5 + " 加载 礼包 错误!!  " + itemId_5);
            return;
        }

        for (int i = 0; i < dNode.id_libao.Length; i++)
        {
            // An enum_libao of 999 marks a role unlock, and in that case num_libao holds the
            // NSNS_FormType value instead of a count.
            int _count = dNode.num_libao[i];

            //--预留 解锁不同时间按钮 与 角色.
            if (dNode.enum_libao[i] == 999)
            {
                string role_name_other = GetRoleAttr((RoleData.NSNS_FormType)_count, Enum_RoleAttrIndex.Name, 0);
                PopupLabelBLL.ShowLabel(Vector3.zero, "解锁:" + role_name_other, Color.yellow);
            }
            else
            {
                Enum_ItemID item = (Enum_ItemID)dNode.enum_libao[i];
                PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(item), _count.ToString(), ConstValue.GetPngNameItem(item));
            }
        }
    }

    /// <summary>
    /// Grants without any display: items go through ChangeItemNum_No_PiaoZi, and role entries
    /// unlock with no label. Each item entry is reported through CountTools, coins by UM_EarnCoin
    /// and every other item by UM_OtherJiangLi.
    /// </summary>
    public void LiBao_Read_Save_No_PiaoZi(Read_Data_33.Enum_ID_LiBao ID_LiBao, BonusSource getType)
    {
        int itemId_5 = (int)ID_LiBao;

        DaoJu_Node_33 dNode = null;
        foreach (DaoJu_Node_33 curNode in GodBLL.publicData.list_DaoJu_LiBao)
        {
            if (curNode.itemId == itemId_5)
            {
                dNode = curNode;
                break;
            }
        }

        if (dNode == null)
        {
            Debug.LogError(itemId_5 + " 加载 礼包 错误!!  " + itemId_5);
            return;
        }

        // Only packs from a redeem code or the wheel report the pack itself as used once.
        if (getType == BonusSource.兑换码 || getType == BonusSource.转盘抽奖)
        {
            //大礼包 count 为 消耗品 必然为 拥有状态 按点击使用次数 +1.
            CountTools.UM_UseItem((Enum_ItemID)dNode.enumIndex, 1, 0);
        }

        for (int i = 0; i < dNode.id_libao.Length; i++)
        {
            int _count = dNode.num_libao[i];

            //--预留 解锁不同时间按钮 与 角色.
            if (dNode.enum_libao[i] == 999)
            {
                RoleData.NSNS_FormType formTtype = (RoleData.NSNS_FormType)_count;

                string role_name_other = GetRoleAttr(formTtype, Enum_RoleAttrIndex.Name, 0);
                GodBLL.ins.UnlockTheRole(formTtype);
            }
            else
            {
                Enum_ItemID item = (Enum_ItemID)dNode.enum_libao[i];

                ChangeItemNum_No_PiaoZi(item, _count);

                //--统计
                if (item == Enum_ItemID.XiaoJinBi ||
                    item == Enum_ItemID.ZhongJinBi ||
                    item == Enum_ItemID.DaJinBi)
                {
                    CountTools.UM_EarnCoin(_count, BonusSource.礼包奖励);
                }
                else
                {
                    CountTools.UM_OtherJiangLi(item, _count, 0, BonusSource.礼包奖励);
                }
            }
        }
    }

    /// <summary>
    /// Grants with popups. A role entry unlocks and shows a label, through PopupLabelBLL outside a
    /// game scene or GamePopupBLL inside one. XiaoJinBi goes straight to JinBi_Add with the count
    /// as gold. Other items go through ChangeItemNum, where coin sizes and coin bags turn into gold
    /// by their multipliers.
    /// </summary>
    public void LiBao_Read_Save(DaoJu_Node_33 node33, BonusSource getType)
    {
        if (getType == BonusSource.兑换码 || getType == BonusSource.转盘抽奖)
        {
            //大礼包 count 为 消耗品 必然为 拥有状态 按点击使用次数 +1.
            CountTools.UM_UseItem((Enum_ItemID)node33.enumIndex, 1, 0);
        }

        for (int i = 0; i < node33.id_libao.Length; i++)
        {
            int _count = node33.num_libao[i];

            //--预留 解锁不同时间按钮 与 角色.
            if (node33.enum_libao[i] == 999)
            {
                RoleData.NSNS_FormType formTtype = (RoleData.NSNS_FormType)_count;

                string role_name_other = GetRoleAttr(formTtype, Enum_RoleAttrIndex.Name, 0);
                GodBLL.ins.UnlockTheRole(formTtype);

                if (GameRootBLL.ins == null)
                {
                    PopupLabelBLL.ShowLabel(Vector3.zero, "解锁:" + role_name_other, Color.yellow);
                }
                else
                {
                    GamePopupBLL.AddMissionFinishPopup("解锁:" + role_name_other, string.Empty);
                }
            }
            else
            {
                Enum_ItemID item = (Enum_ItemID)node33.enum_libao[i];

                if (item.Equals(Enum_ItemID.XiaoJinBi))
                {
                    JinBi_Add(_count);
                }
                else
                {
                    ChangeItemNum(item, _count);

                    //--统计
                    if (item == Enum_ItemID.XiaoJinBi ||
                        item == Enum_ItemID.ZhongJinBi ||
                        item == Enum_ItemID.DaJinBi)
                    {
                        CountTools.UM_EarnCoin(_count, BonusSource.礼包奖励);
                    }
                    else
                    {
                        CountTools.UM_OtherJiangLi(item, _count, 0, BonusSource.礼包奖励);
                    }
                }
            }
        }
    }

    #endregion

    /// <summary>
    /// Covers the same four forms as GetRoleSpecialType; any other form logs an error and yields
    /// None.
    /// </summary>
    public static Enum_SoundEffect GetRoleSound(RoleData.NSNS_FormType eForm)
    {
        switch (eForm)
        {
            case RoleData.NSNS_FormType.Nvchongke:
                return Enum_SoundEffect.Sound_Role_01LiJiaoLian;
            case RoleData.NSNS_FormType.Dama:
                return Enum_SoundEffect.Sound_Role_02GuangChangWu;
            case RoleData.NSNS_FormType.Lgn:
                return Enum_SoundEffect.Sound_Role_03LiGongNan;
            case RoleData.NSNS_FormType.Dabai:
                return Enum_SoundEffect.Sound_Role_04DaBai;
            default:
                ConstTools.LogError("严重错误");
                return Enum_SoundEffect.None;
        }
    }



    /// <summary>
    /// 活动 单词收集 每个数量
    /// </summary>
    public int Activity_GetWordNum(string wordID)
    {
        // Appending the enum writes its name, so the key is "Key_Activity_Word_" followed by
        // wordID. An absent key reads as 0.
        StringBuilder builder = new StringBuilder();

        builder.Append(Enum_PlayerPrefsKey.Key_Activity_Word_);
        builder.Append(wordID);

        string key = builder.ToString();

        if (PlayerPrefs.HasKey(key))
        {
            int num = PlayerPrefs.GetInt(key);

            return num;
        }

        return 0;
    }

    public void Activity_ChangeWordNum(string wordID, int delta)
    {
        StringBuilder builder = new StringBuilder();

        builder.Append(Enum_PlayerPrefsKey.Key_Activity_Word_);
        builder.Append(wordID);

        string key = builder.ToString();


        int num = 0;
        if (PlayerPrefs.HasKey(key))
        {
            num = PlayerPrefs.GetInt(key);
        }
        num += delta;

        // Counts never drop below 0: a stored 2 with delta -5 saves 0.
        num = Mathf.Max(0, num);

        PlayerPrefs.SetInt(key, num);
        PlayerPrefs.Save();
    }
}

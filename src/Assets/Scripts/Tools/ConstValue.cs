/*
 * Static store of game constants, stage tables, screen-to-screen flags and text tables, most of
 * them public mutable statics that keep their values for the whole session. Two tables are
 * computed: arrRoadGroup by BuildRoadGroup from Enum_RoadGroupName names, and the item lookups at
 * the end index Text's item columns by Enum_ItemID. Stage mode changes only through SetStageMode,
 * and a value set with SetTempValue is consumed by the first GetTempValue call.
 */
using System;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Road;

namespace dradevan.Tools
{
    /// <summary>
    /// 游戏常量、数据表和各界面之间传递的标志
    /// </summary>
    public class ConstValue
    {
        //---------- 颜色 (NGUI) ----------
        public const string strColor_white = "[ffffff]";
        /// <summary>
        /// NGUI treats a bracketed RRGGBB code inside label text as a color change.
        /// </summary>
        public const string strColor_red = "[ff0000]";
        public const string strColor_green = "[00ff00]";
        public const string strColor_yellow = "[ffff00]";

        //---------- 存档 key ----------
        public const string strKey = "KeyGameInstalled";
        public const string keyID = "KeyDaoJuID_";
        public const string keyLV = "KeyDaoJuLV_";

        //---------- 关卡 ----------
        public const int iStageCount = 24;
        /// <summary>
        /// 1-based, while the per-stage arrays below run from 0 to iStageCount - 1.
        /// </summary>
        public static int iStageIndex = 1;          // 当前选择的关卡 1~24
        public static int iStageIndexMax = 1;       // 已开启的最大关卡
        public static int iStageFinished = -1;      // 刚刚结束的关卡
        public static int starGetAll;               // 得到的总星数
        /// <summary>
        /// Every per-stage array is sized by iStageCount; arrStageStar keeps three star flags for
        /// each stage.
        /// </summary>
        public static Enum_StageState[] arrStageState = new Enum_StageState[iStageCount];
        public static bool[,] arrStageStar = new bool[iStageCount, 3];
        public static bool[] arrNewStars = new bool[iStageCount];
        // 每关需要的星数
        public static int[] iStarStage_XianZhi = new int[] { 0, 0, 2, 4, 6, 9, 12, 15, 18, 21, 24, 27, 30, 33, 36, 39, 42, 45, 48, 51, 54, 57, 60, 63 };
        // 关卡号#解锁需要的星数
        public static string strUnlockStageStar = "4#6,8#15,12#24,16#36,20#48,24#60";
        /// <summary>
        /// Twenty-four entries, one per stage in order.
        /// </summary>
        public static byte[] arrStageIconType = new byte[] { 1, 1, 2, 1, 2, 3, 1, 2, 2, 3, 1, 4, 1, 2, 3, 2, 3, 4, 2, 3, 3, 4, 3, 4 };
        /// <summary>
        /// Values run 0 to 3, one per arrStrBG name, with six consecutive stages sharing each
        /// value.
        /// </summary>
        public static int[] arrBackgroundType = new int[] { 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 1, 1, 2, 2, 2, 2, 2, 2, 3, 3, 3, 3, 3, 3 };
        public static string[] arrStrBG = new string[] { "SelectStage_bg_0", "SelectStage_bg_1", "SelectStage_bg_2", "SelectStage_bg_3" };

        /// <summary>
        /// Private so that only SetStageMode can change it; attrStageMode is the read-only view.
        /// </summary>
        private static Enum_StageMode stageMode = Enum_StageMode.普通关卡;
        public static Enum_StageMode attrStageMode { get { return stageMode; } }
        public static Enum_StageMode enumLoadStageMode = Enum_StageMode.普通关卡;
        public static string strStageID_XunBao = string.Empty;
        public static int iStageMaxID_XunBao = 1003;      // 最后一个寻宝关卡 (StageStar 表的 4 位 ID)
        public static int[] iStageJiangLi_XunBao = new int[4];  // 道具 数量 道具 数量
        public static int iPingZhengNum;            // 关卡凭证

        public static void SetStageMode(Enum_StageMode mode)
        {
            stageMode = mode;
        }

        //---------- 游戏中的标志 ----------
        public static bool isEditorModel;
        public static bool isTestStage;
        public static bool isEndless;
        public static bool isInGame;
        public static bool isInStage;
        public static bool isTeachModel;
        public static bool isUITeachModel;
        public static bool isHideUI;
        /// <summary>
        /// The only flag in this group that starts true; every other bool here starts false.
        /// </summary>
        public static bool isScreenTouch = true;
        public static bool isReviveState;
        public static bool isYuanDiFuHuo;
        public static bool isWinOrFail;
        public static bool isMiddle;
        public static bool isAccountBack;
        public static bool isMenuEnterLess;
        public static bool isPlaySelectStage;
        public static bool isButtonCS;
        public static bool isActive_PiaoZi;
        public static bool isGongGao;
        public static bool isGeted;
        public static bool isFirstLogin;
        public static int iMainMenu;
        public static int iSelectRoleState;
        public static int iZhuangBeiState;
        public static int iDaoJuState;
        public static int iDistance;
        public static int iHpCurr;
        public static int timeGame;
        public static bool[] jumpMissionOrder = new bool[10];
        public static int numGroup = 5;             // 道具每组的个数
        /// <summary>
        /// Captured once when the class is first initialized; reading it later does not refresh the
        /// time.
        /// </summary>
        public static DateTime dateTimeGame = DateTime.Now;
        public static int AddDays = 1;

        public static string strPlayerName = string.Empty;
        /// <summary>
        /// Read-only view; strPlayerName itself stays publicly writable.
        /// </summary>
        public static string playerName { get { return strPlayerName; } }

        //---------- 临时数据 ----------
        public enum TempKeys
        {
            StageName,
        }
        private static Dictionary<TempKeys, string> tableTemp = new Dictionary<TempKeys, string>();

        public static void SetTempValue(TempKeys key, string value)
        {
            // The indexer replaces any earlier value for the key instead of throwing like Add.
            tableTemp[key] = value;
        }

        // 取出临时数据, 取一次就清掉 (没有时为 null)
        public static string GetTempValue(TempKeys key)
        {
            string value;
            // Remove with an out value fetches and deletes in one step; for a missing key it
            // returns false and sets value to null.
            tableTemp.Remove(key, out value);
            return value;
        }

        //---------- 角色 ----------
        public static string[,] str_changeRole = new string[,]
        {
            { "切换男神", "切换女神" },
            { "男神", "女神" },
            { "head_Yusheng", "head_Wanglele" },
        };
        /// <summary>
        /// Six entries, matching the six rows of strRoleText.
        /// </summary>
        public static string[] strRoleLevelupText = new string[]
        {
            "火炎神升级成功", "光辉神升级成功", "陀神升级成功", "水神升级成功", "天神升级成功", "辉煌帝升级成功",
        };
        /// <summary>
        /// Rows are attributes and columns are levels 1 to 5, six rows by five.
        /// </summary>
        public static string[,] strRoleText = new string[,]
        {
            { "攻击+1", "攻击+2", "攻击+3", "攻击+4", "攻击+5" },
            { "速度+1", "速度+2", "速度+3", "速度+4", "速度+5" },
            { "生命+1", "生命+2", "生命+3", "生命+4", "生命+5" },
            { "能量+1", "能量+2", "能量+3", "能量+4", "能量+5" },
            { "技能+1", "技能+2", "技能+3", "技能+4", "技能+5" },
            { "金币+1", "金币+2", "金币+3", "金币+4", "金币+5" },
        };
        // 每个角色敌人之间的距离
        public static float[,] arrEnemySpace = new float[,]
        {
            { 30, 35, 40, 35 },
            { 30, 35, 40, 35 },
            { 28, 32, 36, 32 },
            { 28, 32, 36, 32 },
            { 26, 30, 34, 30 },
            { 26, 30, 34, 30 },
        };

        //---------- 道路 ----------
        public static Enum_ItemID[] arrDropItems = new Enum_ItemID[]
        {
            Enum_ItemID.CiTie, Enum_ItemID.WuDi, Enum_ItemID.DoubleEnergy, Enum_ItemID.JinBiShuangBei, Enum_ItemID.AddSpeed, Enum_ItemID.FenSiSuiPian,
        };
        // 无尽模式的环境次序: 从城市开始 (天空盒 CitySunny), 打完 Boss 过渡到水路 (RoadManager 的过渡路段只有城市/水路)
        public static Enum_RoadEnvironment[,] arrRoadEnvironment = new Enum_RoadEnvironment[,]
        {
            { Enum_RoadEnvironment.City, Enum_RoadEnvironment.Water },
        };
        // 每个路段组(Enum_RoadGroupName)依次用到的路; 过渡组先是过渡路, 再是要去的环境的路
        public static Enum_RoadPrefabName[,] arrRoadGroup = BuildRoadGroup();

        /// <summary>
        /// Example: GuoDu_City2Water ends with '2Water', gets the water row, then its first column
        /// becomes the transition road, giving transition, Water02, Water03, Water04;
        /// GuoDu_Water2City matches neither test, so it becomes transition, City02, City03, City01.
        /// </summary>
        private static Enum_RoadPrefabName[,] BuildRoadGroup()
        {
            // Straight01 is repeated so both lists have four entries; water must be at least as
            // long as city, which sets the column count.
            Enum_RoadPrefabName[] city = { Enum_RoadPrefabName.Road_City_Straight01, Enum_RoadPrefabName.Road_City_Straight02, Enum_RoadPrefabName.Road_City_Straight03, Enum_RoadPrefabName.Road_City_Straight01 };
            Enum_RoadPrefabName[] water = { Enum_RoadPrefabName.Road_Water_Straight01, Enum_RoadPrefabName.Road_Water_Straight02, Enum_RoadPrefabName.Road_Water_Straight03, Enum_RoadPrefabName.Road_Water_Straight04 };
            // GetNames lists members in value order, so row i matches (int)Enum_RoadGroupName only
            // while its values run 0, 1, 2 and so on without gaps.
            string[] names = Enum.GetNames(typeof(Enum_RoadGroupName));
            Enum_RoadPrefabName[,] arr = new Enum_RoadPrefabName[names.Length, city.Length];
            for (int i = 0; i < names.Length; i++)
            {
                for (int j = 0; j < city.Length; j++)
                {
                    arr[i, j] = names[i].StartsWith("Water") || names[i].EndsWith("2Water") ? water[j] : city[j];
                }
            }
            // These overwrites come after the fill so the transition road always leads its group.
            arr[(int)Enum_RoadGroupName.GuoDu_City2Water, 0] = Enum_RoadPrefabName.Road_GuoDu_city2Water;
            arr[(int)Enum_RoadGroupName.GuoDu_Water2City, 0] = Enum_RoadPrefabName.Road_GuoDu_water2City;
            return arr;
        }

        // 渲染设置(Enum_RenderSetting)：环境光rgb, 雾开关, 雾rgb, 雾近, 雾远, 灯光rgb, 灯光强度*100
        public static int[,] arrRenderSetting = new int[,]
        {
            { 180, 180, 180, 0, 200, 200, 200, 50, 300, 255, 255, 255, 50 },   // SelectHero
            { 120, 120, 130, 1, 150, 160, 170, 50, 300, 220, 220, 230, 40 },   // CityCloudy
            { 130, 130, 120, 1, 160, 170, 150, 50, 300, 230, 230, 210, 40 },   // VillageCloudy
            { 100, 80, 160, 1, 90, 60, 160, 30, 200, 200, 160, 255, 60 },      // HuanJing
            { 200, 200, 200, 0, 200, 200, 200, 50, 300, 255, 255, 255, 50 },   // SelectStage
            { 170, 170, 160, 1, 200, 210, 230, 60, 350, 255, 245, 220, 60 },   // CitySunny
            { 170, 170, 160, 1, 200, 210, 230, 60, 350, 255, 245, 220, 60 },   // NSNS_Sunny
        };

        //---------- 道具文字 ----------
        public static string GetNameItem(Enum_ItemID id)
        {
            // Indexes the Text column by the enum's int value; an id outside 0 to
            // Enum_ItemID.EnumLength - 1 throws IndexOutOfRangeException.
            return Text.arrItemName[(int)id];
        }

        public static string GetPngNameItem(Enum_ItemID id)
        {
            return Text.arrItemIconName[(int)id];
        }

        public static string GetItemMiaoShu(Enum_ItemID id)
        {
            return Text.arrItemMiaoShu[(int)id];
        }
    }
}

/*
 * Holds the game-wide state on one persistent object and switches between views. Awake stores the
 * instance and keeps it across scene loads. Startup is split into InitAwake (frame rate, object
 * pools, UI root, helper components, saved quality), InitStart (save data from PlayerPrefs, stage
 * states, star totals), the LoadRes_* preloads and StartGame, which opens the main menu. Most save
 * data sits in static fields and in PlayerPrefs keys built from enum names, often with a stage
 * number or ID appended. View changes go through LeaveGame and ClearUI, which reset pause flags
 * and time scale and destroy the game root and the UI pool's children before a new root prefab is
 * created.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using PathologicalGames;
using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// 上帝：整个游戏期间一直存在的全局对象。
/// 保存存档数据和当前状态，负责启动加载和各界面之间的跳转。
/// </summary>
public class GodBLL : MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Static helpers such as GoToSelectStageUI, and Read_Data_33 when it opens
    /// activities, reach the instance through this field, so they need Awake to have run first.
    /// </summary>
    public static GodBLL ins;

    public enum Enum_MissionType_Load
    {
        日常任务,
        成就,
    }

    //---------- 存档数据 ----------
    public static PublicData publicData;
    /// <summary>
    /// One entry per RoleType, indexed by the enum value and filled in InitStart.
    /// </summary>
    public static RoleData[] roleData;
    /// <summary>
    /// One entry per NSNS_FormType. Each slot holds the same object as the roleData entry with the
    /// same index, not a separate copy, so a level change made through either array is seen by
    /// both.
    /// </summary>
    public static RoleData[] NSNS_formData;
    public static MissionData missionData;
    /// <summary>
    /// Created when the type loads and reset again in InitStart.
    /// </summary>
    public static EndlessData curEndlessData = new EndlessData();

    //---------- 当前状态 ----------
    public static Enum_GameState gameState = Enum_GameState.Game_Running;
    public static bool isPause;
    public static bool isForcePause;
    public static bool isPauseGlobal;
    public static bool isGameStartView;
    public static bool showQuitMessage;
    public static bool isNotClick;
    public static bool isShowActive;
    public static bool isShowPrice = true;
    /// <summary>
    /// 为true时，第一次进入主界面也播放Logo的过渡（见LogoBLL）
    /// </summary>
    public static bool isLogoAction;

    public static RoleData.RoleType roleType = RoleData.RoleType.HuoYanShen;
    public static RoleData.RoleType roleTypeInGame = RoleData.RoleType.HuoYanShen;
    public static RoleData.NSNS_RoleType roleType_NSNS = RoleData.NSNS_RoleType.Yusheng;
    /// <summary>
    /// EnumLength is the "no form selected" value. It is also the fallback when no form has been
    /// saved, and the form helpers below test for it before indexing NSNS_formData.
    /// </summary>
    public static RoleData.NSNS_FormType formType_NSNS = RoleData.NSNS_FormType.EnumLength;
    public static Enum_viewButtom viewButtom = Enum_viewButtom.DouShi;
    public static Enum_viewButtom viewButtom_old = Enum_viewButtom.DouShi;

    public static int HighMeter;        // 无尽模式最远距离
    public static bool isHighMeter;     // 本局是否破纪录
    public static int iMingCi;          // 排行榜名次
    public static int LoginDaysTotal;   // 累计登录天数

    /// <summary>
    /// Backing field for quality. InitAwake writes the saved value here directly, bypassing the
    /// setter, so loading does not save the value again.
    /// </summary>
    private static Enum_Quality eQuality = Enum_Quality.Medium;
    public static Enum_Quality quality
    {
        get { return eQuality; }
        // Each assignment persists the new quality under KeyQuality, so the choice survives a
        // restart.
        set
        {
            eQuality = value;
            ConstTools.SetPlayerPrefsState(Enum_PlayerPrefsKey.KeyQuality.ToString(), (int)value);
        }
    }

    /// <summary>
    /// Static cache of item groups keyed by file name. It outlives scene loads, so groups are reset
    /// with ResetItemGroupDataState rather than rebuilt.
    /// </summary>
    private static Dictionary<string, ItemGroupData> tableItemGroupData = new Dictionary<string, ItemGroupData>();

    //---------- 界面 ----------
    [NonSerialized] public GameObject objUi;
    [NonSerialized] public GameObject objGameMainRoot;
    [NonSerialized] public AnchorLT2 anchorLT;
    [NonSerialized] public AnchorRT2 anchorRT;
    public UIFont font;
    /// <summary>
    /// OpenActive appends the ID of each activity whose time has not run out. Repeated calls for
    /// the same row are not filtered out.
    /// </summary>
    public List<int> List_Active_ser = new List<int>();   // 服务器开放的活动
    public int iTypeEnterView;
    /// <summary>
    /// Default of 3, used by InitStart as the fallback when nothing is saved.
    /// </summary>
    public int iPaiHangBangTimes = 3;
    public bool isShowMeter = true;
    public bool isShowLogoView;
    public bool isDoubleSpeed;
    public Enum_MissionType_Load enum_MissionType_Load = Enum_MissionType_Load.日常任务;

    public delegate void Dele_OneKeyFull(RoleData.NSNS_FormType eForm, int iLevel);
    /// <summary>
    /// Invoked after a successful one-key upgrade with the form and its new level. It is null when
    /// nothing has subscribed.
    /// </summary>
    public Dele_OneKeyFull OnOneKeyFull_ChongKe;

    private ObjectManager objManager;
    /// <summary>
    /// Keeps the preloaded prefabs referenced while this object lives.
    /// </summary>
    private List<UnityEngine.Object> lstRes = new List<UnityEngine.Object>();
    /// <summary>
    /// Prefix of the unlock keys. Only the presence of the key is checked, never its value.
    /// </summary>
    private const string strUnlock = "Unlock_";
    private const string strUIRoot = "UI";

    /// <summary>
    /// 底部按钮栏（界面上没有时为null）
    /// </summary>
    public Button_CS button_cs
    {
        // Searches the scene on every read, so callers in hot code should keep the result.
        get { return FindObjectOfType<Button_CS>(); }
    }

    void Awake()
    {
        ins = this;
        // Keeps this object, and the components and pools parented to it, alive across scene
        // changes.
        DontDestroyOnLoad(gameObject);
    }

    #region 启动
    /// <summary>
    /// 加载第10%：对象池和UI根节点
    /// </summary>
    public void InitAwake()
    {
        // Requests 60 frames per second.
        Application.targetFrameRate = 60;
        objManager = new ObjectManager();
        // Creates one pool per name in Enum_PoolName, each parented to this transform.
        foreach (string strPool in Enum.GetNames(typeof(Enum_PoolName)))
        {
            objManager.CreatePool(strPool, transform, Vector3.zero);
        }
        // The UI pool's group becomes objUi. ClearUI_NoAll empties this node when views change.
        objUi = PoolManager.Pools[Enum_PoolName.UI.ToString()].group.gameObject;
        objUi.name = strUIRoot;
        PoolManager.Pools[Enum_PoolName.God.ToString()].group.name = Enum_PoolName.God.ToString();
        // These helpers are added to the persistent object, so they survive scene loads along with
        // it.
        gameObject.AddComponent<EffectManager>();
        gameObject.AddComponent<SoundManager>(); // 场景里和 GodBLL 一起的声音管理
        gameObject.AddComponent<TimeCounter>(); // 计时器 (netConnectPauseView.hid 等)
        gameObject.AddComponent<Times_CS>(); // 关卡的游戏时间 (Times_CS.ins)

        string strKey = Enum_PlayerPrefsKey.KeyQuality.ToString();
        // The Medium default stays in place unless a quality value has been saved.
        if (PlayerPrefs.HasKey(strKey))
        {
            eQuality = (Enum_Quality)PlayerPrefs.GetInt(strKey);
        }
    }

    /// <summary>
    /// 加载第20%：读存档
    /// </summary>
    public void InitStart()
    {
        publicData = new PublicData();
        // Sized by the EnumLength member, so every role gets exactly one entry, built with its own
        // type.
        roleData = new RoleData[(int)RoleData.RoleType.EnumLength];
        for (int i = 0; i < roleData.Length; i++)
        {
            roleData[i] = new RoleData((RoleData.RoleType)i);
        }
        // The loop reads roleData with form indices, so RoleType must have at least as many
        // members as NSNS_FormType.
        NSNS_formData = new RoleData[(int)RoleData.NSNS_FormType.EnumLength];
        for (int i = 0; i < NSNS_formData.Length; i++)
        {
            NSNS_formData[i] = roleData[i]; // 造型 i 存在角色 i 的键下 (RoleData(NSNS_FormType)): 一组键一个对象, 两个界面同一个等级
            // This writes to the shared object, so roleData[i].formType also becomes form i.
            NSNS_formData[i].formType = (RoleData.NSNS_FormType)i;
        }
        missionData = new MissionData();
        // Replaced before the activity table is read, because OpenActive stores its results on
        // this instance.
        Active_Data_Static.ins = new Active_Data_Static();
        curEndlessData.Reset();

        roleType_NSNS = (RoleData.NSNS_RoleType)PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyUseHero.ToString(), 0);
        // With no saved form, formType_NSNS becomes EnumLength, meaning no form.
        formType_NSNS = (RoleData.NSNS_FormType)PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyUseForm.ToString(), (int)RoleData.NSNS_FormType.EnumLength);
        HighMeter = PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyEndlessHighScore.ToString(), 0);
        LoginDaysTotal = PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyLoginDaysTotal.ToString(), 0);
        iPaiHangBangTimes = PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyPaiHangBangTimes.ToString(), iPaiHangBangTimes);
        ConstValue.strPlayerName = PlayerPrefs.GetString(Enum_PlayerPrefsKey.KeyPlayerName.ToString());
        // True until some code stores a "FirstLogin" key. This method never writes that key.
        ConstValue.isFirstLogin = !PlayerPrefs.HasKey("FirstLogin");
        if (!PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyStoryIndex.ToString())) PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), 0); // 开场剧情
        // Mathf.Max turns a stored 0 or negative value into stage 1. The same applies to the
        // maximum stage on the next line.
        ConstValue.iStageIndex = Mathf.Max(1, PlayerPrefs.GetInt(Enum_PlayerPrefsKey.keyStage.ToString(), 1));
        ConstValue.iStageIndexMax = Mathf.Max(1, PlayerPrefs.GetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), 1));
        // These three calls fill ConstValue from saved data. Get_PingZheng_Stage needs the
        // publicData created above.
        LoadStageState();
        CountStars();
        Get_PingZheng_Stage();
    }

    /// <summary>
    /// 预加载选关和游戏用到的界面
    /// </summary>
    public void LoadRes_SelectStage(int iStep)
    {
        // Step 0 loads the game root and the big loading root, step 1 the stage select root, and
        // any other value the main menu root.
        switch (iStep)
        {
            case 0:
                // Stored only in objGameMainRoot, not in lstRes.
                objGameMainRoot = Resources.Load(ConstTools.GetPrefabPath(Enum_PrefabName.GameMainRoot.ToString(), Enum_PrefabType.UI)) as GameObject;
                LoadRes(Enum_PrefabName.BigLoadingRoot.ToString(), Enum_PrefabType.UI);
                break;
            case 1:
                LoadRes(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI);
                break;
            default:
                LoadRes(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI);
                break;
        }
    }

    /// <summary>
    /// 预加载冲客的模型
    /// </summary>
    public void LoadRes_Role(int iForm)
    {
        // The form number is cast to NSNS_FormType and its name appended; form 0 gives "Role_"
        // followed by the first form's name.
        LoadRes("Role_" + ((RoleData.NSNS_FormType)iForm).ToString(), Enum_PrefabType.Hero);
    }

    private void LoadRes(string strName, Enum_PrefabType type)
    {
        lstRes.Add(Resources.Load(ConstTools.GetPrefabPath(strName, type)));
    }

    /// <summary>
    /// 加载完成，进入主界面
    /// </summary>
    public void StartGame()
    {
        gameState = Enum_GameState.Game_Running;
        // The flag is copied and then cleared, so only the first main menu after it was set plays
        // the logo transition.
        isShowLogoView = isLogoAction;
        isLogoAction = false;
        LoadMainMenu();
    }

    /// <summary>
    /// 活动表(Active.btb)的一行: 开放这个活动, 剩余时间是它的活动期限(如"7天")减去从第一次开放(存档里)到现在的时间
    /// </summary>
    public void OpenActive(Active_Data_Node node)
    {
        // The activity ID column of the row is used in both the PlayerPrefs key and
        // List_Active_ser.
        string strID = node.strStageStarData[(int)Active_Data_Node.Enum_Active_Data_Index.活动ID];
        string strKey = Active_Data_Static.ins.KeyActive + strID;
        // The first time an activity is seen, the current time is stored as its start. Later calls
        // reuse that stored start.
        if (!PlayerPrefs.HasKey(strKey)) PlayerPrefs.SetString(strKey, DateTime.Now.ToString());
        // Remaining time is stored start plus the term in days, minus now. A term of "7天" is
        // trimmed to 7; if the start was stored 2 days ago, about 5 days remain.
        TimeSpan span = DateTime.Parse(PlayerPrefs.GetString(strKey)).AddDays(int.Parse(node.strStageStarData[(int)Active_Data_Node.Enum_Active_Data_Index.活动期限].TrimEnd('天'))) - DateTime.Now;
        // These fields are overwritten for every activity row, so after the table is read they
        // hold the last row's values.
        Active_Data_Static.ins.seconds = span.TotalSeconds;
        Active_Data_Static.ins.list_DateTimeCurr = new List<int> { span.Days, span.Hours, span.Minutes, span.Seconds };
        if (span.TotalSeconds > 0) List_Active_ser.Add(int.Parse(strID));     // 过了期限的活动不开
    }
    #endregion

    #region 界面跳转
    public void LoadMainMenu()
    {
        // Resets the bottom bar selection to its default tab each time the main menu opens.
        viewButtom = Enum_viewButtom.DouShi;
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.God.ToString());
        trans.FindChild("MainMenu").GetComponent<MainMenuBLL>().InitSetting(); // 主菜单脚本在预制件的子物体上 (DestroyMenu 删的是父物体)
    }

    /// <summary>
    /// 左上(爱心)和右上(金币)的信息栏
    /// </summary>
    public void LoadTop_LR(Transform parentLT, AnchorLT2.Enum_LT_TYPE typeLT, Transform parentRT, AnchorRT2.Enum_RT_TYPE typeRT)
    {
        // Either parent may be null, which skips that side. The stateScript of each bar is set
        // right after it is created.
        if (parentLT != null)
        {
            Transform trans = ConstTools.LoadNewPrefab("AnchorLT2", Enum_PrefabType.UI, parentLT);
            anchorLT = trans.GetComponent<AnchorLT2>();
            anchorLT.stateScript = typeLT;
        }
        if (parentRT != null)
        {
            Transform trans = ConstTools.LoadNewPrefab("AnchorRT2", Enum_PrefabType.UI, parentRT);
            anchorRT = trans.GetComponent<AnchorRT2>();
            anchorRT.stateScript = typeRT;
            // Coin and GouYu counts are drawn once at creation.
            anchorRT.DrawJinBi();
            anchorRT.DrawGouYu();
        }
    }

    /// <summary>
    /// 从其他界面(或游戏中)回到主界面
    /// </summary>
    public void OtherViewReturnMianMenu()
    {
        // Game and UI are torn down before the new menu is created, so the old and new roots never
        // coexist under objUi.
        LeaveGame();
        LoadMainMenu();
    }

    /// <summary>
    /// 从其他界面(或游戏中)回到选关界面
    /// </summary>
    public void OtherViewReturnSelectStage()
    {
        LeaveGame();
        viewButtom = Enum_viewButtom.SelectStage;
        ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString()).GetComponent<NSNSSelectStageRoot_Dynamic>();
    }

    public static void GoToSelectStageUI()
    {
        // Static entry point that forwards to the instance, so it needs Awake to have run.
        ins.OtherViewReturnSelectStage();
    }

    private void LeaveGame()
    {
        // Restores normal time and clears every pause and in-game flag, so the next view never
        // starts frozen.
        Time.timeScale = 1f;
        gameState = Enum_GameState.Game_Running;
        isPause = false;
        ConstValue.isInGame = false;
        ConstValue.isInStage = false;
        if (GameRootBLL.ins != null)
        {
            // Unity's Destroy takes effect at the end of the frame, so the root still exists for
            // the rest of this frame.
            Destroy(GameRootBLL.ins.gameObject);
        }
        ClearUI();
    }

    /// <summary>
    /// 关掉所有界面
    /// </summary>
    public void ClearUI()
    {
        // Passing null keeps no child, because no child name equals null.
        ClearUI_NoAll(null);
        if (MainMenuBLL.ins != null)
        {
            // The main menu is created with the God pool name instead of under objUi, so the loop
            // above does not reach it. Its script sits on a child, so the parent is destroyed.
            Destroy(MainMenuBLL.ins.transform.parent.gameObject);
        }
    }

    /// <summary>
    /// 关掉除strName以外的界面
    /// </summary>
    public void ClearUI_NoAll(string strName)
    {
        Transform transUI = objUi.transform;
        // Walks the children from last to first, so index changes never skip a child.
        for (int i = transUI.childCount - 1; i >= 0; i--)
        {
            Transform child = transUI.GetChild(i);
            if (child.name != strName)
            {
                Destroy(child.gameObject);
            }
        }
    }

    public void ShowTeach_SpanPanel(Enum_TeachGroup group)
    {
        TeachBLL.ShowTeach(group);
    }

    public void TiShi_ChouJiang_Times(int iTimes)
    {
        PopupLabelBLL.ShowLabel(Vector3.zero, "获得" + iTimes + "次抽奖机会", Color.yellow);
    }

    public static void SetRenderSetting(Enum_RenderSetting type)
    {
        // Row i of arrRenderSetting holds red, green and blue as 0–255 and a fog flag. Row (255,
        // 128, 0, 1) gives ambient (1, 0.502, 0) with fog on.
        int i = (int)type;
        RenderSettings.ambientLight = new Color(ConstValue.arrRenderSetting[i, 0] / 255f,
            ConstValue.arrRenderSetting[i, 1] / 255f, ConstValue.arrRenderSetting[i, 2] / 255f);
        RenderSettings.fog = ConstValue.arrRenderSetting[i, 3] == 1;
    }
    #endregion

    #region 角色和冲客
    /// <summary>
    /// 当前冲客一键满级（付费）
    /// </summary>
    public void ChongkeOneKeyFull()
    {
        // Starts the payment. The upgrade itself happens only in the callback below.
        PayALL.Pay_New(SomeCode.Enum_PayCodeType.冲客满级, ChongkeOneKeyFull_Success, null);
    }

    private void ChongkeOneKeyFull_Success(List<object> nothing, Enum_PayResult result)
    {
        // Does nothing on any result except success, or when no form is selected.
        if (result != Enum_PayResult.成功 || formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            return;
        }
        RoleData data = NSNS_formData[(int)formType_NSNS];
        // Sets the level to its maximum and saves it before notifying listeners, so they read the
        // saved level.
        data.level = data.levelMax;
        data.Save();
        if (OnOneKeyFull_ChongKe != null)
        {
            OnOneKeyFull_ChongKe(formType_NSNS, data.level);
        }
    }

    public static int GetTypeName(RoleData.RoleType type)
    {
        return (int)type;
    }

    /// <summary>
    /// 模型序号：Prefabs/Hero/Hero + 序号
    /// </summary>
    public static int GetModelIndex(RoleData.RoleType type)
    {
        return (int)type;
    }

    public bool IsUnlockRole(RoleData.RoleType type)
    {
        // HuoYanShen is always unlocked. Any other role needs the prefix key followed by the
        // role's enum name.
        return type == RoleData.RoleType.HuoYanShen || PlayerPrefs.HasKey(strUnlock + type.ToString());
    }

    public void UnlockTheRole(RoleData.NSNS_FormType eForm)
    {
        // The key is the prefix plus the form's enum name. PlayerPrefs.Save writes it to disk at
        // once.
        PlayerPrefs.SetString(strUnlock + eForm.ToString(), strUnlock);
        PlayerPrefs.Save();
        // The first form unlocked while none is selected becomes the current form and is saved.
        if (formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            formType_NSNS = eForm;
            ConstTools.SetPlayerPrefsState(Enum_PlayerPrefsKey.KeyUseForm.ToString(), (int)eForm);
        }
    }

    public static bool IsHaveChongKe(RoleData.NSNS_FormType eForm)
    {
        return PlayerPrefs.HasKey(strUnlock + eForm.ToString());
    }

    public static void ResetFormType()
    {
        // Stores the EnumLength member, so after a restart InitStart again loads "no form".
        formType_NSNS = RoleData.NSNS_FormType.EnumLength;
        ConstTools.SetPlayerPrefsState(Enum_PlayerPrefsKey.KeyUseForm.ToString(), (int)formType_NSNS);
    }

    /// <summary>
    /// 当前冲客的等级，没有冲客为0
    /// </summary>
    public static int GetChongkeLevel()
    {
        if (formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            return 0;
        }
        // Reads the level from the shared RoleData of the selected form.
        return NSNS_formData[(int)formType_NSNS].level;
    }

    /// <summary>
    /// 达到iLevel级的冲客个数
    /// </summary>
    public static int GetChongkeNum_OnLevel(int iLevel)
    {
        int iNum = 0;
        // Counts owned forms only. With forms at levels 3 and 5 owned, and one at level 6 not
        // owned, iLevel 4 gives 1.
        for (int i = 0; i < NSNS_formData.Length; i++)
        {
            if (IsHaveChongKe((RoleData.NSNS_FormType)i) && NSNS_formData[i].level >= iLevel)
            {
                iNum++;
            }
        }
        return iNum;
    }

    /// <summary>
    /// 冲客的金币加成(0.1 = 10%)
    /// </summary>
    public float GetGoldBonus()
    {
        if (formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            return 0;
        }
        // The level is used as a zero-based row, so level 1 reads row 0. A table value of "15"
        // becomes 0.15.
        string str = publicData.GetRoleAttr(formType_NSNS, PublicData.Enum_RoleAttrIndex.GoldBonus, GetChongkeLevel() - 1);
        return float.Parse(str, System.Globalization.CultureInfo.InvariantCulture) / 100f;
    }

    /// <summary>
    /// 冲客的积分加成(0.1 = 10%)
    /// </summary>
    public float GetScoreBonus()
    {
        if (formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            return 0;
        }
        return publicData.GetData_ByRoleSpecial(formType_NSNS, PublicData.Enum_PlayerSpecial.Special_ScoreAdd) / 100f;
    }
    #endregion

    #region 关卡存档
    private string GetStageKey(Enum_PlayerPrefsKey key, int iStage)
    {
        // Appends the stage number to the key name: KeyStageStarSave with stage 3 gives
        // "KeyStageStarSave3".
        return key.ToString() + iStage;
    }

    /// <summary>
    /// 关卡的星数，没有记录为-1
    /// </summary>
    public int GetPrefab_StageStar(int iStage)
    {
        return ConstTools.GetPlayerPrefsState(GetStageKey(Enum_PlayerPrefsKey.KeyStageStarSave, iStage));
    }

    public void SavePrefab_StageStar(int iStage, int iStar)
    {
        ConstTools.SetPlayerPrefsState(GetStageKey(Enum_PlayerPrefsKey.KeyStageStarSave, iStage), iStar);
        // Only stages 1 to iStageCount mark the new-stars array, at index iStage - 1. The totals
        // are recounted for any stage.
        if (iStage >= 1 && iStage <= ConstValue.iStageCount)
        {
            ConstValue.arrNewStars[iStage - 1] = true;
        }
        CountStars();
    }

    private void CountStars()
    {
        ConstValue.starGetAll = 0;
        // Stage numbers start at 1. With 2 stars a stage's flags are true, true, false and 2 is
        // added; with -1 all flags are false and 0 is added.
        for (int i = 0; i < ConstValue.iStageCount; i++)
        {
            int iStar = GetPrefab_StageStar(i + 1);
            for (int j = 0; j < 3; j++)
            {
                ConstValue.arrStageStar[i, j] = j < iStar;
            }
            ConstValue.starGetAll += Mathf.Max(0, iStar);
        }
    }

    /// <summary>
    /// 通关后保存关卡进度，开启下一关
    /// </summary>
    public void SaveStageInfo()
    {
        // The maximum advances only when the finished stage is the furthest one reached and is not
        // the last. With maximum 4, stage 4 finished and 10 stages, the maximum becomes 5 and
        // story index 4 is saved. Finishing stage 2, or stage 10 of 10, leaves it unchanged.
        if (ConstValue.iStageFinished >= ConstValue.iStageIndexMax && ConstValue.iStageFinished < ConstValue.iStageCount)
        {
            ConstValue.iStageIndexMax = ConstValue.iStageFinished + 1;
            PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyStoryIndex.ToString(), ConstValue.iStageFinished); // 新关卡的剧情
        }
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStage.ToString(), ConstValue.iStageIndex);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.keyStageMax.ToString(), ConstValue.iStageIndexMax);
        PlayerPrefs.Save();
    }

    public void SaveStageState()
    {
        // Saves each stage state as its integer value joined by '|'; states 1, 0, 0 are stored as
        // "1|0|0".
        string[] arr = new string[ConstValue.arrStageState.Length];
        for (int i = 0; i < arr.Length; i++)
        {
            arr[i] = ((int)ConstValue.arrStageState[i]).ToString();
        }
        PlayerPrefs.SetString(Enum_PlayerPrefsKey.keyArrStageState.ToString(), string.Join("|", arr));
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 关卡的锁定状态：需要星数的关卡开始是锁定的
    /// </summary>
    private void LoadStageState()
    {
        // An empty save splits into one empty entry. With more than one stage the length does not
        // match, and the defaults below are used.
        string[] arr = PlayerPrefs.GetString(Enum_PlayerPrefsKey.keyArrStageState.ToString()).Split('|');
        for (int i = 0; i < ConstValue.iStageCount; i++)
        {
            if (arr.Length == ConstValue.iStageCount)
            {
                ConstValue.arrStageState[i] = (Enum_StageState)int.Parse(arr[i]);
            }
            else
            {
                // Without a matching save, stages with a star requirement above 0 start locked and
                // the rest need nothing.
                ConstValue.arrStageState[i] = ConstValue.iStarStage_XianZhi[i] > 0 ? Enum_StageState.Lock : Enum_StageState.NoNeeding;
            }
        }
    }

    public void SaveHighScore(int iMeter)
    {
        // Only a strictly higher distance counts as a record. A tie leaves isHighMeter false and
        // nothing is saved.
        isHighMeter = iMeter > HighMeter;
        if (isHighMeter)
        {
            HighMeter = iMeter;
            ConstTools.SetPlayerPrefsState(Enum_PlayerPrefsKey.KeyEndlessHighScore.ToString(), HighMeter);
        }
    }

    /// <summary>
    /// 首次通关奖励是否领过：0 没有
    /// </summary>
    public int Get_FristEnterStage_JiangLi(int iStage)
    {
        // Save_FristPassStage_JiangLi stores 1 under the same key.
        return PlayerPrefs.GetInt(GetStageKey(Enum_PlayerPrefsKey.KeyFirstPassStageJiangLi, iStage), 0);
    }

    public void Save_FristPassStage_JiangLi(int iStage)
    {
        ConstTools.SetPlayerPrefsState(GetStageKey(Enum_PlayerPrefsKey.KeyFirstPassStageJiangLi, iStage), 1);
    }

    /// <summary>
    /// 关卡的特殊任务是否完成过
    /// </summary>
    public bool Get_OtherMission_Stage(int iStage)
    {
        // Only a stored 1 counts as done, although the save method accepts any integer.
        return PlayerPrefs.GetInt(GetStageKey(Enum_PlayerPrefsKey.KeyOtherMissionStage, iStage), 0) == 1;
    }

    public void Save_OtherMission_Stage(int iStage, int iFinished)
    {
        ConstTools.SetPlayerPrefsState(GetStageKey(Enum_PlayerPrefsKey.KeyOtherMissionStage, iStage), iFinished);
    }

    /// <summary>
    /// 当前关卡的特殊任务，bStart为true时重新计数
    /// </summary>
    public void InitMissionInfo(bool bStart)
    {
        // Always two slots. If the stage has no row, both stay null.
        publicData.missionOther = new MissionOther_Node_33[2];
        StageStar_Node node = publicData.Get_StageStar_ID4(ConstValue.iStageIndex.ToString());
        if (node == null)
        {
            return;
        }
        for (int k = 0; k < publicData.missionOther.Length; k++)
        {
            // The two mission ID columns follow each other, starting at 特殊任务ID1.
            string strID = node.strStageStarData[(int)StageStar_Node.Enum_StageStar_Type.特殊任务ID1 + k];
            MissionOther_Node_33 mission = publicData.list_Mission_Other.Find(m => m.str_MissionId == strID);
            // An ID with no matching mission leaves its slot null. bStart clears the counters and
            // timer and puts the mission back into its running state.
            if (mission != null && bStart)
            {
                mission.i_num_curr = 0;
                mission.f_time_curr = 0;
                mission.enum_finshed_type = MissionOther_Node_33.Enum_Finshed_Type.进行中;
            }
            publicData.missionOther[k] = mission;
        }
    }
    #endregion

    #region 凭证和寻宝
    public void Get_PingZheng_Stage()
    {
        // Mirrors the stored item count into ConstValue.
        ConstValue.iPingZhengNum = publicData.GetItemNum(Enum_ItemID.GuanQianPingZheng);
    }

    public void Change_PingZheng_Save(int iNum)
    {
        publicData.ChangeItemNum_No_PiaoZi(Enum_ItemID.GuanQianPingZheng, iNum);
        // Re-reads the count after changing it, so ConstValue follows the saved total.
        Get_PingZheng_Stage();
    }

    public void Save_PingZheng_Stage(int iNum)
    {
        Change_PingZheng_Save(iNum);
    }

    /// <summary>
    /// 进入寻宝关卡的次数
    /// </summary>
    public int Get_XunBao_Model()
    {
        return PlayerPrefs.GetInt(Enum_PlayerPrefsKey.Key_XunBao_Model_Times.ToString(), 0);
    }

    public void Save_XunBao_Model()
    {
        // Read-then-write counter: each call adds one to the stored count, starting from 0.
        ConstTools.SetPlayerPrefsState(Enum_PlayerPrefsKey.Key_XunBao_Model_Times.ToString(), Get_XunBao_Model() + 1);
    }

    /// <summary>
    /// 寻宝关卡冷却开始的时间
    /// </summary>
    public void GetTimeCD_XunBaoModel(int ID, ref bool isHave, ref string strTime)
    {
        string strKey = Enum_PlayerPrefsKey.XunBao_Time_CD_.ToString() + ID;
        // With no stored start, isHave is false and strTime is the current time as a string.
        isHave = PlayerPrefs.HasKey(strKey);
        strTime = isHave ? PlayerPrefs.GetString(strKey) : DateTime.Now.ToString();
    }
    #endregion

    #region 道具组缓存
    public static bool ContainsItemGroupData(string strFileName)
    {
        return tableItemGroupData.ContainsKey(strFileName);
    }

    public static ItemGroupData GetItemGroupData(string strFileName)
    {
        ItemGroupData data = null;
        // Returns null when the name is not cached.
        tableItemGroupData.TryGetValue(strFileName, out data);
        return data;
    }

    public static void AddItemGroupData(string strFileName, ItemGroupData data)
    {
        // An existing entry with the same name is replaced.
        tableItemGroupData[strFileName] = data;
    }

    /// <summary>
    /// 新的一关开始，道具组都要重新初始化
    /// </summary>
    public static void ResetItemGroupDataState()
    {
        // Resets every cached group in place. Entries are kept, not removed.
        foreach (ItemGroupData data in tableItemGroupData.Values)
        {
            data.Reset();
        }
    }
    #endregion
}

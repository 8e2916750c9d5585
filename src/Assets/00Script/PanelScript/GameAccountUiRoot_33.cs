/*
 * Runs the result screen shown after a stage ends. Awake records the finished stage, spawns a
 * backdrop, hides every result section, loads the stage's reward row into ssNode and picks a
 * tutorial prompt. Start lays out the win or fail view. On a win, Start also begins the DelayNext
 * coroutine, which uses the shared index field to reveal sections one by one and hands off to
 * DelayExp_Star for the time and star animation. ComputeData is called with the elapsed time and
 * the coins collected. It saves stars and rewards and sets the values that the animation reads.
 * Button handlers open other UI prefabs and then remove this screen through DestroyMenu.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic; 
using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

public class GameAccountUiRoot_33 : MonoBehaviour
{

    public GameObject objPanel2;
    public GameObject objLT;
    public GameObject objRT;
    /// <summary>
    /// Backdrop spawned in Awake and destroyed together with this object in DestroyMenu, so it
    /// never outlives the result screen.
    /// </summary>
    Transform transBack;

    public GameObject objWin;
    public GameObject objFail;

    public GameObject objNum;
    public GameObject objNum_jinbi;

    public UILabel label_name_1, label_num_1;
    public UILabel label_name_2, label_num_2;
    public UISprite spriteName_1, spriteName_2;
    public UISprite spriteName_1_bg, spriteName_2_bg;

    public GameObject objRB_win;
    public GameObject objRB_fail;
    public GameObject objLB_win;
    public GameObject objLB_fail;

    public GameObject obj_OneKeyFull;


    public GameObject[] objStars;

    /// <summary>
    /// Indexed by the Enum_Order values. Awake hides all of them, a loss shows all of them at once,
    /// and a win reveals them one at a time from DelayNext.
    /// </summary>
    public GameObject[] objOrder;
    // 0    成功/失败
    // 1    时间
    // 2    星星
    // 3    金币
    // 4    额外奖励
    // 5    奖励道具
    // 6    结算部分继续

    public UILabel[] labelStar;
    /// <summary>
    /// Shown in the 额外奖励 step when not every special mission was completed. That step then skips
    /// the 奖励道具 section.
    /// </summary>
    public GameObject objNoComplete;
    public GameObject actJiangBei;
    /// <summary>
    /// Filled by position from GodBLL.publicData.missionOther, so it and sprite_teshu_gou need at
    /// least as many entries as that array.
    /// </summary>
    public UILabel[] label_teshu;
    public UISprite[] sprite_teshu_gou;
    public UISprite spriteStarsExp;

    public GameObject objSoundTeach_ChongKe;
    public GameObject objSoundTeach_XunBao;

    /// <summary>
    /// Set only on a win in 答题模式, from column 15 of the stage row. A value above zero produces a
    /// popup in the 额外奖励 step.
    /// </summary>
    private int iPingZhengNum=0;
    /// <summary>
    /// Current step of the DelayNext sequence, as an Enum_Order value. A win starts it at 1.
    /// DelayExp_Star adds 2 to reach 金币奖励, and 额外奖励 adds 1 or 2.
    /// </summary>
    int index = 0;
    float timeStage;
    /// <summary>
    /// Star result from GetStarNum: 3, 2 or 1.
    /// </summary>
    int iStarNum = 0;
    /// <summary>
    /// One star effect per objStars entry, created only on a win and hidden in the final 跳转按键 step.
    /// </summary>
    GameObject[] effectStars;
    TweenPosition[] tp;
    /// <summary>
    /// Counts calls to ShowStarIndex. It runs one past iStarNum to trigger the coin step.
    /// </summary>
    int iStarIndex = 0;
    /// <summary>
    /// Coin reward read by JiangLi_JinBi and credited only when DelayNext reaches 金币奖励.
    /// </summary>
    int iJinBi = 0;
    /// <summary>
    /// Reward row for the finished stage. The code reads column 3 and 4 as first-pass items, 5 to 8
    /// as special reward pools, 10, 12 and 14 as coins, 11 as time limits and 15 as the pass count.
    /// If it is null, Awake and Start both return early.
    /// </summary>
    StageStar_Node ssNode;
    public GameObject objLB_win_icon_1;
    public GameObject objLB_fail_icon_2;
    bool isComplete = false;
    Mission_TeShu_NSNS mission_teshu;

    public NumToSprite_CS numToSprite_CS_time;
    public NumToSprite_CS numToSprite_CS_jinbi;

    /// <summary>
    /// Chosen by CheckTeach in Awake. LoadTeach, ClickHuaZuangJian and ClickSelectStage read it.
    /// </summary>
    private Enum_TeachType teachType = Enum_TeachType.None;
    /// <summary>
    /// Two special reward slots filled by JiangLi_TeShu and shown as popups in the 奖励道具 step.
    /// </summary>
    dradevan.Item.Enum_ItemID[] enum_ItemID = new dradevan.Item.Enum_ItemID[2];
    int[] itemNum = new int[2];
    int itemId;
    string iconName = string.Empty;
    string strMiaoShu = string.Empty;

    /// <summary>
    /// time_1 is the upper time for three stars and time_2 the upper time for two stars, both
    /// parsed from column 11 by GetStarNum.
    /// </summary>
    int time_1;
    int time_2;
    int[] time_threeStar = new int[3];
    /// <summary>
    /// Value currently shown on the timer. It starts at the larger of timeStage and time_draw_old
    /// and counts down until it reaches timeStage.
    /// </summary>
    float time_draw = 0;
    /// <summary>
    /// Starting value of the timer count-down. The display multiplies it by 10, so the timer first
    /// reads 1110.
    /// </summary>
    int time_draw_old = 111;
    float time_len = 0;
    float time_len_2 = 0;
    /// <summary>
    /// Phase of the count-down. 1 fills the bar to half, 2 fills the second half and 3 only counts
    /// the time down. 0 means no filling.
    /// </summary>
    int time_state = 0;
    /// <summary>
    /// Bar fill added per tick in phase 1 (step_1) and phase 2 (step_2). Both are set by
    /// Init_Exp_FillAmount.
    /// </summary>
    float step_1 = 0;
    float step_2 = 0;
    /// <summary>
    /// Amount subtracted from time_draw on each tick.
    /// </summary>
    float step = 1.0f;

    /// <summary>
    /// First-pass reward items from columns 3 and 4. They are filled only when
    /// FirstPassStage_JiangLi_Save grants them.
    /// </summary>
    dradevan.Item.Enum_ItemID[] enum_ItemID_first = new dradevan.Item.Enum_ItemID[2];
    int[] itemNum_first = new int[2];

    void Awake()
    {
        TimeCounter.Clear();
        // Copies the stage just played into iStageFinished, which every save in this class uses.
        // ClickOnceMore later copies it back into iStageIndex.
        ConstValue.iStageFinished = ConstValue.iStageIndex;
        GodBLL.gameState = Enum_GameState.Account;
        // The backdrop comes from the UI pool. Its transform is kept so DestroyMenu can remove it.
        transBack = ConstTools.NewPrefab(Enum_PrefabName.AccountBackRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        objWin.SetActive(false);
        objFail.SetActive(false);
        for (int i = 0; i < objOrder.Length; i++)
        {
            objOrder[i].SetActive(false);
        }
        Debug.Log(ConstValue.attrStageMode+"----当前关卡编号---"+ConstValue.iStageFinished + "  本关卡的相关数据");

        // Treasure-hunt stages are looked up by their string id. Other modes index
        // List_JiangLi_Stage by stage number minus one, so stage 1 reads element 0.
        if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
        {
            ssNode = GodBLL.publicData.Get_StageStar_ID4(ConstValue.strStageID_XunBao);
        }
        else ssNode = GodBLL.publicData.List_JiangLi_Stage[ConstValue.iStageFinished - 1];

        // With no row, Awake stops before creating star effects and before CheckTeach, so
        // teachType stays None.
        if (ssNode == null)
        {
            Debug.LogError("关卡数据错误...");
            return;
        }
        index = 0;
        // Star effects and tweens exist only on a win. SetFromTo reads objStars[0] to [2], so at
        // least three stars must be assigned.
        if (ConstValue.isWinOrFail)
        {
            effectStars = new GameObject[objStars.Length];
            SetFromTo();
            for (int i = 0; i < objStars.Length; i++)
            {
                objStars[i].SetActive(false);
                effectStars[i] = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_xingxing.ToString(), objStars[i].transform);
            }
        }
        else
        {
        }
        objLB_win_icon_1.SetActive(false);
        objLB_fail_icon_2.SetActive(false);
        // teachType must be known before Start, because a loss calls LoadTeach straight from
        // Start.
        CheckTeach();
    }

    void Start()
    {
        if (ssNode == null)
        {
            Debug.LogError("关卡数据错误...");
            return;
        }
        // Marks play as over before any result is drawn.
        ConstValue.isInGame = false;
        ConstValue.isInStage = false;
        // The star bar starts empty, and DelayExp_Star fills it step by step.
        spriteStarsExp.fillAmount = 0;
        if (ConstValue.isWinOrFail)
        {
            // The top bar with the coin counter is loaded only on a win.
            GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None, objRT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
        }
        objNoComplete.SetActive(false);
        SoundManager.ins.ClearBackClip();
        if (ConstValue.isWinOrFail)
        {
            // Section 0 shows at once, and index 1 makes the first DelayNext, after fDelay of 1
            // second, run the 所用时间 step.
            objOrder[0].SetActive(true);
            index = 1;
            objWin.SetActive(true);
            objFail.SetActive(false);
            objRB_win.SetActive(true);
            objRB_fail.SetActive(false);
            if (ConstValue.attrStageMode != Enum_StageMode.寻宝模式)
            {
                CountTools.UM_StageFinish(ConstValue.iStageFinished);
            }
            StartCoroutine(DelayNext());
            SoundManager.PlaySoundBack(Enum_SoundBack.Account_Win, false);
        }
        else
        {
            // A loss shows every section immediately without animation and opens the tutorial
            // prompt right away.
            objWin.SetActive(false);
            objFail.SetActive(true);
            objRB_win.SetActive(false);
            objRB_fail.SetActive(true);
            for (int i = 0; i < objOrder.Length; i++)
            {
                objOrder[i].SetActive(true);
            }
            if (ConstValue.attrStageMode != Enum_StageMode.寻宝模式)
            {
                CountTools.UM_StageFail(ConstValue.iStageIndex);
            }
            SoundManager.PlaySoundBack(Enum_SoundBack.Back_Lost, false);
            LoadTeach();
            objLB_win_icon_1.SetActive(false);
            objLB_fail_icon_2.SetActive(true);
        }
        ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_jiangbei.ToString(), actJiangBei.transform);

        // objLB_win and objLB_fail are switched in ComputeData, so which button gets this effect
        // depends on whether ComputeData has already run.
        if (objWin.activeSelf && objLB_win.activeSelf)
        {
            GameObject obj= ConstTools.NewPrefab_Effect("Eff_UI_YJMJ02", objLB_win.transform);
            obj.transform.localPosition = new Vector3(0, 4, 0);
            obj.transform.localScale = new Vector3(1.15f, 0.9f, 1);
        }
        else if (objFail.activeSelf && objLB_fail.activeSelf)
        {
            GameObject obj = ConstTools.NewPrefab_Effect("Eff_UI_YJMJ02", objLB_fail.transform);
            obj.transform.localPosition =new Vector3(0,4,0);
            obj.transform.localScale = new Vector3(1.15f,0.9f,1);
        }
       
    }

    /// <summary>
    /// Entry point that takes the elapsed stage time t and the coins collected in the stage.
    /// JiaCheng runs for both results. A win then computes stars, saves records and grants rewards,
    /// and both results update treasure-hunt state and missions.
    /// </summary>
    public void ComputeData(float t, int iJinBi_Curr)
    {
        timeStage = t;
        // Must be set before JiaCheng, which computes bonuses from this count.
        iJinBi_Stage_Curr = iJinBi_Curr;
        JiaCheng();
        if (ConstValue.isWinOrFail)
        {
            //1,gameEnd_Star
            CountTools.UM_Event_UseSkill(GameMainBLL.iSkillCount, 0);
            // A new special-mission checker is created for each win. Its isCompletedALL result
            // decides the extra reward steps.
            mission_teshu = new Mission_TeShu_NSNS();
            // GetStarNum also sets time_1 and time_2, which Init_Exp_FillAmount needs on the next
            // lines, so this call has to come first.
            iStarNum = GetStarNum(timeStage);

            numToSprite_CS_time.SetPostion();
            numToSprite_CS_time.SetNum_JieSuan(time_draw_old * 10, NumToSprite_CS.Enum_NumNameType._a);

            Init_Exp_FillAmount();

            if (ConstValue.attrStageMode != Enum_StageMode.寻宝模式)
            {
                //2,gameEnd_SaveStar
                int iStarOld = GodBLL.ins.GetPrefab_StageStar(ConstValue.iStageFinished);
                // A stored value outside 1 to 3, such as 0 for a stage never cleared, is always
                // overwritten. A stored value in range is replaced only by a higher count. For
                // example, old 2 with new 3 saves 3, and old 3 with new 1 keeps 3.
                if (iStarOld >= 1 && iStarOld <= 3)
                {
                    if (iStarNum > iStarOld)
                    {
                        GodBLL.ins.SavePrefab_StageStar(ConstValue.iStageFinished, iStarNum);
                    }
                }
                else
                {
                    GodBLL.ins.SavePrefab_StageStar(ConstValue.iStageFinished, iStarNum);
                }
                GodBLL.ins.SaveStageInfo();
            }

            //3,gameEnd_SavePingZheng
            if (ConstValue.attrStageMode == Enum_StageMode.答题模式)
            {
                // Column 15 must hold an integer, otherwise int.Parse throws and the rest of
                // ComputeData is skipped.
                iPingZhengNum = int.Parse(ssNode.strStageStarData[15]);
                GodBLL.ins.Save_PingZheng_Stage(iPingZhengNum);
            }
            //4,寻宝 保存结束状态.
            else if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
            {
                CountTools.UM_StageFinish("Xunbao_" + ConstValue.strStageID_XunBao);
            }


            // Needs iStarNum, which was computed above.
            JiangLi_JinBi();
            //5,gameEnd_JiangLi
            mission_teshu.JudgeMission_TeShu_Complete_Overed(timeStage);
            // The completion result is written only when Get_OtherMission_Stage returns false. In
            // that case 1 or 0 is saved. When it returns true, nothing is written.
            isComplete = mission_teshu.isCompletedALL;
            if (GodBLL.ins.Get_OtherMission_Stage(ConstValue.iStageFinished))
            {

            }
            else {
                int save_bool = 0;
                if (isComplete)
                {
                    save_bool = 1;
                }
                else {
                    save_bool = 0;
                }
                GodBLL.ins.Save_OtherMission_Stage(ConstValue.iStageFinished, save_bool);
            }
            
            // Each mission line gets its text and a 'duihao' or 'cha' sprite, depending on whether
            // its state is 已完成.
            if (GodBLL.publicData.missionOther!=null)
            {
                for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
                {
                    label_teshu[i].text = GodBLL.publicData.missionOther[i].str_TextShow;
                    if (GodBLL.publicData.missionOther[i].enum_finshed_type== MissionOther_Node_33.Enum_Finshed_Type.已完成)
                    {
                        sprite_teshu_gou[i].spriteName = "duihao";
                    }
                    else {
                        sprite_teshu_gou[i].spriteName = "cha";
                    }
                }
            }

            if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
            {
               
                    // Holds two reward pairs, item id and count at [0]/[1] and at [2]/[3]. Setting
                    // [0] to 0 afterwards means a second call logs an error instead of granting
                    // the items again.
                    if (ConstValue.iStageJiangLi_XunBao[0]!=0)
                    {
                    GodBLL.publicData.ChangeItemNum(ConstValue.iStageJiangLi_XunBao[0], ConstValue.iStageJiangLi_XunBao[1]);
                    GodBLL.publicData.ChangeItemNum(ConstValue.iStageJiangLi_XunBao[2], ConstValue.iStageJiangLi_XunBao[3]);
                    ConstValue.iStageJiangLi_XunBao[0] = 0;
                }
                    else Debug.LogError(" 寻宝模式  >>>>>>> 奖励道具 数据错误.");
              
            }

            //扣除试用次数.
            if (ConstValue.attrStageMode != Enum_StageMode.寻宝模式)
            {
                // Cut_Try_Times is called only when IsHaveChongKe returns false for the Dabai
                // form.
                bool isHave = GodBLL.IsHaveChongKe(RoleData.NSNS_FormType.Dabai);

                if (isHave == false)//没有冲客才会进行下面的操作
                {
                    Active_Data_Static.ins.Cut_Try_Times(GodBLL.formType_NSNS);
                }
            }
           


            if (isComplete)
            {

                // Runs first and sets isJiangLi_first. When first-pass items were granted on this
                // run, the random special rewards are not rolled, so the two icon slots show a
                // single reward set.
                FirstPassStage_JiangLi_Save();
                if (isJiangLi_first == true) { }
                else
                {
                    JiangLi_TeShu();
                    GodBLL.publicData.ChangeItemNum_No_PiaoZi(enum_ItemID[0], itemNum[0]);
                    GodBLL.publicData.ChangeItemNum_No_PiaoZi(enum_ItemID[1], itemNum[1]);
                    CountTools.UM_OtherJiangLi(enum_ItemID[0], itemNum[0], 0, Umeng.GA.BonusSource.关卡获得);
                    CountTools.UM_OtherJiangLi(enum_ItemID[1], itemNum[1], 0, Umeng.GA.BonusSource.关卡获得);

                }

            }
            // On a win, the win-side bottom-left button is the visible one. Start's effect check
            // relies on this.
            objLB_win.SetActive(true);
            objLB_fail.SetActive(false);
        }
        else
        {
            // A loss always clears isComplete, so the extra reward steps never show items.
            objLB_win.SetActive(false);
            objLB_fail.SetActive(true);
            CountTools.UM_Event_UseSkill(GameMainBLL.iSkillCount, 1);
            if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
            {
                CountTools.UM_StageFail("Xunbao_" + ConstValue.strStageID_XunBao);
            }
            isComplete = false;
        }

        if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
        {
            // The treasure-hunt id must parse as an integer. Both win and fail set this stage's
            // key to 3 and store the current time.
            int iStageID = int.Parse(ConstValue.strStageID_XunBao);
            string strKey = Enum_PlayerPrefsKey.XunBao_.ToString() + iStageID;
            PlayerPrefs.SetInt(strKey, 3);
            //记录当前时间.
            string strTimeNow = DateTime.Now.ToLongTimeString();
            // ToLongTimeString holds only the time of day in the current culture's format, with no
            // date.
            PlayerPrefs.SetString(Enum_PlayerPrefsKey.XunBao_Time_CD_.ToString() + iStageID, strTimeNow);
            //进入下一关.
            if (iStageID < ConstValue.iStageMaxID_XunBao)
            {
                // The next stage's key is set to 2 only below iStageMaxID_XunBao, so the last
                // stage unlocks nothing.
                iStageID++;
                strKey = Enum_PlayerPrefsKey.XunBao_.ToString() + iStageID;
                PlayerPrefs.SetInt(strKey, 2);
            }
            PlayerPrefs.Save();
        }

        //清空 计数 类型1 按键 
        Active_Data_Static.ins.AutoCompelteTimes = 0;

        // Runs for both results after the stage-specific saves.
        Active_Data_Static.ins.Judge_Words();

        //这一局的日常任务和成就进度
        GodBLL.missionData.SaveMissionData(true);
        // Saves daily mission progress and then checks achievements for this round.
        GodBLL.missionData.CheckAllChengJiu(true);
    }

    void JiangLi_JinBi()
    {
        // The coin column is chosen by star count: 3 stars read column 10, 2 stars column 12 and
        // anything else column 14.
        int strIndex = 14;
        if (iStarNum == 3)
        {
            strIndex = 10;
        }
        else if (iStarNum == 2)
        {
            strIndex = 12;
        }
        string strTemp = ssNode.strStageStarData[strIndex];
        iJinBi = int.Parse(strTemp);
        numToSprite_CS_jinbi.SetNum(iJinBi, NumToSprite_CS.Enum_NumNameType._s);
    }

    void JiangLi_TeShu()
    {
        // Columns 5 and 7 each hold ':'-separated 'id*count' candidates. Columns 6 and 8 hold the
        // matching lists passed to Get_MoreSelectOne, whose returned index selects the candidate.
        // For example, column 5 '101*2:102*5' with index 1 yields item 102, count 5.
        int strIndex = 5;
        string strTemp = ssNode.strStageStarData[strIndex];
        string[] strArray = strTemp.Split(':');

        strTemp = string.Empty;
        string[] strTemps;
        string[] strArray_2 = null;
        strIndex = 6;
        strTemp = ssNode.strStageStarData[strIndex];
        strArray_2 = strTemp.Split(':');
        int selectIndex = ConstTools.Get_MoreSelectOne(strArray_2, strArray_2.Length);
        strTemps = strArray[selectIndex].Split('*');
        itemId = int.Parse(strTemps[0]);
        itemNum[0] = int.Parse(strTemps[1]);
        string strIconName_Back = string.Empty;
        GetIconNma_MiaoShu(itemId, ref iconName, ref strMiaoShu, ref enum_ItemID[0], ref strIconName_Back);
        SetIcon_MiaoShu_Num_1(iconName, strMiaoShu, itemNum[0].ToString(), strIconName_Back);
        strTemp = string.Empty;
        strIndex = 7;
        strTemp = ssNode.strStageStarData[strIndex];
        strArray = strTemp.Split(':');

        strArray_2 = null;
        strIndex = 8;
        strTemp = ssNode.strStageStarData[strIndex];
        strArray_2 = strTemp.Split(':');
        selectIndex = ConstTools.Get_MoreSelectOne(strArray_2, strArray_2.Length);

        // The selected candidate must contain a '*' and two integers, and the index must fall
        // inside the column 7 list, otherwise parsing or indexing throws.
        strTemps = strArray[selectIndex].Split('*');
        itemId = int.Parse(strTemps[0]);
        itemNum[1] = int.Parse(strTemps[1]);
        // The shared fields are cleared here because GetIconNma_MiaoShu leaves its ref arguments
        // unchanged when no item matches.
        strMiaoShu = string.Empty;
        iconName = string.Empty;
        strIconName_Back = string.Empty;
        GetIconNma_MiaoShu(itemId, ref iconName, ref strMiaoShu, ref enum_ItemID[1], ref strIconName_Back);
        SetIcon_MiaoShu_Num_2(iconName, strMiaoShu, itemNum[1].ToString(), strIconName_Back);
    }

    /// <summary>
    /// Linear search of list_DaoJu_EachOf by itemId, where the first match wins. If nothing
    /// matches, all four ref values keep what the caller passed in.
    /// </summary>
    void GetIconNma_MiaoShu(int itemId, ref string iconName, ref string strMiaoShu, ref dradevan.Item.Enum_ItemID enum_itemID, ref string bg)
    {
        for (int i = 0; i < GodBLL.publicData.list_DaoJu_EachOf.Count; i++)
        {
            if (itemId == GodBLL.publicData.list_DaoJu_EachOf[i].itemId)
            {
                iconName = GodBLL.publicData.list_DaoJu_EachOf[i].iconName;
                strMiaoShu = GodBLL.publicData.list_DaoJu_EachOf[i].textName;
                enum_itemID = (dradevan.Item.Enum_ItemID)GodBLL.publicData.list_DaoJu_EachOf[i].enumIndex;
                bg = GodBLL.publicData.list_DaoJu_EachOf[i].iconName_bg;
                break;
            }
        }
    }

    void SetIcon_MiaoShu_Num_1(string iconName, string strMiaoShu, string strNum, string bg)
    {
        spriteName_1.spriteName = iconName;
        label_name_1.text = strMiaoShu;
        label_num_1.text = strNum;
        spriteName_1_bg.spriteName = bg;

    }
    void SetIcon_MiaoShu_Num_2(string iconName, string strMiaoShu, string strNum, string bg)
    {

        spriteName_2.spriteName = iconName;
        label_name_2.text = strMiaoShu;
        label_num_2.text = strNum;
        spriteName_2_bg.spriteName = bg;
    }

    /// <summary>
    /// Fills only the first three tween slots and disables them so the stars stay still until
    /// ShowStarIndex enables them. Every star needs a TweenPosition.
    /// </summary>
    void SetFromTo()
    {
        tp = new TweenPosition[objStars.Length];
        tp[0] = objStars[0].GetComponent<TweenPosition>();
        tp[0].enabled = false;
        tp[1] = objStars[1].GetComponent<TweenPosition>();
        tp[1].enabled = false;
        tp[2] = objStars[2].GetComponent<TweenPosition>();
        tp[2].enabled = false;
    }

    int GetStarNum(float t)
    {
        // Column 11 is 'time_1:time_2'. With '30:60', a time of 25 gives 3 stars, 45 gives 2 stars
        // and 61 gives 1 star. A time exactly equal to 60 still counts as 2 stars.
        int strIndex = 11;
        string strTemp = ssNode.strStageStarData[strIndex];
        string[] strArray = strTemp.Split(':');
        time_1 = int.Parse(strArray[0]);
        time_2 = int.Parse(strArray[1]);

        // The labels show the thresholds, with label 1 holding the two-star limit and label 2 the
        // three-star limit.
        labelStar[1].text = time_2.ToString();
        labelStar[2].text = time_1.ToString();
        if (t <= time_1)
        {
            return 3;
        }
        else if (t > time_2)
        {
            return 1;
        }
        else
        {
            return 2;
        }
    }

    //首次通关关卡,奖励相关道具.
    void FirstPassStage_JiangLi_Save()
    {
        // Get_FristEnterStage_JiangLi returning 0 means the first-pass reward has not been given.
        // Any other value leaves isJiangLi_first false, so ComputeData rolls the special rewards
        // instead.
        isJiangLi_first = false;
        int result = GodBLL.ins.Get_FristEnterStage_JiangLi(ConstValue.iStageFinished);
        if (result == 0)
        {
            isJiangLi_first = true;
            int strIndex = 3;
            // Reads the stage list by iStageFinished minus one rather than ssNode. Column 3 is
            // 'id*count'.
            string strTemp = GodBLL.publicData.List_JiangLi_Stage[ConstValue.iStageFinished - 1].strStageStarData[strIndex];
            string[] strTemps;
            strTemps = strTemp.Split('*');
            itemId = int.Parse(strTemps[0]);
            enum_ItemID_first[0] = GodBLL.publicData.Get_JiangLi_DaoJu(itemId);
            itemNum_first[0] = int.Parse(strTemps[1]);
            string strIconName_Back = string.Empty;
            GetIconNma_MiaoShu(itemId, ref iconName, ref strMiaoShu, ref enum_ItemID_first[0], ref strIconName_Back);
            SetIcon_MiaoShu_Num_1(iconName, strMiaoShu, itemNum_first[0].ToString(), strIconName_Back);
            strIndex = 4;
            strTemp = GodBLL.publicData.List_JiangLi_Stage[ConstValue.iStageFinished - 1].strStageStarData[strIndex];
            strTemps = strTemp.Split('*');
            itemId = int.Parse(strTemps[0]);
            enum_ItemID_first[1] = GodBLL.publicData.Get_JiangLi_DaoJu(itemId);
            itemNum_first[1] = int.Parse(strTemps[1]);
            strIconName_Back = string.Empty;
            GetIconNma_MiaoShu(itemId, ref iconName, ref strMiaoShu, ref enum_ItemID_first[1], ref strIconName_Back);
            SetIcon_MiaoShu_Num_2(iconName, strMiaoShu, itemNum_first[1].ToString(), strIconName_Back);
            //--------------↓↓↓↓↓↓首次通关关卡,奖励相关道具↓↓↓↓↓↓----------------
            GodBLL.publicData.ChangeItemNum_No_PiaoZi(enum_ItemID_first[0], itemNum_first[0]);
            // Items are credited here, during ComputeData. DelayNext later only shows the popups.
            GodBLL.publicData.ChangeItemNum_No_PiaoZi(enum_ItemID_first[1], itemNum_first[1]);
            CountTools.UM_OtherJiangLi(enum_ItemID_first[0], itemNum_first[0], 0, Umeng.GA.BonusSource.关卡获得);
            CountTools.UM_OtherJiangLi(enum_ItemID_first[1], itemNum_first[1], 0, Umeng.GA.BonusSource.关卡获得);
            //--------------↑↑↑↑↑↑首次通关关卡,奖励相关道具↑↑↑↑↑↑----------------
            GodBLL.ins.Save_FristPassStage_JiangLi(ConstValue.iStageFinished);
        }
    }
    void FirstPassStage_JiangLi()
    {
        //--------------↓↓↓↓↓↓首次通关关卡,进行提示相关道具↓↓↓↓↓↓----------------
        if (isJiangLi_first == true)
        {
            // Shows a popup for each first-pass item that has a real id and a nonzero count, then
            // redraws the coin counter.
            if (enum_ItemID_first != null && itemNum_first != null)
            {
                for (int i = 0; i < enum_ItemID_first.Length; i++)
                {
                    if (enum_ItemID_first[i] != Enum_ItemID.None && itemNum_first[i] != 0)
                    {
                        PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(enum_ItemID_first[i]), itemNum_first[i].ToString(), ConstValue.GetPngNameItem(enum_ItemID_first[i]));

                    }
                }
            }
        }
        //--------------↑↑↑↑↑↑首次通关关卡,进行提示相关道具↑↑↑↑↑↑----------------
        GodBLL.ins.anchorRT.DrawJinBi();

        // The activity notice shows at most once, because the flag is cleared before the label is
        // shown.
        if (ConstValue.isActive_PiaoZi == true)
        {
            ConstValue.isActive_PiaoZi = false;
            PopupLabelBLL.ShowLabel(Vector3.zero, "完成[FF0000]活动[-]:可领取[FF0000]乐小白[-]试用", Color.white);
        }
    }

    void Init_Exp_FillAmount()
    {
        // The count-down starts at whichever is larger, the elapsed time or 111.
        if (timeStage > time_draw_old)
        {
            time_draw = timeStage;
        }
        else
        {
            time_draw = time_draw_old;
        }
        // With 1 star, the bar fills only when the time is under 111. Otherwise time_state stays 0
        // and DelayExp_Star ends on its first tick.
        if (iStarNum == 1)
        {
            if (timeStage < time_draw_old)
            {
                time_state = 1;
                time_len = time_draw - time_2;
                step_1 = 1 / (time_len * 2);
            }
        }
        else if (iStarNum == 3)
        {
            // For 3 stars, both halves take steps of 1. time_len_2 equals time_2 minus time_1, and
            // each half adds up to 0.5. For example, time_draw 111 with limits 30 and 60 gives 51
            // ticks of 1/102 and then 30 ticks of 1/60.
            time_state = 1;
            time_len = time_draw - time_2;
            time_len_2 = time_draw - time_len - time_1;
            step_1 = 1 / (time_len * 2f);
            step_2 = 1f / (time_len_2 * 2f);
        }
        else
        {
            time_state = 1;
            time_len = time_draw - time_2;
            // For 2 stars, phase 2 steps by 0.1, so the tick count is ten times the gap. With
            // limits 30 and 60, that is 300 ticks of 1/600, and it stops partway once time_draw
            // reaches timeStage.
            time_len_2 = ((time_2 - time_1) * 10);
            step_1 = 1 / (time_len * 2);
            step_2 = 0.5f / time_len_2;
        }

    }

    /// <summary>
    /// Each tick waits 0.02 seconds and starts the next tick. Rounding to one decimal removes drift
    /// from repeated 0.1 steps, so the comparison with timeStage can succeed.
    /// </summary>
    IEnumerator DelayExp_Star()
    {
        yield return new WaitForSeconds(0.02f);
        time_draw = (float)Math.Round(time_draw, 1);
        // Star 0 appears on the first tick, while time_draw is still 111. A time above 111 only
        // puts 0.1 on the bar, and the loop then ends at once.
        if (time_draw >= time_draw_old)
        {
            objStars[0].SetActive(true);
            if (time_draw > time_draw_old)
            {
                spriteStarsExp.fillAmount = 0.1f;
            }
        }
        // When the count reaches the real time, the timer shows it exactly. fDelay drops by 0.2
        // (1.0 to 0.8), and index jumps by 2 from 所用时间 to 金币奖励 before DelayNext resumes.
        if (time_draw <= timeStage)
        {
            numToSprite_CS_time.SetNum_JieSuan(timeStage * 10, NumToSprite_CS.Enum_NumNameType._a);
            StopCoroutine("DelayExp_Star");
            fDelay -= 0.2f;
            index += 2;
            StartCoroutine(DelayNext());
        }
        else
        {
            numToSprite_CS_time.SetNum_JieSuan(time_draw * 10, NumToSprite_CS.Enum_NumNameType._a);
            StartCoroutine(DelayExp_Star());
            if (time_state == 1)
            {
                step = 1f;
                time_draw -= step;
                spriteStarsExp.fillAmount += step_1;
                if (spriteStarsExp.fillAmount >= 0.5f)
                {
                    // The bar is clamped at the half mark and star 1 shows. time_draw snaps to
                    // time_2 so phase 2 starts exactly at the two-star limit.
                    spriteStarsExp.fillAmount = 0.5f;
                    objStars[1].SetActive(true);
                    time_draw = time_2;
                    time_state = 2;
                }
            }
            else if (time_state == 2)
            {
                // The step size matches the one used to derive step_2 in Init_Exp_FillAmount: 1
                // for three stars and 0.1 otherwise.
                if (iStarNum == 3)
                {
                    step = 1;
                }
                else
                {
                    step = 0.1f;
                }

                time_draw -= step;
                spriteStarsExp.fillAmount += step_2;
                if (spriteStarsExp.fillAmount >= 1)
                {
                    spriteStarsExp.fillAmount = 1;
                    objStars[2].SetActive(true);
                    time_state = 3;
                }
            }
            else if (time_state == 3)
            {
                // After the bar is full, the time keeps counting down by 1 until it reaches
                // timeStage.
                step = 1;
                time_draw -= step;
            }
        }
    }

    /// <summary>
    /// Tells ComputeData and the 奖励道具 step which reward set was granted on this run. It is cleared
    /// after its popups are shown.
    /// </summary>
    bool isJiangLi_first = false;

    /// <summary>
    /// Wait before each DelayNext step. It starts at 1.0 and is lowered by DelayExp_Star,
    /// ShowStarIndex and the 额外奖励 step.
    /// </summary>
    float fDelay = 1.0f;
    private int iJinBi_Stage_Curr;
    /// <summary>
    /// Waits fDelay and then acts on index. Each step except 成功失败 and 跳转按键 advances index and
    /// schedules the next run. Index 0 does nothing, so the sequence would stop there.
    /// </summary>
    IEnumerator DelayNext()
    {
        yield return new WaitForSeconds(fDelay);
        switch (index)
        {
            case (int)Enum_Order.成功失败:
                {

                }
                break;
            case (int)Enum_Order.所用时间:
                {
                    // Shows the time and star sections together and hands control to
                    // DelayExp_Star, which restarts DelayNext when the count-down is done.
                    objOrder[(int)Enum_Order.所用时间].SetActive(true);
                    objOrder[(int)Enum_Order.星星奖励].SetActive(true);
                    StopCoroutine("DelayNext");
                    StartCoroutine(DelayExp_Star());
                }
                break;
            case (int)Enum_Order.金币奖励:
                {
                    objOrder[(int)Enum_Order.金币奖励].SetActive(true);
                    index += 1;
                    // The star coin reward is credited only now, when its section appears.
                    GodBLL.publicData.JinBi_Add(iJinBi);
                    GodBLL.ins.anchorRT.DrawJinBi();
                    StartCoroutine(DelayNext());
                }
                break;
            case (int)Enum_Order.额外奖励:
                {
                    index += 1;
                    // The pass popup needs both a win and a positive count from column 15.
                    if (ConstValue.isWinOrFail == true && iPingZhengNum > 0)
                    {
                        PopupLabelBLL.ShowLabel(Vector3.zero, "关卡凭证+" + iPingZhengNum, Color.green);
                    }

                    if (isComplete == true)
                    {
                        objOrder[(int)Enum_Order.额外奖励].SetActive(true);
                    }
                    else
                    {
                        // When missions are incomplete, index moves two steps in total, past 奖励道具
                        // to 跳转按键.
                        objOrder[(int)Enum_Order.额外奖励].SetActive(false);
                        index += 1;
                        objNoComplete.SetActive(true);
                    }
                    // Each pass shortens the wait by 0.1 with a floor of 0.4. For example, 0.8
                    // becomes 0.7.
                    fDelay -= 0.1f;
                    if (fDelay < 0.4f) fDelay = 0.4f;
                    StartCoroutine(DelayNext());
                }
                break;
            case (int)Enum_Order.奖励道具:
                {
                    objOrder[(int)Enum_Order.奖励道具].SetActive(true);
                    index += 1;
                    if (isComplete == true)
                    {
                        // Shows either the first-pass popups or the special reward popups, never
                        // both, matching what ComputeData granted.
                        FirstPassStage_JiangLi();
                        if (isJiangLi_first == true)
                        {
                            isJiangLi_first = false;
                        }
                        else
                        {
                            if (enum_ItemID != null && itemNum != null)
                            {
                                for (int i = 0; i < enum_ItemID.Length; i++)
                                {
                                    if (enum_ItemID[i] != Enum_ItemID.None && itemNum[i] != 0)
                                    {
                                        PopupLabelBLL.ShowEarnItem(Vector3.zero, ConstValue.GetNameItem(enum_ItemID[i]), itemNum[i].ToString(), ConstValue.GetPngNameItem(enum_ItemID[i]));

                                    }
                                }
                            }
                        }
                        GodBLL.ins.anchorRT.DrawJinBi();
                    }
                    StartCoroutine(DelayNext());
                }
                break;
            case (int)Enum_Order.跳转按键:
                {
                    // Final step, which does not schedule another DelayNext. It reveals the
                    // buttons, stops the star tweens and effects, and loads the tutorial prompt.
                    objOrder[(int)Enum_Order.跳转按键].SetActive(true);
                    objLB_win_icon_1.SetActive(true);
                    objLB_fail_icon_2.SetActive(false);
                    for (int i = 0; i < tp.Length; i++)
                    {
                        tp[i].enabled = false;
                        effectStars[i].SetActive(false);
                    }
                    LoadTeach();
                    StopCoroutine("DelayNext");
                }
                break;
        }
    }


    /// <summary>
    /// Each call reveals and tweens the next star up to iStarNum. The call after the last star sets
    /// fDelay to 0.7 and jumps to 金币奖励, and later calls do nothing. With 2 stars, calls one and two
    /// show stars 0 and 1, and call three starts the coin step.
    /// </summary>
    public void ShowStarIndex()
    {
        if (iStarIndex < iStarNum)
        {
            objStars[iStarIndex].SetActive(true);
            tp[iStarIndex].enabled = true;
            iStarIndex++;
        }
        else if (iStarIndex == iStarNum)
        {
            iStarIndex++;
            fDelay = 0.7f;
            index = (int)Enum_Order.金币奖励;
            objOrder[index].SetActive(true);
            StartCoroutine(DelayNext());
        }

    }

    public void ClickDaoJuShangCheng()
    {
        // The screen closes only when the item-list prefab spawns.
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33_LieBiao.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transTemp)
        {
            Footprint_CS.Clear();
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_ShengJi;
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.道具);
            DestroyMenu();
        }
    }

    public void ClickLiBaoShangCheng()
    {
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());

        if (transTemp)
        {
            Footprint_CS.Clear();
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao;
            DestroyMenu();
        }

    }
    /// <summary>
    /// Opens the gift view far off-screen at (-6000, 6000), choosing its id by whether the player
    /// owns the Lgn form. This screen stays open.
    /// </summary>
    public void ClickGouMai_OneKey()
    {
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        if (transTemp)
        {
            transTemp.localPosition = new Vector3(-6000, 6000, 0);
            if(GodBLL.IsHaveChongKe(RoleData.NSNS_FormType.Lgn)==true){
                transTemp.GetComponent<new_LiBaoView_CS>().InitLiBaoView(30001);
            }
            else{
                transTemp.GetComponent<new_LiBaoView_CS>().InitLiBaoView(30008);
            }
        }

    }

    /// <summary>
    /// Same as ClickDaoJuShangCheng except that Footprint_CS is not cleared.
    /// </summary>
    public void ClickDaoJu()
    {
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33_LieBiao.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transTemp)
        {
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_ShengJi;
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.道具);
            DestroyMenu();
        }
    }

    /// <summary>
    /// The button's target depends on teachType. RENWU returns to the main menu and starts that
    /// tutorial group, OpenXunbao goes to stage select and None returns to the main menu. Any other
    /// type, such as OpenFenSi or OpenEndless, opens the HuaZhuangJian prefab.
    /// </summary>
    public void ClickHuaZuangJian()
    {
        if (teachType == Enum_TeachType.Teach_RENWU)
        {
            GodBLL.ins.OtherViewReturnMianMenu();
            if (Footprint_CS.isOpenFoot == true)
            {
                Footprint_CS.Clear();
            }
            GodBLL.ins.ShowTeach_SpanPanel(Enum_TeachGroup.SystemRENWU);
        }
        else if (teachType == Enum_TeachType.Teach_OpenXunbao)
        {
            ClickSelectStage();
        }
        else if (teachType == Enum_TeachType.None)
        {
            GodBLL.ins.OtherViewReturnMianMenu();
            if (Footprint_CS.isOpenFoot == true)
            {
                Footprint_CS.Clear();
            }
        }
        else
        {
            Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.HuaZhuangJianRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
            if (transTemp)
            {
                Footprint_CS.Clear();
                GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.我的冲客);
                DestroyMenu();
            }
        }

    }
    public void ClickSelectStage()
    {
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transTemp)
        {
            // The component must exist on the spawned prefab. iInitHand is set to 1 for the
            // endless tutorial and 2 for treasure hunt, and is otherwise left untouched.
            NSNSSelectStageRoot_Static iComp = transTemp.GetComponentInChildren<NSNSSelectStageRoot_Static>();
            switch (teachType)
            {
                case Enum_TeachType.Teach_OpenEndless:
                    iComp.iInitHand = 1;
                    break;
                case Enum_TeachType.Teach_OpenXunbao:
                    iComp.iInitHand = 2;
                    break;
                default:
                    break;
            }
            Footprint_CS.Clear();
            DestroyMenu();

        }
    }



    /// <summary>
    /// OK callback of the treasure-hunt message box in ClickOnceMore. It returns to stage select
    /// and turns screen touch back on.
    /// </summary>
    void Event_XunBao_Model()
    {
        Transform transTemp = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transTemp)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.选关界面);
            Footprint_CS.Clear();
            ConstValue.isScreenTouch = true;
            DestroyMenu();
        }
    }
    public void ClickOnceMore()
    {
        // A replay of a treasure-hunt stage is refused with a message box, because ComputeData has
        // already put that stage into cool-down.
        if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
        {
            Transform transTemp = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "当前关卡已经进入冷却\n请返回选关界面", Event_XunBao_Model);
            MessageBox.SetMessageBox_2(transTemp, MessageBox.Enum_Word_Type.确定, MessageBox.Enum_Word_Type.None, MessageBox.Enum_Word_Type.中键背景, MessageBox.Enum_Word_Type.None);
            return;
        }

        int iPingZhengCost = 0;
        if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
        {
            for (int i = 0; i < GodBLL.publicData.List_JiangLi_Stage.Count; i++)
            {
                if (ConstValue.strStageID_XunBao.ToString().Equals(GodBLL.publicData.List_JiangLi_Stage[i].strStageStarData[0]))
                {
                    iPingZhengCost = int.Parse(GodBLL.publicData.List_JiangLi_Stage[i].strStageStarData[16]);
                    break;
                }
            }
            if (iPingZhengCost <= 0)
            {
                Debug.LogError("凭证消耗----------数据错误!!!!");
                return;
            }
        }

        //----------------↓↓↓↓↓↓----钥匙不够----------↓↓↓↓↓↓----提示处理----------------
        if (iPingZhengCost != 0 && iPingZhengCost > ConstValue.iPingZhengNum)
        {
            // Shown when the cost is above the pass count held in ConstValue.iPingZhengNum. No
            // replay starts.
            Transform transTemp = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "你似乎没有足够的通行证……",null);
            MessageBox.SetMessageBox(transTemp, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
            return;
        }
        //----------------↑↑↑↑↑↑----钥匙不够----------↑↑↑↑↑↑----提示处理----------------

        string strPrefabName = ConstTools.GetPrefabPath(Enum_PrefabName.BigLoadingRoot.ToString(), Enum_PrefabType.UI);
        // The loading screen prefab is loaded from Resources. Passes are deducted and the menu
        // closes only if it loads.
        GameObject objLoadingPerfab = Resources.Load(strPrefabName) as GameObject;
        // Restores iStageIndex from iStageFinished so the replay loads the stage just played.
        ConstValue.iStageIndex = ConstValue.iStageFinished; //保证“再来一次”的关卡编号是正确的.
        if (objLoadingPerfab)
        {
            GodBLL.ins.Change_PingZheng_Save(-iPingZhengCost);
            Footprint_CS.Clear();
            ConstValue.isScreenTouch = false;
            // The loading screen is spawned from the God pool, not the UI pool.
            Transform transTemp = PathologicalGames.PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(objLoadingPerfab.transform);
            DestroyMenu();
        }
    }

    /// <summary>
    /// Called after every successful navigation. It removes the backdrop and this screen at once,
    /// which then triggers OnDestroy.
    /// </summary>
    void DestroyMenu()
    {
        if (transBack != null)
        {
            DestroyImmediate(transBack.gameObject);

        }
        if (gameObject != null)
        {
            DestroyImmediate(gameObject);
        }
    }

    public GameObject objBlack;
    /// <summary>
    /// Toggles the overlay that blocks input. In this class it is only ever switched on, from
    /// ShowFenSiInfo.
    /// </summary>
    void JinZhiCaoZuo(bool show)
    {
        if (objBlack != null)
        {
            objBlack.SetActive(show);
        }
    }

    public UILabel labelFenSiInfo;
    public GameObject objMessageBox;
    /// <summary>
    /// Fills and opens the in-screen message box and blocks input behind it. Null references are
    /// skipped.
    /// </summary>
    public void ShowFenSiInfo(string info)
    {
        if (labelFenSiInfo != null)
        {
            labelFenSiInfo.text = info;
        }
        if (objMessageBox != null)
        {
            objMessageBox.SetActive(true);
        }
        JinZhiCaoZuo(true);
    }

    #region 教学系统
    private void CheckTeach()
    {
        // Only normal stages and quiz stages can trigger a tutorial, and each case below also
        // needs a win. Other stage numbers leave teachType as None.
        if (ConstValue.attrStageMode != Enum_StageMode.普通关卡 && ConstValue.attrStageMode != Enum_StageMode.答题模式)
        {
            return;
        }
        teachType = Enum_TeachType.None;
        string key = null;
        switch (ConstValue.iStageFinished)
        {
            case 1:
                {
                    if (ConstValue.isWinOrFail)
                    {
                        key = Enum_PlayerPrefsKey.KeyTeachOpenFenSi.ToString();
                        // Stage 1 prompts only while the stored state is not 1 and the form type
                        // equals EnumLength. Otherwise the state is set to 1 so the check is not
                        // repeated.
                        if (ConstTools.GetPlayerPrefsState(key) != 1)
                        {
                            if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
                            {
                                teachType = Enum_TeachType.Teach_OpenFenSi;
                                HuaZhuangJianRoot.ActiveClickBack();
                            }
                            else
                            {
                                ConstTools.SetPlayerPrefsState(key, 1);
                            }
                        }
                    }
                }
                break;
            case 2:
                {
                    if (ConstValue.isWinOrFail)
                    {
                        //任务
                        key = Enum_PlayerPrefsKey.KeyTeach_RENWU.ToString();
                        // The task tutorial key is only checked here and never written, so the
                        // prompt repeats until other code sets it.
                        if (PlayerPrefs.HasKey(key) == false)
                        {
                            teachType = Enum_TeachType.Teach_RENWU;
                        }
                    }
                }
                break;
            case 5:
                {
                    if (ConstValue.isWinOrFail)
                    {

                        key = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
                        // The endless state is set to 2 at the same time the prompt is chosen, so
                        // it shows only once.
                        if (ConstTools.GetPlayerPrefsState(key) <= 0)
                        {
                            ConstTools.SetPlayerPrefsState(key, 2);
                            teachType = Enum_TeachType.Teach_OpenEndless;
                        }
                    }
                }
                break;
            case 3:
                {
                    if (ConstValue.isWinOrFail)
                    {
                        //开启寻宝
                        key = Enum_PlayerPrefsKey.KeyXunbaoState.ToString();
                        // Unlike the endless case, the treasure-hunt state is not written here.
                        if (ConstTools.GetPlayerPrefsState(key) <= 0)
                        {

                            teachType = Enum_TeachType.Teach_OpenXunbao;
                        }
                    }
                }
                break;
        }

    }
    private void OnDestroy()
    {
        // Reports UM_StageStart with -1 whenever this screen is destroyed, including through
        // DestroyMenu.
        CountTools.UM_StageStart(-1);
    }

    private void LoadTeach()
    {


        // Runs from Start on a loss and from the last DelayNext step on a win.
        switch (teachType)
        {
            case Enum_TeachType.Teach_OpenEndless:
                {
                    Transform endless = ConstTools.NewPrefab(Enum_PrefabName.EndlessMessageBox.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
                    // The endless message box is placed at x 3000, and closing it calls
                    // ClickSelectStage so stage select opens with iInitHand set to 1.
                    endless.localPosition = new UnityEngine.Vector3(3000, 0, 0);
                    EndlessMessageBLL bll = endless.GetComponent<EndlessMessageBLL>();
                    bll.OnDestroy = ClickSelectStage;
                }
                break;
            case Enum_TeachType.Teach_OpenFenSi:
                {
                    ShowFenSiInfo("恭喜您，[FF0000]冲客接力[-]已经开启，快来选择冲客吧。");
                    objSoundTeach_ChongKe.SetActive(true);
                }
                break;
            case Enum_TeachType.Teach_OpenXunbao:
                {
                    ShowFenSiInfo("恭喜您，[FF0000]寻宝模式[-]已开启，快来探索一下吧");
                    objSoundTeach_XunBao.SetActive(true);
                }
                break;

            case Enum_TeachType.Teach_RENWU:
                {
                    ShowFenSiInfo("完成[FF0000]任务[-]可以获得奖励哦~");
                    break;
                }
            default:
                {
                    // With no tutorial, the end-of-stage activity reward is shown under objPanel2.
                    Active_Data_Static.ins.JieSuan_JiangLi_PiaoZi(objPanel2.transform);
                    break;
                }
        }
    }
    #endregion

    /// <summary>
    /// Applies both bonuses to the coins collected in the stage, on a win or a loss. Each fraction
    /// is shown as a rounded percent, and the same fraction times the coins, rounded, is added as
    /// XiaoJinBi. For example, 0.25 with 37 coins shows 25% and adds 9.
    /// </summary>
    void JiaCheng()
    {
        float f = GodBLL.ins.GetGoldBonus();
        int i = 0;
        int iNumJinbi = 0;
        if (f > 0)
        {
            i = (int)(f * 100 + 0.5f);
            PopupLabelBLL.ShowLabel(Vector3.zero, "金币加成" + i + "%", Color.green);
            iNumJinbi = (int)(iJinBi_Stage_Curr * f + 0.5f);
            GodBLL.publicData.AddJinBi_No_PiaoZi(Enum_ItemID.XiaoJinBi, iNumJinbi);
            GodBLL.ins.anchorRT.DrawJinBi();
        }
        // The score bonus is also paid out in coins, with the same formula as the gold bonus.
        f = GodBLL.ins.GetScoreBonus();
        if (f > 0)
        {
            i = (int)(f * 100 + 0.5f);
            PopupLabelBLL.ShowLabel(Vector3.zero, "积分加成" + i + "%", Color.green);
            iNumJinbi = (int)(iJinBi_Stage_Curr * f + 0.5f);
            GodBLL.publicData.AddJinBi_No_PiaoZi(Enum_ItemID.XiaoJinBi, iNumJinbi);
            GodBLL.ins.anchorRT.DrawJinBi();
        }

    }

    /// <summary>
    /// Values match the objOrder indices and the steps of DelayNext.
    /// </summary>
    private enum Enum_Order
    {
        成功失败 = 0,
        所用时间 = 1,
        星星奖励 = 2,
        金币奖励 = 3,
        额外奖励 = 4,
        奖励道具 = 5,
        跳转按键 = 6,
    }

}

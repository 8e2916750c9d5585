/*
 * Drives the in-game HUD. InitStart_UI must run first: it builds the effects, the five buff slots
 * and the star or distance panels, and sets up the mission labels and the floating number label
 * according to the stage mode held in ConstValue. Other game code then calls the public methods
 * each time something changes. The time label combines a time value with
 * Times_CS.ins.fChangeTime_NSNS, while the energy bar and the run marker are placed from values
 * between 0 and 1. Most methods read shared singletons such as GameMainBLL.ins, PlayerManager.ins
 * and GodBLL.publicData, so they assume a running game scene. The QTE methods act through a
 * QTEViewBLL that QTE_LoadView has to create first.
 */
using System.Text;
using System.Collections;
using System.Collections.Generic;
using dradevan;
using dradevan.Item;
using dradevan.Tools;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;
using Time = UnityEngine.Time;
using Vector3 = UnityEngine.Vector3;
using Debug = dradevan.Tools.Debug;
using Dradevan2 = dradevan;
using UnityEngine;

/// <summary>
/// Holds the HUD objects wired in the Inspector, along with runtime state for the buff slots, the
/// endless countdown and the QTE view. ClickSkillAdd itself reaches this HUD again through
/// GameMainBLL.ins.uiRootBLL.
/// </summary>
public class GameUIRootBLL : MonoBehaviour
{
    public GameMainBLL gameRoot;
	public GameObject objParent;
	public GameObject objParentDanMu; // 弹幕

    #region 左侧飘红和气
    public UISprite       spriteFill_BiaoJi;//jindutiao
    public GameObject objKuang_BiaoJi; // ui_jindu 的框
    public GameObject obj_BiaoJi; // 飞的镖
    public GameObject obj_BiaoJi_Boss;
    public GameObject	objAngryParent;
    public GameObject objKeyNengLiang;
    public UILabel labelNengLiangNum;
    public GameObject	objParentLeft_offset; // 旧版下的飘红砖
   
    /// <summary>
    /// A separate serialized reference, handed on to each spawned BuffUI and to the LiBaoRoot
    /// panel. Nothing shown here points it at this instance automatically.
    /// </summary>
    public GameUIRootBLL uiRoot;
    public GameObject objEffectAngery;
    public GameObject objEffectAngery2;
    #endregion

    #region 右侧Buff技能区域
    public GameObject objSkillParent;
    public UILabel labelSkillNum;
	public GameObject objKeyJiNeng;
    #endregion

    #region UI分部区域
	public GameObject	objLT; // 左上角的红心和时间等
    public GameObject objRT;  
	public GameObject	objLeft; // 显示血瓶和能量的位置
    public GameObject	objLB;
    public GameObject objHB;
    public GameObject	objRight; // 右侧飘蓝技能位置
    public GameObject	objCenter;
    public GameObject objTop;
    #endregion

    #region boss区域
    public GameObject objBossNameParent;
    public GameObject objJinDuTiao; 
    #endregion

    /// <summary>
    /// Gates UpdateRunUI. Only JinDuTiao_active writes it here, and that method changes it only
    /// outside endless mode.
    /// </summary>
    public bool isMayActive;

    #region Buff控制
    public GameObject objParentBuff;
    public GameObject objCopyedBuff; // 制作好的Buff
    /// <summary>
    /// Live buff icon transforms in creation order. ResetBoolBuff, DelBoolBuff and ClearBuffs take
    /// entries out.
    /// </summary>
    List<Transform> transformBuff = new List<Transform>();
    /// <summary>
    /// The slot index the next InitBuffPrefab call will use. BeginBuff sets it to -1 while it
    /// searches, so a leftover -1 means every slot was taken.
    /// </summary>
    int indexBuffOrder;
    /// <summary>
    /// One flag per buff slot; true means an icon holds that slot. The array stays null until
    /// InitStart_UI creates it, so ClearBuffs and BeginBuff depend on that call.
    /// </summary>
    bool[] fBuffTimes;
    #endregion

    #region 连击 极致
    public GameObject objLianJi; // 连击
    private LianJi_Effect lianji;
    private Times_CS lianji_time;

    public GameObject objJiQiao;
    private LianJi_Effect jiqiao;
    private Times_CS jiqiao_time;
    private Animator ani;

    public GameObject objEffect_JiFen_time; // 点击加倍的特效  两个预设
    public GameObject obj_JiaBei_win;
    #endregion

    #region 无尽专属
    public GameObject objLuCheng;
    public GameObject objDaoJiShi; // 倒计时有关

    //星级有关
    public GameObject objStars;
    public UISprite[] spriteStar;
    public UILabel[] labelStar;
    public UILabel     label_LuCheng;
    public UILabel     label_DaoJiShi;
    #endregion

    #region 无尽 标识移动区间
    public float fPos_biaoshi;
    public float fPos_biaoshi_fill; // jindu全长
    #endregion

    #region 道具使用相关
    public GameObject obj_right_parent; // 道具动画使用 所有的Temp
    public UILabel[] label_daoju_right; // 0替身 1道具时间X2  2道具时间X3
    public GameObject obj_ZheDang;
    public BoxCollider box_Daoju_1;

    public UILabel label_time;    // 剩余时间的显示
    // 动态时间显示 0.00
    private System.Text.StringBuilder strBuff = new StringBuilder();
    private int y_start = 234; // 能量值位置 -234 ～ 234
    private float x = -270; // 起始x位置222
    public float fTimeGame_stage; // 当前关卡剩余时间
    public float fTimeGame_endless;// 当前无尽剩余时间
    public UISprite labelEndlessCountDown;
    public GameObject objEndlessCountDown;
    public TweenScale tweenEndlessCountDown;

    /// <summary>
    /// The whole second the endless countdown last showed. Reaching a lower whole second restarts
    /// the pop tween and plays the sound once.
    /// </summary>
    private int iTweenPrevSecond = 0;

    #endregion

    #region QTE有关
    QTEViewBLL scriptQteView;
    public GameObject objChongCi;
    public ChongCi_CS chongCi_CS;
    Mission_TeShu_NSNS mission_teshu;
    #endregion

    public UILabel[] arrLabels;
    /// <summary>
    /// Copied into BuffUI.iChongCi whenever a ChargeRunning buff icon is created.
    /// </summary>
    public int iType_chongci = 500;

    #region UI动画
    public NSNSSpriteAnimation nSNSSpriteAnimation; //整体渐显动画
	public float time_1;
    public float time_2;
    public GameObject objQTE_BiaoJi;
    #endregion

    //副本活动按钮和动画
    public HuoDong_UI_Manager hdManagerInGame;

    private GameObject obj_UI_nengliangtiao2;

    #region 关卡任务区域
    public GameObject objMission,objMission_1,objMission_2;
    public GameObject objMission_gou_1,objMission_gou_2;
    public UILabel[] labelMission_teshu;
    public GameObject[] objMission_gou;
    public GameObject[] objMission_x;

    public GameObject objnum_Stages;
    public UILabel label_Stage;
    #endregion

    /// <summary>
    /// The item that ClickSkillAdd spends to fill anger, and whose name and icon the "-1" popup
    /// shows.
    /// </summary>
    Dradevan2.Item.Enum_ItemID itemType_Anger = Dradevan2.Item.Enum_ItemID.Skill;

    void Start ()
	{
		// Setting enabled to false right after Start stops Unity's per-frame callbacks for this
		// component. Everything here runs only when other code calls it.
		enabled = false;
    }

    #region 开始游戏UI
    /// <summary>
    /// Runs once per game start. It resets the buff slots, chooses between the endless layout and
    /// the stage layout, and then creates the shared helpers (mission tracker, floating label) that
    /// later calls depend on.
    /// </summary>
    public void InitStart_UI()
	{
        DanMuUI.InitDanMu(); // 弹幕UI
		ConstValue.isInGame = true;
        // Must come before UpdateEnergyUI, because UpdateEnergyUI moves obj_UI_nengliangtiao2, and
        // that object is only assigned inside LoadEffect.
        LoadEffect();
        UpdateEnergyUI(gameRoot.fTargetEnergyValue);
        indexBuffOrder = 0;
        // Five buff slots in total. BeginBuff gives nothing a sixth slot, so a sixth concurrent
        // buff gets no icon.
        fBuffTimes = new bool[5];
        for (int i =0;i<fBuffTimes.Length;i++) {
            fBuffTimes[i] = false;
        }
        transformBuff.Clear();
        // The loaded buff prefab stays hidden under objRight's "Temp" child. It serves only as the
        // template that InitBuffPrefab clones.
        objCopyedBuff = ConstTools.LoadNewPrefab("buff",Enum_PrefabType.UI,objRight.transform.FindChild("Temp")).gameObject;
        objCopyedBuff.SetActive(false);

        objStars.SetActive(true); // 星级和路程
        objLuCheng.SetActive(false);

        //连击相关
        objLianJi.SetActive(false);
        label_DaoJiShi.gameObject.SetActive(false);
        objDaoJiShi.SetActive(false);//倒计时
        // Either flag selects the endless layout: distance and countdown are shown, stars and the
        // stage blood bar are hidden.
        if (ConstValue.isEndless || ConstValue.attrStageMode == Enum_StageMode.无尽模式)
        {
            // 无尽模式 和 经典模式
            objStars.SetActive(false); // 星级和路程
            objLuCheng.SetActive(true);
            objDaoJiShi.SetActive(true);//倒计时
            // These cached components are only assigned in this branch. DrawCombat and HideLianJi
            // dereference them, so combo display depends on an endless start.
            lianji = objLianJi.transform.GetComponent<LianJi_Effect>();
            lianji_time = lianji.transform.GetComponent<Times_CS>();
            ani = objLianJi.transform.GetComponent<Animator>();
            Draw_LuCheng();

            // Starts the progress fill empty for the endless run.
            spriteFill_BiaoJi.fillAmount = 0;
            if (objJinDuTiao != null)
            {
                objJinDuTiao.SetActive(false);
            }
            InitMissonInfo(false);
            
            //========= QTE -------
            EndlessScore_QTE();
        }
        else
        {
            // 关卡模式  读取jsonstring
            StageStar_Node node = null;
            if (ConstValue.attrStageMode == Enum_StageMode.寻宝模式)
            {
                node = GodBLL.publicData.Get_StageStar_ID4(ConstValue.strStageID_XunBao);
            }
            else
            {
                // iStageIndex counts from 1, so stage 1 reads element 0 of List_JiangLi_Stage.
                node = GodBLL.publicData.List_JiangLi_Stage[ConstValue.iStageIndex - 1];
            }
            // Returning here skips DrawStages, InitMoveLabel and the creation of mission_teshu.
            // Later Mission_TeShu_ calls rely on that object.
            if (node == null)
            {
                Debug.LogError("关卡数据 错误!!");
                return;
            }
            // Element 11 holds two integer thresholds separated by a colon. For example "30:60"
            // gives time_1 = 30 and time_2 = 60, which JudgeStars compares against.
            string strTimeStar = node.strStageStarData[11]; // 路程描述
            string[] ss = strTimeStar.Split(':');
            time_1 = int.Parse(ss[0]);
            time_2 = int.Parse(ss[1]);

            //star
            for (int i=0;i<spriteStar.Length;i++)
            {
                // All stars start white. JudgeStars darkens them as time passes.
                spriteStar[i].color = Color.white;
            }
            
            // 关卡血量进度条
            if (objJinDuTiao != null)
            {
                objJinDuTiao.SetActive(true);
            }

            InitMissonInfo(true);
        }
        DrawStages();
        ShowHideRight_Daoju(false);
        obj_right_parent.SetActive(false);
        // Re-derives the countdown root from the label, so the countdown logic toggles the label's
        // own GameObject whatever the Inspector held.
        objEndlessCountDown = labelEndlessCountDown.gameObject;
        InitMoveLabel();

        // A fresh tracker each game start. Every Mission_TeShu_ method below calls into it.
        mission_teshu = new Mission_TeShu_NSNS();
    }
    /// <summary>
    /// Only in 答题模式 with QTE distances present, this places one marker per QTE distance along the
    /// progress frame, under objQTE_BiaoJi.
    /// </summary>
    public void SetBiaoJi_QTE()
    {
        // 设置标识
        if (ConstValue.attrStageMode == Enum_StageMode.答题模式 && GameMainBLL.ins.listQTEDistance != null)
        {
            int realWidth = objKuang_BiaoJi.GetComponent<UISprite>().width;
            float totalDis = GameMainBLL.ins.stageDistance;
            GameObject obj_qte_biaoji = Resources.Load("Prefabs/UI/QTE_BiaoJi") as GameObject;
            for (int i  = 0;i<GameMainBLL.ins.listQTEDistance.Count;i++)
            {
                float tempDis = GameMainBLL.ins.listQTEDistance[i];
                float disPercent = tempDis / totalDis;
                // Maps distance to an x offset centred on the frame. realWidth/2 is integer
                // division. With a width of 400, a distance of 250 and a total of 1000: -200 + 400
                // * 0.25 = -100.
                float posBiaojiQTE = -realWidth/2 + realWidth * disPercent;
                GameObject qb = Instantiate(obj_qte_biaoji,new Vector3(0,0,0),Quaternion.identity) as GameObject;
                qb.transform.parent = objQTE_BiaoJi.transform;
                qb.transform.name = "baoji_" + i;
                qb.transform.localPosition = new Vector3(posBiaojiQTE,0,0);
                
                // The final QTE marker is drawn at 1.5 times scale so it stands out; all the
                // others use unit scale.
                if (i == GameMainBLL.ins.listQTEDistance.Count-1)
                {
                    qb.transform.localScale = new Vector3(1.5f, 1.5f, 1);
                }
                else
                {
                    qb.transform.localScale = Vector3.one;
                }
            }
        }
    }

    public void Acitve_PiaoZi()
    {
        // Started by name, so the named StopCoroutine inside the routine refers to the same
        // coroutine.
        StartCoroutine("DelayActive_PiaoZi");
    }
    IEnumerator DelayActive_PiaoZi()
    {
        // Waits three seconds of scaled time, then shows a green popup at the centre.
        yield return new WaitForSeconds(3f);
        PopupLabelBLL.ShowLabel(Vector3.zero, ">>>领取大白试用<<<", Color.green);
        StopCoroutine("DelayActive_PiaoZi");
    }

    #region 隐藏显示所有ui
    /// <summary>
    /// Same as HideShow_All_UI except that objLB keeps its current state. Every region is
    /// null-checked, so missing Inspector references are skipped.
    /// </summary>
    public void HideShow_All_UI_Not_LB(bool  b)
    {
        if (objLT)
        {
            objLT.SetActive(b);
        }
       
        if (objLeft)
        {
            objLeft.SetActive(b);
        }
     
        if (objHB)
        {
            objHB.SetActive(b);
        }
        
        if (objRight)
        {
            objRight.SetActive(b);
        }
        
        if (objRT)
        {
            objRT.SetActive(b);
        }
        
        // The skill button follows b only while the player has armor; otherwise it is forced off
        // even when b is true.
        if (gameRoot.objSkill_rb)
        {
            // 操作和复活的时候 他会被影藏，    关闭设置界面后 由于 是上次隐藏显示ui影藏的 所以在最后做一下判断
            if (PlayerManager.ins != null && PlayerManager.ins.armor)
            {
                gameRoot.objSkill_rb.SetActive(b);
            }
            else
            {
                gameRoot.objSkill_rb.SetActive(false);
            }
        }

        // These two calls run last on purpose. Hide_Left_RB_UI re-hides the left panel and the
        // skill button in 答题模式, overriding the b applied above.
        JinDuTiao_active(b);
        Hide_Left_RB_UI();
    }

    /// <summary>
    /// Shows or hides every HUD region including objLB, applying the same armor rule for the skill
    /// button and the same answer-mode override at the end.
    /// </summary>
    public void HideShow_All_UI(bool b)
    {
        if (objLT)
        {
            objLT.SetActive(b);
        }
        
        if (objLeft)
        {
            objLeft.SetActive(b);
        }
        
        if (objLB)
        {
            objLB.SetActive(b);
        }

        if (objHB)
        {
            objHB.SetActive(b);
        }

        if (objRight)
        {
            objRight.SetActive(b);
        }
        
        if (objRT)
        {
            objRT.SetActive(b);
        }

        if (gameRoot.objSkill_rb)
        {
            // 操作和复活的时候 他会被影藏，    关闭设置界面后 由于 是上次隐藏显示ui影藏的 所以在最后做一下判断
            if (PlayerManager.ins != null && PlayerManager.ins.armor)
            {
                gameRoot.objSkill_rb.SetActive(b);
            }
            else
            {
                gameRoot.objSkill_rb.SetActive(false);
            }
        }

        JinDuTiao_active(b);
        Hide_Left_RB_UI();
    }

    public void Hide_Left_RB_UI()
    {
        // In 答题模式 the left panel and the skill button stay hidden whenever this runs, regardless
        // of earlier calls.
        if (ConstValue.attrStageMode == Enum_StageMode.答题模式)
        {
            if (objLeft)
            {
                objLeft.SetActive(false);
            }

            if (gameRoot.objSkill_rb)
            {
                gameRoot.objSkill_rb.SetActive(false);
            }
        }
    }
    #endregion

    // 判断时间星级
    private void JudgeStars(float t)
    {
        // Counts how many thresholds t has passed. Below time_1 gives 0, above time_2 gives 2,
        // otherwise 1. With 30 and 60: t = 45 gives 1, t = 70 gives 2.
        int star = 0;
        if (t < time_1)
        {
            star = 0;
        }
        else if (t > time_2)
        {
            star = 2;
        }
        else
        {
            star = 1;
        }
        // The first star entries are dimmed, the rest stay white. With star = 1, spriteStar[0]
        // turns dark and spriteStar[1] onward stay white.
        for (int i = 0; i < spriteStar.Length; i++)
        {
            if (i < star)
            {
                spriteStar[i].color = new Color(0.1f,0.1f,0.1f);
            }
            else
            {
                spriteStar[i].color = Color.white;
            }
        }
        // Labels show the two thresholds and a fixed "99+". This needs labelStar to have at least
        // three entries.
        labelStar[0].text = time_1.ToString();
        labelStar[1].text = time_2.ToString();
        labelStar[2].text = "99+";
    }
    #endregion

    #region 已用

    private void JinDuTiao_active(bool b)
    {
        // Endless mode leaves isMayActive untouched. Elsewhere it gates UpdateRunUI, and showing
        // also starts the fade-in animation.
        if (!ConstValue.isEndless)
        {
            isMayActive = b;
            if (b )
            {
                nSNSSpriteAnimation.Start_XieTong();
            }
           
        }
    }

    #region QTE 答题模式下
    private void EndlessScore_QTE()
    {
        // Zeroes the QTE score and count in the current endless data at game start.
        GodBLL.curEndlessData.iScore_QTE = 0;
        GodBLL.curEndlessData.iTimes_QTE = 0;
    }
    #endregion

    #region 关于时间UI
    public void Set_GameTime_Curr()
    {
        // Endless shows the starting time limit from PlayerManager. Stage mode shows 0, because
        // stage time counts up.
        if (ConstValue.isEndless)
        {
            fTimeGame_endless = PlayerManager.ins.fEndlessModelStartTime;
            strBuff.Append(fTimeGame_endless);
            label_time.text = strBuff.ToString();
            strBuff.Remove(0, strBuff.Length);
        }
        else
        {
            fTimeGame_stage = 0;
            strBuff.Append(fTimeGame_stage);
            label_time.text = fTimeGame_stage.ToString();
            strBuff.Remove(0, strBuff.Length);
        }
    }
    /// <summary>
    /// Called with an elapsed time t. Endless mode shows a countdown, stage mode shows elapsed time
    /// and updates the stars. Both add Times_CS.ins.fChangeTime_NSNS, so bonus or penalty time
    /// shows up immediately.
    /// </summary>
    public void Updata_GameTime_Curr(float t)
    {
        if (ConstValue.isEndless)
        {
            if (PlayerManager.ins != null)
            {
                // Remaining = start limit - elapsed + accumulated change. With a limit of 60, t =
                // 52.3 and a +5 change: 12.7, then passed through GetFloatNIm with 1.
                fTimeGame_endless = PlayerManager.ins.fEndlessModelStartTime - t;
                fTimeGame_endless += Times_CS.ins.fChangeTime_NSNS;
                fTimeGame_endless = ConstTools.GetFloatNIm(fTimeGame_endless, 1);

                #region 倒计时
                // Once the big countdown is visible, it is managed here until the time climbs back
                // above 10.
                if (objEndlessCountDown.activeSelf)
                {
                    #region
                    // Added time can push the remaining time past 10, so the countdown hides and
                    // its tween is reset and stopped.
                    if (fTimeGame_endless > 10)
                    {
                        objEndlessCountDown.SetActive(false);
                        tweenEndlessCountDown.ResetToBeginning();
                        tweenEndlessCountDown.enabled = false;
                    }
                    // Truncation gives whole seconds. Going from 9.7 (prev 9) to 8.9 yields 8 < 9,
                    // so the tween restarts, the sprite changes to index 8 and the sound plays
                    // once per second.
                    int iTempSecond = (int)(fTimeGame_endless);
                    if (iTempSecond < iTweenPrevSecond)
                    {
                        tweenEndlessCountDown.ResetToBeginning();
                        tweenEndlessCountDown.enabled = false;
                        tweenEndlessCountDown.enabled = true;

                        iTweenPrevSecond = iTempSecond;
                        labelEndlessCountDown.spriteName = Text.arrNumName_a[iTweenPrevSecond];
                        labelEndlessCountDown.MakePixelPerfect();
                        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_CountDown);
                    }
                    #endregion
                }
                else
                {
                    // It only appears below 10 seconds, and not while bJieliProcessing is set. The
                    // sprite index is the truncated second taken from Text.arrNumName_a.
                    if (fTimeGame_endless < 10 && !PlayerManager.ins.bJieliProcessing)
                    {
                        #region
                        //  出现倒数计时
                        objEndlessCountDown.SetActive(true);

                        iTweenPrevSecond = (int)(fTimeGame_endless);
                        labelEndlessCountDown.spriteName = Text.arrNumName_a[iTweenPrevSecond];
                        labelEndlessCountDown.MakePixelPerfect();
                        tweenEndlessCountDown.ResetToBeginning();
                        tweenEndlessCountDown.enabled = true;

                        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_CountDown);
                        #endregion
                    }
                }
                #endregion
                // At zero or below, the value is clamped, the label reads "0.0", and
                // PlayerManager.TimeLimited is called on every call while the time stays at zero.
                if (fTimeGame_endless <= 0)
                {
                    fTimeGame_endless = 0;
                    label_time.text = "0.0";
                    PlayerManager.ins.TimeLimited();
                }
                else
                {
                    label_time.text = Add_0_time(fTimeGame_endless);
                }
            }
            else
            {
                // Without a PlayerManager, endless mode just shows "0.0" and skips all countdown
                // logic.
                label_time.text = "0.0";
            }
        }//无尽模式状况下
        else
        {
            // Stage time counts up: elapsed t plus the accumulated change, then the star rating is
            // re-judged.
            fTimeGame_stage = t;
            fTimeGame_stage += Times_CS.ins.fChangeTime_NSNS;
            fTimeGame_stage = ConstTools.GetFloatNIm(fTimeGame_stage, 1);
            label_time.text = Add_0_time(fTimeGame_stage);
            JudgeStars(fTimeGame_stage);
        }
    }

    private string Add_0_time(float f)
    {
        // Makes sure the text has a decimal part. 12 has no '.' and becomes "12.0", while 12.5 is
        // returned as "12.5".
        string temp = f + string.Empty;
        string[] ss = temp.Split('.');
        if (ss.Length <= 1)
        {
            return temp + ".0";
        }
        return f.ToString();
    }

    public void Pause_TimeGame_Curr()
    {
        // Only switches the timer mode on Times_CS.ins; the label updates stop because the timer
        // no longer advances.
        Times_CS.ins.timeType = Times_CS.Enum_TimeType_NSNS.Pause_GameTime_NSNS;
    }

    public void Resume_TimeGame_Curr()
    {
        Times_CS.ins.timeType = Times_CS.Enum_TimeType_NSNS.GameTime_NSNS;
    }

    /// <summary>
    /// Adds t to the shared change time, redraws the label at once from fTime_Curr_NSNS, then shows
    /// t as a floating number. A negative t subtracts time.
    /// </summary>
    public void Add_Low_TimeGame_Curr(float t)
    {
        Times_CS.ins.fChangeTime_NSNS += t;
        Updata_GameTime_Curr(Times_CS.ins.fTime_Curr_NSNS);

        // The floating number is truncated, so 2.7 shows as 2.
        MoveLabel_start((int)t);
    }

    public void ItemAddTime(int num)
    {
        // An integer item bonus routed through the same path, so item time also refreshes the
        // label and the popup.
        float t = num;
        Add_Low_TimeGame_Curr(t);
    }
    #endregion
    public void DrawLeft_num()
    {
    }
    public void DrawRB_num()
    {
    }
    /// <summary>
    /// Creates the three energy and skill effects once per game. InitStart_UI calls it before any
    /// energy update, and EffectFlash looks its first effect up by name.
    /// </summary>
    public void LoadEffect()
    {
        Transform skillEffect;

        string effectName = null;

        skillEffect = null;
        effectName = "Eff_UI_nengliangtiao";
        // Kept hidden under objAngryParent/Temp as a template. The name set below is what
        // EffectFlash's "Temp/" path lookup finds.
        GameObject objEffect = ConstTools.NewPrefab_Effect(effectName, objAngryParent.transform.FindChild("Temp"));
        skillEffect = objEffect.transform;
        skillEffect.name = effectName;
        skillEffect.localScale = Vector3.one;
        skillEffect.gameObject.SetActive(false);

        effectName = "Eff_UI_nengliangtiao2";
        // The bar-fill effect. UpdateEnergyUI moves it vertically and toggles it.
        obj_UI_nengliangtiao2 = ConstTools.NewPrefab_Effect(effectName, objAngryParent.transform);
        obj_UI_nengliangtiao2.transform.name = effectName;
        obj_UI_nengliangtiao2.transform.localScale = Vector3.one;
        obj_UI_nengliangtiao2.gameObject.SetActive(false);
        //------
        effectName = null;
        effectName = "Eff_UI_SkillBall";
        // The skill-ball effect, stored in objEffectAngery2 and toggled by ShowEffectSkill.
        GameObject effectGameObject = ConstTools.NewPrefab_Effect(effectName, objSkillParent.transform);
        effectGameObject.transform.name = effectName;
        effectGameObject.transform.localScale = Vector3.one;
        objEffectAngery2 = effectGameObject;
        objEffectAngery2.SetActive(false);

    }
    public void EffectFlash()
    {

        string effectName = "Eff_UI_nengliangtiao";
        // Clones the hidden template made in LoadEffect into objParentLeft_offset at local origin
        // and activates the copy. Each call adds another instance.
        GameObject objEffect = objAngryParent.transform.FindChild("Temp/" + effectName).gameObject;
        GameObject effectGameObject = Instantiate(objEffect, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        effectGameObject.transform.parent = objParentLeft_offset.transform;
        effectGameObject.transform.localPosition = new Vector3(0,0,0);
        effectGameObject.transform.localScale = Vector3.one;
        effectGameObject.transform.gameObject.SetActive(true);
    }

    // 四条特效 1、能量条中填充的 2 点击按钮的 特效（改为能量技能填充之后显示） 3技能填充的 4每到1/3显示的特效
    float x_offset;
    public void UpdateEnergyUI(float curr)
    {
        #region 能量条
        
        // Only values in (0, 1] show the effect, so zero, negative and above-1 values hide it. A
        // full value goes to y_start (234); otherwise y = -234 + curr * 470, so 0.5 gives 1.
        if (curr > 0 && curr <= 1)
        {
            obj_UI_nengliangtiao2.SetActive(true);
            float temp = 0;
            if (curr >= 1) // 满了
            {
                temp = y_start;
            }
            else
            {
                temp = -y_start + (curr * 470);
            }
            obj_UI_nengliangtiao2.transform.localPosition = new Vector3(0, temp, 0);
        }
        else
        {
            obj_UI_nengliangtiao2.SetActive(false);
        }
        #endregion
    }
    
    public void ShowEffectSkill(bool isShow)
    {
        objEffectAngery2.SetActive(isShow);
    }
    public void UpdateSkillUI(float curr, bool showEffect)
    {
        ShowEffectSkill(showEffect);
    }
    public void UpdateRunUI(float curr)
    {
        // 设置 镖的位置 

        if (isMayActive)
        {
            // Moves the run marker from x = -270 across 482 units. curr = 0.5 gives -270 + 241 =
            // -29, and curr = 1 gives 212.
            x_offset = curr * 482;
            obj_BiaoJi.transform.localPosition = new Vector3( x + x_offset,0,0);
        }
    }

    #region New
    public Transform ShowUIEffect(string name, Vector3 localPosition, Vector3 localScale)
    {
        // Loads the named effect under objParent at the given local position, then applies the
        // scale to the returned transform.
        Transform effect = EffectManager.LoadEffect(name, objParent.transform, localPosition, Quaternion.identity);
        effect.localScale = localScale;
        return effect;
    }
    public Transform ShowUIEffect_WithAnchor(string name, Vector3 localPosition, Vector3 localScale, UIAnchor.Side eSide = UIAnchor.Side.Center)
    {
        GameObject obj_Parent = null;
        // Chooses the HUD region to parent the effect. Center, Left, Right and Top are handled;
        // any other side logs an error and leaves obj_Parent null.
        switch (eSide)
        {
            case UIAnchor.Side.Center:
                obj_Parent = objCenter;
                break;
            case UIAnchor.Side.Left:
                obj_Parent = objLeft;
                break;
            case UIAnchor.Side.Right:
                obj_Parent = objRight;
                break;
            case UIAnchor.Side.Top:
                obj_Parent = objTop;
                break;
            default:
                Debug.LogError("严重错误，需要添加新的锚点类型了！！");
                break;
        }

        Transform effect = EffectManager.LoadEffect(name, obj_Parent.transform, localPosition, Quaternion.identity);
        effect.localScale = localScale;
        return effect;
    }
    #endregion

    #region Boss现身显示血量等

    public void ShowHideBossBlood(bool show)
    {
        if (objBossBlood != null)
        {
            objBossBlood.SetActive(show);
            // In endless mode, showing the boss bar also shows objDaoJiShi again; hiding the bar
            // does not hide it.
            if (show && ConstValue.isEndless)
            {
                // 无尽模式 肚脐打出来
                objDaoJiShi.SetActive(true);
            }
        }
    }

    public UISprite spriteBossBlood; // Boss血量
    public GameObject objBossBlood; //Boss血量
    public void SetBossBlood(float current, float max)
    {
        if (spriteBossBlood != null)
        {
            // The fill is the plain ratio; 300 of 1000 fills 0.3 of the sprite.
            spriteBossBlood.fillAmount = current / max;
        }
    }

    #endregion

    #region Boss 名字显示

    public void LoadBossName(Enum_EnemyType type)
    {
        // 锦衣卫和妹子不显示头像
        string name = string.Empty;
        // Only the two listed enemy types have a name effect. Any other type leaves name empty, so
        // nothing is loaded.
        switch (type)
        {
            case Enum_EnemyType.Boss_DuMoJiang:
                name = "Boss_Name_DMJ";
                break;
            case Enum_EnemyType.Boss_ZhutianTongzi:
                name = "Boss_Name_GMJ";
                break;
        }
        if (!string.IsNullOrEmpty(name) && objBossNameParent != null)
        {
            EffectManager.LoadEffect(name, objBossNameParent.transform, Vector3.zero, Quaternion.identity, Vector3.one);
        }
    }
    #endregion

    #region  技能按钮点击添加技能
    /// <summary>
    /// Fills anger from an owned item. It does nothing when GameMainBLL reports isBreak, when anger
    /// is already full, or in teach mode.
    /// </summary>
    public void ClickSkillAdd()
    {
        // 眩晕无法使用技能
        if (GameMainBLL.ins.isBreak())
        {
            return;
        }

        if (PlayerManager.ins.IsAngerFull() )
        {
            return;
        }

        if (ConstValue.isTeachModel)
        {
            return;
        }
        // 使用外挂
        int skillNum = GodBLL.publicData.GetItemNum(itemType_Anger);
        // With stock, one item is spent, a "-1" popup is shown and anger is set to the maximum.
        // Without stock, the game is force-paused and the gift-pack panel opens.
        if (skillNum > 0)
        {
            GodBLL.publicData.ChangeItemNum(itemType_Anger, -1);
            GameMainBLL.ins.uiRootBLL.ShowTiShi_PiaoZi(itemType_Anger);
            AddJiNengOK();
        }
        else
        {
            gameRoot.GamePauseForced(false);
            InitLiBao_TuHao();
        }
    }
    #endregion

    #region 点击按钮添加能量 --废弃--
    public void ClickNengLiang()
    {
    }
    public void ShowHideRight_Daoju(bool b)
    {
        // true removes the blocking overlay and enables the item button's collider; false does the
        // reverse, so taps cannot reach the button.
        if (b)
        {
            obj_ZheDang.SetActive(false);
            box_Daoju_1.enabled = true;
        }
        else
        {
            obj_ZheDang.SetActive(true);
            box_Daoju_1.enabled = false;
        }
    }
    #endregion

    #region 血瓶掉落 已添加临时
    // 血瓶的掉落
    public void ClickHpAdd()
    {
    }
    #endregion


    #region 道具图虎
    // 游戏中初始化礼包
    public void InitLiBao_TuHao()
    {
        // Takes the item panel from the UI pool. If a transform comes back, it is initialised with
        // 0 and flagged as in-game, so it knows it opened during play.
        Transform transformTemp = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());

        if (transformTemp)
        {
            LiBaoRoot liBaoRoot = transformTemp.GetComponent<LiBaoRoot>();
            liBaoRoot.Init(0);
            liBaoRoot.isGaming = true;
            liBaoRoot.uiRoot = this.uiRoot;
        }
    }

    private void AddNengLiangOK()
    {
        PlayerManager.ins.ClickNengliangOK();
        DrawLeft_num();
    }
    public void AddJiNengOK()
    {
        // Sets anger straight to PlayerManager.iMaxAnger rather than adding an amount.
        PlayerManager.ins.ChangeAngerDirectly(PlayerManager.iMaxAnger);
        DrawRB_num();
    }
    #endregion

    #region Resume游戏
    public void RusumeGame()
    {
        if (gameRoot != null)
        {

            // Counters resume and the pause label hides, player input comes back, both pause flags
            // clear, time scale returns to 1 and sound effects resume. Nothing happens when
            // gameRoot is null.
            TimeCounter.ResumeAllCounter();
            gameRoot.labelPause.gameObject.SetActive(false);
            GodBLL.isPause = false;
            if (gameRoot.playerManager)
            {
                gameRoot.playerManager.enabled = true;
                gameRoot.playerManager.SetPlayerInput(true);
            }

            GodBLL.isForcePause = false;
            GameRootBLL.SetTimeScale(1f);
            SoundManager.ResumeSoundEffect();

        }
    }
    #endregion
    #endregion

    #region 连续类Buff显示Start

    public void ClearBuffs()
    {
        // Frees all five slots, lets each icon remove itself through DelMyself, then empties the
        // list. fBuffTimes must already exist, so InitStart_UI has to have run.
        indexBuffOrder = 0;
        for (int i = 0; i < fBuffTimes.Length; i++)
        {
            fBuffTimes[i] = false;
        }
        if (transformBuff != null)
        {
            for (int i = 0; i < transformBuff.Count; i++)
            {
                BuffUI temp = transformBuff[i].GetComponent<BuffUI>();
                temp.DelMyself();
            }
            transformBuff.Clear();
        }
    }

    /// <summary>
    /// 重置之前的Buff效果containList
    /// </summary>
    public void ResetBoolBuff(BuffUI bf)
    {
        // Drops the first listed icon whose buffName matches bf. It frees bf.indexPos rather than
        // the found icon's slot, and it does not destroy the removed object.
        for (int i = 0; i < transformBuff.Count; i++)
        {
            BuffUI temp = transformBuff[i].GetComponent<BuffUI>();
            if (temp.buffName.Equals(bf.buffName))
            {
                fBuffTimes[bf.indexPos] = false;
                transformBuff.Remove(transformBuff[i]); // 去除之前的
                break;
            }
        }
    }

    /// <summary>
    /// Returns true if an icon for eBuff already exists, in which case the caller must not create
    /// another.
    /// </summary>
    public bool DelBoolBuff(Enum_ItemSingleEffect eBuff)
    {
        for (int i = 0; i < transformBuff.Count; i++)
        {
            BuffUI temp = transformBuff[i].GetComponent<BuffUI>();

            if (temp.buffName.Equals(eBuff.ToString()))
            {
                
                // A still-running icon gets its timers reset to the current release time from
                // TimeCounter, so repeated pickups extend the display instead of stacking icons.
                if (temp.timeLess > 0)
                {
                    float t = GetReleaseTime(eBuff);
                    temp.timeLess = t;
                    temp.timeFinal = t;
                }
                else
                {
                    // An expired icon's slot is cleared and reused. indexBuffOrder takes its
                    // position, so the replacement appears in the same place.
                    fBuffTimes[temp.indexPos] = false;
                    indexBuffOrder = temp.indexPos;
                    transformBuff.Remove(transformBuff[i]); // 去除之前的
                    InitBuffPrefab(eBuff);
                }

                return true;
                
            }

        }
        return false;
    }

    public void BeginBuff(Enum_ItemSingleEffect eBuff)
    {
        // None and ShiJian never get an icon.
        if (!eBuff.Equals(Enum_ItemSingleEffect.None) && !eBuff.Equals(Enum_ItemSingleEffect.ShiJian))
        {
            //  加一个

            indexBuffOrder = -1;

            // 如果已经存在则尝试增加时间
            if (DelBoolBuff(eBuff))
            {
                // An existing icon was refreshed or replaced, so no new slot is taken.
                return;
            }

            // Takes the lowest free slot and marks it used before the prefab is built.
            for (int i = 0; i < fBuffTimes.Length; i++)
            {
                if (!fBuffTimes[i])
                {
                    indexBuffOrder = i;
                    fBuffTimes[i] = true;
                    break;
                }
            }

            // All five slots are busy, so the buff runs without an icon.
            if (indexBuffOrder == -1)
            {
                return;
            }

            InitBuffPrefab(eBuff);
        }
    }
    /// <summary>
    /// Clones the hidden template into objParentBuff at the slot held in indexBuffOrder. Callers
    /// must set that index first.
    /// </summary>
    private void InitBuffPrefab(Enum_ItemSingleEffect eBuff)
    {
        objRight.SetActive(true);

        string name1 = objCopyedBuff.name;
        GameObject prefab = Instantiate(objCopyedBuff, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
        prefab.transform.parent = objParentBuff.transform;
        transformBuff.Add(prefab.transform);
        BuffUI buffUI = prefab.transform.GetComponent<BuffUI>();
        buffUI.indexPos = indexBuffOrder;
        // Naming appends the slot index to the template name, such as "buff" plus "2" for slot 2.
        prefab.transform.name = name1 + string.Empty + indexBuffOrder;
        prefab.transform.localScale = Vector3.one;
        if (eBuff == Enum_ItemSingleEffect.ChargeRunning)
        {
            buffUI.iChongCi = iType_chongci;
        }
        // Slots stack downward 130 units apart from y = 310: slot 0 sits at 310, slot 2 at 50,
        // slot 4 at -210.
        buffUI.Init(uiRoot, indexBuffOrder, new Vector3(100, 310 - indexBuffOrder * 130, 0), eBuff, GetReleaseTime(eBuff));
    }


    /// <summary>
    /// Maps each effect to the PlayerManager timer key that TimeCounter uses, and returns that
    /// timer's remaining release time. Unlisted effects return 0.
    /// </summary>
    public float GetReleaseTime(Enum_ItemSingleEffect eBuff)
    {
        float releaseTime = 0;
        if (eBuff.Equals(Enum_ItemSingleEffect.CiTie))
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iCiTieKey);
            return releaseTime;
        }
        else if (eBuff.Equals(Enum_ItemSingleEffect.AddSpeed))
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iSpeedUpKey);
            return releaseTime;
        }
        else if (eBuff.Equals(Enum_ItemSingleEffect.DoubleEnergy))
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iDoubleEnergyKey);
            return releaseTime;
        }
        else if (eBuff.Equals(Enum_ItemSingleEffect.EnterHuanJing))
        {
            // EnterHuanJing has no timer, so its icon starts with zero time.
            return releaseTime;
        }
        else if (eBuff.Equals(Enum_ItemSingleEffect.PowerUp))
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iPowerUpKey);
            return releaseTime;
        }
        else if (eBuff.Equals(Enum_ItemSingleEffect.WuDi))
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iWuDiKey);
            return releaseTime;
        }
        else if (eBuff == Enum_ItemSingleEffect.JinBiShuangBei)
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iDoubleCoinKey);
            return releaseTime;
        }
        else if (eBuff == Enum_ItemSingleEffect.ChargeRunning)
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iChargeRunningKey);
            return releaseTime;
        }
        else if (eBuff == Enum_ItemSingleEffect.KaiJu100 || eBuff == Enum_ItemSingleEffect.KaiJu200 || eBuff == Enum_ItemSingleEffect.KaiJu500)
        {
            // All three KaiJu variants read the ChargeRunning timer key.
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iChargeRunningKey);
            return releaseTime;
        }
        else if (eBuff == Enum_ItemSingleEffect.SkillBuff) // 金刚丸
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iSkillBuffKey);
            return releaseTime;
        }
        else if (eBuff == Enum_ItemSingleEffect.XuanYun)
        {
            releaseTime = TimeCounter.GetReleaseTime(PlayerManager.ins.iStunnedKey);
            return releaseTime;
        }
        return releaseTime;
    }

    public void DrawDaoJuNum(Enum_ItemID id)
    {
        //能量、技能、血瓶
        switch (id)
        {
            // HP items redraw the heart counter on the top-left anchor when it exists. Energy and
            // Skill go to the local redraw methods; other ids are ignored.
            case Enum_ItemID.HPItem:
                if (GodBLL.ins.anchorLT != null)
                {
                    GodBLL.ins.anchorLT.DrawHeart_DaoJu();
                }
                break;

            case Enum_ItemID.EnergyItem:
                DrawLeft_num();
                break;

            case Enum_ItemID.Skill:
                DrawRB_num();
                break;
        }
    }
    #endregion

    /// <summary>
    /// Cycles through 1 to 12: TempClick increments it, and reaching nnMax (13) wraps it back to 1.
    /// </summary>
    int nn = 1;
    int nnMax = 13;
    public void TempClick()
    {
        nn++;
        if (nn == nnMax)
        {
            nn = 1;
        }
    }

    #region 动作显示 连击类
    public void HideLianJi()
    {
        lianji.HideMyself();
    }
    public void DrawCombat(int num,bool isMax)
    {
        // Zero or negative combo counts are ignored.
        if (num <= 0) return;

        if (isMax)
        {
            // On reaching the maximum, the combo timer is cleared and the type 1 bonus effect
            // plays in place of the counter.
            lianji_time.ClearDelay_1(); // 完成加倍清除掉判断连击的计时器
            InitEffect_JiaBei(1); // 特例
        }
        else
        {
            // Counts of 1 to 3 show nothing. From 4 on, the timer restarts in LianJiTime mode and
            // the counter shows the number.
            if (num >= 4)
            {
                lianji_time.SetBegin();
                lianji_time.attrCountType = Times_CS.Enum_TimeCountType.LianJiTime;
                lianji.gameObject.SetActive(true);
                lianji.InitLianJi(num,ani);
               
            }
        }
    }
    private void InitEffect_JiaBei(int type)
    {
        // Type 1 loads the named effect through EffectManager; type 2 clones objEffect_JiFen_time
        // under obj_JiaBei_win. Any other value shows nothing.
        if (type == 1)
        {
            EffectManager.LoadEffect("UI_jifenjiabei", obj_JiaBei_win.transform, Vector3.zero, Quaternion.identity, Vector3.one);
        }
        else if (type == 2)
        {
            GameObject outEffect1 = Instantiate(objEffect_JiFen_time, Vector3.zero, Quaternion.identity) as GameObject;
            outEffect1.transform.parent = obj_JiaBei_win.transform;
            outEffect1.transform.localPosition = Vector3.zero;
            outEffect1.transform.localScale = Vector3.one;
            outEffect1.SetActive(true);
        }
    }
    #endregion 动作显示 连击类 结束 ----------------

    #region 道具的动态显示--无尽专属
    public void Draw_LuCheng()
    {
        if (ConstValue.isEndless || ConstValue.attrStageMode == Enum_StageMode.无尽模式)
        {
            if (label_LuCheng != null && PlayerManager.ins != null)
            {
                // Shows PlayerManager's accumulated straight distance, only in endless mode and
                // only when both the label and the player exist.
                label_LuCheng.text = PlayerManager.ins.attrSumStraightDis.ToString();
            }
        }
    }
    //--- 动态显示
    public void DrawBiaoJi_Boss()
    {
        //表识的移动
    }

    #region 暂时改为 新建ticki对象
    void InitFlash()
    {
        // Each call loads and instantiates a fresh copy beside objLianJi at (-80, 150), then
        // starts it through EffectAnim5.Init.
        GameObject lianjiFlash = Resources.Load("Prefabs/Effect/UI_lianji") as GameObject;
        GameObject outEffect1 = Instantiate(lianjiFlash, Vector3.zero, Quaternion.identity) as GameObject;
        outEffect1.transform.parent = objLianJi.transform.parent;
        outEffect1.transform.localPosition = new Vector3(-80, 150, 0);
        outEffect1.transform.localScale = new Vector3(1, 1, 1);
        outEffect1.transform.GetComponent<EffectAnim5>().Init();

    }
    #endregion
    #endregion

    #region Boss出现倒计时
    public void BossTimeRemain_delegate(int iTimeRemain, Enum_BossTimeSection eSection)
    {

        // Only endless mode with a label shows the boss timer; a zero or negative remainder hides
        // it.
        if (ConstValue.isEndless && label_DaoJiShi != null)
        {
            if (iTimeRemain <= 0)
            {
                label_DaoJiShi.gameObject.SetActive(false);
            }
            else
            {
                label_DaoJiShi.gameObject.SetActive(true);
                // Splits seconds into zero-padded minutes and seconds: 125 gives m = 2 and s = 5,
                // shown as "02:05".
                int m = iTimeRemain / 60;
                int s = iTimeRemain - m * 60;
                string str_m = m < 10 ? "0" + m : "" + m;
                string str_s = s < 10 ? "0" + s : "" + s;
                string strTimeFormat = string.Empty;
                switch (eSection)
                {
                    case Enum_BossTimeSection.First:
                        // Each section wraps the text in a different colour tag closed by "[-]".
                        // An unlisted section leaves the text empty.
                        strTimeFormat = "[11631b]" + str_m + ":" + str_s + "[-]";
                        break;

                    case Enum_BossTimeSection.Second:
                        strTimeFormat = "[ff6727]" + str_m + ":" + str_s + "[-]";
                        break;

                    case Enum_BossTimeSection.Third:
                        strTimeFormat = ConstValue.strColor_red + str_m + ":" + str_s + "[-]";
                        break;
                }

                label_DaoJiShi.text = strTimeFormat;
            }
        }
    }
    #endregion

    // 提示飘字
    public void ShowTiShi_PiaoZi(Enum_ItemID item)
    {
        // A red "name -1" popup with the item icon, looked up through ConstValue by item id.
        PopupLabelBLL.ShowLabelAndIcon(Vector3.zero, ConstValue.GetNameItem(item) + " -1", Color.red, ConstValue.GetPngNameItem(item));
    }


    #region QTE答题模式看广告时 UI信息处理
    public void QTE_LoadView()
    {
        // Creates the QTE view under objCenter and caches its script. Every other QTE method
        // checks or uses this cache.
        Transform tempTransform = ConstTools.LoadNewPrefab(Enum_PrefabName.QTE_View.ToString(), Enum_PrefabType.UI, objCenter.transform);
        if (tempTransform != null)
        {
            scriptQteView = tempTransform.GetComponent<QTEViewBLL>();
        }
    }

    /// <summary>
    /// 邪神使隐藏
    /// </summary>
    bool isQTE_view;
    public void QTE_PauseHideView()
    {
        // Hides and pauses the view only when it is visible, and records that it did. Resume then
        // restores only what this method hid.
        if (scriptQteView != null && scriptQteView.objRoot.activeSelf)
        {
            isQTE_view = true;
            scriptQteView.objRoot.SetActive(false);
            scriptQteView.Pause();
        }
    }

    public void Close_View_JLY()// -
    {
        if (scriptQteView != null)
        {
             scriptQteView.Close_View_JLY();
        }
    }

    public void QTE_ResumeView()
    {
        Debug.LogError("scriptQteView: " + scriptQteView + "  isQTE_view: " + isQTE_view);
        // Resumes only after a matching pause, and clears the flag so a second resume does
        // nothing.
        if (scriptQteView != null && isQTE_view)
        {
            isQTE_view = false;
            scriptQteView.objRoot.SetActive(true);
            scriptQteView.Resume();
        }
    }

    public bool QTE_GetPrevResult()
    {
        // Reports false when no view was ever loaded.
        if (scriptQteView == null)
        {
            return false;
        }

        return scriptQteView.isPrevQTEWin;
    }

    // 设置全部新活动cueView -但界面不显示  在下潜阶段前设置好（-重新下潜无）
    public void QTE_SetView(int level, Vector3 colliderPosition)
    {
        // Without a node list, null is passed on to InitAndShow.
        QTE_SetView(level, colliderPosition, null);
    }

    public void QTE_SetView(int level, Vector3 colliderPosition, List<QTEViewBLL.QTENode> listNode)
    {
        if (scriptQteView != null)
        {
            scriptQteView.InitAndShow(level, colliderPosition, listNode);
        }
        // In 无尽模式 the game clock pauses while the QTE is set.
        if (ConstValue.attrStageMode == Enum_StageMode.无尽模式)
        {
            Pause_TimeGame_Curr();
        }

        // The left panel is always hidden when a QTE is set; QTE_Hide_Left(true) shows it again.
        QTE_Hide_Left(false);
    }

    public void QTE_Hide_Left(bool b)
    {
        if (objLeft)
        {
            objLeft.SetActive(b);
        }
    }

    public void QTE_EatArrow(ItemNode node)
    {
        // Only Arrow and Collider items are passed to the view; other types are ignored.
        // scriptQteView must be loaded.
        switch (node.type)
        {
            case Enum_ItemType.Arrow:
                scriptQteView.EatArrow(node.direction, node.iGroup);
                break;
            case Enum_ItemType.Collider:
                // Colliders pass Enum_Direction.Length in place of a direction, along with the
                // item's group.
                scriptQteView.EatArrow(Enum_Direction.Length, node.iGroup);
                break;
        }
    }
    #endregion

    #region 飘字数字
    private MoveLabel_CS moveLabelCS; // 飘字数字
    public void InitMoveLabel()
    {
        // Creates one hidden floating label under objCenter. MoveLabel_start reactivates it for
        // each number.
        Transform transformTemp = ConstTools.LoadNewPrefab(Enum_PrefabName.MoveLabel_prefab.ToString(), Enum_PrefabType.UI, objCenter.transform);
        if (transformTemp != null)
        {
            moveLabelCS = transformTemp.GetComponent<MoveLabel_CS>();
            transformTemp.gameObject.SetActive(false);
        }
    }

    public void MoveLabel_start(int num)
    {
        // Does nothing until InitMoveLabel has cached the component.
        if (moveLabelCS != null)
        {
            moveLabelCS.gameObject.SetActive(true);
            moveLabelCS.MoveLabel_start(num);
        }
    }
    #endregion

    #region 引导有关
    // 冲刺 显示位置UI的创建
    public void InitChongCi()
    {
        // Endless only. On the first run, the PlayerPrefs key is set and the teach dialog shown;
        // on later runs, objChongCi is shown with its icon count.
        if (ConstValue.isEndless)
        {
            string keyTeachEndless = Enum_PlayerPrefsKey.KeyTeachEndlessInGame.ToString();
            if (PlayerPrefs.HasKey(keyTeachEndless))
            {
                objChongCi.SetActive(true);
                chongCi_CS.InitDataIconNum();
            }
            else
            {
                ConstTools.SetPlayerPrefsState(keyTeachEndless, 1);
                GameMainBLL.ins.LoadTeachDialog(Enum_TeachDialogType.EndlessInGame);
            }
        }
    }
    #endregion

    #region 关卡任务设置
    private void InitMissonInfo(bool isShow)
    {
        // Always toggles the mission panel. When shown, it needs at least one stage entry before
        // the mission data is initialised and drawn.
        objMission.SetActive(isShow);
        if (isShow)
        {
            
            //只显示关卡任务
            if (GodBLL.publicData.List_JiangLi_Stage.Count < 1)
            {
                return;
            }
    
            GodBLL.ins.InitMissionInfo(false);
            // Clears every tick and cross before drawing. SetColor then turns on one mark per
            // finished or failed mission.
            for (int i=0;i<objMission_gou.Length;i++)
            {
                objMission_gou[i].SetActive(false);
                objMission_x[i].SetActive(false);
            }

            DrawMission_TeShu_Info();
        }
    }
    // 绘制特殊任务信息
    void DrawMission_TeShu_Info()
    {
        if (!ConstValue.isEndless)
        {
            // Walks missionOther by index. labelMission_teshu, objMission_gou and objMission_x
            // must be at least that long, and null entries are skipped.
            for (int i = 0; i < GodBLL.publicData.missionOther.Length; i++)
            {
                if (GodBLL.publicData.missionOther[i] != null && labelMission_teshu[i] != null)
                {
                    int type = 3; 
                    if (GodBLL.publicData.missionOther[i].enum_finshed_type == MissionOther_Node_33.Enum_Finshed_Type.已完成)
                    {
                        type = 1;
                    }
                    else if (GodBLL.publicData.missionOther[i].enum_finshed_type == MissionOther_Node_33.Enum_Finshed_Type.失败)
                    {
                        type = 2;
                    }
                    else
                    {
                        type = 3;
                    }

                    // Builds coloured text followed by progress, such as the mission text plus "
                    // 3/5" for three of five done.
                    labelMission_teshu[i].text = SetColor(GodBLL.publicData.missionOther[i].str_TextShow, type, i) + " " + GodBLL.publicData.missionOther[i].i_num_curr + "/" + GodBLL.publicData.missionOther[i].i_num_finshed;
                }
            }
        }
    }

    string SetColor(string str,int type,int index)
    {
        string strRes = string.Empty;

        // Resets both marks for the index first, so a changed state never leaves a stale tick or
        // cross.
        objMission_gou[index].SetActive(false);
        objMission_x[index].SetActive(false);

        // 1 gives green with a tick, 2 gives red with a cross, and 3 gives white with no mark. Any
        // other value returns an empty string.
        switch (type)
        {
            case 1: // 成功
                strRes = ConstValue.strColor_green + str + "[-]";
                objMission_gou[index].SetActive(true);
                break;

            case 2: // 失败
                strRes = ConstValue.strColor_red + str + "[-]";
                objMission_x[index].SetActive(true);
                break;

            case 3: // 一般
                strRes = ConstValue.strColor_white + str + "[-]";
                break;
        }
        return strRes;
    }
    #endregion

    public void Mission_TeShu_UseSkill() // 待始
    {
        // Each Mission_TeShu_ method asks the tracker to evaluate one mission type, then redraws
        // every label. They need mission_teshu from InitStart_UI.
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.使用技能);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_FenSiJieLi() // 待始
    {
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.冲客接力);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_CaiMoGu() // 待始
    {
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.踩蘑菇);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_QuanTao()
    {
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.拳套相关);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_JiaSuDai()
    {
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.加速带);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_QTE()
    {
        mission_teshu.JudgeMission_TeShu_Complete_Gaming(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.记忆训练);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_ActionType(Enum_PlayerAction playerAction)
    {
        mission_teshu.JudgeMission_TeShu_Complete_Action(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.基础操作, playerAction);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_GetItem(Enum_ItemID itemID)
    {
        mission_teshu.JudgeMission_TeShu_Complete_GetItem(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.获得道具, itemID);
        DrawMission_TeShu_Info();
    }

    public void Mission_TeShu_UseItem(Enum_ItemID itemID)
    {
        mission_teshu.JudgeMission_TeShu_Complete_UseItem(Mission_TeShu_NSNS.Enum_Mission_TeShu_Type.使用道具, itemID);
        DrawMission_TeShu_Info();
    }

    #region 关卡显示

    private void DrawStages()
    {
        objnum_Stages.SetActive(false);
        // Only 普通关卡 shows the stage number; every other mode keeps it hidden.
        if (ConstValue.attrStageMode == Enum_StageMode.普通关卡)
        {
            label_Stage.text = ConstValue.iStageIndex.ToString();
            objnum_Stages.SetActive(true);
        }
    }
    #endregion

    #region 副本活动UI板块管理
    public void ActiveCharacterShow()
    {
        // Forwards to the in-game activity manager; hdManagerInGame must be assigned.
        hdManagerInGame.ActiveCharacterShow();
    }
    #endregion
}

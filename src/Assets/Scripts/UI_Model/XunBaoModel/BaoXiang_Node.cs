/*
 * Drives one treasure-hunt stage entry in the UI. Init_BaoXiang_Node reads a stage's string
 * fields, restores the node's state from PlayerPrefs, rolls two reward picks and fills the labels.
 * The state saved under keyPlayer moves between locked, open and cooling. While cooling, a
 * coroutine counts down once a second and PassCD reopens the node when it ends. ClickEnter checks
 * stars and the voucher flag set by SetLabel_2 before handing off to the model, while
 * Click_Refresh spends vouchers to end cooldown early. Init_BaoXiang_Node must run before either
 * click handler, since both rely on the fields it sets.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class BaoXiang_Node : MonoBehaviour {

    public UILabel label_miaoshu;
    public UILabel label_1;
    public UILabel label_2;
    public UILabel label_3;
    public UISprite sprite_1;
    public UISprite sprite_2;
    public UILabel label_name_1;
    public UILabel label_name_2;
    public NumToSprite_CS[] numToSprite_CS;

    /// <summary>
    /// Stored in PlayerPrefs as its ordinal int and cast back on load, so reordering members
    /// changes what saved values mean. A node in 尚未开启 is covered by objZheDang.
    /// </summary>
    public enum Enum_CD_state
    {
        None,
        尚未开启,
        激活开启,
        正在冷却,
    }

    private string strStageCurr;
    private BaoXiangModel_CS model;
    private int pingZheng_xiaohao = 0;              //凭证消耗
    private bool isEnterGame_pz = false;             //当前凭证是否足够进入，(本质上仅在打开该界面时检查过一次凭证)
    private int iStarNeed;               //该关卡需要的星星
    private int id_4;         //end数值描述id
    public TeachInfo theTeach;


    private StageStar_Node node_curr;
    public GameObject objEnter;
    public GameObject objRefresh;
    public GameObject objZheDang;
    public GameObject objCD;
    private DateTime dataTime;          //本地记录的时间
    private string keyPlayer = string.Empty;         //存储key值
    private int ID;
    /// <summary>
    /// Reward layout: [big-pool item id, count, small-pool item id, count].
    /// </summary>
    private int[] iJiangLi = new int[4];
    /// <summary>
    /// Cooldown length in minutes; converted to seconds as timeCD * 60 when the remaining time is
    /// computed.
    /// </summary>
    private int timeCD = 5; //5分钟
    /// <summary>
    /// Remaining cooldown in seconds, decremented once per DelayCD tick.
    /// </summary>
    private int tiemCD_DaoJiShi_second;           //冷却剩余时间(秒) 
    /// <summary>
    /// Vouchers spent by Click_Refresh, also shown by the cooldown label.
    /// </summary>
    private int iRefresh_pz = 5;    //刷新 凭证消耗
    private Enum_CD_state enum_CD_state;   //当前冷却状态

    void Start() 
    {
    }

    //刷新关卡
    public void Init_BaoXiang_Node(StageStar_Node node, BaoXiangModel_CS model)
    {

        this.node_curr = node;
        this.strStageCurr = node.strStageStarData[0];                             //关卡ID 
        this.model = model;
        ID = int.Parse(node.strStageStarData[0]);
        this.transform.name = ID.ToString();
        // For stage 1001 the key is "XunBao_1001", so each stage keeps its own saved state.
        keyPlayer = Enum_PlayerPrefsKey.XunBao_.ToString() + ID;
        bool hasKeyBool = PlayerPrefs.HasKey(keyPlayer);
        if (hasKeyBool == true)                         //有数据时，尝试读取
        {
            this.enum_CD_state = (Enum_CD_state)PlayerPrefs.GetInt(keyPlayer);
        }
        else
        {
            // With nothing saved, only stage 1001 starts open and every other stage starts locked.
            if (ID == 1001)
            {
                this.enum_CD_state = Enum_CD_state.激活开启;
            }
            else
            {
                this.enum_CD_state = Enum_CD_state.尚未开启;
            }
        }
        // Written back even when just read, so the key always exists after the first init.
        PlayerPrefs.SetInt(keyPlayer, (int)enum_CD_state);
        PlayerPrefs.Save();
        if (enum_CD_state == Enum_CD_state.尚未开启)
        {
            objZheDang.SetActive(true);
        }
        else {
            objZheDang.SetActive(false);
        }

        // Field 18 is the description, field 17 the stars needed and field 16 the voucher cost to
        // enter.
        label_miaoshu.text = node.strStageStarData[18];
        iStarNeed = int.Parse(node.strStageStarData[17]);
        label_1.text = "进入需求: " + iStarNeed + "星";
        SetLabel_2(true, int.Parse(node.strStageStarData[16]));


        //---------------------------大概率
        string[] s_1 = node.strStageStarData[5].Split(':');
        string s_2 = node.strStageStarData[6];
        string[] s_1_2 = s_2.Split(':');
        //--s_1和s_1_2的Length长度相同
        //先依据随机规则，选出s_1_2中的一个数值，形成索引
        int index = ConstTools.Get_MoreSelectOne(s_1_2, s_1_2.Length);
        //依据索引在s_1中选择一个数值
        string[] s_1_3 = s_1[index].Split('*');
        // Each entry has the form "item*count". For example "201*3" gives item 201 with count 3.
        int iDaoJu = int.Parse(s_1_3[0]);
        sprite_1.spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(iDaoJu);
        string name = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(iDaoJu);
        // Names longer than 5 characters are cut to their first 5.
        if (name.Length > 5)
        {
            label_name_1.text = name.Substring(0, 5);
        }
        else
        {
            label_name_1.text = name;
        }
        numToSprite_CS[0].SetNum_NormalOrder_NoMake(int.Parse(s_1_3[1]), NumToSprite_CS.Enum_NumNameType._s);
        iJiangLi[0] = iDaoJu;
        iJiangLi[1] = int.Parse(s_1_3[1]);
        //--------------------------小概率

        s_1 = node.strStageStarData[7].Split(':');
        s_2 = node.strStageStarData[8];
        s_1_2 = s_2.Split(':');
        index = ConstTools.Get_MoreSelectOne(s_1_2, s_1_2.Length);//先依据随机规则，选出s_1_2中的一个数值，形成索引
        s_1_3 = s_1[index].Split('*');
        iDaoJu = int.Parse(s_1_3[0]);
        iJiangLi[2] = iDaoJu;
        iJiangLi[3] = int.Parse(s_1_3[1]);

        pingZheng_xiaohao = int.Parse(node.strStageStarData[16]);

        //若冷却未结束，则开启倒计时，
        if (this.enum_CD_state == Enum_CD_state.正在冷却)
        {
            bool isTuSheng = false;
            string nineTimeStr = string.Empty;
            // Fills nineTimeStr with the saved cooldown start time, which DateTime.Parse must be
            // able to read.
            GodBLL.ins.GetTimeCD_XunBaoModel(ID, ref isTuSheng, ref nineTimeStr);
            DateTime dataTimeOld = DateTime.Parse(nineTimeStr);
            TimeSpan tSpan = DateTime.Now - dataTimeOld;
            Debug.Log(DateTime.Now.ToString()+ "    d:"+tSpan.Days + " h:" + tSpan.Hours + "  m:" + tSpan.Minutes + "   s:" + tSpan.Seconds);
            
            int days = tSpan.Days;
            int hours = tSpan.Hours;
            int minutes = tSpan.Minutes;
            int second = tSpan.Seconds;

            //超时了
            if (tSpan.Minutes >= timeCD || hours > 0 || days > 0)
            {
                PassCD();
            }
            else
            {
                // Remaining = start + 300 s - now. If the cooldown started 3m20s ago, 100 s are
                // left.
                DateTime dataTime_1 = dataTimeOld.AddSeconds(timeCD * 60);
                TimeSpan cha_1 = dataTime_1 - DateTime.Now;
                Debug.Log("冷却时间 剩余秒数: " + cha_1.TotalSeconds);
                objEnter.SetActive(false);
                objRefresh.SetActive(true);
                objCD.SetActive(true);
                tiemCD_DaoJiShi_second = (int)cha_1.TotalSeconds;
                // 100 s shows as 1分40秒: whole minutes, then leftover seconds.
                label_3.text = "冷却时间:" + (tiemCD_DaoJiShi_second / (60)) + "分" + (tiemCD_DaoJiShi_second - (tiemCD_DaoJiShi_second / (60)) * 60) + "秒";
                // While cooling, label_2 shows the refresh cost instead of the entry cost.
                SetLabel_2(false, iRefresh_pz);
                // Started by name so that StopCoroutine("DelayCD") can refer to it.
                StartCoroutine("DelayCD");
            }
        }
        else {
            objEnter.SetActive(true);
            objRefresh.SetActive(false);
            objCD.SetActive(false);
        }
    }

    /// <summary>
    /// Builds "held/needed" from ConstValue.iPingZhengNum, with the needed part in red when it
    /// exceeds what is held. Only the entry variant sets isEnterGame_pz, and it reflects the count
    /// at call time.
    /// </summary>
    private void SetLabel_2(bool isEnter,int num) {
        if (isEnter)
        {
            if (num <= ConstValue.iPingZhengNum)
            {
                isEnterGame_pz = true;
                label_2.text = ConstValue.strColor_green + "凭证消耗:" + ConstValue.iPingZhengNum + "/" + num + "[-]";
            }
            else
            {
                isEnterGame_pz = false;
                label_2.text = ConstValue.strColor_green + "凭证消耗:" + ConstValue.iPingZhengNum + "/" + "[-]" + ConstValue.strColor_red + num + "[-]";
            }
        }
        else
        {
            if (num <= ConstValue.iPingZhengNum)
            {
                label_2.text = ConstValue.strColor_green + "刷新需要凭证:" + ConstValue.iPingZhengNum + "/" + num + "[-]";
            }
            else
            {
                label_2.text = ConstValue.strColor_green + "刷新需要凭证:" + ConstValue.iPingZhengNum + "/" + "[-]" + ConstValue.strColor_red + num + "[-]";
            }
        }
    }

    /// <summary>
    /// Ends cooldown and saves the open state, so the next Init_BaoXiang_Node starts with the node
    /// enterable.
    /// </summary>
    private void PassCD()
    {
        Debug.Log("冷却时间 过了");
        objEnter.SetActive(true);
        objRefresh.SetActive(false);
        objCD.SetActive(false);
        enum_CD_state = Enum_CD_state.激活开启;
        PlayerPrefs.SetInt(keyPlayer, (int)enum_CD_state);
        PlayerPrefs.Save();
    }

    //开启定时器
    //1秒跳动1s
    private IEnumerator DelayCD()
    {
        // Each run waits one second, decrements, then starts a new run, giving one tick per second
        // until the count reaches 0.
        yield return new WaitForSeconds(1);
        tiemCD_DaoJiShi_second--;
        if (tiemCD_DaoJiShi_second > 0)
        {
            label_3.text = "冷却时间:" + (tiemCD_DaoJiShi_second / (60)) + "分" + (tiemCD_DaoJiShi_second - (tiemCD_DaoJiShi_second / (60)) * 60) + "秒";
            StartCoroutine("DelayCD");
        }
        else {
            tiemCD_DaoJiShi_second = 0;
            StopCoroutine("DelayCD");
            PassCD();
        }
    }


    //点击进入关卡
    public void ClickEnter()
    {
        // While the tutorial is present, marks the treasure-hunt tutorial state as reached once
        // and advances a step.
        if (TeachBLL.ins != null)
        {
            string key = Enum_PlayerPrefsKey.KeyXunbaoState.ToString();
            int state = ConstTools.GetPlayerPrefsState(key);
            if (state <= 0)
            {
                ConstTools.SetPlayerPrefsState(key, 1);
            }
            TeachBLL.ins.NextStep();
        }
       

        // The star check comes before the voucher check, so a stage short on both only reports
        // stars. Choosing Yes calls Click_Go.
        if (iStarNeed > ConstValue.starGetAll)
        {
            Transform tf = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "该关卡需要" + iStarNeed + "个星星开启\n当星星不足时\n可以重新进行不足三星的关卡", Click_Go, null);
            MessageBox.SetMessageBox_2(tf, MessageBox.Enum_Word_Type.立即前往, MessageBox.Enum_Word_Type.返回,MessageBox.Enum_Word_Type.左键背景_1,MessageBox.Enum_Word_Type.右键背景_1);
        }
        else
        {
            if (isEnterGame_pz)
            {
                //进入游戏
                ConstValue.strStageID_XunBao = strStageCurr;
                ConstValue.enumLoadStageMode = Enum_StageMode.寻宝模式;

                // Rewards are published, vouchers deducted and the save written only when
                // OnEnterGame has a handler. Otherwise the click does nothing further.
                if (model.OnEnterGame != null)
                {
                    model.OnEnterGame();
                    ConstValue.iStageJiangLi_XunBao = iJiangLi;
                    GodBLL.ins.Change_PingZheng_Save(-pingZheng_xiaohao);
                    GodBLL.ins.Save_XunBao_Model();
                    model.ClickBack();
                }
            }
            else
            {
                Transform tf = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "你似乎没有足够的[ff0000]关卡凭证[-]\n([ff0000]关卡凭证[-]可在各关卡中获得)", Click_Go, null);
                MessageBox.SetMessageBox_2(tf, MessageBox.Enum_Word_Type.立即前往, MessageBox.Enum_Word_Type.返回, MessageBox.Enum_Word_Type.左键背景_1, MessageBox.Enum_Word_Type.右键背景_1);
            }
        }
    }

    //刷新
    public void Click_Refresh()
    {
        // Reloads the voucher count so the comparison uses current data.
        GodBLL.ins.Get_PingZheng_Stage();
        if (ConstValue.iPingZhengNum >= iRefresh_pz)
        {
            // Spending vouchers skips the rest of the cooldown and saves the open state at once.
            GodBLL.ins.Change_PingZheng_Save(-iRefresh_pz);
            enum_CD_state = Enum_CD_state.激活开启;
            PlayerPrefs.SetInt(keyPlayer, (int)enum_CD_state);
            PlayerPrefs.Save();
            objEnter.SetActive(true);
            objRefresh.SetActive(false);
            objCD.SetActive(false);
            Debug.Log("Click_Refresh----冷却时间刷新: ");
            // Switches label_2 back to the entry cost and re-evaluates isEnterGame_pz.
            SetLabel_2(true, int.Parse(node_curr.strStageStarData[16]));
        }
        else
        {
            Debug.Log("Click_Refresh----凭证不足: ");
            Transform tf = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "你似乎没有足够的通行证……", null, null);
            MessageBox.SetMessageBox(tf, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05","UI_anniu_05_2", string.Empty, string.Empty);
        }
    }


    /// <summary>
    /// Yes callback for both ClickEnter message boxes: closes this view through the model.
    /// </summary>
    private void Click_Go()
    {
        model.ClickBack();
    }
}

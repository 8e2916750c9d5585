/*
 * Runs the static panel of the stage-select screen. On Start it plays menu music, shows total
 * stars and currencies, picks the task or achievement badge, adds effects to the endless and
 * treasure buttons and may start a tutorial. Unless the trial gift pack is claimed, it also runs a
 * repeating five-minute countdown for it. NSNSSelectStageRoot_Dynamic calls StartShowView once a
 * stage is chosen: endless loads at once, and otherwise a start dialog gets OnEnterGame as its
 * callback. Several handlers leave this screen by destroying this object's parent after the next
 * view spawns.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dradevan.Item;

using System;
using System.Text;

using PathologicalGames;

using dradevan.Tools;

using Debug = dradevan.Tools.Debug;

/// <summary>
/// NSNS选择界面根物体静态脚本
/// </summary>
public class NSNSSelectStageRoot_Static : MonoBehaviour
{
    /// <summary>
    /// 上一个选择界面的实例
    /// </summary>
    public SelectStageRoot ssR;
    /// <summary>
    /// 根物体动态脚本的实例
    /// </summary>
    public NSNSSelectStageRoot_Dynamic rootDynamic;
    /// <summary>
    /// 缩放脚本
    /// </summary>
    public AnchorRT2 anchorRT2;
    /// <summary>
    /// Replaced in Start by the object named "UI".
    /// </summary>
    public GameObject objUI;

    //--------------------------------
    //礼包-体验-倒计时
    public UILabel label_daojishi;
    public GameObject obj_LiBao_TiYan;
    /// <summary>
    /// Text last written to the countdown label.
    /// </summary>
    private string dateDiff;
    private GameObject objParent;

    public UILabel labStarNum;
    public GameObject objEyes;//无尽疯狂眼睛
    public StageInput stageInput;//弹出疯狂按钮

    //--黄手指---
    public GameObject obj_Key_Wujin;
    public GameObject obj_Key_XunBao;
    public GameObject obj_wujinHand;
    public GameObject obj_xunbaoHand;
    public int iInitHand;//1.则无尽，2.寻宝

    private DateTime dateTimeGame_libao;//礼包创建的参考时间
    private DateTime dateTimeGame_libao_need;//礼包重建的时间
    private string keyStage = "keyStage";
    /// <summary>
    /// PlayerPrefs key holding the countdown's reference time as a DateTime string.
    /// </summary>
    private string strKey = "KeyCreatTime_LiBao";
    /// <summary>
    /// Length of each countdown window.
    /// </summary>
    private int addMinutes = 5;
    //--主页-任务/成就
    public GameObject objRenWu;
    public GameObject objChengJiu;

    public static Enum_ItemID_Endless ID_Endless = Enum_ItemID_Endless.None;

    private void Start()
    {
        objUI = GameObject.Find("UI").gameObject;
        if (SoundManager.ins != null)
        {
            SoundManager.PlaySoundBack(Enum_SoundBack.Back_Menu);
        }
        labStarNum.text = ConstValue.starGetAll.ToString();
        anchorRT2.DrawJinBi();
        anchorRT2.DrawGouYu();

        //回到主菜单，检测任务/成就是否需要感叹号
        SetRenWu_ChengJiu();

        // Effects are spawned under the two mode buttons at fixed local offsets.
        GameObject objKeyWujin = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_wujin.ToString(), obj_Key_Wujin.transform);
        GameObject objKeyXunBao = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_XunBao.ToString(), obj_Key_XunBao.transform);
        objKeyWujin.transform.localPosition = new Vector3(-16, 45, 0);
        objKeyXunBao.transform.localPosition = new Vector3(12, 26, 0);

        if (iInitHand == 1)
        {
            TeachBLL.ShowTeach(Enum_TeachGroup.SelectEndless);
        }
        else if (iInitHand == 2)
        {
            TeachBLL.ShowTeach(Enum_TeachGroup.SelectXunbao);
        }
        //--礼包-体验----
        obj_LiBao_TiYan.SetActive(true);//默认打开
        string keyLiBaoTiYan = Enum_PlayerPrefsKey.KeyLiBaoTiYan.ToString();
        if (PlayerPrefs.HasKey(keyLiBaoTiYan))
        {
            if (PlayerPrefs.GetInt(keyLiBaoTiYan) == 1)
            {
                obj_LiBao_TiYan.SetActive(false);
            }
        }
        // The countdown runs only while the button is visible.
        if (obj_LiBao_TiYan.activeSelf)
        {
            CreatTimeLiBao();
            DaoJiShi_TiYan();
        }
    }
    /// <summary>
    /// 加载关卡
    /// </summary>
    public void OnEnterGame()
    {
        // Shows the loading screen from the God pool and blocks touch only if the resource loads;
        // the rest runs in every case.
        string strLogPrefab = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
        GameObject objFirstPrefab = Resources.Load(strLogPrefab) as GameObject;
        if (objFirstPrefab)
        {
            Transform transFirstRoot = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(objFirstPrefab.transform);
            LoadArrData();
            ConstValue.isScreenTouch = false;//不能touch
        }
        //--开始关卡
        if (GodBLL.ins.button_cs)
            DestroyImmediate(GodBLL.ins.button_cs.gameObject);
        // DestroyImmediate tears down the whole select UI at once, this component included. The
        // lines after it only release resource nodes and use no members.
        DestroyImmediate(this.gameObject.transform.parent.gameObject);

        ResNode resNode_SelectStage = new ResNode("SelectStage");
        resNode_SelectStage.OnDestroy();

        ResNode resNode_SelectStage1 = new ResNode("SelectStage1");
        resNode_SelectStage1.OnDestroy();

        ResNode resNode_MainMenu = new ResNode("MainMenu");
        resNode_MainMenu.OnDestroy();
    }

    public void StartShowView()
    {
        // Resets mission stars and non-cumulative data before any stage, endless included.
        if (GodBLL.missionData != null)
        {
            GodBLL.missionData.InitStar();
            GodBLL.missionData.ResetNoAddUpMissionData();
        }

        // Endless skips the start dialog.
        if (ConstValue.isEndless)
        {
            OnEnterGame();
            return;
        }
        Transform transLoss = ConstTools.NewPrefab(Enum_PrefabName.GameStartPauseUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        if (stageInput != null)
            stageInput.popWindow = transLoss;
        // Loading waits until the dialog invokes this callback. stageInput is given the open
        // window first.
        transLoss.GetComponent<GameStartPauseView>().OnEnterGame = OnEnterGame;
    }

    /// <summary>
    /// 加载数组数据
    /// </summary>
    void LoadArrData()
    {
    }

    /// <summary>
    /// 点击返回主页
    /// </summary>
    public void ClickBack()
    {
        Debug.Log("点击返回主页");
        GodBLL.ins.OtherViewReturnMianMenu();
        if (Footprint_CS.isOpenFoot)
        {
            Footprint_CS.Clear();
        }
    }

    //----体验礼包----
    private void CreatTimeLiBao()
    {
        //1.礼包计时--是否存在记时器
        bool bExit_TimeLiBao = PlayerPrefs.HasKey(strKey);
        // A saved reference time lets the countdown carry on across sessions; otherwise the
        // current time is stored. The deadline is always the reference plus addMinutes.
        if (bExit_TimeLiBao)
        {
            //使用上次保存的时间
            dateTimeGame_libao = DateTime.Parse(PlayerPrefs.GetString(strKey));
            dateTimeGame_libao_need = dateTimeGame_libao.AddMinutes(addMinutes);
        }
        else
        {
            //获取当前时间存储
            dateTimeGame_libao = DateTime.Now;
            dateTimeGame_libao_need = dateTimeGame_libao.AddMinutes(addMinutes);
            PlayerPrefs.SetString(strKey, dateTimeGame_libao.ToString());
            PlayerPrefs.Save();
        }
    }
    /// <summary>
    /// 礼包-体验
    /// </summary>
    public void ClickLiBao_TiYan()
    {
        Transform transView = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transView)
        {
            new_LiBaoView_CS script = transView.GetComponent<new_LiBaoView_CS>();
            // Passes 30004 to the view and hooks CallBack_TiYan for when the pack is taken.
            script.InitLiBaoView(30004);
            script.OnCallBack_LiBao = CallBack_TiYan;
        }
    }
    private void CallBack_TiYan()
    {
        // Persisting 1 keeps the button hidden on later Starts.
        obj_LiBao_TiYan.SetActive(false);
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyLiBaoTiYan.ToString(), 1);
        PlayerPrefs.Save();
    }

    /// <summary>
    /// 倒计时启动
    /// </summary>
    private void DaoJiShi_TiYan()
    {
        int second;
        int minute;
        DateTime endTime = System.DateTime.Now;
        // ts is negative while time remains. Example: 3 min 20 s left gives Minutes -3 and Seconds
        // -20, shown as 3分20秒.
        TimeSpan ts = endTime.Subtract(dateTimeGame_libao_need);//两时间相减

        // A positive seconds component starts a new window from now and saves it. The method then
        // recurses once and lands in the display branch with about five minutes left.
        if (ts.Seconds > 0)
        {
            dateTimeGame_libao = DateTime.Now;
            dateTimeGame_libao_need = dateTimeGame_libao.AddMinutes(addMinutes);
            PlayerPrefs.SetString(strKey, dateTimeGame_libao.ToString());
            PlayerPrefs.Save();
            DaoJiShi_TiYan();
        }
        else
        {
            minute = Math.Abs(ts.Minutes);
            second = Math.Abs(ts.Seconds);

            dateDiff = minute + "分" + second + "秒";
            label_daojishi.text = dateDiff;
            // Each display starts a one-second coroutine that calls back here, so the label
            // refreshes every second while this component runs.
            StartCoroutine("Delay_LiBao");
        }
    }

    private IEnumerator Delay_LiBao()
    {
        yield return new WaitForSeconds(1);
        DaoJiShi_TiYan();
    }
    //---九宫格---
    public void ClickXunBaoMoShi()
    {
        string strPlayerPrefsKey = Enum_PlayerPrefsKey.KeyXunbaoState.ToString();
        // Blocked unless KeyXunbaoState is 1 or iStageIndexMax is at least 4.
        if (ConstTools.GetPlayerPrefsState(strPlayerPrefsKey) != 1 && ConstValue.iStageIndexMax <= 3)
        {
            Transform messageTransform = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "要经历些考验才能寻宝哟~\n先通过[ff0000]第三关[-]吧~");
            MessageBox.SetMessageBox(messageTransform, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
            return;
        }
        Transform transView = ConstTools.NewPrefab(Enum_PrefabName.BaoXiangModel.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transView)
        {
            // The treasure view receives OnEnterGame as its callback, and this screen stays in
            // place.
            transView.GetComponent<BaoXiangModel_CS>().OnEnterGame = OnEnterGame;
        }
        // The tutorial advances even if the view failed to spawn.
        if (ConstValue.isUITeachModel && TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }
    }
    public void ClickWuJinMoShi()
    {
        string strPlayerPrefsKey = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
        // Blocked unless KeyEndlessState is 2, which PayForUnlockEndless writes on success, or
        // iStageIndexMax is at least 6.
        if (ConstTools.GetPlayerPrefsState(strPlayerPrefsKey) != 2 && ConstValue.iStageIndexMax <= 5)
        {
            Transform messageTransform = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "要先通过[ff0000]第五关[-]哟亲~~");
            MessageBox.SetMessageBox(messageTransform, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
            return;
        }

        string strLogPrefab = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
        GameObject objFirstPrefab = Resources.Load(strLogPrefab) as GameObject;
        if (objFirstPrefab)
        {
            // Endless mode and the flags are set, and the UI destroyed, only if the loading prefab
            // loads.
            ConstValue.enumLoadStageMode = Enum_StageMode.无尽模式;
            Transform transFirstRoot = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(objFirstPrefab.transform);
            ConstValue.isEndless = true;
            ConstValue.isScreenTouch = false;
            DestroyImmediate(gameObject.transform.parent.gameObject);
        }

        if (ConstValue.isUITeachModel && TeachBLL.ins != null)
        {
            TeachBLL.ins.NextStep();
        }

    }

    public void OnPressWujin()
    {
        // The eyes show only while the endless button is held.
        objEyes.SetActive(true);
    }
    public void UnPressWujin()
    {
        objEyes.SetActive(false);
    }

    public void UnlockEndless(List<System.Object> nothing)
    {
    }

    private void PayForUnlockEndless(List<System.Object> nothing, Enum_PayResult result)
    {
        if (result == Enum_PayResult.Success)
        {
            string keyEndless = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
            PlayerPrefs.SetInt(keyEndless, 2);
            PlayerPrefs.Save();
        }
        // Retried whatever the result. If the state is not 2 and the max is 5 or less, the lock
        // message shows again.
        ClickWuJinMoShi();
    }

    //--任务/成就---
    private void SetRenWu_ChengJiu()
    {
        bool isTan_RenWu = GodBLL.publicData.IsTanHao_RenWu();
        bool isTan_ChengJiu = GodBLL.publicData.IsTanHao_ChengJiu();
        // Both badges are hidden first and at most one is shown, with the task badge taking
        // priority.
        objRenWu.SetActive(false);
        objChengJiu.SetActive(false);
        if (isTan_RenWu)
        {
            objRenWu.SetActive(true);
            objChengJiu.SetActive(false);
        }
        else if (isTan_ChengJiu)
        {
            objRenWu.SetActive(false);
            objChengJiu.SetActive(true);
        }
    }

    public void Click_RenWu()
    {
        Transform transform = ConstTools.NewPrefab(Enum_PrefabName.MissionView_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transform)
        {
            //更新礼包UI状态
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.任务);
            if (TeachBLL.ins != null)
            {
                TeachBLL.ins.NextStep();
            }
            // base.transform is used because the local named transform hides it. The parent is
            // destroyed only after the mission view has spawned.
            if (base.transform.parent != null)
            {
                Destroy(base.transform.parent.gameObject);
            }
        }
    }
    public void Click_ChengJiu()
    {
        Transform transform = ConstTools.NewPrefab(Enum_PrefabName.ChengJiuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transform)
        {
            //更新礼包UI状态
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.成就);
            // Same as Click_RenWu, but with no tutorial step.
            if (base.transform.parent != null)
            {
                Destroy(base.transform.parent.gameObject);
            }
        }
    }
}

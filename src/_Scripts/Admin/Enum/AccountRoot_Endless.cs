/*
 * Drives the endless-mode result screen. Awake sets the game state to Account and spawns a back
 * panel; that panel's parent becomes the container searched for duplicate popups. Set_Account
 * takes the run distance, saves it as the high score and precomputes the rank. Start hides every
 * objOrder entry and requests rank data; the callback then starts a chain of DelayNext and
 * StepNext coroutines that reveals the entries one by one, indexed by Enum_Order. The chain halts
 * at the score-counting step and at the bottom-buttons step, where HaveName opens either a
 * name-entry view or the leaderboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

public class AccountRoot_Endless : MonoBehaviour
{
    /// <summary>
    /// Each value also indexes objOrder, and DelayNext visits them in numeric order, so 排名上升 (0) is
    /// shown first and 底部按键 (9) last.
    /// </summary>
    public enum Enum_Order
    {
        排名上升 = 0,
        本轮成绩 = 1,
        奔跑距离 = 2,
        新成绩 = 3,
        击败玩家 = 4,
        计算小分 = 5,
        总分小结 = 6,
        总分小结2 = 7,
        获得金币 = 8,
        底部按键 = 9,
    }

    public static AccountRoot_Endless ins;
    public GameObject objParent;

    [HideInInspector]
    public string color_1 = "[ECEA2F]";
    [HideInInspector]
    public string color_2 = "[ECEA2F]";
    [HideInInspector]
    public string color_3 = "[F82828]";
    [HideInInspector]
    public string color_8 = "[ECEA2F]";
    [HideInInspector]
    public string color_9 = "[ECEA2F]";
    [HideInInspector]
    public string[] _color = { "[ECEA2F]", "[ECEA2F]", "[ECEA2F]", "[ECEA2F]" };

    /// <summary>
    /// Holds the step being shown. DelayNext sets it from indexNext, and ShowALL reads it to ignore
    /// fast-forward once the buttons are up.
    /// </summary>
    Enum_Order enumOrder = Enum_Order.本轮成绩;

    /// <summary>
    /// Wait before the next reveal. DelayNext resets it to 0.5 at every step and lowers it to 0.1
    /// while isShowAll is set.
    /// </summary>
    public float delayTime = 0.5f;
    /// <summary>
    /// Parent of the back panel. HaveName and ClickPaiHangBang look up a child by name here so that
    /// a second copy of a view is not opened; it stays null if the back panel failed to spawn.
    /// </summary>
    Transform transUIParent;
    public GameObject objJinBi;
    public UILabel labelJinBi;

    public UILabel label_lucheng;
    public int iLuCheng = 0;

    //　新纪录
    public GameObject objXinJiLu;

    public GameObject objChuo;

    //　倍数
    public GameObject objBeishu;
    public UILabel label_beishu;

    public LabelAct act;
    public bool isShowChuo = false;

    public int iStateAct = 0;

    public GameObject objMingCi;
    public GameObject objJiBai;
    public UILabel labelMingCi;
    public UILabel labelJiBai;

    int iMingCi = 0;
    float fJiBai = 0f;

    public int jinbiGet = 0;

    public GameObject objKey1;
    public GameObject objKey2;

    Transform transBack;

    //　当前Order
    public int indexNext = 0;

    // 直接显示
    public bool isShowAll = false;

    public GameObject[] objOrder;

    public GameObject objMingCi_1;
    public GameObject objMingCi_2;

    public NumToSprite_CS[] numToSprite_CS;

    void Awake()
    {
        GodBLL.gameState = Enum_GameState.Account;

        transBack = ConstTools.NewPrefab(Enum_PrefabName.AccountBackRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (transBack != null) {
            transBack.transform.localPosition = new Vector3(200, 200,0);
            transUIParent = transBack.parent;
        }

        CountTools.UM_StageFinish(999);
    }

    /// <summary>
    /// Removes the back panel together with this screen, whether ClickMain or ClickRestart
    /// destroyed it.
    /// </summary>
    void OnDestroy()
    {
        CountTools.UM_StageStart(-1);
        if (transBack != null) {
            Destroy(transBack.gameObject);
        }
    }

    // Use this for initialization
    void Start()
    {
        // Hides both rank variants and every objOrder entry so that nothing shows until DelayNext
        // reveals it. The reveal starts only when PaiHangMgr answers through cbGetRankData.
        // paiMingUp is cleared here and read later by step 排名上升.
        ins = this;
        ConstValue.isInGame = false;
        ConstTools.NewPrefab_Effect("Eff_UI_CTlibao", objKey2.transform);
        objMingCi_1.SetActive(false);
        objMingCi_2.SetActive(false);
        PaiHangMgr.Singleton().paiMingUp = false;
        for (int i = 0; i < objOrder.Length; ++i)
        {
            objOrder[i].SetActive(false);
        }
        ConstValue.isScreenTouch = true;
        SoundManager.ins.ClearBackClip();
        SoundManager.PlaySoundBack(Enum_SoundBack.Account_Win, false);
        act.ComputeSmallScore();

        indexNext = 0;
        PaiHangMgr.Singleton().GetData(cbGetRankData);
    }

    /// <summary>
    /// Callback for the rank request: touches the CensorWorldFilter singleton, then starts the
    /// reveal chain from indexNext 0.
    /// </summary>
    void cbGetRankData(object obj) {
        DebugInfoStr.Singleton().AddDebugInfo("Call CensorWorldFilter.singleton ()");
        CensorWorldFilter.singleton();
        BeginDelay();
    }

    /// <summary>
    /// Fills the result from the run distance: shows it in slot 0, saves it as the high score, sets
    /// the new-record marker from GodBLL.isHighMeter and stores the precomputed rank in
    /// GodBLL.iMingCi. GameFailBLL_Endless.ClickGiveUp calls it right after spawning this screen.
    /// </summary>
    public void Set_Account(int num)
    {
        iLuCheng = num;
        numToSprite_CS[0].SetNum(num, NumToSprite_CS.Enum_NumNameType._j);
        GodBLL.ins.SaveHighScore(iLuCheng);

        // Start hides both MingCi objects again when it runs, and step 排名上升 later decides which
        // one is shown from paiMingUp.
        if (GodBLL.isHighMeter)
        {
            objXinJiLu.SetActive(true);
            objMingCi_1.SetActive(true);
            objMingCi_2.SetActive(false);
        }
        else
        {
            objXinJiLu.SetActive(false);
            objMingCi_1.SetActive(false);
            objMingCi_2.SetActive(true);
        }

        // Fills iMingCi and fJiBai by reference from the distance.
        PaiHangRoot.PreCalcPaihang(iLuCheng, ref iMingCi, ref fJiBai);
        GodBLL.iMingCi = iMingCi;

        double hehe = System.Math.Round(fJiBai, 1);

        //　减仓体验卡 减去使用时间
        if (ConstValue.attrStageMode != Enum_StageMode.寻宝模式)
        {
            if (GodBLL.IsHaveChongKe(RoleData.NSNS_FormType.Dabai) == false)
            {
                Active_Data_Static.ins.Cut_Try_Times(GodBLL.formType_NSNS);
            }
        }

        int RankValue = PaiHangMgr.Singleton().selfPaiMing;//获取名次
        // Slot 6 shows the stored best distance; slots 0, 1, 2 and 5 are filled at other points in
        // this class.
        numToSprite_CS[6].SetNum(GodBLL.HighMeter, NumToSprite_CS.Enum_NumNameType._s);
        Debug.LogError(" iValue " + RankValue + "  HighMeter:" + GodBLL.HighMeter + "  iMingCi: " + iMingCi);
        Active_Data_Static.ins.AutoCompelteTimes = 0;
        Active_Data_Static.ins.Judge_Words();
    }

    public void BeginDelay()
    {
        StartCoroutine(DelayNext());
    }

    /// <summary>
    /// Runs one reveal step as its own coroutine. After the wait, indexNext picks the enum case
    /// and, when it is inside objOrder, activates that entry; the case then does its extra work. If
    /// the case does not set isReturn, StepNext advances and starts a fresh coroutine. Example with
    /// 10 entries and no fast-forward: entries 0 to 5 appear 0.5 s apart, and the chain stops at
    /// 计算小分 (index 5).
    /// </summary>
    IEnumerator DelayNext()
    {
        yield return new WaitForSeconds(delayTime);
        enumOrder = (Enum_Order)indexNext;

        if (indexNext < objOrder.Length)
        {
            objOrder[indexNext].SetActive(true);

        }
        delayTime = 0.5f;
        bool isReturn = false;
        switch (enumOrder)
        {
            case Enum_Order.本轮成绩:

                break;
            case Enum_Order.奔跑距离:

                break;
            // When paiMingUp is set, shows the rank-up variant with selfPaiMing in slot 1;
            // otherwise shows the plain variant with slot 5.
            case Enum_Order.排名上升://名次上升
                if (!PaiHangMgr.Singleton().paiMingUp)
                {
                    objMingCi_1.SetActive(false);
                    objMingCi_2.SetActive(true);
                    numToSprite_CS[5].SetNum(PaiHangMgr.Singleton().selfPaiMing, NumToSprite_CS.Enum_NumNameType._s);
                } else 
                {
                    objMingCi_1.SetActive(true);
                    objMingCi_2.SetActive(false);
                    numToSprite_CS[1].SetNum(PaiHangMgr.Singleton().selfPaiMing, NumToSprite_CS.Enum_NumNameType._s);
                }

                break;
            case Enum_Order.新成绩:
                // If the rank did not rise, the 新成绩 entry that was just activated above is hidden
                // again.
                if (!PaiHangMgr.Singleton().paiMingUp)
                {
                    objOrder[indexNext].SetActive(false);

                }
                break;
            case Enum_Order.击败玩家:
				numToSprite_CS[2].SetNum(PaiHangMgr.Singleton().percentInTotalPlayer, NumToSprite_CS.Enum_NumNameType._s);


                break;
            // Reveals the score-counting LabelAct and halts the chain here.
            case Enum_Order.计算小分:
                act.gameObject.SetActive(true);
                isReturn = true;
                break;
            case Enum_Order.总分小结:

                break;
            case Enum_Order.总分小结2:

                break;
            // Fast-forward only shortens the waits, so this step is still reached and jinbiGet is
            // credited once per pass.
            case Enum_Order.获得金币:
                GodBLL.publicData.JinBi_Add(jinbiGet);
                break;
            // Final step: HaveName opens the follow-up view and the chain ends.
            case Enum_Order.底部按键:
                HaveName();
                isReturn = true;
                break;
        }
        // Affects the wait before the next step, because the reset to 0.5 above has already
        // happened.
        if (isShowAll)
            delayTime = 0.1f;


        if (isReturn)
            StopCoroutine("DelayNext");
        else
            StepNext();
    }

    /// <summary>
    /// Starts another DelayNext only while the new index is below objOrder.Length; past the end,
    /// nothing more is revealed.
    /// </summary>
    void StepNext()
    {
        indexNext++;

        if (indexNext < objOrder.Length)
        {
            StartCoroutine(DelayNext());
        }
        else
        {
            StopCoroutine("DelayNext");
        }

    }

    public void Chuo()
    {
        act.DrawScoreFinal2();
    }



    /// <summary>
    /// Opens the leaderboard after a 0.2 s coroutine wait rather than at once.
    /// </summary>
    public void PaiHangBang() {
        StartCoroutine( DelayShowPaiHangBangView() );
    }

    IEnumerator DelayShowPaiHangBangView() {
        yield return new WaitForSeconds(0.2f);
        ClickPaiHangBang();

    }

    /// <summary>
    /// If InputNameBLL.IsHaveName() is true, spawns InputNameRoot, unless it is already under
    /// transUIParent, and hands it this screen. Otherwise a PlayerPrefs counter caps how often the
    /// leaderboard opens here at GodBLL.ins.iPaiHangBangTimes, and later calls show the reward
    /// popup. Example with a limit of 3: a missing key stores 1 and opens; the next two calls store
    /// 2 and 3 and open; the fourth finds 3 &lt; 3 false and shows the reward.
    /// </summary>
    public void HaveName()
    {
        if (InputNameBLL.IsHaveName())
        {
            string GoPath = "InputNameRoot";
            if (transUIParent.FindChild(GoPath) != null) {
                Debug.Log(" 玩家名字----已经有了");
                return;
            }
            Transform transNew = ConstTools.NewPrefab(GoPath, Enum_PrefabType.UI, Enum_PoolName.UI.ToString());

            if (transNew) {
                transNew.GetComponent<InputNameBLL>().endless = this.transform.GetComponent<AccountRoot_Endless>();
            }

        }
        else
        {
            string key = Enum_PlayerPrefsKey.KeyPaiHangBangTimes.ToString();
            int iTimes = 0;

            bool hasKey = PlayerPrefs.HasKey(key);
            if (hasKey)
            {
                iTimes = PlayerPrefs.GetInt(key);
                if (iTimes < GodBLL.ins.iPaiHangBangTimes)
                {
                    iTimes++;
                    PlayerPrefs.SetInt(key, iTimes);
                    PlayerPrefs.Save();
                    PaiHangBang();
                }
                else
                {
                    Active_Data_Static.ins.JieSuan_JiangLi_PiaoZi(objParent.transform);
                }
            }
            else
            {
                iTimes = 1;
                PlayerPrefs.SetInt(key, iTimes);
                PlayerPrefs.Save();
                PaiHangBang();
            }

        }

    }

    /// <summary>
    /// Fast-forward: only shortens later waits, and is ignored once the button step is active.
    /// </summary>
    public void ShowALL()
    {
        if (enumOrder == Enum_Order.底部按键)
        {
            return;
        }
        isShowAll = true;
    }


    /// <summary>
    /// Clears any Footprint stack left by the leaderboard, flags the return from the account
    /// screen, goes to the main menu and destroys this screen at once, which also runs OnDestroy.
    /// </summary>
    public void ClickMain()
    {
        if (Footprint_CS.isOpenFoot) {
            Footprint_CS.Clear();
        }

        ConstValue.isAccountBack = true;
        GodBLL.viewButtom = Enum_viewButtom.DouShi;
        GodBLL.ins.OtherViewReturnMianMenu();
        if (this.gameObject)
        {
            DestroyImmediate(this.gameObject);
        }

    }

    //@ 无尽模式－再来一次
    public void ClickRestart()
    {
        SelectStageRoot.ID_Endless = Enum_ItemID_Endless.None;
        ConstValue.isEndless = true;

        string path = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
        GameObject go = Resources.Load(path) as GameObject;
        if (go)
        {
            ConstValue.isScreenTouch = false;
            Transform tLoading = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(go.transform);
            DestroyImmediate(this.gameObject);
        }
    }

    //打开排行榜视图
    public void ClickPaiHangBang()
    {
        // Opens the leaderboard in endless entry mode unless one already exists under
        // transUIParent. It then pushes this screen onto Footprint_CS and hides it.
        string GoPath = "PaiHangUiRoot";
        if (transUIParent.FindChild(GoPath) != null)
        {
            Debug.Log("已经有排行榜了");
            return;
        }
        Transform transNew = ConstTools.NewPrefab(GoPath, Enum_PrefabType.UI, Enum_PoolName.UI.ToString());

        if (transNew) {
            transNew.GetComponent<PaiHangRoot>().enum_enterView = PaiHangRoot.EnterViewType.EndlessView;
			Footprint_CS.isOpenFoot =true;
            Footprint_CS.PressIn(this.gameObject);
            this.gameObject.SetActive(false);
        }
    }

    //充关礼包

    public void Click_LiBao_ChongGuan()
    {
        // Unlike the leaderboard, this view leaves the result screen active behind the gift view.
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());

        if (trans)
        {
            trans.localPosition = new Vector3(-6000, 6000, 0);
            trans.GetComponent<new_LiBaoView_CS>().InitLiBaoView(30001);

        }

    }

}

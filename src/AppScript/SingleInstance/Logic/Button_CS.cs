/*
 * Runs the main-menu bottom bar. Each ClickNew_N handler updates the shared GodBLL.viewButtom
 * state, checking role unlock where needed, and then calls ClickButton. ClickButton destroys every
 * child of objOtherParent, sets the top-bar and button visibility, and loads the prefab for the
 * new view under objOtherParent. HideShow picks which key and right-side buttons are active from
 * its flag, the current view and a PlayerPrefs flag. QieHuan_Icon switches the main button between
 * the leaderboard look on stage select and the enter-game look. ClickNew_8 and ClickNew_9 instead
 * add a gift panel beside the existing views, without clearing them.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using dradevan.Tools;

// ReSharper disable InconsistentNaming
public class Button_CS : MonoBehaviour
// ReSharper restore InconsistentNaming
{
    private enum Enum_TanHaoIndex
    {
        DaoJu = 0,
        RenWu = 1,
        ShuXing = 2,
        ChengJiu = 3,
        LiBao = 4,
    }

    public GameObject obj;
    /// <summary>
    /// Indices 2 through 9 are used here: key[2] parents the fight-begin effect, key[4] holds the
    /// "Sprite 4" button, and key[5] to key[9] are toggled by HideShow, so the array needs at least
    /// ten entries.
    /// </summary>
    public GameObject[] key;

    /// <summary>
    /// Only entries 0 and 1 are used; both are shown only on the stage-select view, and entry 0
    /// also stays hidden while the trial-gift flag is set.
    /// </summary>
    public GameObject[] objkeyRight;

    public GameObject keyAct;
    /// <summary>
    /// Container for whichever view prefab is open; ClearOtherView destroys its children before
    /// ClickButton loads a new view.
    /// </summary>
    public GameObject objOtherParent;

    public GameObject objParent_RT;
    /// <summary>
    /// Passed to GodBLL.ins.LoadTop_LR as the parent of the left bar; ClickButton keeps it active
    /// only on the ChengJiu view.
    /// </summary>
    public GameObject objParent_LT;

    public UISprite spriteIcon;
    public UILabel label;

    public TweenScale tweenBottom;
    public GameObject objGameStartPause;
    public GameObject objHero;

    public SelectHeroRoot shr;
    /// <summary>
    /// Assigned by ClickCharacter from the loaded role UI; ShowLockView calls ClickBuy on it, so it
    /// must be set before a locked role is clicked.
    /// </summary>
    public SelectRoleUiRoot srr;
    /// <summary>
    /// Used as the owner of the endless and leaderboard pop-ups, and destroyed when a view is
    /// reopened through the main-menu reload branch.
    /// </summary>
    public SelectStageRoot ssr;

    /// <summary>
    /// Filled by LoadEnterGameAct and toggled by QieHuan_Icon.
    /// </summary>
    public GameObject objFightBegin;

    public ButtonKeepingDwon buttonKeep;

    public GameObject[] tanhao;
    private int showTnaHao_num;

    /// <summary>
    /// Gift root opened most recently by ClickNew_8 or ClickNew_9.
    /// </summary>
    private LiBaoRoot libao;
	// Use this for initialization
    void Start()
    {
        Init();
    }
    

    public void Init()
    {
        LoadTop_LR();
    }

    /// <summary>
    /// 加载进入关卡的特效
    /// </summary>
    private void LoadEnterGameAct()
    {
        Transform temp;
        string str = "UI_Fight_Begining";
        // FindChild looks only at direct children by name, so repeated calls reuse the effect
        // already under key[2] instead of loading a second copy.
        temp = key[2].transform.FindChild(str);
        if (temp == null)
        {
            // If loading returns null, objFightBegin keeps whatever value it had before.
            temp = ConstTools.LoadNewPrefab(str, Enum_PrefabType.NSNS_Effect, key[2].transform);
            if (temp)
            {
                objFightBegin = temp.gameObject;
            }
        }
        else
        {
            objFightBegin = temp.gameObject;   
        }
    } 
    

    /// <summary>
    /// 隐藏所有的叹号
    /// </summary>
    private void Hide_TanHao()
    {
        // Null slots are skipped, so the inspector array may contain gaps.
        for (int i = 0; i < tanhao.Length; i++)
        {
            if (tanhao[i] != null)
            {
                tanhao[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// 延时显示叹号
    /// </summary>
    public void DelayShow_tanhao()
    {
        // All marks are hidden at once; the coroutine started next only waits 0.5 s and then
        // resets showTnaHao_num.
        Hide_TanHao();
        StartCoroutine(ShowTanHao(0.5f));
    }

    IEnumerator ShowTanHao(float delay)
    {
        yield return new WaitForSeconds(delay);

        showTnaHao_num = 0;

    }

    void OnDestroy()
    {
        ConstValue.isButtonCS = false;
        PopupLabelBLL.DestroySelf();
    }

    /// <summary>
    /// 切换图标
    /// </summary>
    public void QieHuan_Icon()
    {
        // Runs first so that objFightBegin is set before either branch below toggles it.
        LoadEnterGameAct();
        Enum_viewButtom eb = GodBLL.viewButtom;
        // The stage-select view shows the leaderboard icon and label, stops the bottom tween and
        // hides the key buttons; every other view shows the fight-begin effect and the enter-game
        // label, restarts the tween and shows the key buttons.
        switch (eb)
        {
            case Enum_viewButtom.SelectStage:
                {
                    objFightBegin.SetActive(false);
                    spriteIcon.spriteName = "chengjiu";
                    spriteIcon.MakePixelPerfect();
                    label.text = "排行榜";


                    tweenBottom.enabled = false;
                    spriteIcon.gameObject.SetActive(true);
                }
                HideShow(false);
                break;
            default:
                {
                    objFightBegin.SetActive(true);
                    spriteIcon.gameObject.SetActive(false);
                    label.text = "进入游戏";
                    tweenBottom.enabled = true;
                }
                HideShow(true);
                break;
        }
    }

    public void LoadTop_LR()
    {
        // The left bar is requested with type None and the right bar with JinBi.
        GodBLL.ins.LoadTop_LR(objParent_LT.transform,AnchorLT2.Enum_LT_TYPE.None, objParent_RT.transform,AnchorRT2.Enum_RT_TYPE.JinBi);
    }

    /// <summary>
    /// 点击按钮
    /// </summary>
    public void ClickButton()
    {
        int i = (int)GodBLL.viewButtom;
        // Hides the key buttons for every view. Only the DouShi case shows them again, and so does
        // QieHuan_Icon, which the reload branches call.
        HideShow(false);//判定在生命周期期间哪些按钮显示哪些按钮隐藏

        // An empty name makes ClearOtherView destroy all children, so at most one view loaded by
        // this method exists at a time.
        ClearOtherView(string.Empty);

        //加载顶部金币数字信息
        if (GodBLL.viewButtom == Enum_viewButtom.ChengJiu)
        {
            objParent_LT.gameObject.SetActive(true);
        }
        else
        {
            objParent_LT.gameObject.SetActive(false);
        }

        if (GodBLL.viewButtom == Enum_viewButtom.PaiHangBang)
        {
            i = 2;
        }
        // keyAct is turned on for every view, and nothing in this class turns it off.
        keyAct.SetActive(true);

        // Computed once and passed to SetActionIdle by the cases that reset the 3D hero to idle.
        int roleIndex = GodBLL.GetTypeName(GodBLL.roleType);
        switch (GodBLL.viewButtom)
        {
            case Enum_viewButtom.DaoJu:
                {
                    // iTypeEnterView is set to 1 by the PaiHangBang case below. While it is 1,
                    // this click rebuilds the main menu, restores the button icon and destroys the
                    // stage root instead of loading the view prefab.
                    if (GodBLL.ins.iTypeEnterView == 1)
                    {
                        GodBLL.ins.LoadMainMenu();
                        QieHuan_Icon();
                        if (ssr != null)
                            DestroyImmediate(ssr.gameObject);
                    }
                    else
                    {
                        if (MainMenuBLL.ins != null)
                        {
                            MainMenuBLL.ins.heroRoot_3D.ShowNoCharacter();
                            MainMenuBLL.ins.heroRoot_3D.ReShowCharacter();
                            SetActionIdle(roleIndex);
                        }
                        ClickDaoJu();
                    }
                }
                break;
            case Enum_viewButtom.Mission:
                {
                    if (GodBLL.ins.iTypeEnterView == 1)
                    {
                        GodBLL.ins.LoadMainMenu();
                        QieHuan_Icon();
                        if (ssr != null)
                            DestroyImmediate(ssr.gameObject);
                    }
                    else
                    {
                        if (MainMenuBLL.ins != null)
                        {
                            MainMenuBLL.ins.heroRoot_3D.ShowNoCharacter();
                            MainMenuBLL.ins.heroRoot_3D.ShowQingjia();
                        }
                        ClickMissionView();
                    }
                }
                break;
            // Stage select loads no prefab; it hands off to MainMenuBLL.ins.OnEnterGame.
            case Enum_viewButtom.SelectStage:
                MainMenuBLL.ins.OnEnterGame();
                break;
            case Enum_viewButtom.ShuXing:
                {
                    if (GodBLL.ins.iTypeEnterView == 1)
                    {
                        GodBLL.ins.LoadMainMenu();
                        QieHuan_Icon();
                        if (ssr != null)
                            DestroyImmediate(ssr.gameObject);
                    }
                    else
                    {
                        if (MainMenuBLL.ins != null)
                        {
                            MainMenuBLL.ins.heroRoot_3D.ShowNoCharacter();
                            MainMenuBLL.ins.heroRoot_3D.ReShowCharacter();
                            SetActionIdle(roleIndex);
                        }
                        ClickShuXing();
                    }
                }
                break;
            // Unlike the other reload branches, this one destroys the stage root before reloading
            // the main menu, and both branches end by showing the key buttons again.
            case Enum_viewButtom.DouShi:
                {
                    if (GodBLL.ins.iTypeEnterView == 1)
                    {
                        if (ssr != null)
                            DestroyImmediate(ssr.gameObject);
                        GodBLL.ins.LoadMainMenu();
                        QieHuan_Icon();
                    }
                    else
                    {
                        if (MainMenuBLL.ins != null)
                        {
                            MainMenuBLL.ins.heroRoot_3D.ShowNoCharacter();
                            MainMenuBLL.ins.heroRoot_3D.ReShowCharacter();
                            MainMenuBLL.ins.heroRoot_3D.ChangeRoleAction();
                        }
                        ClickCharacter();
                    }

                    HideShow(true);
                }
                break;
            // Setting, ChengJiu and LiBao ignore iTypeEnterView and always load their prefab.
            case Enum_viewButtom.Setting:
                SetActionIdle(roleIndex);
                ClickSetting();
                break;
            case Enum_viewButtom.ChengJiu:
                SetActionIdle(roleIndex);
                ClickChengjiu();
                break;
            case Enum_viewButtom.LiBao:
                SetActionIdle(roleIndex);
                ClickLiBao();
                break;
            case Enum_viewButtom.PaiHangBang:
                // Makes the next DaoJu, Mission, ShuXing or DouShi click take the main-menu reload
                // branch.
                GodBLL.ins.iTypeEnterView = 1;
                ClickPaiHangBang();
                break;
        }

        // The main-menu title is visible only while the DouShi view is current.
        if (MainMenuBLL.ins != null)
        {
            if (GodBLL.viewButtom == Enum_viewButtom.DouShi)
                MainMenuBLL.ins.objTitle.SetActive(true);
            else
                MainMenuBLL.ins.objTitle.SetActive(false);
        }
	}

    private IEnumerator ButtonShowDelay()
    {
        // Reruns ClickButton for whatever view is current after 1.5 s.
        yield return new WaitForSeconds(1.5f);
        ClickButton();
    }

    private void SetActionIdle(int actIndex)
    {
        // Unity's bool conversion is false for both a null and a destroyed MainMenuBLL.
        if (MainMenuBLL.ins)
        {
            MainMenuBLL.ins.heroRoot_3D.SetActionIdle(actIndex);
        }
    }

    /// <summary>
    /// 按钮隐藏
    /// </summary>
    /// <param name="b"></param>
    public void HideShow(bool b)
    {
        key[5].SetActive(b);
        key[6].SetActive(b);
        key[7].SetActive(b);

        // Whenever the trial-gift flag is set, key[8] stays hidden whatever b is.
        if (isTiYanLiBao())
        {
            key[8].SetActive(false);
        }
        else
        {
            key[8].SetActive(b);
        }

        key[9].SetActive(b);

        // The right-side buttons depend only on the current view, not on b; for example,
        // HideShow(false) on stage select still shows objkeyRight[1].
        if (GodBLL.viewButtom == Enum_viewButtom.SelectStage)
        {
            if (isTiYanLiBao())
            {
                objkeyRight[0].SetActive(false);
            }
            else
            {
                objkeyRight[0].SetActive(true);
            }
            
            objkeyRight[1].SetActive(true);
        }
        else
        {
            objkeyRight[0].SetActive(false);
            objkeyRight[1].SetActive(false);
        }
    }

    private bool isTiYanLiBao()
    {
        // Returns true only when the key exists and its value is exactly 1; a missing key or any
        // other value gives false.
        bool hasKey = PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyLiBaoTiYan.ToString());

        if (hasKey && PlayerPrefs.GetInt(Enum_PlayerPrefsKey.KeyLiBaoTiYan.ToString()) == 1)
        {
            return true;
        }
        return false;
    }

    public void HideShow2()
    {
        // Gives the same result as HideShow(false) on the stage-select view, whatever the current
        // view is.
        key[5].SetActive(false);
        key[6].SetActive(false);
        key[7].SetActive(false);
        key[8].SetActive(false);
        key[9].SetActive(false);

        if (isTiYanLiBao())
        {
            objkeyRight[0].SetActive(false);
        }
        else
        {
            objkeyRight[0].SetActive(true);
        }
        
        objkeyRight[1].SetActive(true);
    }

    private void ShowLockView()
    {
        // Releases every held key and puts key[4]'s button back to its up state before the buy
        // prompt opens.
        buttonKeep.AllKeyUp();
        key[4].transform.FindChild("Sprite 4").GetComponent<ButtonController>().UpToDown();
        string tempStr = "本斗士尚未解锁";
        // The four listed role types open the buy dialog on srr; any other locked role gets only
        // the button reset.
        switch (GodBLL.roleType)
        {
            case RoleData.RoleType.GuangHuiShen:
                srr.ClickBuy();
                break;
            case RoleData.RoleType.TuoShen:
                srr.ClickBuy();
                break;
            case RoleData.RoleType.TianShen:
                srr.ClickBuy();
                break;
            case RoleData.RoleType.ShuiShen:
                srr.ClickBuy();
                break;
        }
    }

    /// <summary>
    /// Its signature fits the MessageBox callback; the list argument is ignored.
    /// </summary>
    private void EnterEndless(List<object> nothing)
    {
        ssr.ClickWuJinMoShi();
    }

    public void ClickNew_0()
    {
        // The new-item mark is cleared even when the view is already open.
        tanhao[0].SetActive(false);
        // Clicking the view that is already open does nothing, so the prefab is not reloaded.
        if (GodBLL.viewButtom == Enum_viewButtom.DaoJu)
            return;
        // A locked role gets the buy prompt and the current view stays.
        if (GodBLL.ins.IsUnlockRole(GodBLL.roleType))
        {
            GodBLL.viewButtom = Enum_viewButtom.DaoJu;
            ClickButton();
        }
        else
        {
            ShowLockView();
        }
    }

    public void ClickNew_1()
    {
        tanhao[1].SetActive(false);
        if (GodBLL.viewButtom == Enum_viewButtom.Mission)
            return;
        if (GodBLL.ins.IsUnlockRole(GodBLL.roleType))
        {
            GodBLL.viewButtom = Enum_viewButtom.Mission;
            ClickButton();
        }
        else
        {
            ShowLockView();
        }
    }

    public void ClickNew_2()
    {
        buttonKeep.AllKeyUp();
        // On stage select this button leads to the leaderboard. Two checks come first, and either
        // one can stop the method early by showing a pop-up.
        if (GodBLL.viewButtom == Enum_viewButtom.SelectStage)
        {
            //检查是否解锁无尽模式
            string findKey = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
            int tState = 0;
            // A missing key leaves tState at 0, which counts as endless mode still locked.
            if (PlayerPrefs.HasKey(findKey))
                tState = PlayerPrefs.GetInt(findKey);
            // For example, with state 0 and stage index 5, the early-unlock prompt appears; with
            // stage index 8, this check is passed.
            if (tState == 0 && ConstValue.iStageIndex <= 7)
            {
                // The yes button calls ssr.UnlockEndless.
                Transform BoxEndless = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "无尽模式将在第七关后自动开启\n是否现在提前开启", null, ssr.UnlockEndless, null, null);
                MessageBox.SetMessageBox(BoxEndless, MessageBox.Enum_ButtonFlash.ButtonRight, "重新选关", "提前开启", "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05", "UI_anniu_05_2");

                // The box is registered as the stage root's pop-up window.
                ssr.stageInput.popWindow = BoxEndless;
                return;
            }
            //检查是否有成绩
            findKey = Enum_PlayerPrefsKey.KeyPlayerName.ToString();
            // Having a stored player name counts as having an endless-mode result; without one,
            // the box below offers to enter endless mode through EnterEndless.
            if (PlayerPrefs.HasKey(findKey))
            {
            }
            else
            {
                Transform BoxEndless = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK_Close, "您尚未完成无尽模式\n没有您的排名\n是否现在进入", EnterEndless, null, null, null);
                MessageBox.SetMessageBox(BoxEndless, MessageBox.Enum_ButtonFlash.ButtonRight, "进   入", string.Empty,  "UI_anniu_05", "UI_anniu_05_2", null, null);
                ssr.stageInput.popWindow = BoxEndless;
                return;
            }
            GodBLL.viewButtom = Enum_viewButtom.PaiHangBang;
            ClickButton();
        }

        // After the switch above, viewButtom is PaiHangBang, so this block does nothing. From any
        // other view it opens stage select if the role is unlocked.
        if (GodBLL.viewButtom == Enum_viewButtom.PaiHangBang)
        {
        }
        else if (GodBLL.ins.IsUnlockRole(GodBLL.roleType))
        {
            GodBLL.viewButtom = Enum_viewButtom.SelectStage;
            ClickButton();
        }
        else
        {
            ShowLockView();
        }


        // The tutorial advances on every call that gets past the two early returns.
        if (TeachBLL.ins != null)
            TeachBLL.ins.NextStep();
    }

    public void ClickNew_3()
    {
        // Same pattern as ClickNew_0, but with mark index 2 and the ShuXing view.
        tanhao[2].SetActive(false);
        if (GodBLL.viewButtom == Enum_viewButtom.ShuXing)
            return;
        if (GodBLL.ins.IsUnlockRole(GodBLL.roleType))
        {
            GodBLL.viewButtom = Enum_viewButtom.ShuXing;
            ClickButton();
        }
        else
        {
            ShowLockView();
        }
    }

    public void ClickNew_4()
    {
        // DouShi needs no unlock check; DelayShow_tanhao hides all marks before the view loads.
        if (GodBLL.viewButtom == Enum_viewButtom.DouShi)
            return;
        GodBLL.viewButtom = Enum_viewButtom.DouShi;
        DelayShow_tanhao();
        ClickButton();
    }

    public void ClickNew_5()
    {
        if (GodBLL.viewButtom == Enum_viewButtom.Setting)
            return;
        GodBLL.viewButtom = Enum_viewButtom.Setting;
        ClickButton();
    }

    public void ClickNew_6()
    {
        tanhao[3].SetActive(false);
        if (GodBLL.viewButtom == Enum_viewButtom.ChengJiu)
            return;
        GodBLL.viewButtom = Enum_viewButtom.ChengJiu;
        ClickButton();
    }
    
    public void ClickNew_7()
    {
        if (GodBLL.viewButtom == Enum_viewButtom.LiBao)
            return;
        GodBLL.viewButtom = Enum_viewButtom.LiBao;
        ClickButton();
    }


    /// <summary>
    /// 体验礼包
    /// </summary>
    public void ClickNew_8()
    {
        // Unlike the handlers above, this one skips ClickButton, so any open view under
        // objOtherParent stays and the gift root is added next to it.
        if(GodBLL.viewButtom== Enum_viewButtom.LiBao_TiYan)
            return;

        // The previous view is saved before the switch. viewButtom changes even if the prefab
        // fails to load.
        GodBLL.viewButtom_old = GodBLL.viewButtom;
        GodBLL.viewButtom = Enum_viewButtom.LiBao_TiYan;

        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.DaoJuUiRoot_LiBao.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
        

        if (temp != null)
        {
            // The buttons are hidden only when the gift root actually loaded.
            HideShow(false);

            libao = temp.GetComponent<LiBaoRoot>();
            libao.Init(4);
            libao.isMainMenu = true;
        }

    }

    /// <summary>
    /// 新年礼包
    /// </summary>
    public void ClickNew_9()
    {
        if (GodBLL.viewButtom == Enum_viewButtom.LiBao_YuanDan)
            return;

        GodBLL.viewButtom_old = GodBLL.viewButtom;
        GodBLL.viewButtom = Enum_viewButtom.LiBao_YuanDan;

        // Same flow as ClickNew_8, but this one stores LiBao_YuanDan and initializes the gift root
        // with 5 instead of 4.
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.DaoJuUiRoot_LiBao.ToString(), Enum_PrefabType.UI, objOtherParent.transform);


        if (temp != null)
        {
            HideShow(false);

            libao = temp.GetComponent<LiBaoRoot>();
            libao.Init(5);
            libao.isMainMenu = true;
        }

    }


    public void ClearOtherView(string str_name)
    {
        // An empty or null name destroys all children; any other name destroys only the first
        // exact match found from the last child backwards.
        if (string.IsNullOrEmpty(str_name))
        {
            // Iterates backwards because DestroyImmediate detaches the child at once, which would
            // shift the indices of later children in a forward loop.
            for (int i = objOtherParent.transform.childCount - 1; i >= 0; i--)
            {
                DestroyImmediate(objOtherParent.transform.GetChild(i).gameObject);
            }
        }
        else
        {
            for (int i = objOtherParent.transform.childCount - 1; i >= 0; i--)
            {
                GameObject obj = objOtherParent.transform.GetChild(i).gameObject;
                if (obj.name.Equals(str_name))
                {
                    DestroyImmediate(obj);
                    return;
                }
            }
        }

    }

    void ClickShuXing()
    {
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.WeaponRoot_New_2.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
    }

    void ClickMissionView()
    {
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.MissionView_New.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
    }

    void ClickDaoJu()
    {
        // ClickLiBao loads the same prefab, so this static value, set before loading, is the only
        // difference between the two views.
        DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_ShengJi;
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.DaoJuUiRoot_new_2.ToString(), Enum_PrefabType.UI,objOtherParent.transform);
    }

    void ClickLiBao()
    {
        DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao;
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.DaoJuUiRoot_new_2.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
    }

    void ClickSetting()
    {
        Transform temp = ConstTools.LoadNewPrefab("UI_Setting", Enum_PrefabType.UI, objOtherParent.transform);
    }

    public void ClickCharacter()
    {
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.SelectRoleUiRoot.ToString(), Enum_PrefabType.UI, objOtherParent.transform);

        temp.localPosition = new Vector3(-5000, 5000, 0);

        // Stored so that ShowLockView can open the buy dialog on this instance.
        srr = temp.transform.GetComponent<SelectRoleUiRoot>();
    }

    void ClickChengjiu()
    {
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.ChengJiuUiRoot.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
    }

    void ClickPaiHangBang()
    {
        Transform temp = ConstTools.LoadNewPrefab(Enum_PrefabName.PaiHangUiRoot.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
        // The leaderboard becomes the stage root's pop-up window and is told that it was opened
        // from stage select.
        ssr.stageInput.popWindow = temp;
        temp.GetComponent<PaiHangRoot>().enum_enterView = PaiHangRoot.EnterViewType.SelectStage;
    }

}

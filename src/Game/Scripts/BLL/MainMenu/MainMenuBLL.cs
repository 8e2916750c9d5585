/*
 * Runs the main menu screen. Start resets global game flags, may start one tutorial group, and
 * fills in the badges, activity buttons and rank display once through Init. Coroutines then
 * stagger the login reward or gift push and the button effects. Most click handlers spawn another
 * UI root from the UI pool and, when the spawn returns a transform, destroy this menu's parent
 * object so the new screen replaces it. Shared state lives in static ConstValue, GodBLL and
 * TeachBLL members. InitSetting is expected to run after GodBLL's Init.
 */
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public class MainMenuBLL : MonoBehaviour
{
    /// <summary>
    /// Static handle to the live menu; it is set in Start rather than Awake, so another script's
    /// Awake may not see this instance yet.
    /// </summary>
    public static MainMenuBLL ins;

    public GameObject objParent;
    public GameObject objParentThis;
    public GameObject objParentDanMu;
    private GameObject objHeroRoot;
    private GameObject objPanelHero;

    public GameObject objAct;

    public TranslatePostion tp;
    public GameObject objOtherParent;

    // 左上右上
    public GameObject objParent_LT;
    public GameObject objParent_RT;

    public GameObject objTop;
    public GameObject act_libao;
    public GameObject act_huodong;
    public GameObject act_choujiang;

    // 左边
    public GameObject objLeftParent;
    public GameObject objGongGao_huodong;

    // 下边
    public GameObject objParent_BUTTOM;

    public GameObject objUI;
    public GameObject objDuiHuan;
    public GameObject objMusic;
    public GameObject objEffect;
    public GameObject objPhone1;
    public GameObject objPhone2;
    public GameObject objPhone3;

    public GameObject objLogo;
    public GameObject objTitle;
    public GameObject objKeyEnter;

    public bool isInitSetting = false;
    private int iSetting = 0; // 0 sound-no superB-no    1 sound-yes superB-no    2  sound-yes superB-yes    3  sound-no superB-yes  4 all no  5 all yes

    /// <summary>
    /// Guards Init so its one-time setup runs once per component.
    /// </summary>
    private bool isInit = false;

    [HideInInspector]
    public SelectHeroRoot heroRoot_3D;

    public UISprite spriteRole;
    public Role3D theRole;

    public NumToSprite_CS numToSprite_cs;

    public GameObject obj_NoPaiHang;
    public GameObject obj_10W;
    public GameObject[] obj_TanHao;

    public Transform transBackEffectParent;

    //级联界面
    public UILabel labDuiHuan;

    int n = 0;

	public GameObject objButtonAbout;
    public GameObject objButtonMoreGame;
	public GameObject objViewAbout;
	public UILabel labelAboutVersion;

	/// <summary>
	/// Awake runs before Start, so the About and More Game buttons are hidden before the first
	/// frame.
	/// </summary>
	void Awake() {
        InitEGame();
    }

    void Start()
    {
        ins = this;
        ConstValue.isInGame = false;
        ConstValue.isScreenTouch = true;
        ConstValue.isInStage = false;

		// 点击解锁-主界面飞廉引导
		string key1 = Enum_PlayerPrefsKey.KeyTeachOpenFenSi.ToString();
		string key2 = Enum_PlayerPrefsKey.KeyTeach_RENWU.ToString();
		// Only one tutorial can start here because of the else-if. The unlock guide needs its
		// PlayerPrefs flag not equal to 1, iStageIndexMax equal to 2 and the form type equal to
		// EnumLength. The task guide needs its own flag not equal to 1, iStageIndexMax equal to 3
		// and no running TeachBLL.
		if (ConstTools.GetPlayerPrefsState(key1) != 1 && ConstValue.iStageIndexMax == 2 
		    && GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)  // 用EnumLength来判断是否有解锁飞廉
		{
			TeachBLL.ShowTeach(Enum_TeachGroup.UnlockFensi_Main);
		}
		// 隐藏金币任务的引导
		else if (ConstTools.GetPlayerPrefsState(key2) != 1 && ConstValue.iStageIndexMax == 3 && TeachBLL.ins == null)
		{
			TeachBLL.ShowTeach(Enum_TeachGroup.SystemRENWU);
		}

        // objUI must be found before Init, because LoadViewGongGao parents the notice panel under
        // it.
        objUI = GameObject.Find("UI").gameObject;
        // Tutorials are started before Init, which skips the notice and login reward pop-ups while
        // TeachBLL.ins is set.
        Init();
        LoadTop_LR();
        ConstValue.isMenuEnterLess = false;
        // The coroutine reads whether act_huodong and act_choujiang are active, and Init has just
        // set both.
        StartCoroutine(LoadMainMenuAnimation());

        GodBLL.SetRenderSetting(Enum_RenderSetting.SelectHero);

        // HeroShow first runs after 9 seconds and then every 9 seconds. It is called by method
        // name, so renaming HeroShow stops the calls without a compile error.
        InvokeRepeating("HeroShow", 9, 9);

        Refresh_TanHao();

        ConstTools.NewPrefab_Effect("Eff_UI_MainStage", transBackEffectParent);

        GodBLL.isShowActive = false;

        if (GodBLL.isShowActive)
        {
            StartCoroutine(ShowActiveGongGao());
        }

        
    }

    /// <summary>
    /// Index 0 follows IsTanHao_RenWu, 1 follows IsTanHao_ChengJiu and 2 follows IsTanHao_DaoJu, so
    /// obj_TanHao needs at least three entries. It is public so other code can refresh the badges
    /// again.
    /// </summary>
    public void Refresh_TanHao()
    {
        obj_TanHao[0].SetActive(GodBLL.publicData.IsTanHao_RenWu());
        obj_TanHao[1].SetActive(GodBLL.publicData.IsTanHao_ChengJiu());
        obj_TanHao[2].SetActive(GodBLL.publicData.IsTanHao_DaoJu());
    }

    void HeroShow()
    {
        theRole.ChangeRoleAction();
    }

    // 目前只是用于右上方的3个文字按钮了
    void LoadTop_LR()
    {
        // Only the right-top anchor is filled; the left anchor gets a null parent and type None.
        GodBLL.ins.LoadTop_LR(null, AnchorLT2.Enum_LT_TYPE.None,
                              this.objParent_RT.transform, AnchorRT2.Enum_RT_TYPE.JinBi);
    }

    public void StartShowTitle()
    {
    }

    private void Init()
    {
        if (!isInit)
        {
            isInit = true;

            ConstValue.iMainMenu = 2;
            if (SoundManager.ins != null)
            {
                SoundManager.PlaySoundBack(Enum_SoundBack.Back_Menu);
            }

            // The sprite name comes from row 2 of str_changeRole, with the column given by the
            // role type cast to int.
            spriteRole.spriteName = ConstValue.str_changeRole[2, (int)GodBLL.roleType_NSNS];
            spriteRole.MakePixelPerfect();

            ConstValue.isGongGao = false;
            // isGongGao was cleared just above, so when no tutorial is running the login reward
            // path is the one taken.
            if (TeachBLL.ins == null) // 如果有新手引导，就先不显示公告或者礼包
            {
                if (ConstValue.isGongGao)
                {
                    //游戏公告 公告判断不跟随联网
                    ConstValue.isGongGao = false;
                    LoadViewGongGao(false);
                }
                else
                {
                    LoadViewLogin_JiangLi();
                }
            }


            // The lottery button shows only while seconds is positive; zero or a negative value
            // hides it.
            if (Active_Data_Static.ins.seconds > 0)
            {
                act_choujiang.SetActive(true);
            }
            else
            {
                act_choujiang.SetActive(false);
            }

            act_huodong.SetActive(false);
            // The activity button shows if any server activity id equals 103 or 104; the loop
            // stops at the first match.
            for (int i = 0; i < GodBLL.ins.List_Active_ser.Count; i++)
            {
                if (GodBLL.ins.List_Active_ser[i] == 103 ||
                    GodBLL.ins.List_Active_ser[i] == 104)
                {
                    act_huodong.SetActive(true);
                    break;
                }
            }

			// 排行榜
			int PaiMing = PaiHangMgr.Singleton().selfPaiMing;
			// Exactly one of three displays is active. A rank of 0 or less shows "no rank", 100000
			// or more shows the 10W object, and anything in between is drawn as digits, so 523 is
			// shown as 523.
			if( PaiMing <= 0 )
			{
				obj_NoPaiHang.SetActive(true);
				numToSprite_cs.gameObject.SetActive(false);
				obj_10W.SetActive(false);
			}
			else if( PaiMing >= 100000 )
			{
				obj_10W.SetActive(true);
				numToSprite_cs.gameObject.SetActive(false);
				obj_NoPaiHang.SetActive(false);
			}
			else
			{
				obj_NoPaiHang.SetActive(false);
				obj_10W.SetActive(false);
				numToSprite_cs.gameObject.SetActive(true);
				numToSprite_cs.SetNum(PaiMing, NumToSprite_CS.Enum_NumNameType._s);
			}

			// 活动公告
			if( GodBLL.ins.List_Active_ser.Count > 0 )
			{
				objGongGao_huodong.SetActive(true);
			}
			else
			{
				objGongGao_huodong.SetActive(false);
			}
        }
    }

    public void LoadViewGongGao(bool isSetting)
    {
        string[] str = Text.arrGongGao;
        // With no objUI nothing is loaded; the notice lines come from Text.arrGongGao and
        // isSetting is passed through to UI_GongGao.Init.
        if (this.objUI != null)
        {
            Transform trans = ConstTools.LoadNewPrefab("UI_GongGao", Enum_PrefabType.UI, objUI.transform);
            trans.GetComponent<UI_GongGao>().Init(str, isSetting);
        }
    }

    public void LoadViewLogin_JiangLi()
    {
        Debug.Log("isGeted: " + ConstValue.isGeted);
        // If isGeted is already true the reward step is skipped and the gift push starts at once;
        // otherwise LoadViewLogin decides after its wait.
        if (ConstValue.isGeted)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.主界面);
        }
        else
        {
            // 上次主界面加载比较慢，改为这样吧，差不多0.2s
            StartCoroutine(LoadViewLogin(0.2f));
        }
    }


	IEnumerator LoadMainMenuAnimation()
	{
		yield return new WaitForSeconds( 0.3f );

		// The start effect goes under the child named "Key 1" of objKeyEnter, which must exist.
		ConstTools.NewPrefab_Effect( Enum_Effect_DanMu_UI.Eff_UI_GameBegining.ToString(), this.objKeyEnter.transform.FindChild( "Key 1" ) );
		ConstTools.NewPrefab_Effect( Enum_Effect_DanMu_UI.Eff_UI_libao.ToString() + "_Back" , this.act_libao.transform );
        if (act_huodong.activeSelf)
        {
            ConstTools.NewPrefab_Effect("Eff_UI_libao2", this.act_huodong.transform);
        }
        if (act_choujiang.activeSelf)
        {
            ConstTools.NewPrefab_Effect("Eff_UI_libao2", this.act_choujiang.transform);
        }
	}


    IEnumerator LoadViewLogin(float delay)
    {
		// 因为弹出礼包界面会使得选关界面动画执行不完全，通过等待3帧
		yield return 1;
		yield return 1;
		yield return 1;
		yield return new WaitForSeconds( delay );
		// If a tutorial started during the wait, neither the reward nor the gift push is shown.
		if( TeachBLL.ins != null )
		{
			yield break;
		}

		string str = Enum_PlayerPrefsKey.KeySavedLogin.ToString();
		// When isTodayBigger returns true for KeySavedLogin, isGeted is cleared and the OneDay
		// reward root is spawned; otherwise the main-menu gift push runs.
		if (ConstTools.isTodayBigger(str))
		{
			ConstValue.isGeted = false;
		}
		else ConstValue.isGeted = true;

		// 农5天逻辑
		if (!ConstValue.isGeted)
		{
			Transform objPrefab = ConstTools.NewPrefab(Enum_PrefabName.OneDayUiRoot_33.ToString(), 
			    Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
			// The reward root is moved to local (-3000, -3000, 0) right after it is spawned.
			objPrefab.localPosition = new Vector3(-3000, -3000, 0);
		}
		else 
		{
			GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.主界面);
		}
    }

    IEnumerator ShowActiveGongGao()
    {
        yield return new WaitForSeconds(1f);
        // After one second the activity view is spawned only if the list is non-empty and objUI
        // has at most one child. With two or more children nothing is spawned.
        if (GodBLL.ins.List_Active_ser.Count > 0)
        {
            if (objUI.transform.childCount > 1)
            { }
            else
            {
                GodBLL.isShowActive = false;

                Transform objPrefab = ConstTools.NewPrefab("HuoDong_View_UiRoot",
                    Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
                if (objPrefab)
                {
                    objPrefab.GetComponent<HuoDongUiRoot_CS>().SetType(false);
                }
            }
            StopCoroutine("ShowActiveGongGao");
        }
        else
        {
            StopCoroutine("ShowActiveGongGao");
        }

    }

    IEnumerator ShowTitle(float d)
    {
        yield return new WaitForSeconds(d);
        if (objTitle != null)
        {
            objTitle.SetActive(true);
        }
    }

    /// <summary>
    /// false hides the title; true calls StartShowTitle.
    /// </summary>
    public void Hide_Show_MainMenuPart(bool b)
    {
        if (b)
        {
            StartShowTitle();
        }
        else
        {
            objTitle.SetActive(false);
        }
    }

    // 对应GodBLL里的Init之后调用
    public void InitSetting()
    {
        isInitSetting = true;
        objMusic.SetActive(SoundManager.soundOn);
        objEffect.SetActive(SoundManager.soundEffect);
        if (GodBLL.quality == Enum_Quality.Low)
        {
            ClickPhone1();
        }
        else if (GodBLL.quality == Enum_Quality.Medium)
        {
            ClickPhone2();
        }
        else ClickPhone3();
    }

    void DestroyMenu()
    {
        // This immediately destroys the parent object together with this component. Callers
        // therefore finish configuring the new screen before calling it.
        DestroyImmediate(transform.parent.gameObject);
    }
    

    public void ClickSelectHero()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.SelectRoleUiRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            // The select-role state is set to 1 before the hero root is spawned and handed to
            // InitHero3D.
            ConstValue.iSelectRoleState = 1;
            Transform hero3d = ConstTools.NewPrefab(Enum_PrefabName.SelectHeroRootNew.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
            // The 3D hero root is placed at local (4000, 4000, 0) and is not null-checked before
            // use.
            hero3d.localPosition = new Vector3(4000, 4000, 0);
            GodBLL.SetRenderSetting(Enum_RenderSetting.SelectHero);
            trans.GetComponent<SelectRoleUiRoot>().InitHero3D(hero3d.gameObject);

            DestroyMenu();
        }
    }

    public void ClickStage_EnterGame()
    {
        // When a story is due, the story root replaces the menu and stage selection is skipped
        // entirely.
        if (StoryBLL.IsShowStory()) // 剧情
        {
            ConstTools.NewPrefab(Enum_PrefabName.StoryRoot.ToString());
            DestroyMenu();
            return;
        }
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.NSNSSelectStageRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.选关界面);

            DestroyMenu();
        }
    }


    // 下一关
    public void OnEnterGame()
    {
    }

    void ExitGame()
    {
        Debug.Log("ExitGame");
    }

    

    public void ClicPaiHangBang()
    {
        bool isOpen = true;
        if (isOpen)
        {
            string str = "PaiHangUiRoot";
            Transform objPrefab = ConstTools.NewPrefab(str, Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
            if (objPrefab)
            {
                PaiHangRoot paiHang = objPrefab.GetComponent<PaiHangRoot>();
                // The rank screen is told it was entered from MainMenu before the menu is
                // destroyed.
                paiHang.enum_enterView = PaiHangRoot.EnterViewType.MainMenu;
                DestroyMenu();
            }

        }
        else
        {
            string key = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
            if (ConstTools.GetPlayerPrefsState(key) != 2)
            {
                Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "要先通过第四关哟亲~~", null, null);
                MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty,
                    "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
            }
            else
            {
                Transform trans2 = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonYesNo, "您尚未完成游戏\n没有您的排名\n是否现在进入", ClickWuJi, null);
                MessageBox.SetMessageBox(trans2, MessageBox.Enum_ButtonFlash.None, "进入", "取消",
                    "UI_anniu_05", "UI_anniu_05_2", "UI_anniu_05", "UI_anniu_05_2");
            }
        }

    }

    public void ClickDuiHuanMa11()
    {
        objDuiHuan.SetActive(true);
        Debug.Log("兑换码  界面");
    }

    public void ClickGongGao()
    {
        Transform objPrefab = ConstTools.NewPrefab("HuoDong_View_UiRoot", Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
    }

    public void ClickSetting()
    {
        Transform trans = ConstTools.LoadNewPrefab("UI_Setting", Enum_PrefabType.UI, objOtherParent.transform);
    }

    /// <summary>
    /// Flips the static music flag, mirrors it on objMusic and restarts the menu background track.
    /// </summary>
    public void ClickMusic()
    {
        SoundManager.soundOn = !SoundManager.soundOn;
        objMusic.SetActive(SoundManager.soundOn);

        SoundManager.PlaySoundBack(Enum_SoundBack.Back_Menu);
    }

    public void ClickEffect()
    {
        SoundManager.soundEffect = !SoundManager.soundEffect;
        objEffect.SetActive(SoundManager.soundEffect);
    }

    /// <summary>
    /// The three phone objects act as a radio group. Clicking the option that is already active
    /// returns early, so the quality is not written again.
    /// </summary>
    public void ClickPhone1()
    {
        if (objPhone1.activeSelf) return;
        objPhone1.SetActive(true);
        objPhone2.SetActive(false);
        objPhone3.SetActive(false);

        GodBLL.quality = Enum_Quality.Low;
    }

    public void ClickPhone2()
    {
        if (objPhone2.activeSelf) return;
        objPhone2.SetActive(true);
        objPhone1.SetActive(false);
        objPhone3.SetActive(false);

        GodBLL.quality = Enum_Quality.Medium;
    }

    public void ClickPhone3()
    {
        if (objPhone3.activeSelf) return;
        objPhone3.SetActive(true);
        objPhone1.SetActive(false);
        objPhone2.SetActive(false);

        GodBLL.quality = Enum_Quality.High;
    }


    /// <summary>
    /// Only state 1 moves to 2 and state 3 moves to 4; every other value is left unchanged.
    /// </summary>
    public void FinishedSetting()
    {
        if (iSetting == 1) iSetting = 2;
        else if (iSetting == 3) iSetting = 4;

        Debug.Log("FinishedSetting iSetting : " + iSetting);
    }

    #region - 菜单上的7个按钮 实现 -
    public void ClickChengJiu()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.ChengJiuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.成就);
            DestroyMenu();
        }
    }

    public void ClickZhuangBei()
    {
        // Unlike most handlers, this one loads the weapon panel under objOtherParent and keeps the
        // menu alive, setting iZhuangBeiState to 6.
        Transform trans = ConstTools.LoadNewPrefab(Enum_PrefabName.WeaponRoot_New_2.ToString(), Enum_PrefabType.UI, objOtherParent.transform);
        if (trans)
        {
            ConstValue.iZhuangBeiState = 6;
        }
    }

    public void ClickCloseDuiHuan()
    {
        // Closing is delegated to the TranslatePostion component on objDuiHuan, which must have
        // one.
        objDuiHuan.GetComponent<TranslatePostion>().ClickClose();
    }

    public void ClickDuiHuanMa()
    {
        bool b = false;
        if (b)
        {
            ClickCloseDuiHuan();
            Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "兑换成功", null, null);
            MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.None, "确定", string.Empty,
                "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
        else
        {
            Transform trans = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "兑换码错误\n请重新输入", null, null);
            MessageBox.SetMessageBox(trans, MessageBox.Enum_ButtonFlash.None, "确定", string.Empty,
                "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
    }

    public void ClickLiBaoShangCheng()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            // The entry mode is a static field set after the spawn; the gift shop and the upgrade
            // list differ by prefab and by this value.
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao;
            DestroyMenu();
        }
    }

    public void ClickDaoJu()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33_LieBiao.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_ShengJi;
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.道具);
            DestroyMenu();
        }
    }

    public void ClickLiBao_TuHao()
    {
        GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.礼包);
    }

    public void ClickJueSe()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.HuaZhuangJianRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.我的冲客);
            DestroyImmediate(transform.parent.gameObject);
        }

		// 装备捡金币 引导结束
		if( TeachBLL.ins != null )
		{
			TeachBLL.ins.NextStep();
		}
    }

    public void ClickActive()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.ActiveModel.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            DestroyImmediate(transform.parent.gameObject);
        }
    }
    #endregion

    /// <summary>
    /// Serves as the Yes callback of the rank message box. It loads BigLoadingRoot from Resources
    /// into the God pool rather than the UI pool, then marks endless mode and disables screen touch
    /// before destroying the menu.
    /// </summary>
    public void ClickWuJi()
    {
        Debug.Log("=====跳过====ClickWuJi====无尽前的选择道具界面=====");
        string str = ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI);
        GameObject obj = Resources.Load(str) as GameObject;
        if (obj)
        {
            Transform objPrefab;
            objPrefab = PathologicalGames.PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(obj.transform);
            ConstValue.isEndless = true;
            ConstValue.isScreenTouch = false;

            DestroyMenu();
        }
    }

    public void ClickMissionView()
    {
        Transform trans = ConstTools.NewPrefab(Enum_PrefabName.MissionView_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
            GodBLL.publicData.liBaoPushBLL.StartPush(LiBaoPushBLL.Enum_ViewType.任务);
            DestroyMenu();

			// 金币任务 引导结束
			if( TeachBLL.ins != null )
			{
				TeachBLL.ins.NextStep();
			}
        }
    }

    #region - 级联界面 -
    public void ClickLingQuJiangLi()
    {
        // Only reports an error when labDuiHuan is unassigned; otherwise it does nothing.
        if (null == labDuiHuan)
        {
            Debug.LogError("严重错误");
        }
    }

    #endregion

    public void TempClickBuff()
    {
        if (n % 4 == 0)
        {

        }
        else if (n % 4 == 1)
        {

        }
        else if (n % 4 == 2)
        {

        }
        else if (n % 4 == 3)
        {

        }
        n++;
    }

    #region - EGame相关 -
    /// <summary>
    /// Called from Awake; the About panel itself is opened and closed by the two EGame handlers
    /// below.
    /// </summary>
    private void InitEGame()
    {
        objButtonAbout.SetActive(false);
        objButtonMoreGame.SetActive(false);
    }
	public void EGame_ClickAbout()
	{
		objViewAbout.SetActive(true);
	}
	public void EGame_ClickMoreGame()
	{
		// Relies on AndroidManager.ins already existing.
		AndroidManager.ins.MoreGame();
	}
	public void EGame_CloseAbout()
	{
		objViewAbout.SetActive(false);
	}
    #endregion

    public void Click_KeFu()
    {
        // The customer service panel is spawned from the UI pool, and the menu stays open.
        Transform trans = ConstTools.NewPrefab("UI_KeFu", Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
        }
    }

    public void Click_ChouJiang()
    {
        Transform trans = ConstTools.NewPrefab("ZhuanPan_View_UiRoot", Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (trans)
        {
        }
    }

}

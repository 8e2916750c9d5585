/*
 * In-game pause menu. Awake moves GodBLL.gameState from Game_Running to Game_UI_Pause. OnDestroy
 * sets it to Game_Running unless the shop was opened through ClickButton4. Start and OnEnable both
 * colour the stars from the stage time, so the stars refresh when the page is reactivated. The
 * buttons restart, resume or quit the stage, or open the shop and gift pages.
 */
using System;
using UnityEngine;
using dradevan.Tools;

public class PauseView : MonoBehaviour
{
    GameObject objGod;
    GameObject objUI;
    GameObject objPause;

    MissionData mission;        // 任务信息
    public UILabel[] labelStar; // 完美通关条件
    public UISprite[] Star;     //星星

    public GameObject objStar;

    /// <summary>
    /// Set when ClickButton4 opens the shop, so destroying this object then leaves gameState
    /// unchanged.
    /// </summary>
    private Boolean isClickShop;
    public Transform transDaoJu;
    public Transform transZaiLai;

    void Awake()
    {
        if (GodBLL.gameState == Enum_GameState.Game_Running) {
            GodBLL.gameState = Enum_GameState.Game_UI_Pause;
        }
        isClickShop = false;
    }
    void OnDestroy()
    {
        if (!isClickShop) {
            GodBLL.gameState = Enum_GameState.Game_Running;
        }
    }
    private void Start()
    {
        objGod = GameObject.Find(Enum_PoolName.God.ToString()).gameObject;
        objUI = GameObject.Find(Enum_PoolName.UI.ToString()).gameObject;
        objPause = this.gameObject;
        Init();
    }

    public void Init()
    {
        SetStarInfo();
    }

    void OnEnable()
    {
        SetStarInfo();
    }
    void SetStarInfo()
    {
        // 根据当前所用时间，让星星显示。
        JudgeStars(GameMainBLL.ins.uiRootBLL.fTimeGame_stage);
    }
    public void Click_LiBao_ChongGuan()
    {
        Transform obj = ConstTools.NewPrefab(Enum_PrefabName.LiBaoViewUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        if (obj) {
            obj.localPosition = new Vector3(-6000, 6000, 0);
            obj.GetComponent<new_LiBaoView_CS>().InitLiBaoView(30001);
        }
    }
    public void ClickButton4()
    {
        DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao_Game;
        Transform obj = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        if (obj) {
            // The shop receives a reference to this PauseView, and the page is only hidden, not
            // destroyed. If it is reactivated, OnEnable recolours the stars.
            isClickShop = true;
            DaoJuUiRoot t = obj.GetComponent<DaoJuUiRoot>();
            t.pauseView = this.gameObject.GetComponent<PauseView>();
            this.gameObject.SetActive(false);
        }
    }
    #region 开始后按钮控制
    public void ClickButton1()
    {
        CountTools.UM_Event_QuitStage(CountTools.Enum_UM_EventID.Event_RestartStage);
        CountTools.UM_StageFail(ConstValue.iStageIndex);
        CountTools.UM_Event_UseSkill(GameMainBLL.iSkillCount, 2);
        GodBLL.isGameStartView = false;
        GameRootBLL.ins.OnResetClick();
        Destroy(this.gameObject);
    }

    public void ClickButton2()
    {
        GodBLL.isGameStartView = false;
        GameMainBLL.ins.Resume();
        Destroy(this.gameObject);
        GameRootBLL.ins.gameObject.SetActive(true);
    }

    public void ClickButton3()
    {
        CountTools.UM_StageFail(ConstValue.iStageIndex);
        CountTools.UM_StageStart(-1);
        CountTools.UM_Event_QuitStage(CountTools.Enum_UM_EventID.Event_QuitStage);
        CountTools.UM_Event_UseSkill(GameMainBLL.iSkillCount, 1);
        if (ConstValue.isTeachModel) {
            // Tutorial mode returns to the main menu, otherwise to stage select. The time scale is
            // then set back to 1.
            GodBLL.ins.OtherViewReturnMianMenu();
        } else {
            GodBLL.ins.OtherViewReturnSelectStage();
        }
        GameRootBLL.SetTimeScale(1);
        GodBLL.isGameStartView = false;
        ConstValue.isEndless = false;
        // When a footprint is open, the object it pops is destroyed instead of being shown again,
        // then the footprint is cleared.
        if (Footprint_CS.isOpenFoot) {
            Destroy(Footprint_CS.Popup().obj);
            Footprint_CS.Clear();
        }
    }

    public void ClickButton55()
    {
        Destroy(this.gameObject);
    }
    
    public void DelObj()
    {
        // Sets Game_Running directly; OnDestroy sets it again unless isClickShop is true.
        GodBLL.gameState = Enum_GameState.Game_Running;
        GodBLL.isGameStartView = false;
        GameMainBLL.ins.JumpDaoJiShi();
        Destroy(this.gameObject);
    }
    #endregion
    void JudgeStars(float t)
    {
        int temp = 0;
        // Under time_1 gives 3 stars, over time_2 gives 1, and otherwise 2. With time_1 30 and
        // time_2 60, t 45 gives 2. The first temp stars turn white and the rest dark grey.
        if (t < GameMainBLL.ins.uiRootBLL.time_1) {
            temp = 3;
        } else if (t > GameMainBLL.ins.uiRootBLL.time_2) {
            temp = 1;
        } else {
            temp = 2;
        }
        for (int i = 0; i < Star.Length; i++) {
            if (i < temp) {
                Star[i].color = Color.white;
            } else {
                Star[i].color = new Color(0.1f, 0.1f, 0.1f);
            }
        }
        labelStar[0].text = "99+";
        labelStar[1].text = GameMainBLL.ins.uiRootBLL.time_2 + "";
        labelStar[2].text = GameMainBLL.ins.uiRootBLL.time_1 + "";
    }

    public delegate void VoidDelegate();
    public VoidDelegate OnEnterGame;

    public GameObject objLiBaoKeyEffect;
}

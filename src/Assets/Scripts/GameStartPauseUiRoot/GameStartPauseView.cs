/*
 * Shows the pre-stage start panel for ConstValue.iStageIndex. Start finds the God and UI roots and
 * calls Init. Init fills the panel and slides it in. Init also picks the stage's StageStar_Node,
 * which GetIconName and GetStarTime then read by column, while GetMissionInfo reads
 * GodBLL.publicData.missionOther. GodBLL.isGameStartView stays true from Init until ClickButton2
 * or ClickButton55 closes the panel. ClickButton2 runs the OnEnterGame callback once and then
 * destroys the panel.
 */
using UnityEngine;
using dradevan.Tools;

public class GameStartPauseView : MonoBehaviour
{
    public GameObject objCamera;
    public TweenPosition tp;

    GameObject objGod;
    GameObject objUI;
    GameObject objPause;
    public GameObject[] button;

    public UILabel[] labelStar;     //星级条件
    public UILabel[] labelMission;  //任务文字


    public UISprite[] Icon_JiangLi; //奖励图标
    public UISprite[] Icon_JiangLi_bg;
    public UILabel[] Label_JiangLi;

    void Awake()
    {
    }

    void OnDestroy()
    {
    }

    void Start()
    {
        objGod = GameObject.Find(Enum_PoolName.God.ToString()).gameObject;
        objUI = GameObject.Find(Enum_PoolName.UI.ToString()).gameObject;
        objPause = this.gameObject;

        Init();
        ConstTools.NewPrefab_Effect("Eff_UI_YJMJ01", button[0].transform);
        GodBLL.publicData.Get_StageType(ConstValue.iStageIndex);
    }
    public void Init()
    {
        this.box.enabled = true;    //进游戏后点击无效
        objKey_zhedang.SetActive(false);

        objnum_1.SetActive(false);
        objnum_2.SetActive(false);

        // Both number objects are hidden first so only one shows: stages above 9 use objnum_2, so
        // stage 12 uses objnum_2, and stages 1 to 9 use objnum_1.
        int num = ConstValue.iStageIndex;
        if (num > 9) {
            objnum_2.SetActive(true);
            numToSprite_cs = objnum_2.GetComponent<NumToSprite_CS>();
        } else {
            objnum_1.SetActive(true);
            numToSprite_cs = objnum_1.GetComponent<NumToSprite_CS>();
        }
        numToSprite_cs.SetNum(num, NumToSprite_CS.Enum_NumNameType._b);

        // The stage index is 1-based here, so stage 1 reads element 0 and an index of 0 throws.
        // ssNode must be set before the helper calls below, since they read its columns.
        ssNode = GodBLL.publicData.List_JiangLi_Stage[ConstValue.iStageIndex - 1];
        GodBLL.isGameStartView = true;
        // The tween rises from one and a half screen heights below to y -140. On a 1080-pixel-high
        // screen it runs from -1620 to -140.
        tp.from = new Vector3(0, -(Screen.height * 1.5f), 0);
        tp.to = new Vector3(0, -140, 0);
        tp.enabled = true;

        GetIconName();
        GetMissionInfo();
        GetStarTime();
        int pz = int.Parse(ssNode.strStageStarData[15]);
    }
    void GetIconName()
    {
        int JiangLiID = 0;
        int index = 3;
        // Only the text before the first '*' in column 3 is parsed as the reward ID, so "1001*5"
        // yields 1001. int.Parse throws if that part is not an integer.
        string[] strTemp = ssNode.strStageStarData[index].Split('*');
        JiangLiID = int.Parse(strTemp[0]);
        Icon_JiangLi[0].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(JiangLiID);
        Label_JiangLi[0].text = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(JiangLiID);
        Icon_JiangLi_bg[0].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(JiangLiID);
        if (Icon_JiangLi_bg[0].spriteName.Equals("icon_bg_1")) {
            ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_PublicBiankuang.ToString(), objIcon_1.transform);
        }

        index = 4;
        strTemp = ssNode.strStageStarData[index].Split('*');
        JiangLiID = int.Parse(strTemp[0]);
        Icon_JiangLi[1].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(JiangLiID);
        Label_JiangLi[1].text = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(JiangLiID);
        Icon_JiangLi_bg[1].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(JiangLiID);
        if (Icon_JiangLi_bg[1].spriteName.Equals("icon_bg_1")) {
            ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_PublicBiankuang.ToString(), objIcon_2.transform);
        }

        // If column 15 parses to zero, the third slot is hidden. Any other value shows the
        // GuanQianPingZheng item there, found by item ID rather than read from the stage data.
        int pz = int.Parse(ssNode.strStageStarData[15]);
        if (pz == 0) {
            objIcon_3.gameObject.SetActive(false);
        } else {
            JiangLiID = GodBLL.publicData.Get_JiangLi_DaoJu_ID5(dradevan.Item.Enum_ItemID.GuanQianPingZheng);
            Icon_JiangLi[2].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName(JiangLiID);
            Label_JiangLi[2].text = GodBLL.publicData.Get_JiangLi_DaoJu_Name_CHN(JiangLiID);
            Icon_JiangLi_bg[2].spriteName = GodBLL.publicData.Get_JiangLi_DaoJu_IconName_bg(JiangLiID);
            if (Icon_JiangLi_bg[2].spriteName.Equals("icon_bg_1")) {
                objEffect_pz = ConstTools.NewPrefab_Effect(Enum_Effect_DanMu_UI.Eff_UI_PublicBiankuang.ToString(), objIcon_3.transform);
            }
        }
    }
    void GetMissionInfo()
    {
        GodBLL.ins.InitMissionInfo(true);
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        // Each non-null mission fills three consecutive labels: numbered start text, finished
        // count, end text. index advances only for non-null entries, while the shown number comes
        // from the array position. So with missions at positions 0 and 2, labels 0-2 start with 1
        // and labels 3-5 start with 3.
        int len = GodBLL.publicData.missionOther.Length;
        int index = 0;
        for (int i = 0; i < len; i++) {
            if (GodBLL.publicData.missionOther[i] != null) {
                sb.Append(i + 1);
                sb.Append("、当前关卡内");
                sb.Append("[0abb25]");
                sb.Append(GodBLL.publicData.missionOther[i].strStartWord);
                sb.Append("[-]");
                labelMission[index].text = sb.ToString();
                sb.Remove(0, sb.Length);

                sb.Append(GodBLL.publicData.missionOther[i].i_num_finshed);
                labelMission[index + 1].text = sb.ToString();
                sb.Remove(0, sb.Length);

                sb.Append("[0abb25]");
                sb.Append(GodBLL.publicData.missionOther[i].strEndWord);
                sb.Append("[-]");
                labelMission[index + 2].text = sb.ToString();
                sb.Remove(0, sb.Length);

                index += 3;
            }
        }
    }
    void GetStarTime()
    {
        int index = 11;
        // Column 11 is split on ':'. For example, "30:60" puts 60 in labelStar[1] and 30 in
        // labelStar[2]. Text without a ':' throws an index error.
        string[] strtemp = ssNode.strStageStarData[index].Split(':');
        labelStar[0].text = "99+";
        labelStar[1].text = strtemp[1];
        labelStar[2].text = strtemp[0];
    }

    public delegate void VoidDelegate();
    public VoidDelegate OnEnterGame;

    /// <summary>
    /// Mission get-item records and the start-view flag are cleared before the callback runs. The
    /// stage mode is set only when a callback was present. The panel is destroyed either way, and a
    /// present tutorial is advanced one step.
    /// </summary>
    public void ClickButton2()
    {
        GodBLL.publicData.ClearMission_Other_GetItem();
        GodBLL.isGameStartView = false;
        if (this.OnEnterGame != null) {
            this.OnEnterGame();
            ConstValue.enumLoadStageMode = Enum_StageMode.普通关卡;
            this.OnEnterGame = null;
        }
        Destroy(this.gameObject);
        if (TeachBLL.ins != null) {
            TeachBLL.ins.NextStep();
        }

    }

    public void ClickButton55()
    {
        GodBLL.isGameStartView = false;
        if (this.gameObject) {
            Destroy(this.gameObject);
        }
    }
    public void ClickShop()
    {
        Footprint_CS.isOpenFoot = true;
        // childCount is read once before the loop. Each UI-root child goes to Footprint_CS.PressIn
        // and is then deactivated, so the shop opens over a hidden UI.
        int len = objUI.transform.childCount;
        for (int i = 0; i < len; i++) {
            GameObject gameTemp = objUI.transform.GetChild(i).gameObject;
            Footprint_CS.PressIn(gameTemp);
            gameTemp.SetActive(false);
        }
        Transform t = ConstTools.NewPrefab(Enum_PrefabName.DaoJuUiRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        if (t) {
            DaoJuUiRoot.typeEnter = DaoJuUiRoot.EnumTypeEnter.DaoJu_LiBao;
        }
    }

    private NumToSprite_CS numToSprite_cs;
    private StageStar_Node ssNode;
    public GameObject objnum_1;
    public GameObject objnum_2;

    public GameObject objIcon_1;
    public GameObject objIcon_2;
    public GameObject objIcon_3;
    private NumToSprite_CS numToSprite_cs2;

    public BoxCollider box;
    public GameObject objKey_zhedang;
    public UILabel[] label_pingzheng;

    GameObject objEffect_pz;
}

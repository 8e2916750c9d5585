/*
 * Builds the stage-select map. On Start it restores the current and highest unlocked stage from
 * PlayerPrefs into ConstValue, parses the per-stage star requirements, hides cloud groups, places
 * the drag camera by ten-stage group, spawns a node prefab under each anchor in arrStageNode and
 * hides the roads up to the highest stage. When bJustFinish is set and the finished stage sits
 * just below the max, Update shrinks that road's fill and then enables the next stage's effect. A
 * node click either shows a message or saves the stage and hands off to
 * NSNSSelectStageRoot_Static.StartShowView. PlayTowerCloud starts a separate tween chain that runs
 * tower, right clouds, left cloud, then road.
 */
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// NSNS选择界面根物体动态脚本
/// </summary>
public class NSNSSelectStageRoot_Dynamic : MonoBehaviour
{
    /// <summary>
    /// 静态脚本
    /// </summary>
    public NSNSSelectStageRoot_Static rootStatic;
    /// <summary>
    /// 节点
    /// </summary>
    public GameObject[] arrStageNode=null;
    /// <summary>
    /// 道路
    /// </summary>
    public GameObject[] arrStageRoad;
    /// <summary>
    /// 云朵
    /// </summary>
    public GameObject[] arrStageCloud;
    /// <summary>
    /// 拖动摄像机位置
    /// </summary>
    public Vector3[] arrStageCameraPos = new Vector3[3];
    /// <summary>
    /// Start overwrites this with a child lookup by name, so an Inspector value is replaced.
    /// </summary>
    [HideInInspector]
    public GameObject SelectStage_02;
    private StageMover stageMover;
    /// <summary>
    /// 上一个选择界面的实例
    /// </summary>
    public SelectStageRoot scriptSelectStageRoot;

    /// <summary>
    /// Last stage number passed to ClickStage.
    /// </summary>
    private int id;
    [HideInInspector]
    public string poolName = Enum_PoolName.SelectStage.ToString();
    public Transform transStarTarget;
    /// <summary>
    /// Handed to StageMover.Initial as its third argument in ShowTheRoad.
    /// </summary>
    public float fInterval = 20f;

    private int[] posBig = new int[] { -750, -375, 20, 390, 775 };
    /// <summary>
    /// Holds the last stage picked in ClickStage. A stored 0 or a missing key is read as stage 1.
    /// </summary>
    private string keyStage = "keyStage";
    /// <summary>
    /// Start only reads this key. A stored 0 or a missing key makes the max stage 1.
    /// </summary>
    private string keyStageMax = "keyStageMax";
    public Camera camera3D;
    public Camera cameraDrag;

    /// <summary>
    /// -1 means no node is held. Any other value is joined onto "StageNode" to find the child to
    /// release in UnPressNode.
    /// </summary>
    [HideInInspector]
    public int iPressNode = -1;

    //星星飞行
    public Transform transStarMoveParent;

    /// <summary>
    /// Durations passed to the tweens of the tower and cloud chain.
    /// </summary>
    public float fTimeShowTower = 1;
    public float fTimeShowLeftCloud = 0.5f;
    public float fTimeShowRightCloud = 0.5f;
    public float fTimeStarBlowOut = 0.3f;
    public float fTimeStarFly = 0.4f;

    /// <summary>
    /// Tween targets. PlayTowerCloud captures them from the layout, while the _localTmp fields give
    /// the start positions.
    /// </summary>
    private Vector3 posTower;
    private Vector3 posLeftCloud;
    private Vector3[] posRightCloud = new Vector3[2];
    public GameObject objTower;
    public Vector3 posTower_localTmp;
    public GameObject objLeftCloud;
    public Vector3 posLeftCloud_localTmp;
    public GameObject[] objRightCloud;
    public Vector3[] posRightCloud_localTmp;

    /// <summary>
    /// Set by CreateStageNode and used once by AutoUnlockStage, which then clears it.
    /// </summary>
    private NSNSSelectStageNode nodeNeedUnlock;
    public GameObject theCover;//不可点击的元素

    /// <summary>
    /// The road whose fill Update animates, starting at 1 and dropping toward 0.
    /// </summary>
    private UISprite spCurRoad;
    private float fScaleRoadExtend = 1f;

    [HideInInspector]
    public static bool bJustFinish = false;//刚通过
    /// <summary>
    /// Indexed by stage number minus 1. Holds 24 slots after InitUnlockStarsData.
    /// </summary>
    public int[] arrUnlockStars;
    private bool bRoadExtend;//道路在延伸

    void Start()
    {
        GodBLL.SetRenderSetting(Enum_RenderSetting.SelectStage);
        SelectStage_02 = transform.FindChild("SelectStage_02").gameObject; // 同 SelectStageRoot_new
        // The cover blocks input from the start. Nothing in Start lifts it; that needs a call to
        // AllowUI_Input(true).
        AllowUI_Input(false);

        // GetInt returns 0 for a missing key, so 0 means nothing was saved.
        if (PlayerPrefs.GetInt(keyStage) != 0)
        {
            ConstValue.iStageIndex = PlayerPrefs.GetInt(keyStage);
        }
        else
        {
            ConstValue.iStageIndex = 1;
        }
        if (PlayerPrefs.GetInt(keyStageMax) != 0)
        {
            ConstValue.iStageIndexMax = PlayerPrefs.GetInt(keyStageMax);
        }
        else
        {
            ConstValue.iStageIndexMax = 1;
        }

        //计算配置解锁数据
        InitUnlockStarsData();
        // Must run after the max is loaded, because the hidden clouds and the camera preset come
        // from iStageIndexMax.
        InitCloud();

        //创造关卡节点
        for (int iL = 0; iL < arrStageNode.Length; iL++)
        {
            // Nodes are built after the max is set because CreateStageNode compares each index
            // with it and with iStageFinished.
            CreateStageNode(iL);
        }

        //隐藏道路
        if (ConstValue.iStageIndexMax > arrStageRoad.Length)
        {
            Debug.LogError("最大可用关卡溢出");
        }
        // The bound is clamped, so a max above the road count only logs an error. Roads 0 to max-1
        // are hidden; for example, max 4 hides roads 0-3.
        for (int iL2 = 0; iL2 < Mathf.Min(ConstValue.iStageIndexMax, arrStageRoad.Length); iL2++)
        {
            arrStageRoad[iL2].SetActive(false);
        }

        // Example: with finished index 3 and max 4, 3 == 4-1 matches. Road 3 is shown again with
        // an animated fill, and node 3's next-stage effect stays off until Update finishes.
        if (bJustFinish && ConstValue.iStageFinished == ConstValue.iStageIndexMax - 1)
        {
            arrStageRoad[ConstValue.iStageFinished].SetActive(true);
            arrStageNode[ConstValue.iStageIndexMax - 1].GetComponentInChildren<NSNSSelectStageNode>().objEffect_NextStage.SetActive(false);
            spCurRoad = arrStageRoad[ConstValue.iStageFinished].GetComponent<UISprite>();
            fScaleRoadExtend = 1f;
            bRoadExtend = true;
        }
        // Cleared so that reopening this screen does not replay the road animation.
        bJustFinish = false;

        InitTeach();
    }

    /// <summary>
    /// 允许UI操控
    /// </summary>
    /// <param name="bAllow"></param>
    public void AllowUI_Input(bool bAllow)
    {
        // The cover is the inverse of bAllow. When input is re-enabled and isMenuEnterLess is
        // pending, the flag is cleared before ClickWuJinMoShi so the endless entry runs once.
        bool bCoverActive = !bAllow;
        if (theCover != null)
        {
            theCover.SetActive(bCoverActive);
        }
        Debug.Log("滚动结束---bCoverActive : " + bCoverActive);

        if (!bCoverActive && ConstValue.isMenuEnterLess)
        {
            ConstValue.isMenuEnterLess = false;
            scriptSelectStageRoot.ClickWuJinMoShi();
        }
    }

    /// <summary>
    /// StageMove显示关卡道路
    /// </summary>
    void ShowTheRoad()
    {
        if (SelectStage_02 == null)
        {
            return;
        }
        if (!SelectStage_02.activeSelf)
        {
            SelectStage_02.SetActive(true);
        }
        // Last step of the tower and cloud chain. It re-activates the map that PlayTowerCloud hid
        // and starts StageMover with the current stage, max stage and fInterval.
        stageMover = SelectStage_02.GetComponent<StageMover>();
        stageMover.Initial(ConstValue.iStageIndex, ConstValue.iStageIndexMax, fInterval);
    }
    /// <summary>
    /// 显示塔
    /// </summary>
    void ShowTheTower()
    {
        // The final argument names the method to run when the tween ends, which chains tower,
        // right clouds, left cloud, road.
        iTween_Move.Method_EndCall3(posTower, fTimeShowTower, objTower, gameObject, "ShowTheRightCloud");
    }
    /// <summary>
    /// 显示左侧云朵
    /// </summary>
    void ShowTheLeftCloud()
    {
        // -1 matches no node index.
        ConstValue.iStageFinished = -1;
        iTween_Move.Method_EndCall3(posLeftCloud, fTimeShowLeftCloud, objLeftCloud, gameObject, "ShowTheRoad");
    }
    /// <summary>
    /// 显示右侧云朵
    /// </summary>
    void ShowTheRightCloud()
    {
        // Only right cloud 0 carries the next step, so the left cloud starts when cloud 0 arrives.
        // Cloud 1 ends with no callback.
        iTween_Move.Method_EndCall3(posRightCloud[0], fTimeShowRightCloud, objRightCloud[0], gameObject, "ShowTheLeftCloud");
        iTween_Move.Method_EndCall3(posRightCloud[1], fTimeShowRightCloud, objRightCloud[1], gameObject, string.Empty);
    }
    /// <summary>
    /// 塔云动效
    /// </summary>
    private void PlayTowerCloud()
    {
        // Must run before the chain starts. The current layout positions are saved as targets,
        // then each object jumps to its _localTmp start and the map stays hidden until
        // ShowTheRoad.
        posTower = objTower.transform.localPosition;
        posLeftCloud = objLeftCloud.transform.localPosition;
        posRightCloud[0] = objRightCloud[0].transform.localPosition;
        posRightCloud[1] = objRightCloud[1].transform.localPosition;

        objTower.transform.localPosition = posTower_localTmp;
        objLeftCloud.transform.localPosition = posLeftCloud_localTmp;
        objRightCloud[0].transform.localPosition = posRightCloud_localTmp[0];
        objRightCloud[1].transform.localPosition = posRightCloud_localTmp[1];

        SelectStage_02.SetActive(false);
        ShowTheTower();

    }

    /// <summary>
    /// id is the 1-based stage number. Above 24 a not-open message appears. A locked stage in the
    /// max's ten-stage group gets a must-pass-previous message, and one in a later group returns
    /// silently. An allowed id is saved, endless is cleared and loading goes to rootStatic.
    /// </summary>
    public void ClickStage(int id)
    {
        this.id = id;

        if (id > 24)
        {
            //超过24的关
            Transform messageTransform = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "这一关还没开放呢~~");
            MessageBox.SetMessageBox(messageTransform, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
        else if (id > ConstValue.iStageIndexMax)
        {
            // Example with max 8: id 9 gives 8/10=0, not above 7/10=0, so the message shows. id 12
            // gives 1 > 0, so it returns.
            if ((id - 1) / 10 > (ConstValue.iStageIndexMax - 1) / 10)
            {
                return;
            }
            //不能超过最大关
            Transform messageTransform = MessageBox.ShowMessageBox(MessageBox.Enum_Type.ButtonOK, "必须先通过前一关哦~~");
            MessageBox.SetMessageBox(messageTransform, MessageBox.Enum_ButtonFlash.None, "返回", string.Empty, "UI_anniu_05", "UI_anniu_05_2", string.Empty, string.Empty);
        }
        else
        {
            ConstValue.iStageIndex = id;
            PlayerPrefs.SetInt(keyStage, id);
            PlayerPrefs.Save();

            ConstValue.isEndless = false;

            OnEnterGame();
        }
    }
    /// <summary>
    /// 加载关卡
    /// </summary>
    void OnEnterGame()
    {
        rootStatic.StartShowView();
    }

    public void ClickBack()
    {
        Debug.Log("点击返回主页");
        // The local named transform hides the component's own transform. This object is destroyed
        // only if the main-menu prefab spawned.
        Transform transform = ConstTools.NewPrefab(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.God.ToString());
        if (transform)
        {
            Destroy(gameObject);
        }
    }

    public void ClickMission()
    {
    }

    /// <summary>
    /// 创造关卡节点
    /// </summary>
    /// <param name="iStage">关卡的数值，从0开始</param>
    void CreateStageNode(int iStage)
    {
        // The prefab is loaded under the anchor, then re-parented and reset so it sits exactly on
        // the anchor.
        Transform transform = ObjectManager.LoadPrefab("SelectStage", "NSNSStageNode", arrStageNode[iStage].transform);
        GameObject objNode = transform.gameObject;
        // Names are 1-based: index 0 becomes StageNode_1.
        objNode.name = "StageNode_" + (iStage + 1);
        objNode.transform.parent = arrStageNode[iStage].transform;
        objNode.transform.localPosition = Vector3.zero;
        objNode.transform.localRotation = Quaternion.identity;
        objNode.transform.localScale = Vector3.one;

        NSNSSelectStageNode nodeScript = objNode.transform.GetComponent<NSNSSelectStageNode>();
        nodeScript.SetStageName(iStage + 1, this);
        UIDragCamera dragCamera = objNode.transform.GetComponent<UIDragCamera>();
        // Links the node to the map's drag camera, so drags starting on a node reach it.
        dragCamera.draggableCamera = cameraDrag.transform.GetComponent<UIDraggableCamera>();
        
        // The branches exclude one another. The node at iStageFinished gets nothing. With
        // isWinOrFail set, the next node (not index 0, at most 24) is kept for AutoUnlockStage.
        // Otherwise the node whose 0-based index equals iStageIndexMax unlocks itself at once.
        if (iStage == ConstValue.iStageFinished)
        {
            //最后一个已通过的关
        }
        else if (iStage != 0 && iStage == ConstValue.iStageFinished + 1 && iStage <= 24 
            && ConstValue.isWinOrFail)
        {
            nodeNeedUnlock = nodeScript;
        }
        else if (iStage != 0 && iStage == ConstValue.iStageIndexMax && iStage <= 24)
        {
            nodeScript.AutoUnlockStage();
        }
    }

    /// <summary>
    /// 松开关卡节点
    /// </summary>
    public void UnPressNode()
    {
        if (iPressNode == -1)
        {
            return;
        }
        string strStageFlag = "StageNode" + iPressNode;
        // Looks under SelectStage_02 for "StageNode" plus the index, not for the "StageNode_"
        // names that CreateStageNode gives.
        SelectStage_02.transform.FindChild(strStageFlag).GetComponent<SelectStageNode>().UnPress();
    }

    /// <summary>
    /// 计算配置解锁数据
    /// </summary>
    void InitUnlockStarsData()
    {
        // Every slot defaults to 0. Each comma-separated entry is "stage#stars" with a 1-based
        // stage; for example, "3#12" sets arrUnlockStars[2] = 12. Only the first 24 entries are
        // read, and a non-numeric part makes int.Parse throw.
        string[] arrData = ConstValue.strUnlockStageStar.Split(',');
        arrUnlockStars = new int[24];
        for (int i = 0; i < arrUnlockStars.Length; i++)
        {
            arrUnlockStars[i] = 0;
        }
        if (arrData != null)
        {
            int iLength = Mathf.Min(arrUnlockStars.Length, arrData.Length);
            for (int i = 0; i < iLength; ++i)
            {
                string[] arrDataTmp = arrData[i].Split('#');
                int iGrade = int.Parse(arrDataTmp[0]) - 1;
                // A stage number above 24 is skipped instead of indexing out of range. Stage
                // numbers must be at least 1.
                if (iGrade >= arrUnlockStars.Length)
                {
                    continue;
                }
                arrUnlockStars[iGrade] = int.Parse(arrDataTmp[1]);
            }
        }
    }

    /// <summary>
    /// 初始化云朵GameObject
    /// </summary>
    private void InitCloud()
    {
        // One cloud is hidden per completed ten-stage group, and the camera moves to that group's
        // preset. Max 15 gives group 1: cloud 0 hidden, camera at arrStageCameraPos[1]. Max 1-10
        // hides nothing.
        int iStageMax = ConstValue.iStageIndexMax;
        iStageMax = (iStageMax - 1) / 10;
        for (int i = 0; i < iStageMax; i++)
        {
            arrStageCloud[i].SetActive(false);
        }

        cameraDrag.transform.localPosition = arrStageCameraPos[iStageMax];
    }

    /// <summary>
    /// 尝试自动解锁第一个需要解锁的关卡
    /// </summary>
    public void AutoUnlockStage()
    {
        // One-shot: the reference is dropped after unlocking, so a repeated call does nothing.
        if (nodeNeedUnlock != null)
        {
            nodeNeedUnlock.AutoUnlockStage();
            nodeNeedUnlock = null;
        }
    }

    public void ClearNeedUnlock()
    {
        // Drops the pending unlock without running it.
        nodeNeedUnlock = null;
    }

    private void InitTeach()
    {
        string keyTeachBrain = Enum_PlayerPrefsKey.KeyTeachBrain.ToString();
        string keyTeachStage2nd = Enum_PlayerPrefsKey.KeyTeachStage2nd.ToString();

        // Each tutorial shows once. Its key is written right after showing, and HasKey blocks
        // later runs.
        if (ConstValue.iStageIndexMax == 3 && !PlayerPrefs.HasKey(keyTeachBrain))
        {
            GodBLL.ins.ShowTeach_SpanPanel(Enum_TeachGroup.UnlockBrain);
            PlayerPrefs.SetInt(keyTeachBrain, 1);
        }
        else if (ConstValue.iStageIndexMax == 2 && !PlayerPrefs.HasKey(keyTeachStage2nd))
        {
            GodBLL.ins.ShowTeach_SpanPanel(Enum_TeachGroup.SelectStage_2nd);
            PlayerPrefs.SetInt(keyTeachStage2nd, 1);
        }
    }

    void Update()
    {
        if (bRoadExtend)
        {
            // fScaleRoadExtend starts at 1 and falls by frame time, so the fill reaches 0 in about
            // a second. Then node max-1's next-stage effect is turned on and the animation stops.
            // The checks only log.
            if (fScaleRoadExtend <= 0)
            {
                spCurRoad.fillAmount = 0;
                if (arrStageNode[ConstValue.iStageIndexMax - 1] == null || arrStageNode[ConstValue.iStageIndexMax - 1].GetComponentInChildren<NSNSSelectStageNode>() == null
                    || arrStageNode[ConstValue.iStageIndexMax - 1].GetComponentInChildren<NSNSSelectStageNode>().objEffect_NextStage == null)
                {
                    Debug.LogWarning("似乎出问题了 ConstValue.iStageIndexMax = " + ConstValue.iStageIndexMax);
                    Debug.LogError("似乎出问题了 ConstValue.iStageIndexMax = " + ConstValue.iStageIndexMax);
                }
                arrStageNode[ConstValue.iStageIndexMax - 1].GetComponentInChildren<NSNSSelectStageNode>().objEffect_NextStage.SetActive(true);
                bRoadExtend = false;
            }
            // Also runs on the last frame, writing the non-positive value after the branch set 0.
            spCurRoad.fillAmount = fScaleRoadExtend;
            fScaleRoadExtend -= Time.deltaTime;
        }
    }
}

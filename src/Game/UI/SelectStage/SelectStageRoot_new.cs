/*
 * Builds and runs the scrollable stage map. Start restores the current and highest stage from
 * PlayerPrefs into ConstValue and parses the per-stage unlock star costs. It then instantiates 24
 * SelectStageNode prefabs under SelectStage_02, each configured through SetStageName with this
 * object as its root. Depending on ConstValue.isPlaySelectStage, it either plays an intro that
 * tweens the tower and clouds from offsets to their scene positions before the road appears, or it
 * shows the road at once through StageMover. theCover blocks node input until AllowUI_Input(true),
 * and node clicks return through ClickStage, which hands off to SelectStageRoot.StartShowView.
 */
using System;
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;
using PathologicalGames;

public class SelectStageRoot_new : MonoBehaviour
{
    /// <summary>
    /// 几-关
    /// </summary>
    private int id;
    private int[] posBig = { -750, -375, 20, 390, 775 };

    /// <summary>
    /// Found by child name in Start; it must be set before CreateStageNode parents nodes under it.
    /// </summary>
    [HideInInspector]
    public GameObject SelectStage_02;
    private StageMover stageMover;
    public SelectStageRoot scriptSelectStageRoot;

    private string keyStage = "keyStage";
    private string keyStageMax = "keyStageMax";

    [HideInInspector]
    public string poolName = Enum_PoolName.SelectStage.ToString();


    public Transform transStarTarget;
    public Camera camera3D;
    public Camera cameraUI;
    public Transform transStarMoveParent;
    /// <summary>
    /// Spacing passed to StageMover.Initial.
    /// </summary>
    public float fInterval = 20;

    [HideInInspector]
    public int iPressNode = -1;


    /// <summary>
    /// Scene positions captured before the intro moves objects to their offsets; they serve as the
    /// tween targets.
    /// </summary>
    private Vector3 posTower, posLeftCloud;
    private Vector3[] posRightCloud = new Vector3[2];

    public GameObject objTower;
    public Vector3 posTower_localTmp;//入场随机动画的初始位置
    public GameObject objLeftCloud;
    public Vector3 posLeftCloud_localTmp;//入场随机动画的初始位置
    public GameObject[] objRightCloud;
    public Vector3[] posRightCloud_localTmp;//入场随机动画的初始位置

    public float fTimeShowTower = 1f;
    public float fTimeShowLeftCloud = 0.5f;
    public float fTimeShowRightCloud = 0.5f;

    /// <summary>
    /// Star light-up and flight durations passed to StarFly_OneByOne.
    /// </summary>
    public float fTimeStarBlowOut = 0.3f;
    public float fTimeStarFly = 0.4f;

    /// <summary>
    /// Node for the stage after a just-won stage, kept so AutoUnlockStage can unlock it later.
    /// </summary>
    private SelectStageNode nodeNeedUnlock;

    public GameObject theCover;//Z深度最高

    /// <summary>
    /// 24 unlock costs indexed by stage minus one; stages not listed in the data cost 0.
    /// </summary>
    public int[] arrUnlockStars;
    void Start()
    {
        GodBLL.SetRenderSetting(Enum_RenderSetting.SelectStage);
        
        AllowUI_Input(false);

        // GetInt returns 0 for a missing key, so 0 means nothing is saved and stage 1 is used.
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




        // Must run before the nodes are created, because SetStageName reads arrUnlockStars.
        InitUnlockStarsData();


        SelectStage_02 = transform.FindChild("SelectStage_02").gameObject;

        // Stages are numbered 1 to 24, matching the 24 entries of arrUnlockStars.
        for (int i = 1; i <= 24; i++)
        {
            CreateStageNode(i);
        }


        // The intro plays only once; the flag is cleared so later visits show the road directly.
        if (ConstValue.isPlaySelectStage)
        {
            PlayTowerCloud();
            ConstValue.isPlaySelectStage = false;
        }
        else
        {
            ShowTheRoad();
        }
    }


    /// <summary>
    /// 控制Cover是否启动。从而控制关卡节点是否被点击
    /// </summary>
    /// <param name="bAllow">Whether allow to input.</param>
    public void AllowUI_Input(bool bAllow)
    {
        // The cover is active while input is disallowed. When input is allowed and isMenuEnterLess
        // is set, the flag is cleared and endless mode is entered once.
        bool bCoverActive = !bAllow;
        theCover.SetActive(bCoverActive);
        dradevan.Tools.Debug.Log("滚动结束---bCoverActive : " + bCoverActive);

        if (!bCoverActive)
        {
            if (ConstValue.isMenuEnterLess)
            {
                ConstValue.isMenuEnterLess = false;
                scriptSelectStageRoot.ClickWuJinMoShi();
            }
        }

    }




    void ShowTheRoad()
    {
        if (!SelectStage_02.activeSelf)
        {
            SelectStage_02.SetActive(true);
        }
        stageMover = SelectStage_02.GetComponent<StageMover>();

        //鼠标滑轮控制的初始界面
        stageMover.Initial(ConstValue.iStageIndex, ConstValue.iStageIndexMax, fInterval);
    }

    /// <summary>
    /// The intro chain is tower, then right clouds, then left cloud, then the road; each tween
    /// names the next step, and the second right cloud names none.
    /// </summary>
    void ShowTheTower()
    {
        iTween_Move.Method_EndCall3(posTower, fTimeShowTower, objTower, gameObject, "ShowTheRightCloud");
    }

    void ShowTheLeftCloud()
    {
        ConstValue.iStageFinished = -1;

        iTween_Move.Method_EndCall3(posLeftCloud, fTimeShowLeftCloud, objLeftCloud, gameObject, "ShowTheRoad");
    }

    void ShowTheRightCloud()
    {
        iTween_Move.Method_EndCall3(posRightCloud[0], fTimeShowRightCloud, objRightCloud[0], gameObject, "ShowTheLeftCloud");
        iTween_Move.Method_EndCall3(posRightCloud[1], fTimeShowRightCloud, objRightCloud[1], gameObject, "");

    }

    private void PlayTowerCloud()
    {
        // Target positions are saved first. The objects then jump to their offset starts, and the
        // road stays hidden until the chain reaches ShowTheRoad.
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
    /// 点击世界地图中的Item以挑战
    /// </summary>
    public void ClickStage(int id)
    {
        this.id = id;
        ConstValue.iStageIndex = id;
        PlayerPrefs.SetInt(keyStage, id);
        PlayerPrefs.Save();

        ConstValue.isEndless = false;//玩家自行选关认为是非无尽模式

        OnEnterGame();
    }

    /// <summary>
    /// Entry is delegated to SelectStageRoot, which decides between the start view and direct
    /// entry.
    /// </summary>
    private void OnEnterGame()
    {
        scriptSelectStageRoot.StartShowView();
    }

    public void ClickBack()
    {
        dradevan.Tools.Debug.Log("点击返回主页");


        // This object is destroyed only if the main menu prefab spawned.
        Transform puiInstance = ConstTools.NewPrefab(Enum_PrefabName.MainMenuRoot_33.ToString(), Enum_PrefabType.UI, Enum_PoolName.God.ToString());
        if (puiInstance)
        {
            Destroy(this.gameObject);
        }
    }



    public void ClickMission()
    {
    }


    private void CreateStageNode(int iStage)
    {
        string strPath = ConstTools.GetPrefabPath("StageNode", Enum_PrefabType.UI);
        GameObject pNode = Resources.Load(strPath) as GameObject;
        GameObject btn_stage = Instantiate(pNode) as GameObject;

        // The name "StageNode" plus the stage number lets UnPressNode find the node again.
        btn_stage.name = "StageNode" + iStage;
        btn_stage.transform.parent = SelectStage_02.transform;


        SelectStageNode scriptStage = btn_stage.transform.GetComponent<SelectStageNode>();
        scriptStage.SetStageName(iStage, this);

        Vector3 vectorStage;


        vectorStage = new Vector3();
        // x alternates between −2 for odd stages and 2 for even stages. y drops 20 per stage, from
        // 550 at stage 1 to 90 at stage 24.
        vectorStage.x = -4 * (iStage % 2) + 2;
        vectorStage.y = 550 - 20 * (iStage - 1);
        vectorStage.z = -2.6f;//结合摄像机
        btn_stage.transform.localPosition = vectorStage;
        btn_stage.transform.Rotate(15, 0, 0);//固定外界旋转

        if (iStage == ConstValue.iStageFinished)
        {
            // The just-finished stage plays its star animation, and the road delay is raised to
            // cover it but never lowered. For example, a total of 1.5 replaces an fDelay_noway of
            // 1.0.
            float fTimeRoadDelay = scriptStage.StarFly_OneByOne(fTimeStarBlowOut, fTimeStarFly);
            stageMover = SelectStage_02.GetComponent<StageMover>();
            if (fTimeRoadDelay > stageMover.fDelay_noway)
            {
                stageMover.fDelay_noway = fTimeRoadDelay;
            }
        }
        else if (iStage != 0 && iStage == ConstValue.iStageFinished + 1 && iStage <= 24 && ConstValue.isWinOrFail)//玩家刚刚闯过一个关卡,而且赢了
        {
            // The stage after a win is only remembered here and unlocked later through
            // AutoUnlockStage.
            nodeNeedUnlock = scriptStage;//记录解锁对象的脚本组件
        }
        else if (iStage != 0 && iStage == ConstValue.iStageIndexMax && iStage <= 24)
        {
            // The highest stage reached unlocks immediately if enough stars are held.
            scriptStage.AutoUnlockStage();
        }
    }

    /// <summary>
    /// 强制取消这个UI的下一个节点,对应UI刷新的那一帧,各种节点闪烁
    /// </summary>
    public void UnPressNode()
    {
        if (iPressNode == -1)
        {
            return;
        }

        // Looks the node up by the name given in CreateStageNode.
        string nameChild = "StageNode" + iPressNode;
        SelectStageNode nodePress = SelectStage_02.transform.FindChild(nameChild).GetComponent<SelectStageNode>();
        nodePress.UnPress();
    }

    private void InitUnlockStarsData()
    {
        // Data is comma-separated "stage#stars" entries with 1-based stage numbers. For example,
        // "3#10" sets arrUnlockStars[2] to 10. At most 24 entries are read, and stage numbers past
        // 24 are skipped.
        string[] arrOneStage = ConstValue.strUnlockStageStar.Split(',');
        arrUnlockStars = new int[24];
        for (int i = 0; i < arrUnlockStars.Length; i++)
        {
            arrUnlockStars[i] = 0;
        }

        if (null != arrOneStage)
        {
            for (int i = 0, length = Mathf.Min(arrUnlockStars.Length, arrOneStage.Length); i < length; i++)
            {
                string[] arrData = arrOneStage[i].Split('#');
                int iStage = int.Parse(arrData[0]) - 1;//数据策划记录的关卡为:1~21

                if (iStage >= arrUnlockStars.Length)
                {
                    continue;
                }

                arrUnlockStars[iStage] = int.Parse(arrData[1]);
            }
        }
    }

    public void AutoUnlockStage()
    {
        // One-shot: the node reference is cleared after use.
        if (null != nodeNeedUnlock)
        {
            nodeNeedUnlock.AutoUnlockStage();
            nodeNeedUnlock = null;
        }
    }
    public void ClearNeedUnlock()
    {
        nodeNeedUnlock = null;
    }
}

/*
 * Handles the step from stage selection into play. ClickStage records the chosen stage in
 * ConstValue and PlayerPrefs and forces non-endless mode. StartShowView resets mission stars and
 * then either enters at once in endless mode or spawns the start view, handing it OnEnterGame as
 * its callback. OnEnterGame spawns the big loading screen from the God pool, destroys this object
 * and releases the SelectStage, SelectStage1 and MainMenu resource nodes. Other handlers return to
 * the main menu, open the mission view and switch the load mode to endless.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
using dradevan.Item;
using PathologicalGames;

public class SelectStageRoot : MonoBehaviour
{
    public SelectStageRoot ssR;
    public AnchorRT2 anchorRT2;



    public GameObject objUI;
    public GameObject selectTest;

    /// <summary>
    /// 几-关
    /// </summary>
    private int id;
    private GameObject objParent;
    private int[] posBig = { -750, -375, 20, 390, 775 };

    /// <summary>
    /// Same key string that SelectStageRoot_new reads at start to restore the last chosen stage.
    /// </summary>
    private string keyStage = "keyStage";

    public UILabel labStarNum;
    public GameObject objEyes;

    public StageInput stageInput;

    public static Enum_ItemID_Endless ID_Endless = Enum_ItemID_Endless.None;

    void Start()
    {
        objUI = GameObject.Find("UI").gameObject;
        if (null != SoundManager.ins)
        {
            SoundManager.PlaySoundBack(Enum_SoundBack.Back_Menu);
        }


    }


    /// <summary>
    /// 点击世界地图中的Item以挑战
    /// </summary>
    public void ClickStage(int id)
    {
        this.id = id;
        ConstValue.iStageIndex = id;
        // Saved immediately so the choice survives the scene teardown in OnEnterGame.
        PlayerPrefs.SetInt(keyStage, id);
        PlayerPrefs.Save();

        ConstValue.isEndless = false;//玩家自行选关认为是非无尽模式

        OnEnterGame();
    }

    /// <summary>
    /// 一定要有游戏开始前的画面
    /// </summary>
    public void OnEnterGame()
    {
        dradevan.Tools.Debug.Log("==========OnEnterGame==========" + GodBLL.roleType);
        // The loading UI is loaded from Resources and spawned from the God pool; the teardown
        // below runs whether or not the load succeeded.
        string path = ConstTools.GetPrefabPath(Enum_PrefabName.BigLoadingRoot.ToString(), Enum_PrefabType.UI);
        GameObject pBigLoad = Resources.Load(path) as GameObject;
        if (pBigLoad)
        {
            Transform uiInstance = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(pBigLoad.transform);
            LoadArrData();

            ConstValue.isScreenTouch = false;//进入游戏初始化为:非触屏模式
        }

        // The button object held by GodBLL is destroyed before this root.
        if (GodBLL.ins.button_cs)
        {
            DestroyImmediate(GodBLL.ins.button_cs.gameObject);
        }

        // DestroyImmediate removes this object at once, but the rest of this call still runs.
        DestroyImmediate(gameObject);

        ResNode node_SelectStage = new ResNode("SelectStage");
        node_SelectStage.OnDestroy();


        ResNode node_SelectStage1 = new ResNode("SelectStage1");
        node_SelectStage1.OnDestroy();

        
        ResNode node_MainMenuRoot = new ResNode("MainMenu");
        node_MainMenuRoot.OnDestroy();
    }
    /// <summary>
    /// 进入游戏前：无尽模式直接开始游戏，否则显示开始界面
    /// </summary>
    public void StartShowView()
    {
        // Mission stars are reset on both the endless and the normal path.
        if (null != GodBLL.missionData)
        {
            GodBLL.missionData.InitStar();
            GodBLL.missionData.ResetNoAddUpMissionData();
        }
        if (ConstValue.isEndless)
        {
            OnEnterGame();
            return;
        }
        Transform obj = ConstTools.NewPrefab(Enum_PrefabName.GameStartPauseUiRoot.ToString(), Enum_PrefabType.UI, Enum_PrefabType.UI.ToString());
        stageInput.popWindow = obj;
        // The start view receives OnEnterGame as the callback it invokes to enter the game.
        obj.GetComponent<GameStartPauseView>().OnEnterGame = OnEnterGame;
    }

    private void LoadArrData()
    {
    }

    public void ClickBack()
    {
        dradevan.Tools.Debug.Log("点击返回主页");
        GodBLL.ins.OtherViewReturnMianMenu();

        // The footprint is cleared only when ClickMission opened it.
        if (Footprint_CS.isOpenFoot)
            Footprint_CS.Clear();

    }



    public void ClickMission()
    {
        dradevan.Tools.Debug.Log("点击进入任务界面");
        Transform puiInstance = ConstTools.NewPrefab(Enum_PrefabName.GameMissionRoot.ToString(), Enum_PrefabType.UI, Enum_PoolName.UI.ToString());
        
        if (puiInstance)
        {
            // Only after the mission prefab spawns is this root recorded with Footprint_CS and
            // hidden.
            Footprint_CS.isOpenFoot = true;
            Footprint_CS.PressIn(gameObject);
            gameObject.SetActive(false);
        }

    }

    public void ClickWuJinMoShi()
    {
        string key = Enum_PlayerPrefsKey.KeyEndlessState.ToString();
        int state = 0;
        if (PlayerPrefs.HasKey(key))
        {
            state = PlayerPrefs.GetInt(key);
        }
        {
            // Sets the endless load mode, and advances the teach step only in UI teach mode.
            ConstValue.enumLoadStageMode = Enum_StageMode.无尽模式;
            if (ConstValue.isUITeachModel && null != TeachBLL.ins)
            {
                TeachBLL.ins.NextStep();
            }
        }
    }


    public void OnPressWujin()
    {
        objEyes.SetActive(true);
    }
    public void UnPressWujin()
    {
        objEyes.SetActive(false);
    }

    public void UnlockEndless(List<object> nothing)
    {

    }

    void PayForUnlockEndless(List<object> nothing, Enum_PayResult result)
    {
        if (Enum_PayResult.Success == result)
        {
            string key = Enum_PlayerPrefsKey.KeyEndlessState.ToString();

            // A successful payment stores 2 under the endless-state key; ClickWuJinMoShi runs for
            // every result.
            PlayerPrefs.SetInt(key, 2);
            PlayerPrefs.Save();
        }
        ClickWuJinMoShi();
    }


}

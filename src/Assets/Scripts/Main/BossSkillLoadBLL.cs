/*
 * Runs the loading screen between menus and a stage as a frame-driven script. Each Update advances
 * index by iLoadingStep, fills the progress bar, moves the role marker, and at fixed even values
 * of index performs one loading step. A step that must wait holds index in place by subtracting
 * the step again, so the same case runs on the next frame until its condition clears. In order,
 * the sequence unloads old assets, spawns the main game root into game, builds the UI, the stage,
 * the hero, the viewers and the camera path, and at 100 hands control to game.GameStart and
 * destroys itself.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using PathologicalGames;

public class BigLoadingBLL : MonoBehaviour
{
    float fWaitTime = 1;
    bool isLoadWait = true;

    /// <summary>
    /// Every case value in Update is even, so a step of 2 starting from 0 reaches each of them.
    /// </summary>
    int iLoadingStep = 2;
    int iWaitTimeCounterIndex = -1;
    int index = 0;

    /// <summary>
    /// x is the role marker's starting position; x_off is how far it has moved along the bar.
    /// </summary>
    float x = -258, x_off;
    //角色
    public GameObject objRole;
    int num;

    [HideInInspector]
    public GameMainBLL game;        //游戏主逻辑
    //名山图片
    public UISprite objLoading;
    //加载中..
    public GameObject[] objPoint;

    public NSNSSpriteAnimation nSNSSpriteAnimation;
    public NumToSprite_CS numToSprite_CS;

    int numSprite;
    bool isBossSkillLoadOver;
    PlayerManager playerManager;

    public void Awake()
    {
        // Marks the global state as loading as soon as this screen exists.
        GodBLL.gameState = Enum_GameState.BigLoading;
    }

    public void Start()
    {
        transform.localPosition = new Vector3(100, 100, 0); //设置坐标
        objRole.transform.localPosition = new Vector3(x, 0, 0);
        num = 0;
        SetInfo();
        dradevan.Tools.ConstValue.isHideUI = true;
        PopupLabelBLL.DestroySelf();
    }

    public UILabel labelInfo;

    void SetInfo()
    {
        if (labelInfo != null)
        {
            int index = dradevan.Tools.ConstTools.RandomInRange(0, Text.arrLoadingInfo.Length - 1);
            labelInfo.text = Text.arrLoadingInfo[index];
        }
    }

    IEnumerator LoadingJiShi()
    {
        yield return new WaitForSeconds(0.2f);
        // num cycles through 0, 1, 2 every 0.2 seconds and lights the first num+1 dots; the
        // coroutine then starts itself again to keep cycling.
        if (++num > 2)
        {
            num = 0;
        }

        for (int i = 0; i < objPoint.Length; i++)
        {
            if (i <= num)
            {
                objPoint[i].SetActive(true);
            }
            else
            {
                objPoint[i].SetActive(false);
            }
        }
        StartCoroutine(LoadingJiShi());

    }

    AsyncOperation operation;
    bool isUnloadWait = false;

    IEnumerator UnloadWait()
    {
        // Waits one frame between checks of the unload operation and clears isUnloadWait once it
        // is done, so step 28 can pass.
        yield return true;
        if (!operation.isDone)
        {
            StartCoroutine(UnloadWait());
        }
        else
        {
            isUnloadWait = false;
        }
    }

    void Update()
    {
        // Keeps the global state at BigLoading for the whole loading sequence, even if something
        // else sets it in between.
        if (GodBLL.gameState != Enum_GameState.BigLoading)
        {
            GodBLL.gameState = Enum_GameState.BigLoading;
        }

        index += iLoadingStep;
        if (objLoading != null)
        {
            if (index >= 100)
            {
                index = 100;
            }
            numSprite = index;
            objLoading.fillAmount = index / 100f;
            // The role marker follows the fill: at 50% it moves 227.5 units, from -258 to -30.5.
            x_off = objLoading.fillAmount * 455;
            objRole.transform.localPosition = new Vector3(x + x_off, 0, 0);

            // The number shown stops at 99, so 100 is never displayed before the screen is
            // destroyed.
            if (numSprite > 99) numSprite = 99;
            numToSprite_CS.SetNum_NormalOrder(numSprite, NumToSprite_CS.Enum_NumNameType._g);
        }
        GodBLL.isForcePause = false;    //先强制不让暂停
        switch (index)
        {
            case 20:
                {
                    // Clicks stay blocked from here until step 100 allows them again.
                    GodBLL.isNotClick = true;
                    Time.timeScale = 1;
                    // Clearing TimeCounter removes earlier timers; the wait timer from step 60 is
                    // added after this, so it survives.
                    TimeCounter.Clear();

                    operation = Resources.UnloadUnusedAssets();
                    System.GC.Collect();

                    isUnloadWait = true;
                    StartCoroutine(UnloadWait());
                    dradevan.Tools.ConstValue.isEndless = (dradevan.Tools.ConstValue.enumLoadStageMode == Enum_StageMode.无尽模式);
                }
                break;
            case 28:
                if (isUnloadWait)
                {
                    // Holding here: subtracting the step cancels the next Update's increment, so
                    // case 28 repeats until the unload finishes.
                    index -= iLoadingStep;
                }
                break;
            case 30: LoadGameMain(); break;
            case 34:
                if (game != null)
                {
                    game.LoadGameUIRoot();
                }
                break;
            case 38:
                if (game != null)
                {
                    game.LoadStage();
                }
                break;
            case 40:
                break;
            case 46:
                // Waits for the road manager to finish initialising before the hero is loaded at
                // 48.
                if (game && !game.roadManager.isInitOver)
                {
                    index -= iLoadingStep;
                }
                break;
            case 48:
                // Relies on game having been set at step 30.
                LoadHero();
                break;
            case 50:
                break;
            case 52:
                if(game != null && !dradevan.Tools.ConstValue.isEndless)
                {
                    if(GodBLL.quality > 0)
                    {
                        game.CreateViewers();
                        game.LoadEndViewer();
                    }
                } break;
            case 56: if (game != null) { dradevan.Tools.ConstTools.LoadNewPrefab(Enum_PrefabName.ShaderChange.ToString(), Enum_PrefabType.Other, GameRootBLL.ins.transform); game.LoadRes(); } break;
            case 60:
                {
                    System.GC.Collect();
                    isLoadWait = true;
                    // A timer of fWaitTime seconds; WaitTimeOver clears isLoadWait and the handle,
                    // so step 70 can pass.
                    iWaitTimeCounterIndex = TimeCounter.AddTimeData(fWaitTime, this.WaitTimeOver, null, false);
                } break;
            case 66:
                {
                    // The camera path is only set up when a hero was loaded and the straight-road
                    // manager reports a camera path for this stage.
                    if (playerManager != null && dradevan.Road.RoadManager.ins.scriptStraightManager.isHaveCamearPath)
                    {
                        // The role is placed at (0, 10, -90); the path prefab gets the same x and
                        // z with y set to 0.
                        Vector3 centerPos = new Vector3(0, 10, -90);
                        playerManager.posRoleInMiddle = centerPos;
                        playerManager.transform.position = centerPos;

                        Transform transPath = ObjectManager.LoadPrefab(Enum_PoolName.CameraPath.ToString(), dradevan.Road.RoadManager.ins.scriptStraightManager.strCameraPathName, game.transform);
                        if (transPath != null)
                        {
                            centerPos.y = 0;
                            transPath.position = centerPos;
                            CameraPathBLL scriptCameraPath = transPath.GetComponent<CameraPathBLL>();
                            if (scriptCameraPath != null)
                            {
                                scriptCameraPath.scriptCameraAnimator.orientationTarget = playerManager.transform;
                                scriptCameraPath.scriptCameraAnimator.animationObject = Camera.main.transform;

                                game.scriptCameraPath = scriptCameraPath;
                            }
                        }
                        // Player input stays off while the camera path plays.
                        playerManager.SetPlayerInput(false);

                        if (game != null && GodBLL.quality > 0)
                        {
                            // Start decorations and roadside viewers are only placed at quality
                            // above 0 and when a RoadStart-tagged object exists.
                            GameObject roadStart = GameObject.FindWithTag("RoadStart");
                            if (roadStart != null)
                            {
                                //游戏起点装饰
                                game.LoadStartViewer();
                                dradevan.Road.RoadNode scriptRoadNode = roadStart.GetComponent<dradevan.Road.RoadNode>();
                                if (scriptRoadNode != null)
                                {
                                    //村民，路人，风车
                                    game.LoadViewers(true, ref scriptRoadNode.transFenSi1, ref scriptRoadNode.transFenSi2);
                                }
                            }
                        }
                    }
                } break;
            case 70:
                {
                    Time.timeScale = 1;
                    // Holds here until the step-60 timer has fired.
                    if (isLoadWait && iWaitTimeCounterIndex != -1)
                    {
                        index -= iLoadingStep;
                    }
                } break;
            case 80:
                if (game != null && !dradevan.Tools.ConstValue.isEndless)
                {
                    GameObject obj = GameObject.FindWithTag("RoadEnd");
                    dradevan.Road.RoadNode rn = obj != null ? obj.GetComponent<dradevan.Road.RoadNode>() : null;
                    if(rn != null)
                    {
                        // Viewers at the end of the road are placed only outside endless mode, at
                        // the RoadEnd node's transFenSi1 and transFenSi2.
                        game.LoadViewers(false, ref rn.transFenSi1, ref rn.transFenSi2);
                    }
                    
                } break;
            case 90:
                if (dradevan.Tools.ConstValue.attrStageMode == Enum_StageMode.答题模式)
                {
                    // Quiz mode starts the hero with armour; this needs playerManager from step
                    // 48.
                    playerManager.StartWithArmor_NoSkill();
                } break;
            case 100:
                QTEViewBLL.bTeachJLY = false;
                StopCoroutine("LoadingJiShi");
                OnEnterGame();
                GodBLL.isNotClick = false;
                break;
            default: break;
        }
    }
    
    void WaitTimeOver(List<object> list)
    {
        isLoadWait = false;
        iWaitTimeCounterIndex = -1;
    }

    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(fWaitTime);
        isLoadWait = false;
    }
    
    void OnBossSkillLoadOver()
    {
        isBossSkillLoadOver = true;
    }


     //加载game
    void LoadGameMain()
    {
        // 获取 game 预制体
        string name = "GameMainRoot";
        GameObject objInGame = GodBLL.ins.objGameMainRoot;
        if (objInGame)
        {
             //实例化 game Object
            Transform transGo = PoolManager.Pools[Enum_PoolName.God.ToString()].Spawn(objInGame.transform);
            // Keeps only the first characters of the spawned object's name, as many as
            // "GameMainRoot" has, and drops anything after them.
            transGo.name = transGo.name.Substring(0, name.Length);
            // game is the GameMainBLL that the spawned root exposes as currentBLL; it stays null
            // if that BLL is of another type.
            game = transGo.GetComponent<GameRootBLL>().currentBLL as GameMainBLL;
            transGo.gameObject.SetActive(true);
        }
    }

    void LoadHero()
    {
        // Records which role is used in this game before its model is loaded.
        GodBLL.roleTypeInGame = GodBLL.roleType;
        playerManager = game.LoadHero(GodBLL.GetModelIndex(GodBLL.roleType));
        // The hero stays still until the game starts.
        playerManager.ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
    }
    /// <summary>
    /// 进入游戏
    /// </summary>
    public void OnEnterGame()
    {
        if (objLoading != null && objLoading.atlas != null)
        {
            // Unloads the loading screen's own atlas material and texture, because the screen is
            // about to be destroyed.
            Resources.UnloadAsset(objLoading.atlas.spriteMaterial);
            Resources.UnloadAsset(objLoading.atlas.texture);
        }
        StopAllCoroutines();
        if (game != null)
        {
            game.GameStart();
        }
        DestroyImmediate(gameObject);
    }
}

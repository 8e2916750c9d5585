/*
 * Runs a roulette that picks a different hero and then swaps the dead player for that hero. Start
 * randomises the first step interval and how many steps pass between slow-downs, and it chooses a
 * target hero other than the current one. It then shuffles the six head icons and spawns six
 * preview models. Update moves the highlight one head per interval, and the interval grows until
 * it passes fLimitInterval. After that, the highlight stops on the target's head, and DoRevive
 * saves the run state, loads the target hero, restores the state and removes the menu. The game
 * state is held paused from Awake until OnDestroy.
 */
using UnityEngine;
using System;
using dradevan.Tools;
using dradevan.Road;
using System.Collections.Generic;

public class ReviveSelectHeroBLL : MonoBehaviour
{
    /// <summary>
    /// Snapshot of the old player's position and run progress, copied across the hero swap by
    /// SavePlayerState and LoadPlayerState.
    /// </summary>
    public struct PlayerState
    {
        public Vector3 playerPos;
        public Quaternion playerRotation;
        public Vector3 posRoleInMiddle;
        public int iSumDistance;
        public float fNormalSpeed;
        public int iSpeedUpCounterIndex;
        public int iSectionSumDis;
        public int iStageMaxSpeed;
    }

    /// <summary>
    /// These fields tune the roulette: the first interval is drawn between the two start bounds,
    /// and after every iChange steps the interval grows by fIntervalAdding * iChange, until it
    /// exceeds fLimitInterval.
    /// </summary>
    public float fStartInterval_Min;
    public float fStartInterval_Max;
    public float fIntervalAdding;
    public int iMinChange;
    public int iMaxChange;
    public float fLimitInterval;

    public GameObject[]         arrHead = new GameObject[6];
    public GameObject           objEffectSteping;
    public GameObject           objEffectFinal;
    public float                fTimeShinning = 1.0f;
    public int                  iAimHead = 3;
    public int                  validCount = 4;

    private float               fInterval;
    private int                 iChange;
    private float               fTimeAccumulate = 0;
    private int                 iStepAccumulate = 0;
    private bool                bFinal = false;
    private bool                bFinish = false;

    /// <summary>
    /// arrIndex maps a slot position to the hero shown there, and arrUnIndex is its inverse,
    /// mapping a hero to its slot.
    /// </summary>
    private int[]               arrIndex = new int[6];
    private int[]               arrUnIndex = new int[6];
    private int                 iHead;
    private int                 iCurHero;
    private PlayerManager[]     playerManager = new PlayerManager[6];
    public GameObject           objRoot_3DHero;
    public UISprite             heroName;
    private string[]            strSprite = new string[6];
    private Vector3             posCurHero = Vector3.zero;
    /// <summary>
    /// Preview models that are not shown are parked here instead of being disabled.
    /// </summary>
    private Vector3             posOutSight = new Vector3(1000, 1000, 1000);
    PlayerState                 playerState;


    void Awake()
    {
        GodBLL.gameState = Enum_GameState.Game_UI_Pause;
    }

    void OnDestroy()
    {
        GodBLL.gameState = Enum_GameState.Game_Running;
    }
    // Use this for initialization
    void Start()
    {
        // initial data
        fInterval = UnityEngine.Random.Range(fStartInterval_Min, fStartInterval_Max);
        // The integer Range excludes its upper bound, so the + 1 makes iMaxChange reachable.
        iChange = UnityEngine.Random.Range(iMinChange, iMaxChange + 1);
        fTimeAccumulate = 0;
        iStepAccumulate = 0;
        iHead = 0;
        objEffectSteping.transform.localPosition = arrHead[iHead].transform.localPosition;
        objEffectFinal.SetActive(false);
        bFinal = false;
        bFinish = false;

        // one role before dead
        iCurHero = GetCurHero();
        // Draws from 0 to validCount - 2 and shifts draws at or above the current hero up by one,
        // so the current hero is skipped. With iCurHero 1, draws 0, 1 and 2 give heroes 0, 2 and
        // 3.
        int iAimHeroIndex = UnityEngine.Random.Range(0, validCount - 1);
        if (iAimHeroIndex >= iCurHero)
        {
            iAimHead = iAimHeroIndex + 1;
        }
        else
        {
            iAimHead = iAimHeroIndex;
        }
        

        // reset head pos
        ReplaceIndex();
        // init 3D model
        Init3DHero();
        // init hero name sprite
        strSprite[0] = "mingzi_01";
        strSprite[1] = "mingzi_06";
        strSprite[2] = "mingzi_05";
        strSprite[3] = "mingzi_02";
        strSprite[4] = "mingzi_03";
        strSprite[5] = "mingzi_04";
    }
    
    /// <summary>
    /// Spawns one preview per hero under objRoot_3DHero, with gravity, camera and collider off and
    /// the rigidbody fully frozen, so the models only play idle. Only hero 0 starts in view; a
    /// prefab that fails to load leaves its slot empty.
    /// </summary>
    private void Init3DHero()
    {
        for (int i = 0; i < playerManager.Length; ++i)
        {
            {
                string heroName = "Hero";
                heroName += GodBLL.GetModelIndex(GetHeroByIndex(i)).ToString();
                GameObject result =
                Resources.Load("Prefabs/Hero/" + heroName) as GameObject;
                if (result)
                {
                    GameObject instance = 
                    Instantiate(result, new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
                    instance.transform.parent = objRoot_3DHero.transform;
                    instance.name = heroName;
                    instance.transform.localScale = new Vector3(1, 1, 1);
                    instance.GetComponent<Rigidbody>().useGravity = false;
                    instance.GetComponent<PlayerCamera>().enabled = false;
                    instance.GetComponent<CapsuleCollider>().enabled = false;
                    instance.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.FreezePositionX | RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezePositionZ | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
                    playerManager[i] = instance.GetComponent<PlayerManager>();
                    playerManager[i].isLoadInGame = false;
                    playerManager[i].fRunSpeed_Cur = 0;
                    playerManager[i].ShowStart();
                    playerManager[i].AnimatorIdle();
                    if (i == 0)
                    {
                        instance.transform.localPosition = posCurHero;
                    }
                    else
                    {
                        instance.transform.localPosition = posOutSight;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Parks every preview, then brings the hero in slot iHead into view and shows that hero's name
    /// sprite.
    /// </summary>
    private void ReplaceHero(int iHead)
    {
        if(arrIndex[iHead] >= playerManager.Length)
        {
            return;
        }
        foreach (PlayerManager player in playerManager)
        {
            player.transform.localPosition = posOutSight;
        }
        playerManager[arrIndex[iHead]].transform.localPosition = posCurHero;
        heroName.spriteName = strSprite[arrIndex[iHead]];
    }

    // Update is called once per frame
    void Update()
    {
        if (bFinish)
        {
            return;
        }
        // Both branches accumulate time the same way; bFinal only changes which step method runs.
        if (!bFinal)
        {
            fTimeAccumulate += Time.deltaTime;
            if (fTimeAccumulate > fInterval)
            {
                FinishOneStep();
            }
        }
        else
        {
            fTimeAccumulate += Time.deltaTime;
            if (fTimeAccumulate > fInterval )
            {
                FinishOneStep_Final();
            }
        }
    }

    private void FinishOneStep()
    {
        fTimeAccumulate = 0.0f;
        // The slot advances cyclically; the highlight goes to the head whose icon was moved into
        // that slot by ReplaceIndex.
        iHead = (++iHead) % 6;

        objEffectSteping.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;

        ReplaceHero(iHead);
        
        ++iStepAccumulate;
        if (iStepAccumulate == iChange)
        {
            ChangeInterval();
        }
    }

    private void ChangeInterval()
    {
        iStepAccumulate = 0;
        // Example: an interval of 0.1, fIntervalAdding of 0.02 and iChange of 3 give 0.16 after
        // three steps.
        fInterval += fIntervalAdding * iChange;

        if (fInterval > fLimitInterval)
        {
            fInterval = fLimitInterval;
            // Once the interval is clamped, the final phase begins; steps are no longer counted,
            // so the interval stays at the limit.
            bFinal = true;
        }
    }

    private void FinishOneStep_Final()
    {
        GameRootBLL.SetTimeScale(1.0f);
        fTimeAccumulate = 0.0f;
        iHead = (++iHead) % 6;
        objEffectSteping.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;

        ReplaceHero(iHead);
        // Stops only when the highlight reaches the slot that holds the target hero, which can
        // take up to five more steps.
        if (iHead == arrUnIndex[iAimHead])
        {
            objEffectFinal.SetActive(true);
            objEffectSteping.SetActive(false);
            objEffectFinal.transform.localPosition = arrHead[arrIndex[iHead]].transform.localPosition;
            // Setting bFinish stops Update, so DoRevive is scheduled only once, with fTimeShinning
            // as the delay.
            bFinish = true;
            TimeCounter.AddTimeData(fTimeShinning, DoRevive, null, false);
        }
    }

    /// <summary>
    /// The list argument is ignored. The player's state, speed lock and teach-mode flag are read
    /// before the old player is destroyed, and they are applied to the new PlayerManager.ins that
    /// LoadHero creates.
    /// </summary>
    public void DoRevive(List<object> nothing)
    {
        GameRootBLL.SetTimeScale(1.0f);
        ConstValue.isReviveState = true;
        PlayerManager.eReviveType = Enum_PlayerReviveType.ChangeRevive;
        SavePlayerState();

        bool speedLock = PlayerManager.ins.isLockSpeed;

        PlayerManager.ins.playerCount.PlayerRevive();

        bool isTeachModeBeforeRevive = PlayerManager.ins.isTeachModel;

        DestroyImmediate(PlayerManager.ins.gameObject);

        DestroyImmediate(objRoot_3DHero);
        // Cleared before LoadHero so that the new hero's manager takes its place.
        PlayerManager.ins = null;
        GameMainBLL.ins.isGameOver = false;

        GodBLL.roleTypeInGame = GetHeroByIndex(iAimHead);
        GameMainBLL.ins.LoadHero(GodBLL.GetModelIndex(GodBLL.roleTypeInGame));

        LoadPlayerState();
        // Destroying the parent also destroys this component, and its OnDestroy sets the game
        // state back to running.
        DestroyMenu();

        EffectManager.LoadEffect("Player_Revive", PlayerManager.ins.transform, Vector3.zero, Quaternion.identity);

        PlayerManager.ins.isTeachModel = isTeachModeBeforeRevive;
        PlayerManager.ins.isLockSpeed = speedLock;
        dradevan.Road.RoadManager.ins.ResumeAllDeleteCounter();
        TimeCounter.ResumeSomeCounter();
    }

    private void DestroyMenu()
    {
        // Removes the whole menu through its parent object.
        Destroy(transform.parent.gameObject);
    }


    /// <summary>
    /// Maps the in-game role to its roulette index 0 to 4; any other role counts as 0.
    /// </summary>
    int GetCurHero()
    {
        switch (GodBLL.roleTypeInGame)
        {
            case RoleData.RoleType.HuoYanShen:
                return 0;
            case RoleData.RoleType.GuangHuiShen:
                return 1;
            case RoleData.RoleType.TuoShen:
                return 2;
            case RoleData.RoleType.ShuiShen:
                return 3;
            case RoleData.RoleType.TianShen:
                return 4;
            default:
                return 0;
        }
    }

    /// <summary>
    /// Inverse of GetCurHero, with index 5 added as the sixth hero; unknown indexes fall back to
    /// index 0's role.
    /// </summary>
    RoleData.RoleType GetHeroByIndex(int iIndex)
    {
        switch (iIndex)
        {
            case 0:
                return RoleData.RoleType.HuoYanShen;
            case 1:
                return RoleData.RoleType.GuangHuiShen;
            case 2:
                return RoleData.RoleType.TuoShen;
            case 3:
                return RoleData.RoleType.ShuiShen;
            case 4:
                return RoleData.RoleType.TianShen;
            case 5:
                return RoleData.RoleType.HuiHuangDi;
            default:
                return RoleData.RoleType.HuoYanShen;
        }
    }

    /// <summary>
    /// Rotates the slots by a random offset instead of fully shuffling them. With an offset of 2,
    /// arrIndex is 2,3,4,5,0,1 and arrUnIndex[2] is 0.
    /// </summary>
    void RandomIndex()
    {
        int iHead = UnityEngine.Random.Range(0, 6);

        for (int i = 0; i < 6; ++i)
        {
            arrIndex[i] = (i + iHead) % 6;
        }
        for (int i = 0; i < 6; ++i)
        {
            arrUnIndex[arrIndex[i]] = i;
        }
    }

    void ReplaceIndex()
    {
        RandomIndex();
        Vector3[] arrPos = new Vector3[6];
        for (int i = 0; i < 6; ++i)
        {
            arrPos[i] = arrHead[i].transform.localPosition;
        }
        // The grid is destroyed after the positions are captured, so it cannot re-lay-out the
        // heads that are moved by hand below.
        UIGrid grid = transform.FindChild("Panel").FindChild("Head").GetComponent<UIGrid>();
        Destroy(grid);
        for (int i = 0; i < 6; ++i)
        {
            // Moves hero arrIndex[i]'s head into slot i's original position.
            arrHead[arrIndex[i]].transform.localPosition = arrPos[i];
        }
    }

    void SavePlayerState()
    {
        playerState.playerPos = PlayerManager.ins.transform.localPosition;
        playerState.playerRotation = PlayerManager.ins.transform.localRotation;
        playerState.posRoleInMiddle = PlayerManager.ins.posRoleInMiddle;
        playerState.iSumDistance = PlayerManager.ins.attrSumStraightDis;
        playerState.iSpeedUpCounterIndex = PlayerManager.ins.iNormalSpeedUpKey;
        
        playerState.iSectionSumDis = PlayerManager.ins.attrSectionSumDis;
        playerState.iStageMaxSpeed = PlayerManager.ins.iStageMaxSpeed;
    }
    void LoadPlayerState()
    {
        PlayerManager.ins.transform.localPosition = playerState.playerPos;
        PlayerManager.ins.transform.localRotation = playerState.playerRotation;
        PlayerManager.ins.posRoleInMiddle = playerState.posRoleInMiddle;
        PlayerManager.ins.attrSumStraightDis = playerState.iSumDistance;
        
        // The saved speed-up key is applied only when the new player has none, marked as -1;
        // otherwise the new key is kept and an error is logged.
        if (PlayerManager.ins.iNormalSpeedUpKey == -1)
        {
            PlayerManager.ins.iNormalSpeedUpKey = playerState.iSpeedUpCounterIndex;
        }
        else
        {
            dradevan.Tools.Debug.LogError("有可能多次启动SpeedUp函数");
        }
        
        PlayerManager.ins.attrSectionSumDis = playerState.iSectionSumDis;
        PlayerManager.ins.iStageMaxSpeed = playerState.iStageMaxSpeed;

        BasicBoss.Resume();
        
        PlayerManager.ins.AffordEquipArmor();
    }
}

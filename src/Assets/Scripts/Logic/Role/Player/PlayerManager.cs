/*
 * Sets up and holds the player runner's shared state: static tuning tables, speed, jump, buff,
 * energy and anger fields, timer handles, and the Unity lifecycle that builds the player. Awake
 * turns the inspector jump curve into per-section gravities. Start, when isLoadInGame is set,
 * registers the instance, swaps in the chosen form's armour model, and resets hearts, lateral
 * movement, colliders and buffs. It then branches on ConstValue.isReviveState: a revive resumes
 * sprinting under WuDi, a fresh start waits idle with input off and timers paused. The helpers at
 * the end restore lane, form speed and height between runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Road;

using dradevan.Tools;

public partial class PlayerManager : MonoBehaviour
{
    #region 公共 静态变量
    /// <summary>
    /// Assigned in Start only for copies with isLoadInGame set, so it refers to the most recently
    /// started in-game player; other copies leave it untouched.
    /// </summary>
    public static PlayerManager ins = null;

    /// <summary>
    /// Anger ceiling shared by all instances; StartWithArmor fills anger to this value.
    /// </summary>
    [HideInInspector] 
    public static float iMaxAnger = 20f;

    [HideInInspector]
    public static MoneyMinMax[] lstBurstMoney = null;
    [HideInInspector]
    public static SortedList<Enum_EnemyType, int> lstEnemyScore = new SortedList<Enum_EnemyType,int>();

    /// <summary>
    /// InitReviveState sets this to Primeval on every non-revive start; a revive leaves the value
    /// from the previous run in place.
    /// </summary>
    [HideInInspector]
    public static Enum_PlayerReviveType eReviveType;
    /// <summary>
    /// Static so it survives a reload for revive; InitReviveState fills it with the highest levels
    /// found across the role slots.
    /// </summary>
    [HideInInspector]
    public static PartRoleData bestRoleData;
    #endregion


    #region 任务面板

    /// <summary>
    /// On a fresh start Start overwrites this from ConstValue.isTeachModel; on a revive the field's
    /// current value is kept.
    /// </summary>
    [HideInInspector]
    public bool isTeachModel = false;

    bool isTeachModelBak = false;
    //说明：只有技能引导使用是只读属性
    public bool teachModel
    {
        // Returns the copy taken in Start, so later changes to isTeachModel do not alter what this
        // property reports.
        get { return isTeachModelBak; }
    }

    [HideInInspector]
    public bool isWaitForInput = false;
    /// <summary>
    /// Setting true slows the whole game to a 0.05 time scale while input is awaited; setting false
    /// restores a scale of 1.
    /// </summary>
    [HideInInspector]
    public bool waitForInput
    {
        get { return isWaitForInput; }
        set
        {
            isWaitForInput = value;
            if (isWaitForInput)
                GameRootBLL.SetTimeScale(0.05f);
            else
                GameRootBLL.SetTimeScale(1f);
        }
    }

    TeachInput teach = null;

    delegate bool CommonBoolCallback();
    

    #region CommonCount_0  一段时间后调用指定函数

    /// <summary>
    /// Hook slots for action events; CommandDown_Moving invokes CrouchStart_Callback right after a
    /// crouch starts. AddCommonBoolCallback fills a slot with the shared countdown wrapper.
    /// </summary>
    CommonBoolCallback LeftEnd_Callback;
    CommonBoolCallback RightEnd_Callback;
    CommonBoolCallback EnterSurface_Callback;
    CommonBoolCallback AttackEnd_Callback;
    CommonBoolCallback CrouchStart_Callback;

    //注册系统

    CommonBoolCallback CommonCount_Core = null;
    /// <summary>
    /// Number of wrapper calls still owed before CommonCount_Core actually runs; each registration
    /// adds one.
    /// </summary>
    int nCallbackCount = 0;

    /// <summary>
    /// Each call uses up one registration: above 1 it only decrements and returns false, and the
    /// last pending call runs the core. If the core returns false the count stays at 1, so the next
    /// call retries it; on true the core is cleared and true is returned. Example: registering the
    /// same core into LeftEnd_Callback and AttackEnd_Callback gives a count of 2; the first slot to
    /// fire drops it to 1, and the second runs the core.
    /// </summary>
    bool CommonCount_Callback()
    {
        if (CommonCount_Core == null)
            return false;

        if (nCallbackCount <= 0)
            return false;

        if (nCallbackCount > 1)
        {
            nCallbackCount--;
            return false;
        }
        else
        {
            if (CommonCount_Core())
            {
                nCallbackCount--;
                CommonCount_Core = null;
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    //调用
    void AddCommonBoolCallback(ref CommonBoolCallback aim, CommonBoolCallback beCalled)
    {
        // A null core changes nothing. A different core discards the old count, so only one core
        // is pending at a time, while the same core registered again adds one more call that must
        // happen before it runs. aim is passed by ref so the caller's own slot receives the
        // wrapper.
        if (beCalled == null)
            return;
        if (CommonCount_Core == null || CommonCount_Core != beCalled)
        {
            nCallbackCount = 0;
            CommonCount_Core = beCalled;
        }
        aim = new CommonBoolCallback(CommonCount_Callback);
        nCallbackCount += 1;
    }


    #endregion

    #endregion

    #region 战力值计算

    float fLastCombatTime = 0f;
    [HideInInspector]
    int iCombat = 0;
    public delegate void ShowCombat_delegate(int iCombat, bool isMax);
    public ShowCombat_delegate ShowCombat;


    #endregion

    #region 速度字段
    const float fSpeedAfterSpeedUp = 32f;
    private float fGraduallySpeed = 0f;

    /// <summary>
    /// Running speed for the normal speed state; ResetFormSpeed derives it from the form's
    /// base-speed attribute and EndAndChangeModel_qing resets it to fBaseSpeed.
    /// </summary>
    [HideInInspector]
    public float fNormalSpeed;
    /// <summary>
    /// Speed currently in effect; EndAndChangeModel_qing copies fNormalSpeed into it only while the
    /// speed state is normal.
    /// </summary>
    public float fRunSpeed_Cur = 4f;
    private float fPowerSpeed = 32f;
    public float fBaseSpeed = 15f;
    public float fRunSpeed_Huanjing = 10f;

    Enum_PlayerSpeedState eSpeedState = Enum_PlayerSpeedState.normal;

    #endregion

    #region 玩家显示参数

    /// <summary>
    /// Crouch length; CommandDown_Moving schedules CrouchEnd after this delay.
    /// </summary>
    public float fCrouchTime = 0.65f;
    /// <summary>
    /// Start multiplies this by fJumpHeightRate, the same factor it applies to Physics.gravity.
    /// </summary>
    public float fJumpForce = 300f;
    public float fJumpDownForce = 50f;
    public float fGravityRate = 2f;
    public bool bAddGravityAtHighPt = true;
    public bool bForceAtHighPt = false;
    public float fBackForceDieing = 1500f;
    public float fJumpHeightRate = 1f;

    #endregion

    #region 动画玩家 参数

    public ThePlayerAnimator playerAnimator;

    #endregion

    #region 世界参数

    public RoadNode currentRoadNode = null;
    PlayerInput playerInput = null;

    /// <summary>
    /// Reference position kept in step with the transform: Update_JieLi shifts both by the same
    /// offset, and ResetPlayerPos_V lifts its height together with the player.
    /// </summary>
    public Vector3 posRoleInMiddle;
    /// <summary>
    /// Lateral movement state; Start sets the lane offset limit fMaxDis to 2.55, and
    /// ResetPlayerPos_H places the left lane at +fMaxDis and the right lane at -fMaxDis.
    /// </summary>
    public HorizonMoveData moveHorizon;

    float fSumStraightDis;
    float fSectionSumEndless;

    /// <summary>
    /// Integer views of the float distance totals: the getter truncates (12.9 reads as 12), and the
    /// setter stores whole numbers.
    /// </summary>
    public int attrSumStraightDis
    {
        get { return (int)fSumStraightDis; }
        set { fSumStraightDis = value; }
    }

    public int attrSectionSumDis
    {
        get { return (int)fSectionSumEndless; }
        set { fSectionSumEndless = value; }
    }

    #endregion

    #region 教学模式

    Transform transJiYiXunLian;

    #endregion

    #region 玩家移动 参数

    Enum_PlayerMoveState eMoveState_ = Enum_PlayerMoveState.sprint;

    /// <summary>
    /// Every Command handler switches on this value to decide whether an input acts now, is
    /// buffered, moves without animation, or is refused.
    /// </summary>
    Enum_PlayerMoveState eMoveState
    {
        get { return eMoveState_; }
        set 
        { 
            eMoveState_ = value; 
        }
    }

    Enum_PlayerAnimatorState eAnimatorState_ = Enum_PlayerAnimatorState.sprint_qing;

    /// <summary>
    /// Mirrors the integer pushed to the animator parameter iAnimatorState; attackEnd also routes
    /// left and right input to the attacking handlers.
    /// </summary>
    Enum_PlayerAnimatorState eAnimatorState
    {
        get { return eAnimatorState_; }
        set
        {
            eAnimatorState_ = value;
        }
    }

    #endregion

    #region 玩家攻击 参数

    /// <summary>
    /// Set by CommandAttack_Moving; while true, up, down and attack input go to the _Attacking
    /// handlers.
    /// </summary>
    bool bAttack;
    Enum_AttackState eAttackState = Enum_AttackState.None;
    public float fAttackTimeScale = 0.05f;
    public float fAttackTime_Slowing = 0.1f;

    #endregion

    #region 玩家垂直躲避 参数

    /// <summary>
    /// 垂直方向的下蹲以及跳的参数
    /// </summary>
    public float fDownCenter = 0.7f;
    /// <summary>
    /// Value sent to the animator's iLegOnlyLayerState, which the attacking handlers change so the
    /// legs dodge while the attack continues.
    /// </summary>
    Enum_LegOnlyLayerState eLegState;

    #endregion

    #region 玩家转弯 参数
    [HideInInspector]
    string strDeadItemName = string.Empty;

    TurnData turnData;
    #endregion

    #region 玩家水平移动 参数

    /// <summary>
    /// 屏幕必须滑动到此值的像素以上，才算决策移动
    /// </summary>
    public int iPixel_Click = 3;
    public float fTime_MinMove = 0.08f;

    /// <summary>
    /// One-slot input buffers: the first swipe that arrives while a move or attack is running is
    /// kept, and later ones are dropped until an immediate action clears the slot.
    /// </summary>
    SwipeDir eSavedAnimatorCommond_moveEnd = SwipeDir.None;
    SwipeDir eSavedAnimatorCommond_attackEnd = SwipeDir.None;

    //坐标系横向移动速度
    public float fSpeedH = 10f;
    [HideInInspector]
    public bool isLoadInGame = true;
    [HideInInspector]
    public bool isLoadZhongjia = false;

    #endregion

    #region 玩家身体 

    GameObject[] bladeInHand;
    GameObject[] bladeOnBack;
    [HideInInspector]
    public GameObject[] locatePt;
    GameObject[] bladeCombine;

    private Enum_VerticalMoveState eLastVMove = Enum_VerticalMoveState.noMove;

    #endregion

    #region

    private MiniTimer crouchTimer = null;

    public float fVWatchContinous = 0.2f;

    /// <summary>
    /// Lane the player occupies; ResetPlayerPos_H sets it from the road node's revive lane.
    /// </summary>
    public Enum_PlayerCurrentRoad playerCurrentRoad = Enum_PlayerCurrentRoad.Middle;
    AttackManager attackManager;

    PlayerCamera playerCamera;
    public PlayerCamera attrPlayerCamera
    {
        get { return playerCamera; }
    }

    [HideInInspector]
    public PlayerView playerView;
    public Enum_PlayerAnimationName currentAnim = Enum_PlayerAnimationName.None;
    #endregion


    #region 死亡相关

    [HideInInspector]
    Enum_DeadReason enumDeadReason;
    //角色死亡有关
    private bool bDead;
    private Vector3 posDead = default(Vector3);

    public bool dead
    {
        get { return bDead; }
        set { bDead = value; }
    }

    #endregion

    #region 角色血量能量 公共参数

    /// <summary>
    /// Start sets iHeart to iMaxHeart after SetPlayerMaxHeart; ChangeHeart keeps it at 0 or above
    /// and triggers death when it reaches 0.
    /// </summary>
    public int iMaxHeart = 3;
    public int iHeart = 3;

    //角色的能量
    float iEnergy;
    
    #endregion

    #region 角色附加状态--护盾 复活无敌 护盾 双倍金币 磁铁


    /// <summary>
    /// Armour worn; ReduceEnergy keeps rescheduling itself only while this is true.
    /// </summary>
    bool bArmor = false;

    /// <summary>
    /// Set while an armour change is in progress and blocks a second UnEquipArmor;
    /// EndAndChangeModel_qing and EquipArmor_NSNS_End clear it.
    /// </summary>
    bool bArmoring = false;

    public bool armor
    {
        get { return bArmor; }
        set { bArmor = value; }
    }
    #endregion

    #region 战斗过程中会用到的参数 

    private float fCombatInterval_A = 10f;
    private float fCombatInterval_B = 10f;
    //战斗连击时开始数字变大效果
    private int iCombat_Show = 4;
    private int iCombat_Max = -1;
    #endregion

    #region 游戏中统计变量 

    public PlayerCount playerCount;
    #endregion

    #region 启动首次
    /// <summary>
    /// Lets OnEnable skip the first enable, which Unity delivers before Start.
    /// </summary>
    bool bStartFirst = true;
    #endregion

    #region 生命 行动值增加方式开关
    public PlayerBuff playerBuff;

    /// <summary>
    /// Grounded flag; a crouch is cancelled straight into a jump only when this is true, and the
    /// relay animation starts only when it is true.
    /// </summary>
    bool bOnSurface = true;
    float fTime_noVmove = -1f;
    float fTime_Action = 8f;
    #endregion
    #region 过地道
    public bool isChangeRoadAfterRevive = false;
    #endregion

    #region 游戏结束，音效管理

    private bool isWin;
    #endregion

    #region 重力水平加速，垂直不加速
    float fSpeedAfterSkill = 32f;
    #endregion

    #region 运镜效果参数
    //skill pcamerae
    public SkillCameraData scData;
    #endregion

    #region 角色大招中增加的速度 增加梯度值
    float fGradually_PowerUp = 0.6f;
    float fAccelerate_Gradually = 0f;
    #endregion

    #region 攻击大招 参数


    bool bCastSkill = false;

    #endregion
    #region 重生保护 参数

    bool bReviving = false;
    #endregion
    #region 角色使用技能 参数

    Transform transSkillShow;
    float fTimeStartSkill;
    float fTimeSkillDelay;
    #endregion

    #region 游戏按键输入,输入抽象化，以应对将来增加更多输入方式

    [HideInInspector]
    public Enum_PlayerInputTranslateType eInputTrans;
    ArrayList arrCommand;
    #endregion

    #region 游戏的艰难度模型，


    float fTimeDelay;
    bool bChangeV;
    float fTime_ActionCur;

    #endregion

    #region 玩家穿盔甲 参数

    public delegate void FloatChange(float val, float duration, int mode_0Zheng_1Cheng);
    public FloatChange OnNengLiangChange;

    public delegate void NumberChange( int val, int max, int mode_0Zheng_1Cheng);
    public NumberChange OnHeartChange;

    public delegate void GameOver(bool isWin);
    public GameOver OnGameOver;

    public delegate void HeroEquipArmor(bool b);
    public HeroEquipArmor OnHeroEquipArmor;

    public bool bForeverArmor = true;
    #endregion

    #region 穿戴护盾


    int nCountJieLi = 0;
    int nMaxJieLi = 2;
    bool bJinZhiJieLi = false;

    [HideInInspector]
    public bool bJieliProcessing = false;

    CommonBoolCallback Distance_CallBack;

    #endregion

    #region 玩家影子

    Transform transPlayerShadow;

    GameObject objPlayerShadow;

    Vector3 v3ShadowPosition;

    #endregion

    #region 各种光效

    Transform transEffectWuDi;
    Transform transEffectSpeedUp;
    Transform transEffectCiTie;
    Transform transEffectPowerUp;
    Transform transEffectChargeRunning;

    Transform transCiTieEffect;

    public delegate void funcBeginBuff(Enum_ItemSingleEffect eBuff);
    public funcBeginBuff BeginBuff;

    #endregion

    #region 减少能量

    float fSpeedRatio = 1f;
    int iSpeedUpCounterIndex = -1;
    /// <summary>
    /// TimeCounter handles; -1 means nothing is scheduled. iReduceEnergyKey is checked before
    /// scheduling so that only one drain chain runs.
    /// </summary>
    int iReduceEnergyKey = -1;
    int iKeyAutoAddAnger = -1;

    /// <summary>
    /// Drain step: with iMaxEnergy 120, 1 point every 0.5 gives a full bar 120 ticks, or 60
    /// seconds; ticks that ReduceEnergy skips add to that.
    /// </summary>
    float fSubEnergyDeltaTime = 0.5f;
    float iSubEnergyNum = 1f;

    #endregion

    #region NEW 怒气 增加

    //NEW 怒气 增加
    public bool isLockSpeed = false;

    [HideInInspector]
    public float iMaxEnergy = 120f;
    float iAngerValue = 0;
    public delegate void AngerChange(float num, float delta, bool showInfo, bool changeDirectly);
    public AngerChange OnAngerChange;

    Transform HJ_CoinCitie;

    float fAddAngerDeltaTime = 0.5f;
    float fAddAngerNum = 0.5f;

    float fAddSpeedDeltaTime;

    int iAddSpeedStep = 0;
    List<int> listAddSpeed = new List<int>();

    int iItemAddAnger;

    int iKillEnemyAddAnger;

    int iAngerItemAddEnergy;

    float fItemSpeedUpTime = 2.0f;
    float fItemWuDiTime = 5.0f;
    float fItemWuDiEndTime = 1f;
    float fItemDoubleEnergyTime = 5.0f;
    float fItemCiTieTime = 5.0f;
    float fStateTimeAfterBianShen = 1f;

    [HideInInspector]
    public int iStageMaxSpeed;

    [HideInInspector]
    public float fEndlessModelStartTime;

    [HideInInspector]
    public int iEndlessReviveTime;


    [HideInInspector]
    public float fTimeToLarge = 2f;
    [HideInInspector]
    public float fTimeToSmall = 1f;
    float fMaxLarger = 3f;
    float fBox_X_Start;
    float fBox_X_End = 4.6f;
    [HideInInspector]
    public float fBodyTimeCur = 0f;
    [HideInInspector]
    public bool bLargeProcess = false;
    [HideInInspector]
    public bool bSmallProcess = false;

    Vector3 vecBoxExtents = new Vector3(0f, 1.8f, 0.46f);

    BoxCollider boxLarger;

    float fTimeToChange = 4f;

    int iKeyEndLarger = -1;

    #endregion

    float fSkillBuff_Continous = -1f;

    #region 跳跃

    bool bItemJump = false;
    bool bItemHMove = false;

    /// <summary>
    /// Phases of the scripted jump; sections 1 to 4 correspond to the fTime/fSpeed pairs below.
    /// </summary>
    enum Enum_JumpSection
    {
        eNone = 0,
        eSection1 = 1,
        eSection2 = 2,
        eSection3 = 3,
        eSection4 = 4,
        eFalldownCostTime = 5,
        eLastFall = 6,
    }
    Enum_JumpSection eJumpSection = Enum_JumpSection.eNone;
    Enum_JumpSection eOldJumpSection = Enum_JumpSection.eNone;

    /// <summary>
    /// Jump curve: rise fFirstHeight in fTime1 and reach fSpeed1 at its end, then each later
    /// section ramps vertical speed linearly to its fSpeedN over fTimeN.
    /// </summary>
    public float fFirstHeight = 4.5f;
    public float fTime1 = 0.3f;
    public float fSpeed1 = 3f;
    public float fTime2 = 0.2f;
    public float fTime3 = 0.1f;
    public float fSpeed3 = -3f;
    public float fTime4 = 0.3f;
    public float fSpeed4 = -15f;
    public float fCrouchForce = 600f;

    /// <summary>
    /// Constant accelerations for sections 1 to 4, computed in Awake.
    /// </summary>
    float fGrav1;
    float fGrav2;
    public float fSpeed2;
    float fGrav3;
    float fGrav4;

    public GameObject objEffect_Benpao;

    float fDis_ItemJump = 20f;
    float fHeight_ItemJump = 9f;
    float fTime_ItemJump = 1.5f;
    float fSpeedH_ItemHMove = 50f;
    float fSpeed_ItemJump = 32f;

    float fForce_ItemJump;
    float fGrav_ItemJump;

    float fStartTime_fixed = -1f;

    float fTime_ChargeRunning = -1f;
    #endregion

    #region 场景的尽头节奏

    Transform transSceneEnd;
    Transform transZhuzi;
    Vector3 posZhuzi = default(Vector3);

    bool bTimeLimited;

    #endregion

    #region 处理胶囊中心体长度规则

    CapsuleCollider playerCollider;

    #endregion

    #region 按键静态生命区

    public float fCloseDoorDelay = 2f;
    public float fOpenDoorDelay = 3.5f;
    public float fUnequipDelay = 2f;

    int iKeyEquip = -1;
    float fJieLi_PreTime = 1.0f;
    float fJieLi_TimeScale = 0.2f;
    float fJieLi_CameraTime_StartJieLi = 1f;
    float fJieLi_CameraStop_AfterStart = 0.3f;
    float fJieLi_CameraTime_ForJiZhang = 0.5f;
    float fJieLi_CameraTime_EndJieLi = 1f;
    int iKeyUnEquip = -1;
    int iCrouchKey = -1;
    bool bAllowInput = true;

    #endregion

    #region 动画时间获得接口

    /// <summary>
    /// Start and IncompleteReset multiply this by fJumpHeightRate and write it to the global
    /// Physics.gravity, which affects every rigidbody in the scene.
    /// </summary>
    public Vector3 baseGravity = new Vector3(0f, -20f, 0f);
    [HideInInspector]
    public float fSpeedQTE = 16f;
    float fSpeedChargerunning = 32f;

    #endregion

    #region 效果时长接口

    /// <summary>
    /// Handles of buff timers; -1 means the buff timer is not running.
    /// </summary>
    [HideInInspector]
    public int iCiTieKey = -1;
    [HideInInspector]
    public int iSpeedUpKey = -1;
    [HideInInspector]
    public int iWuDiKey = -1;
    [HideInInspector]
    int iWuDiFirstEffectKey = -1;
    [HideInInspector]
    public int iDoubleEnergyKey = -1;
    [HideInInspector]
    public int iPowerUpKey = -1;
    [HideInInspector]
    public int iSkillBuffKey = -1;
    [HideInInspector]
    public int iChargeRunningKey = -1;
    [HideInInspector]
    public int iDoubleCoinKey = -1;
    [HideInInspector]
    public int iImReviveKey = -1;

    #endregion

    #region 音效处理

    bool bSoundJiao;

    #endregion

    #region 怪物触发能量消减

    bool bQTE_Process = false;

    #endregion

    #region 初始值计算

    public int iStunnedKey = -1;
    //只负责增加时间，不负责归0，HP
    float fTimeBeStunned = 10f;

    #endregion

    #region 角色气泡的插入

    Transform transDanMu_hudun;
    Transform transDanMu_jinbi;
    Transform transDanMu_nengliang;
    Transform transDanMu_xifu;

    Transform[] transDanMuRight4 =new Transform[4];
    #endregion

    #region 角色闪烁

    bool bFlicking;


    #endregion

    #region 角色全材质替换

    public List<GameObject> materials;

    #endregion

    #region 气泡动画的进入角色

    Transform transStunnedEffect;

    #endregion

    /// <summary>
    /// Inspector values must be final here, and each fTime must be non-zero. Covering fFirstHeight
    /// in fTime1 at constant acceleration needs an average speed h/t1 = (v0 + fSpeed1)/2, so the
    /// take-off speed v0 is 2h/t1 - fSpeed1. With the defaults 4.5, 0.3 and 3, v0 is 27 and fGrav1
    /// is (3 - 27)/0.3 = -80. fGrav4 is (-15 - -3)/0.3 = -40. playerCamera is also fetched here, so
    /// it exists before Start runs.
    /// </summary>
    void Awake()
    {
        playerCamera = base.transform.GetComponent<PlayerCamera>();
        float fStartSpeed = fFirstHeight / fTime1;
        fStartSpeed = fStartSpeed * 2f - fSpeed1;
        fGrav1 = (fSpeed1 - fStartSpeed) / fTime1;
        fGrav2 = (fSpeed2 - fSpeed1) / fTime2;
        fGrav3 = (fSpeed3 - fSpeed2) / fTime3;
        fGrav4 = (fSpeed4 - fSpeed3) / fTime4;
    }

    /// <summary>
    /// The first enable is skipped because Start does the setup; later enables replay the hero show
    /// animation only for copies not loaded into the game.
    /// </summary>
    void OnEnable()
    {
        if (bStartFirst)
        {
            bStartFirst = false;
        }
        else if (!isLoadInGame)
        {
            AnimatorHeroShow();
        }
    }

    void Start()
    {
        // Builds the model only when no animator was assigned; the 'qingjia' child supplies the
        // default animator.
        if (playerAnimator == null)
        {
            playerAnimator = base.transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
            if (isLoadInGame || isLoadZhongjia)
            {
                // EnumLength marks 'no form'. Otherwise any existing 'zhongjia' child is replaced
                // by the animator part of the form's prefab, scaled 1.2, and the prefab's material
                // list is copied before the temporary instance is destroyed.
                if (GodBLL.formType_NSNS != RoleData.NSNS_FormType.EnumLength)
                {
                    Transform transOldArmor = base.transform.FindChild("zhongjia");
                    if (transOldArmor != null)
                    {
                        Object.DestroyImmediate(transOldArmor.gameObject);
                    }
                    GameObject rolePrefab = Resources.Load("Prefabs/Hero/Role_" + GodBLL.formType_NSNS.ToString()) as GameObject;
                    GameObject roleObj = Object.Instantiate(rolePrefab, new Vector3(0f, 0f, 0f), Quaternion.identity) as GameObject;
                    GameObject armorObj = roleObj.transform.GetComponentInChildren<ThePlayerAnimator>().gameObject;
                    PlayerMaterial roleMaterial = roleObj.transform.GetComponent<PlayerMaterial>();
                    materials = new List<GameObject>();
                    for (int i = 0; i < roleMaterial.materials.Count; i++)
                    {
                        materials.Add(roleMaterial.materials[i]);
                    }
                    armorObj.name = "zhongjia";
                    armorObj.transform.parent = base.transform;
                    armorObj.transform.localPosition = Vector3.zero;
                    armorObj.transform.localRotation = Quaternion.identity;
                    armorObj.transform.localScale = new Vector3(1.2f, 1.2f, 1.2f);
                    Object.DestroyImmediate(roleObj);
                }
            }
            else
            {
                // Outside the game the material list comes from this object's own PlayerMaterial,
                // and stays empty if there is none.
                materials = new List<GameObject>();
                if (GetComponent<PlayerMaterial>() != null)
                {
                    List<GameObject> ownMaterials = GetComponent<PlayerMaterial>().materials;
                    for (int i = 0; i < ownMaterials.Count; i++)
                    {
                        materials.Add(ownMaterials[i]);
                    }
                }
            }

            // Relay-loaded copy: gets the PlayerJieLi tag, the armoured model and the ReadyToJieLi
            // pose.
            if (isLoadZhongjia)
            {
                if (playerCollider == null)
                {
                    playerCollider = GetComponent<CapsuleCollider>();
                }
                base.transform.tag = "PlayerJieLi";
                ChangePlayerModel(true);
                eMoveState = Enum_PlayerMoveState.sprint;
                eAnimatorState = Enum_PlayerAnimatorState.ReadyToJieLi;
                playerAnimator.Play("JieLi.ReadyToJieLi");
            }
            SetPlayerBorder(false);
        }

        if (isLoadInGame)
        {
            ins = this;
            if (base.transform.GetComponent<PlayerMaterial>() != null)
            {
                base.transform.GetComponent<PlayerMaterial>().enabled = false;
            }
            // A revive keeps bestRoleData and eReviveType from the previous run.
            if (!ConstValue.isReviveState)
            {
                InitReviveState();
            }

            SetPlayerMaxHeart();
            iHeart = iMaxHeart;
            if (OnHeartChange != null)
            {
                OnHeartChange(iHeart, iMaxHeart, 0);
            }

            if (playerInput == null)
            {
                playerInput = new PlayerInput();
                playerInput.Start();
            }

            InitSpeedVar();
            AdjustBaseData();
            SetFormBase_ByRoleAttr();
            iAddSpeedStep = 0;

            turnData = default(TurnData);
            turnData.bTurning = false;

            moveHorizon.eMoveState = Enum_HorizonMoveState.NoMove;
            moveHorizon.fSpeedH = fSpeedH;
            moveHorizon.fMaxDis = 2.55f;
            moveHorizon.fCurPos = 0f;
            moveHorizon.fCurAim = 0f;

            // Both the jump force and the global gravity scale by the same rate.
            fJumpForce *= fJumpHeightRate;
            Physics.gravity = baseGravity * fJumpHeightRate;

            if (playerCollider == null)
            {
                playerCollider = GetComponent<CapsuleCollider>();
            }
            if (boxLarger == null)
            {
                boxLarger = GetComponent<BoxCollider>();
            }
            if (boxLarger != null)
            {
                boxLarger.enabled = false;
            }
            if (scData == null)
            {
                scData = GetComponent<SkillCameraData>();
            }

            // Tagged blade objects must be collected before SheathBlade uses them.
            InitialGuadian();
            SheathBlade();

            if (bForeverArmor)
            {
                StartWithArmor();
            }
            else
            {
                ChangePlayerModel(false);
            }

            crouchTimer = new MiniTimer();
            arrCommand = new ArrayList();
            attackManager = new AttackManager();
            attackManager.Start();
            playerView = base.transform.FindChild("PlayerView").GetComponent<PlayerView>();

            playerBuff = default(PlayerBuff);
            playerBuff.bHudun = false;
            playerBuff.bSpeedUp = false;
            playerBuff.bDoubleEnergy = false;
            playerBuff.bCiTie = false;
            playerBuff.bImmunity_tmp = false;
            playerBuff.bImmunity_revive = false;
            playerBuff.bPowerUp = false;
            playerBuff.bSkillBuff = false;
            playerBuff.bChargeRunning = false;

            // The speed-up time count starts only on a fresh run; a revive does not restart it.
            if (!ConstValue.isReviveState)
            {
                StartSpeedUpTimeCount();
            }

            // Revive: resumes sprinting at once under the WuDi buff, keeping the current teach
            // mode.
            if (ConstValue.isReviveState)
            {
                isTeachModelBak = isTeachModel;
                if (isTeachModel)
                {
                    teach = base.transform.gameObject.AddComponent<TeachInput>();
                }
                eMoveState = Enum_PlayerMoveState.sprint;
                AnimatorSprint();
                Buff_DaoJuEffect(Enum_ItemSingleEffect.WuDi);
            }
            else
            {
                // Fresh run: input is disabled in both branches, the animator is set to idle, and
                // every TimeCounter timer is paused, so nothing advances until the run is started.
                isTeachModel = ConstValue.isTeachModel;
                isTeachModelBak = isTeachModel;
                if (isTeachModel)
                {
                    SetPlayerInput(false);
                    teach = base.transform.gameObject.AddComponent<TeachInput>();
                }
                else
                {
                    SetPlayerInput(false);
                }
                eAnimatorState = Enum_PlayerAnimatorState.idle;
                playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                if (ConstValue.isEndless)
                {
                    InitEndlessModel();
                }
                TimeCounter.PauseAllCounter();
            }

            if (GodBLL.ins != null && GodBLL.ins.anchorLT != null)
            {
                GodBLL.ins.anchorLT.DrawHeart();
            }
        }

        // These steps run for every copy; isReviveState is cleared last so that every branch above
        // reads the value set before the load.
        dead = false;
        CreateShadow();
        if (GodBLL.isForcePause && GameMainBLL.ins != null)
        {
            GameMainBLL.ins.PauseForced(false);
        }
        ConstValue.isReviveState = false;
    }
 
    public void Start_RoleRun()
    {
        // Resets the skill count and switches to sprinting at the normal speed state.
        GameMainBLL.iSkillCount = 0;

        eMoveState = Enum_PlayerMoveState.sprint;
        AnimatorSprint();
        ChangePlayerSpeedType(Enum_PlayerSpeedState.normal);
    }

    #region 开始有盔甲//NEW


    /// <summary>
    /// Fills energy but leaves anger at 0 and reports the armour as off while still loading the
    /// armoured model; it schedules no drain, and outside 答题模式 it logs an error.
    /// </summary>
    public void StartWithArmor_NoSkill()
    {
        if (ConstValue.attrStageMode != Enum_StageMode.答题模式)
        {
            dradevan.Tools.Debug.LogError("在非答题模式的情况下" + "，进入了能量永不减少，技能CD永不增加的状况");
        }
        iEnergy = iMaxEnergy;
        if (OnNengLiangChange != null)
        {
            OnNengLiangChange(iEnergy, iMaxEnergy, 0);
        }

        angerValue = 0;

        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(false);
        }

        ChangePlayerModel(true);
    }

    /// <summary>
    /// Fills energy and anger and loads the armoured model. StartCountAnger and AddAnger run only
    /// when OnHeroEquipArmor has a subscriber.
    /// </summary>
    public void StartWithArmor()
    {
        iEnergy = iMaxEnergy;
        if (OnNengLiangChange != null)
        {
            OnNengLiangChange(iEnergy, iMaxEnergy, 0);
        }

        angerValue = iMaxAnger;

        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(true);
            StartCountAnger();
            AddAnger(angerValue, false);
        }

        ChangePlayerModel(true);

        // A handle other than -1 means a drain chain is already scheduled, so this call logs
        // instead of starting a second one.
        if (iReduceEnergyKey == -1)
        {
            iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, ReduceEnergy, null, true);
        }
        else
        {
            dradevan.Tools.Debug.LogError("重复的能量豆减少");
        }
    }

    #endregion


    /// <summary>
    /// Applies the starting item chosen for endless mode; Start calls this after hearts and armour
    /// are set up.
    /// </summary>
    void InitEndlessModel()
    {
        switch (SelectStageRoot.ID_Endless)
        {
            case Enum_ItemID_Endless.None:
                break;
            //NEW 能量耗光，刷大招


            case Enum_ItemID_Endless.Change_FullSkill:

                StartWithArmor();

                break;
            //无敌jisu


            case Enum_ItemID_Endless.WuDi:

                Buff_DaoJuEffect(Enum_ItemSingleEffect.WuDi);

                break;

            //重盔甲，满速让生存难度增加

            case Enum_ItemID_Endless.Change_HeavyArmor:

                // Same as StartWithArmor except that anger starts at 0.
                iEnergy = iMaxEnergy;
                if (OnNengLiangChange != null)
                {
                    OnNengLiangChange(iEnergy, iMaxEnergy, 0);
                }
                angerValue = 0;
                if (OnHeroEquipArmor != null)
                {
                    OnHeroEquipArmor(true);
                    StartCountAnger();
                    AddAnger(angerValue, false);
                }

                ChangePlayerModel(true);

                if (iReduceEnergyKey == -1)
                {
                    iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, ReduceEnergy, null, true);
                }
                else
                {
                    dradevan.Tools.Debug.LogError("重复的能量豆减少");
                }
                break;

            case Enum_ItemID_Endless.Add_Hp1:
                // A negative hurt raises iHeart by one; Start filled it just before, so it ends at
                // iMaxHeart + 1. No OnHeartChange is raised because the computed loss is negative.
                ChangeHeart(-1);
                break;
            default:
                break;
        }

	}

    /// <summary>
    /// GodBLL.roleData must hold at least 6 slots. Level, weapon, camail and shoe levels become the
    /// maximum across slots 0 to 5, while iLevelMax and the three *Max caps come from slot 0 only.
    /// </summary>
    void InitReviveState()
    {
        eReviveType = Enum_PlayerReviveType.Primeval;

        #region 求最佳角色成分bestRoleData

        bestRoleData.iLevel = GodBLL.roleData[0].level;
        bestRoleData.iLevelMax =GodBLL.roleData[0].levelMax;
        bestRoleData.iLevelWeapon=GodBLL.roleData[0].levelWeapon;
        bestRoleData.iLevelCamail=GodBLL.roleData[0].levelCamail;
        bestRoleData.iLevelShoes=GodBLL.roleData[0].levelShoes;

        bestRoleData.iLevelWeaponMax = GodBLL.roleData[0].iLevelWeaponMax;
        bestRoleData.iLevelCamailMax = GodBLL.roleData[0].iLevelCamailMax;
        bestRoleData.iLevelShoesMax = GodBLL.roleData[0].iLevelShoesMax;

        for (int i = 1; i < 6; i++)
        {
            if (bestRoleData.iLevel < GodBLL.roleData[i].level)
                bestRoleData.iLevel = GodBLL.roleData[i].level;

            if (bestRoleData.iLevelWeapon < GodBLL.roleData[i].levelWeapon)
                bestRoleData.iLevelWeapon = GodBLL.roleData[i].levelWeapon;

            if (bestRoleData.iLevelCamail < GodBLL.roleData[i].levelCamail)
                bestRoleData.iLevelCamail = GodBLL.roleData[i].levelCamail;

            if (bestRoleData.iLevelShoes < GodBLL.roleData[i].levelShoes)
                bestRoleData.iLevelShoes = GodBLL.roleData[i].levelShoes;
        }

        #endregion

    }

    #region 调整基本速度

    public void SetNormalSpeed_ByRoad(float fSpeedByRoad)
    {
    }

    #endregion

    #region 动画初始化 ，贴图 护体

    /// <summary>
    /// FindGameObjectsWithTag searches the whole scene, so entries not under this player are set to
    /// null; the arrays keep those null slots and users must skip them.
    /// </summary>
    void InitialGuadian()
    {
        int i = 0;
        this.bladeInHand = GameObject.FindGameObjectsWithTag("bladeInHand");
        i = 0;
        while (i < this.bladeInHand.Length)
        {
            bool flag = !this.bladeInHand[i].transform.IsChildOf(base.transform);
            if (flag)
            {
                this.bladeInHand[i] = null;
            }
            i++;
        }
        this.bladeOnBack = GameObject.FindGameObjectsWithTag("bladeOnBack");

        #region 处理后背道具--不考虑如何放置子节点
        i = 0;
        for (i = 0; i < bladeOnBack.Length; i++)
        {
            if (!bladeOnBack[i].transform.IsChildOf(base.transform))
            {
                bladeOnBack[i] = null;
            }
        }
        #endregion


        bladeCombine = GameObject.FindGameObjectsWithTag("bladeCombine");
        i = 0;
        while (i < bladeCombine.Length)
        {
            if (!bladeCombine[i].transform.IsChildOf(base.transform))
            {
                bladeCombine[i] = null;
            }
            i++;
        }
    }

    #endregion

    /// <summary>
    /// Returns to a plain sprint: capsule length, input queue, attack state, vertical state and
    /// gravity. Position, hearts and buffs are left alone.
    /// </summary>
    private void IncompleteReset()
    {
        LongTheCapsule();
        ClearCommand();
        eMoveState = Enum_PlayerMoveState.sprint;
        bAttack = false;
        eAttackState = Enum_AttackState.None;
        AnimatorSprint();


        eLastVMove = Enum_VerticalMoveState.noMove;
        #region 重力水平加速，垂直不加速
        Physics.gravity = baseGravity * fJumpHeightRate;
        #endregion
        attackManager.Reset();
    }

    /// <summary>
    /// Defaults to the middle lane at offset 0, then applies the road node's revive lane, with left
    /// at +fMaxDis and right at -fMaxDis.
    /// </summary>
    private void ResetPlayerPos_H()
    {
		playerCurrentRoad = Enum_PlayerCurrentRoad.Middle;
        moveHorizon.fCurPos = 0;
        moveHorizon.eMoveState = Enum_HorizonMoveState.NoMove;
        if (currentRoadNode != null)
        {
            switch (currentRoadNode.enumPlayerRevive)
            {
                case Enum_PlayerCurrentRoad.Left:
                    moveHorizon.fCurPos = moveHorizon.fMaxDis;
                    playerCurrentRoad = Enum_PlayerCurrentRoad.Left;
                    break;
                case Enum_PlayerCurrentRoad.Right:
                    moveHorizon.fCurPos = -moveHorizon.fMaxDis;
                    playerCurrentRoad = Enum_PlayerCurrentRoad.Right;
                    break;
                default:
                    break;
            }
        }
    }

    private void ResetFormSpeed()
    {
        // No form chosen: the current speed is kept.
        if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
            return;

        int formID = (int)GodBLL.formType_NSNS;
        
        int baseSpeed = GodBLL.NSNS_formData[formID].level;
        int iBase = int.Parse(GodBLL.publicData.GetRoleAttr(GodBLL.formType_NSNS, PublicData.Enum_RoleAttrIndex.Speed_Base,0));
        float fAdd = GodBLL.publicData.GetData_ByRoleSpecial(GodBLL.formType_NSNS, PublicData.Enum_PlayerSpecial.Special_BaseSpeedAdd);
        // FloorToInt(x + 0.5) rounds the bonus to the nearest integer; with base 15 and bonus 2.6
        // the speed is 18, and fSpeedRatio is 18 / 15 = 1.2 against the default fBaseSpeed.
        fNormalSpeed = iBase + Mathf.FloorToInt(fAdd+0.5f);

        fSpeedRatio = (float)(fNormalSpeed / fBaseSpeed);

        // Switches the speed state away and back so that the normal state is entered again with
        // the new speed.
        if (eSpeedState == Enum_PlayerSpeedState.normal)
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
            ChangePlayerSpeedType(Enum_PlayerSpeedState.normal);
        }

    }

    /// <summary>
    /// Only ever raises the player: if the road ground is above the current height, both the
    /// transform and posRoleInMiddle are lifted to it, and a player above the ground is left as is.
    /// </summary>
    private void ResetPlayerPos_V()
    {
        if (currentRoadNode != null)
        {
            posRoleInMiddle.y = base.transform.position.y;
            if (currentRoadNode.transGround.position.y > posRoleInMiddle.y)
            {
                posRoleInMiddle.y = currentRoadNode.transGround.position.y;
                Vector3 localPosition = base.transform.position;
                localPosition.y = posRoleInMiddle.y;
                base.transform.position = localPosition;
            }
        }
    }
}

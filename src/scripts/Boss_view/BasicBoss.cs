/*
 * Base behaviour for a boss fight. A static ins points at the current boss, which stays a set
 * distance ahead of the player along the player's forward axis and shifts sideways between three
 * roads. ActiveBoss starts the entrance: it either runs the show camera with the game paused until
 * EndBossShow, or ends the entrance at once. The running skill is tracked by eCurSkillType and
 * nSkillIndex across four skill arrays. SufferHit lowers life and leads to BossHurt or BossDead,
 * both of which interrupt the current skill. Subclasses override the virtual hooks for effects,
 * animation and cars.
 */
using UnityEngine;
using dradevan.Item;

// Boss基类：单例、血量、出场、在玩家前方移动、技能调度、被击与死亡
public class BasicBoss : MonoBehaviour
{
    public static BasicBoss ins;                // 当前的Boss
    public static int g_nFrameCount = 0;        // 帧计数（读取招式数据时错开帧）
    public static bool bPause = false;          // Boss全部暂停

    public float fBossMaxLife = 100f;
    [HideInInspector]
    public float fBossLife;
    /// <summary>
    /// Set by BeginBossShow and cleared by BossDead. SufferHit and ActiveBoss check it.
    /// </summary>
    [HideInInspector]
    public bool bActive = false;                // 战斗中
    [HideInInspector]
    public bool bShowInStory = false;           // 只在剧情中展示

    public GameObject bossObject;               // Boss模型
    public GameObject effectBossMove;           // 移动特效
    public BossAnimator animatorManager;
    public BossAI myAI;
    public BossCamera bossShow;                 // 出场镜头
    public BossCamera bossDead;                 // 死亡镜头

    public FarStrikeSkill[] fsSkills;
    public FarNormalSkill[] fnSkills;
    public MeleeStrikeSkill[] msSkills;
    public MeleeNormalSkill[] mnSkills;
    [HideInInspector]
    public Enum_BossSkillType eCurSkillType;
    [HideInInspector]
    public int nSkillIndex = -1;                // 正在释放的技能，-1为没有

    public float fDis_Near = 1.5f;              // 近身时与玩家的距离
    public float fDis_Far = 15f;                // 平时与玩家的距离
    public float fSpeedV = 20f;                 // 默认前后移动速度
    public float fBeijiTime = 0.5f;             // 被击动画时长

    public MoveData moveData = new MoveData();
    /// <summary>
    /// Road chosen by Refresh_myAimRoad and used by HorizonMove_myAimRoad and InRoadState.
    /// </summary>
    private Enum_PlayerCurrentRoad myAimRoad = Enum_PlayerCurrentRoad.Middle;
    /// <summary>
    /// Seconds left of the hit animation. UpdateBossPosition counts it down and calls BeijiEnd when
    /// it runs out.
    /// </summary>
    private float fBeijiRemain = 0f;

    public class MoveData
    {
        public Vector3 posBossInMiddle;         // Boss所在路的中线位置
        public HorizonMoveData moveHorizon;     // 横向移动
        public float fCurDis;                   // 当前与玩家的距离
        public float fAimDis;                   // 目标距离
        public float fSpeedV;
    }

    #region 初始化
    public void UniqueBoss()
    {
        ins = this;
    }

    protected void Start()
    {
        // A BossCamera whose cameraName is "bossShow" or "bossDead" replaces the value set in the
        // inspector.
        BossCamera[] allBossCamera = GetComponents<BossCamera>();
        foreach (BossCamera bc in allBossCamera)
        {
            if (bc.cameraName == "bossShow")
            {
                bossShow = bc;
            }
            else if (bc.cameraName == "bossDead")
            {
                bossDead = bc;
            }
        }

        bActive = false;
        nSkillIndex = -1;
        moveData.moveHorizon.fCurPos = 0;
        moveData.moveHorizon.fCurAim = 0;
        // Starts centred and at the far distance.
        moveData.fCurDis = moveData.fAimDis = fDis_Far;

        // In story-only mode the model and entrance animation are shown without starting a fight.
        if (bShowInStory && bossObject != null)
        {
            bossObject.SetActive(true);
            ChangeAnimator(Enum_BossAnimatorState.bossShow);
        }
    }
    #endregion

    #region 状态
    public bool IsActive()
    {
        return bActive;
    }

    public static bool AliveAndActive()
    {
        return ins != null && ins.bActive && ins.fBossLife > 0;
    }

    public static void Pause()
    {
        bPause = true;
        // Besides the static flag that stops movement, the running skill is paused and later
        // resumed by Resume.
        if (ins != null && ins.GetCurSkill() != null)
        {
            ins.GetCurSkill().PauseSkill();
        }
    }

    public static void Resume()
    {
        bPause = false;
        if (ins != null && ins.GetCurSkill() != null)
        {
            ins.GetCurSkill().ResumeSkill();
        }
    }
    #endregion

    #region 出场
    // 玩家碰到Boss触发器
    public void ActiveBoss()
    {
        // Ignores a second trigger during a fight and any trigger after death.
        if (bActive || fBossLife <= 0)
        {
            return;
        }
        BeginBossShow();
    }

    public virtual void BeginBossShow()
    {
        bActive = true;
        bPause = false;
        if (bossObject != null)
        {
            bossObject.SetActive(true);
        }
        // 出现在玩家前方，面向玩家
        moveData.moveHorizon.fMaxDis = PlayerManager.ins.moveHorizon.fMaxDis;
        moveData.fCurDis = moveData.fAimDis = fDis_Far;
        moveData.fSpeedV = fSpeedV;
        UpdateBossPosition();

        DestroyCars();
        LoadEffect_chuchang();
        ChangeAnimator(Enum_BossAnimatorState.bossShow);

        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        ui.ShowHideBossBlood(true);
        ui.SetBossBlood(fBossLife, fBossMaxLife);
        ui.LoadBossName(GetComponent<ItemNode>().enemyType);
        GameMainBLL.ins.StartFightBossCounter();

        // Without its own show camera or a scene boss camera, the entrance ends at once and the
        // game is not paused.
        if (bossShow != null && GameMainBLL.ins.bossCamera != null)
        {
            bossShow.cameraObject = GameMainBLL.ins.bossCamera;
            bossShow.cameraObject.SetActive(true);
            bossShow.InitialPos(GameMainBLL.ins.mainCamera.transform.position, PlayerManager.ins.GetCameraAim());
            bossShow.InitialAim(transform.position, transform.rotation);
            bossShow.end = this.EndBossShow;
            bossShow.ActiveCamera();
            PlayerManager.ins.PauseGame_ForShow(Enum_PauseTypeForShow.BossShow);
        }
        else
        {
            EndBossShow();
        }
    }

    public virtual void EndBossShow()
    {
        // The resume happens only when the show camera was used, matching the pause in
        // BeginBossShow.
        if (bossShow != null && bossShow.cameraObject != null)
        {
            bossShow.cameraObject.SetActive(false);
            bossShow.cameraObject = null;
            bossShow.end = null;
            PlayerManager.ins.ResumeGame_ForShow(Enum_PauseTypeForShow.BossShow);
        }
        ChangeAnimator(Enum_BossAnimatorState.idle);
        // The AI is reset once the entrance has ended, whichever way it ended.
        myAI.IncompleteReset();
    }
    #endregion

    #region 移动
    // 每帧：跟在玩家前方，横向、前后移动到目标
    public void UpdateBossPosition()
    {
        // Nothing moves, and the hit timer does not run, while paused.
        if (bPause || PlayerManager.ins == null)
        {
            return;
        }
        Transform transPlayer = PlayerManager.ins.transform;
        float dt = Time.smoothDeltaTime;

        // MoveTowards steps at most speed × dt. From 15 toward 1.5 at speed 20 with dt 0.02, the
        // distance becomes 14.6. It lands exactly on the target, so the equality tests below work.
        moveData.fCurDis = Mathf.MoveTowards(moveData.fCurDis, moveData.fAimDis, moveData.fSpeedV * dt);
        HorizonMoveData h = moveData.moveHorizon;
        h.fCurPos = Mathf.MoveTowards(h.fCurPos, h.fCurAim, h.fSpeedH * dt);
        if (h.fCurPos == h.fCurAim)
        {
            h.eMoveState = Enum_HorizonMoveState.NoMove;
        }
        // Writes the changed copy back into moveData.
        moveData.moveHorizon = h;

        float y = transform.position.y;
        moveData.posBossInMiddle = PlayerManager.ins.posRoleInMiddle + transPlayer.forward * moveData.fCurDis;
        moveData.posBossInMiddle.y = y;
        // Keeps its own height. A positive fCurPos moves the boss toward the player's left,
        // matching GetBossRoad and HorizonMove_myAimRoad.
        transform.position = moveData.posBossInMiddle - transPlayer.right * h.fCurPos;
        // Turned 180° from the player's facing, so the boss faces the player.
        transform.rotation = transPlayer.rotation * Quaternion.AngleAxis(180f, Vector3.up);

        // 被击动画结束
        if (fBeijiRemain > 0)
        {
            fBeijiRemain -= dt;
            if (fBeijiRemain <= 0)
            {
                BeijiEnd();
            }
        }
    }

    // Boss所在的路
    public Enum_PlayerCurrentRoad GetBossRoad()
    {
        float fPos = moveData.moveHorizon.fCurPos;
        // With fMaxDis 3 the bounds are ±1.5. An offset of 2 is Left, -2 is Right and 1 is Middle.
        float fHalf = moveData.moveHorizon.fMaxDis / 2;
        if (fPos > fHalf)
        {
            return Enum_PlayerCurrentRoad.Left;
        }
        if (fPos < -fHalf)
        {
            return Enum_PlayerCurrentRoad.Right;
        }
        return Enum_PlayerCurrentRoad.Middle;
    }

    public void Refresh_myAimRoad(Enum_BossHorizonState eState)
    {
        // States not handled in the switch start from the player's road.
        Enum_PlayerCurrentRoad road = PlayerManager.ins.playerCurrentRoad;
        switch (eState)
        {
            case Enum_BossHorizonState.followBoss:
            case Enum_BossHorizonState.leftBoss:
            case Enum_BossHorizonState.rightBoss:
                road = GetBossRoad();
                break;
            case Enum_BossHorizonState.midRoad:
                road = Enum_PlayerCurrentRoad.Middle;
                break;
            case Enum_BossHorizonState.leftRoad:
                road = Enum_PlayerCurrentRoad.Left;
                break;
            case Enum_BossHorizonState.rightRoad:
                road = Enum_PlayerCurrentRoad.Right;
                break;
        }
        // leftPlayer and leftBoss step the road once with road--, and rightPlayer and rightBoss
        // with road++. No step is taken when the road is already Left or Right.
        if ((eState == Enum_BossHorizonState.leftPlayer || eState == Enum_BossHorizonState.leftBoss) && road != Enum_PlayerCurrentRoad.Left)
        {
            road--;
        }
        if ((eState == Enum_BossHorizonState.rightPlayer || eState == Enum_BossHorizonState.rightBoss) && road != Enum_PlayerCurrentRoad.Right)
        {
            road++;
        }
        myAimRoad = road;
    }

    // 横向移动到目标路
    public void HorizonMove_myAimRoad(float fHSpeed)
    {
        // Left aims at +fMaxDis, Right at -fMaxDis and Middle at 0.
        float fAim = 0;
        if (myAimRoad == Enum_PlayerCurrentRoad.Left)
        {
            fAim = moveData.moveHorizon.fMaxDis;
        }
        else if (myAimRoad == Enum_PlayerCurrentRoad.Right)
        {
            fAim = -moveData.moveHorizon.fMaxDis;
        }
        moveData.moveHorizon.fCurAim = fAim;
        moveData.moveHorizon.fSpeedH = fHSpeed;
        // When the aim equals the current offset, RightMoving is set. UpdateBossPosition changes
        // it to NoMove on its next run.
        moveData.moveHorizon.eMoveState = fAim > moveData.moveHorizon.fCurPos ? Enum_HorizonMoveState.LeftMoving : Enum_HorizonMoveState.RightMoving;
    }

    public bool InRoadState()
    {
        // True only when the sideways move has finished and the road it ended on is the chosen
        // one.
        return moveData.moveHorizon.fCurPos == moveData.moveHorizon.fCurAim && GetBossRoad() == myAimRoad;
    }

    // 前后移动到目标距离
    public void VerticalMove(float fVSpeed, Enum_BossDisState eAim)
    {
        moveData.fAimDis = eAim == Enum_BossDisState.near ? fDis_Near : fDis_Far;
        moveData.fSpeedV = fVSpeed;
    }

    public bool InDisState(Enum_BossDisState eState)
    {
        // Exact comparison works because MoveTowards ends exactly on the aim distance.
        return moveData.fCurDis == (eState == Enum_BossDisState.near ? fDis_Near : fDis_Far);
    }

    public void EffectBossMove(bool bShow)
    {
        effectBossMove.SetActive(bShow);
    }
    #endregion

    #region 技能
    public BossSkill[] GetSkillsByType(Enum_BossSkillType eType)
    {
        switch (eType)
        {
            case Enum_BossSkillType.farStrike:
                return fsSkills;
            case Enum_BossSkillType.farNormal:
                return fnSkills;
            case Enum_BossSkillType.meleeStrike:
                return msSkills;
            // Any type other than the first three returns the melee normal skills.
            default:
                return mnSkills;
        }
    }

    public BossSkill GetCurSkill()
    {
        // -1 means no skill is running.
        if (nSkillIndex < 0)
        {
            return null;
        }
        return GetSkillsByType(eCurSkillType)[nSkillIndex];
    }

    // 技能结束，回到待机
    public void SkillEnd()
    {
        // Marks the AI idle and restarts its shared cooldown after the skill.
        nSkillIndex = -1;
        ChangeAnimator(Enum_BossAnimatorState.idle);
        myAI.bIdle = true;
        myAI.ResetCommonCD();
    }

    private void InterruptCurSkill()
    {
        BossSkill skill = GetCurSkill();
        // The index is cleared before InterruptSkill runs, so GetCurSkill already returns null
        // during that call. The boss then returns to the far distance at default speed.
        nSkillIndex = -1;
        if (skill != null)
        {
            skill.InterruptSkill();
        }
        VerticalMove(fSpeedV, Enum_BossDisState.far);
    }
    #endregion

    #region 被击与死亡
    // 被玩家技能击中
    public void SufferHit(float fDamage)
    {
        // Hits are ignored during the entrance before activation, in story mode and after death.
        if (!bActive)
        {
            return;
        }
        // Life never drops below 0. With 30 life and 50 damage it becomes 0 and the boss dies.
        fBossLife = Mathf.Max(0, fBossLife - fDamage);
        GameMainBLL.ins.uiRootBLL.SetBossBlood(fBossLife, fBossMaxLife);
        if (fBossLife <= 0)
        {
            BossDead();
        }
        else
        {
            BossHurt();
        }
    }

    public virtual void BossHurt()
    {
        InterruptCurSkill();
        myAI.bIdle = false;
        ChangeAnimator(Enum_BossAnimatorState.attacked);
        // Starts the hit timer; UpdateBossPosition calls BeijiEnd when it expires.
        fBeijiRemain = fBeijiTime;
    }

    public virtual void BossDead()
    {
        InterruptCurSkill();
        // With bActive false, later hits and triggers are ignored. Clearing the hit timer stops
        // BeijiEnd from replacing the death animation.
        bActive = false;
        fBeijiRemain = 0;
        myAI.bIdle = false;
        ChangeAnimator(Enum_BossAnimatorState.dead);

        GameMainBLL.ins.uiRootBLL.ShowHideBossBlood(false);
        GameMainBLL.ins.StopFightBossCounter();
        ItemNode node = GetComponent<ItemNode>();
        node.isBossDead = true;
        // Reports the kill to the player by enemy type after the boss node is marked dead.
        PlayerManager.ins.KillEnemy_Callback(node.enemyType);
    }

    // 无尽模式玩家死亡：Boss回到待战
    public void InitBoss_ForEndless()
    {
        // Keeps current life and bActive, so the fight continues from where it was.
        InterruptCurSkill();
        fBeijiRemain = 0;
        ChangeAnimator(Enum_BossAnimatorState.idle);
        myAI.IncompleteReset();
    }

    // 被击动画结束
    public virtual void BeijiEnd()
    {
        ChangeAnimator(Enum_BossAnimatorState.idle);
        myAI.IncompleteReset();
    }
    #endregion

    #region 各Boss实现
    public virtual void DestroyCars() { }

    /// <summary>
    /// Casts the state to int. ChangeAnimator_DoAttack passes a raw number instead.
    /// </summary>
    public virtual void ChangeAnimator(Enum_BossAnimatorState eState)
    {
        animatorManager.ChangeAnimatorState((int)eState);
    }

    public virtual void ChangeAnimator_DoAttack(int iState)
    {
        animatorManager.ChangeAnimatorState(iState);
    }

    public virtual void LoadEffect_chuchang() { }

    public virtual void LoadEffect_Ultimate() { }

    public virtual void LoadText_Ultimate() { }
    #endregion
}

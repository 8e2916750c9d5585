/*
 * Runs the player's actions: the attack combo, lane changes across three roads, death and revive,
 * the skill cast and its showcase camera, turn geometry, collider resizing, and the handlers that
 * fire when an animation ends. Input arrives as delegates queued by AddCommand, and CommandUpdate
 * runs one of them per call. A swipe made while a move or attack is still running is stored in
 * eSavedAnimatorCommond_moveEnd or eSavedAnimatorCommond_attackEnd. The end handlers then turn it
 * back into a queued command. DoDead pauses the boss, the road delete counters, TimeCounter and
 * input, and DoRevive resumes the same systems in reverse.
 */
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;
using System.Collections.Generic;
using dradevan.Road;
using System;
using Debug = dradevan.Tools.Debug;

public partial class PlayerManager : MonoBehaviour
{
    #region 玩家动作函数
    /// <summary>
    /// Advances the combo one step: attack1 to attack2 to attack3 to attack4, then back to attack1.
    /// Each step saves the attack start position and draws the blade. AttackEnd calls this when the
    /// stored attack-end swipe is Attack. crouchAttack leaves the state unchanged, and attack5 or
    /// any other value only logs.
    /// </summary>
    public void ContinueAttack()
    {
        // This check only logs, so the combo below still advances when bAttack is false.
        if (!bAttack)
        {
            Debug.Log("卧槽，ContinueAttack里竟然不处于攻击状态");
        }

        switch (eAttackState)
        {
            case Enum_AttackState.attack1:
                eAttackState = Enum_AttackState.attack2;
                attackManager.SaveAttackStartPos();
                DrawBlade();
                break;
            case Enum_AttackState.attack2:
                eAttackState = Enum_AttackState.attack3;
                attackManager.SaveAttackStartPos();
                DrawBlade();
                break;
            case Enum_AttackState.attack3:
                eAttackState = Enum_AttackState.attack4;
                attackManager.SaveAttackStartPos();
                DrawBlade();
                break;
            case Enum_AttackState.attack4:
                // The combo wraps here, so a fifth chained attack plays attack1 again.
                eAttackState = Enum_AttackState.attack1;
                attackManager.SaveAttackStartPos();
                DrawBlade();
                break;
            case Enum_AttackState.crouchAttack:
                break;
            case Enum_AttackState.attack5:
                Debug.Log("卧槽，ContinueAttack里出现重大错误，attack5");
                break;
            default:
                Debug.Log("卧槽，ContinueAttack里出现重大错误");
                break;
        }
    }

    /// <summary>
    /// Picks a change kind from the current move state. Sprinting or moving right starts a left
    /// move at once, idle refuses, and a left move already in progress stores Left to replay when
    /// it ends. Any other move state logs and does nothing.
    /// </summary>
    private void CommandLeft_Huanjing()
    {
        Enum_PlayerStateChange eStateChange = Enum_PlayerStateChange.forbidden;
        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.right:
                eStateChange = Enum_PlayerStateChange.moveWithNoAction;
                break;
            case Enum_PlayerMoveState.idle:
                eStateChange = Enum_PlayerStateChange.forbidden;
                break;
            case Enum_PlayerMoveState.left:
                eStateChange = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (eStateChange)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                // Only the first buffered swipe is kept, and later ones are dropped until
                // DoLeftMove, DoRightMove or DoSavedAnimator_moveEnd resets it to None.
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                {
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Left;
                }
                return;
            case Enum_PlayerStateChange.moveWithNoAction:
                // CanLeftMove refuses on the leftmost lane and while turning on a T-shaped road
                // node, and the command is then dropped.
                if (!CanLeftMove())
                {
                    return;
                }
                DoLeftMove();
                // Setting left after the move means another left swipe during this move is
                // buffered instead of moving again.
                eMoveState = Enum_PlayerMoveState.left;
                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// Mirrors CommandLeft_Huanjing with the directions swapped. Sprinting or moving left starts a
    /// right move, idle refuses, and a right move already in progress stores Right.
    /// </summary>
    private void CommandRight_Huanjing()
    {
        Enum_PlayerStateChange eStateChange = Enum_PlayerStateChange.forbidden;
        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.left:
                eStateChange = Enum_PlayerStateChange.moveWithNoAction;
                break;
            case Enum_PlayerMoveState.idle:
                eStateChange = Enum_PlayerStateChange.forbidden;
                break;
            case Enum_PlayerMoveState.right:
                eStateChange = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (eStateChange)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                {
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Right;
                }
                return;
            case Enum_PlayerStateChange.moveWithNoAction:
                if (!CanRightMove())
                {
                    return;
                }
                DoRightMove();
                eMoveState = Enum_PlayerMoveState.right;
                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    //左移
    public void DoLeftMove()
    {
        // Counts the action, steps playerCurrentRoad one lane down and sets the horizontal mover's
        // target. The switch accepts only Left, with target fMaxDis, or Middle, with target 0. It
        // does not check bounds, so callers test CanLeftMove first.
        playerCount.AddPlayerActionTime(Enum_PlayerAction.MoveLeft);

        playerCurrentRoad--;
        moveHorizon.eMoveState = Enum_HorizonMoveState.LeftMoving;
        switch (playerCurrentRoad)
        {
            case Enum_PlayerCurrentRoad.Left:
                moveHorizon.fCurAim = moveHorizon.fMaxDis;
                break;
            case Enum_PlayerCurrentRoad.Middle:
                moveHorizon.fCurAim = 0f;
                break;
            case Enum_PlayerCurrentRoad.Right:
            default:
                Debug.Log("在CommondLeft中出现错误，无效的playerCurrentRoad");
                break;
        }
        // Clearing the buffer means a swipe stored before this move does not replay when it ends.
        eSavedAnimatorCommond_moveEnd = SwipeDir.None;
    }

    //右移
    public void DoRightMove()
    {
        // Mirror of DoLeftMove: steps playerCurrentRoad one lane up, with target -fMaxDis for
        // Right and 0 for Middle. Callers test CanRightMove first.
        playerCount.AddPlayerActionTime(Enum_PlayerAction.MoveRight);

        playerCurrentRoad++;
        moveHorizon.eMoveState = Enum_HorizonMoveState.RightMoving;
        switch (playerCurrentRoad)
        {
            case Enum_PlayerCurrentRoad.Right:
                moveHorizon.fCurAim = -moveHorizon.fMaxDis;
                break;
            case Enum_PlayerCurrentRoad.Middle:
                moveHorizon.fCurAim = 0f;
                break;
            case Enum_PlayerCurrentRoad.Left:
            default:
                Debug.Log("在CommondRight中出现错误，无效的playerCurrentRoad");
                break;
        }
        eSavedAnimatorCommond_moveEnd = SwipeDir.None;
    }

    //死亡
    public void DoDead()
    {
        // Immunity and a won game both cancel the death entirely, so nothing below runs.
        if (IsImmunity() || isWin)
        {
            return;
        }

        Debug.Log("进入DoDead函数，当前死亡状态bDead为" + bDead);

        // The rest runs only while bDead is false.
        if (bDead)
        {
            return;
        }

        // 死亡则不再接力
        if (bJieliProcessing)
        {
            bJieliProcessing = false;
            ConstTools.LogError("严重错误，在接力过程中死亡");
        }

        // The reported reason is the item's name when a collider item killed the player, otherwise
        // the name of the enumDeadReason value. It goes to the death analytics event together with
        // the armor, form, buff and time-limit flags.
        string strDeadReason = string.Empty;
        if (enumDeadReason == Enum_DeadReason.ColliderItem)
        {
            strDeadReason = strDeadItemName;
        }
        else
        {
            strDeadReason = enumDeadReason.ToString();
        }
        CountTools.UM_Event_HeroDead(bArmor, GodBLL.formType_NSNS.ToString(),GodBLL.GetChongkeLevel(), playerBuff.bSkillBuff, playerBuff.bSpeedUp, bTimeLimited, strDeadReason);

        int level = GodBLL.roleData[(int)GodBLL.roleType].level;
        int levelWeapon = GodBLL.roleData[(int)GodBLL.roleType].levelWeapon;
        int levelCamail = GodBLL.roleData[(int)GodBLL.roleType].levelCamail;
        int levelShoes = GodBLL.roleData[(int)GodBLL.roleType].levelShoes;

        // posDead is taken before any state changes.
        posDead = this.transform.position;

        dead = true;

        // 统计
        playerCount.PlayerDead();

        // Retagging hides the player from lookups by the "Player" tag, and DoRevive sets the tag
        // back.
        this.transform.tag = "PlayerDead";

        // A crouch runs on a TimeCounter entry keyed by iCrouchKey, and clearing it stops
        // CrouchEnd from firing after death.
        if (eMoveState == Enum_PlayerMoveState.crouch)
        {
            TimeCounter.ClearTimeData(iCrouchKey);
        }

        // Pending commands, buffs, end callbacks and special counters are cleared before input is
        // turned off, so nothing queued runs during the death sequence.
        ClearCommand();
        ClearBuffs();
        ClearCallback();
        ClearSpecialTimeCounter();
        SetPlayerInput(false);

        // 怪物全部Pause住
        BasicBoss.Pause();

        // ActionAfterDead is scheduled half a second later.
        TimeCounter.AddTimeData(0.5f, ActionAfterDead);

        // 暂停游戏
        GodBLL.gameState = Enum_GameState.Game_UI_Pause;

        StartCoroutine(GameOverEvent(false, 0f));

        eAnimatorState = Enum_PlayerAnimatorState.dead;
        playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);

        JumpSection4();

        // In endless mode, a boss that is still alive and active is re-initialised for endless
        // play.
        if (ConstValue.isEndless && BasicBoss.AliveAndActive())
        {
            BasicBoss.ins.InitBoss_ForEndless();
        }

        // The road delete counters and the selected TimeCounter entries pause here, and DoRevive
        // resumes both.
        RoadManager.ins.PauseAllDeleteCounter();
        TimeCounter.PauseSomeCounter();

        playerView.ActionAfterDead(false);

        SetPlayerBorder(false);
        SoundManager.PlaySoundBack(Enum_SoundBack.Back_Lost, false);

        HuaDongJinBi_CS.OnPlayerDead();
    }

    //复活
    public void DoRevive()
    {
        // bReviving stays true for the whole body and drops back to false only at the end.
        bReviving = true;
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_FenSiJieLi();
        SoundManager.PlaySoundBack(Enum_SoundBack.Back_City);

        playerCount.PlayerRevive();

        dead = false;
        eReviveType = Enum_PlayerReviveType.NoumenonRevive;

        if (null != objPlayerShadow)
        {
            objPlayerShadow.SetActive(true);
        }

        // Movement state, speed and vertical position are reset before the tag is restored and the
        // boss resumes.
        IncompleteReset();
        ResetFormSpeed();
        ResetPlayerPos_V();
        this.transform.tag = "Player";

        // 怪物继续移动
        BasicBoss.Resume();

        // The maximum is recomputed before the hearts are refilled to it, and listeners get the
        // new values with 0 as the third argument.
        SetPlayerMaxHeart();
        iHeart = iMaxHeart;

        if (null != OnHeartChange)
        {
            OnHeartChange(iHeart, iMaxHeart, 0);
        }

        SetPlayerInput(true);

        EffectManager.LoadEffect("Player_Revive", transform, Vector3.zero, Quaternion.identity);

        // The current road node and the next one both show their WuDi ground.
        currentRoadNode.ShowHideWuDiGround(true);
        currentRoadNode.ShowNextRoadWuDiGround();

        // Armor is restarted only when formType_NSNS is not EnumLength. In 答题模式 stage mode the
        // variant without the skill is used.
        if (GodBLL.formType_NSNS != RoleData.NSNS_FormType.EnumLength)
        {
            if (ConstValue.attrStageMode == Enum_StageMode.答题模式)
            {
                StartWithArmor_NoSkill();
            }
            else
            {
                StartWithArmor();
            }
        }

        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.normal, 0.5f);

        ActiveImmunityRevive();

        RoadManager.ins.ResumeAllDeleteCounter();
        TimeCounter.ResumeSomeCounter();

        bReviving = false;
    }

    //技能释放
    public void DoSkill()
    {
        // Records how long it took between fTimeStartSkill and the actual cast.
        fTimeSkillDelay = Time.time - fTimeStartSkill;

        int iRoleLevelWeapon = GetRoleLevelWeapon();

        #region 技能出现
        // The first effect is placed at the player and parented to the player's parent, so it does
        // not follow the player's own transform.
        Transform objSkillSwipe = EffectManager.LoadEffect(GetSkillPrebName());
        objSkillSwipe.position = this.transform.position;
        objSkillSwipe.parent = this.transform.parent;
        objSkillSwipe.position = this.transform.position;
        objSkillSwipe.rotation = this.transform.rotation;
        #endregion

        // Weapon levels 3 and 4 add one extra effect in another lane, and level 5 and above add
        // two, one on each side.
        if (iRoleLevelWeapon > 2 && iRoleLevelWeapon < 5)
        {
            // 3级，4级
            int direction = UnityEngine.Random.Range(0, 2);
            // In the middle lane Random.Range(0, 2) gives 0 or 1, and 0 becomes -1, so either side
            // is picked. The Left lane always gives -1 and the Right lane always gives 1.
            if (playerCurrentRoad == Enum_PlayerCurrentRoad.Middle)
            {
                if (direction != 1)
                {
                    direction = -1;
                }
            }
            else
            {
                if (playerCurrentRoad == Enum_PlayerCurrentRoad.Left)
                {
                    direction = -1;
                }
                else
                {
                    direction = 1;
                }
            }

            Transform objSkillSwipe4 = EffectManager.LoadEffect(GetSkillPrebName());
            objSkillSwipe4.position = this.transform.position;
            objSkillSwipe4.parent = this.transform.parent;
            objSkillSwipe4.position = this.transform.position;
            objSkillSwipe4.rotation = this.transform.rotation;
            // Translate works in local space. With direction -1 the offset is fMaxDis along local
            // +x, and with 1 it is fMaxDis along local -x.
            objSkillSwipe4.Translate(direction * Vector3.left * moveHorizon.fMaxDis);
        }
        else if (iRoleLevelWeapon >= 5)
        {
            Transform objSkillSwipe4 = EffectManager.LoadEffect(GetSkillPrebName());
            objSkillSwipe4.position = this.transform.position;
            objSkillSwipe4.parent = this.transform.parent;
            objSkillSwipe4.position = this.transform.position;
            objSkillSwipe4.rotation = this.transform.rotation;
            objSkillSwipe4.Translate(Vector3.left * moveHorizon.fMaxDis);

            Transform objSkillSwipe5 = EffectManager.LoadEffect(GetSkillPrebName());
            objSkillSwipe5.position = this.transform.position;
            objSkillSwipe5.parent = this.transform.parent;
            objSkillSwipe5.position = this.transform.position;
            objSkillSwipe5.rotation = this.transform.rotation;
            objSkillSwipe5.Translate(-Vector3.left * moveHorizon.fMaxDis);
        }

    }

    /// <summary>
    /// Adds the forward speed effect only when not already in the speedUp state. It then triggers
    /// the special skill, the mission hook, the global skill counter and the SkillBuff item effect.
    /// </summary>
    public void DoSkillShow()
    {
        if (Enum_PlayerSpeedState.speedUp != eSpeedState)
        {
            Transform transSpeedUp = EffectManager.LoadEffect("Eff_Role_fenlixiangqian1", transform);
            transSpeedUp.localPosition = Vector3.zero;
            transSpeedUp.localRotation = Quaternion.identity;
            transSpeedUp.localScale = Vector3.one;
        }

        ActiveSkillSpecial();
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_UseSkill();

        GameMainBLL.iSkillCount++;

        SetPlayerBorder(false);

        Buff_DaoJuEffect(Enum_ItemSingleEffect.SkillBuff);
    }

    public bool StartSkillCamera()
    {
        // 与之前所有的道具、buff平滑过渡，以免出现意外。
        AttackEnd_Callback = null;
        // Clearing every end callback stops a pending item or buff hook from consuming the
        // animation-end events during the show.
        LeftEnd_Callback = null;
        RightEnd_Callback = null;
        EnterSurface_Callback = null;
        CommonCount_Core = null;

        DrawBlade();
        // The show pause and the background volume drop are undone by EndSkillShow through
        // ResumeGame_ForShow and AddSoundBackVolume.
        PauseGame_ForShow(Enum_PauseTypeForShow.PlayerShow);
        SoundManager.SubSoundBackVolume();

        eAnimatorState = Enum_PlayerAnimatorState.skillShow;
        playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
        playerAnimator.Play("Skill");

        // EndSkillCamera destroys this object, and Unity's overloaded == then reports the field as
        // null, so the next show loads a fresh root.
        if (null == transSkillShow)
        {
            transSkillShow = EffectManager.LoadEffect(GodBLL.roleTypeInGame.ToString() + "_0_SkillRoot");

            transSkillShow.parent = this.transform;
            transSkillShow.localPosition = Vector3.zero;
            transSkillShow.localRotation = Quaternion.identity;
            transSkillShow.localScale = Vector3.one;
        }
        else
        {
            transSkillShow.gameObject.SetActive(true);
        }

        // The skill text is parented to the show root's child named "Camera".
        Transform transSkillText = EffectManager.LoadEffect(
            "SkillText_" + GodBLL.roleTypeInGame.ToString() + "_0", transSkillShow.FindChild("Camera").transform);
        transSkillText.localPosition = Vector3.zero;
        transSkillText.localRotation = Quaternion.identity;

        // The scene camera stays hidden until EndSkillCamera shows it again.
        GameRootBLL.ins.currentBLL.ShowHideCamera(false);

        return true;
    }

    public void EndSkillCamera()
    {
        Destroy(transSkillShow.gameObject);
        GameRootBLL.ins.currentBLL.ShowHideCamera(true);
    }

    public void EndSkillShow()
    {
        // Clears the temporary immunity and the cast flag. SetPlayerInput(true) still refuses in
        // teach model or while the player is enlarged.
        playerBuff.bImmunity_tmp = false;
        bCastSkill = false;

        IncompleteReset();
        SheathBlade();
        ResumeGame_ForShow(Enum_PauseTypeForShow.PlayerShow);

        SoundManager.AddSoundBackVolume();

        SetPlayerInput(true);
    }

    //获取prefab名
    private string GetSkillPrebName()
    {
        // Maps each of the four playable roles to its skill prefab, and any other role logs.
        switch (GodBLL.roleTypeInGame)
        {
            case RoleData.RoleType.HuoYanShen:
                return "ShuangYanZan";
            case RoleData.RoleType.GuangHuiShen:
                return "LeiGuangZhan";
            case RoleData.RoleType.TuoShen:
                return "YanTieSui";
            case RoleData.RoleType.ShuiShen:
                return "ChaoLiuPo";
            default:
                Debug.Log("奇怪的错误");
                return string.Empty;
        }
    }
    #endregion

    #region 一些判断函数
    public bool CanLeftMove()
    {
        // Both lane tests share one rule: no move past the outer lane, and no lane change while
        // turning on a T-shaped node. Turning on any other shape allows it.
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Left)
        {
            return false;
        }
        if (turnData.bTurning)
        {
            if (currentRoadNode.roadShape == Enum_RoadShape.TShape)
            {
                return false;
            }
        }
        return true;
    }
    public bool CanRightMove()
    {
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Right)
        {
            return false;
        }
        if (turnData.bTurning)
        {
            if (currentRoadNode.roadShape == Enum_RoadShape.TShape)
            {
                return false;
            }
        }
        return true;
    }

    #endregion

    #region 一些转弯函数
    /// <summary>
    /// Sets up the arc for a turn around the road node's circle centre. The distance still to go
    /// straight is the projection of the player-to-centre vector on forward. The radius is the
    /// length of their cross product, which is the perpendicular distance because forward is a unit
    /// vector. Example: forward (0,0,1) and offset (3,0,5) give 5 straight and a radius of 3.
    /// </summary>
    public void Turn(float angle)
    {
        turnData.bTurning = true;
        turnData.turnAngle = angle;
        Vector3 posPlayerCenter = this.posRoleInMiddle;	//player围绕转动的中心位置

        turnData.poCircleCenter = currentRoadNode.GetYuanXin().position;	//玩家转弯时的旋转中心位置
        Vector3 poCircle = turnData.poCircleCenter - posPlayerCenter;		//从玩家指向原点的向量
        poCircle.y = 0;														//减小误差

        turnData.straightRemained = Vector3.Dot(this.transform.forward, poCircle);				//玩家转弯前剩余的直行程
        // poStart uses the value before the clamp below, so a centre already behind the player
        // puts the start point behind as well.
        turnData.poStart = posPlayerCenter + this.transform.forward * turnData.straightRemained;//转弯的起点
        if (turnData.straightRemained < 0)
        {
            turnData.straightRemained = 0;	//减小误差
        }

        turnData.fRadius = Vector3.Magnitude(Vector3.Cross(this.transform.forward, poCircle));	//获取转弯半径
        turnData.angleAccumulated = 0;															//已累积转角设为0
        turnData.rotationStart = this.transform.localRotation;									//保存当前方向
    }

    public void TurnOver()
    {
    }

    ///转弯结束后，调整玩家位于路的中心。
    private void AdjustPositionAfterTurn()
    {
        // Without an adjust object on the current node, posRoleInMiddle is left unchanged.
        if (currentRoadNode == null || currentRoadNode.objPlayerPositionAdjust == null)
        {
            return;
        }

        // Yaw is rounded to whole degrees, so 89.6 counts as 90.
        int angle = Mathf.RoundToInt(transform.localEulerAngles.y);
        angle = Mathf.Abs(angle);

        Vector3 posInMiddle = posRoleInMiddle;
        Vector3 posPlayerCenter = Vector3.zero;
        switch (playerCurrentRoad)
        {
            case Enum_PlayerCurrentRoad.Left:
                posPlayerCenter = Vector3.left;
                break;
            case Enum_PlayerCurrentRoad.Middle:
                posPlayerCenter = Vector3.zero;
                break;
            case Enum_PlayerCurrentRoad.Right:
                posPlayerCenter = Vector3.right;
                break;
        }

        // At 90 or 270 degrees the road runs along x, so only z is snapped to the adjust object.
        // Every other angle, including 0 and 180, snaps x.
        if (90 == angle || 270 == angle)
        {
            posInMiddle.z = currentRoadNode.objPlayerPositionAdjust.transform.position.z;
        }
        else
        {
            posInMiddle.x = currentRoadNode.objPlayerPositionAdjust.transform.position.x;
        }

        posRoleInMiddle = posInMiddle;
     }

    #endregion

    #region 碰撞胶囊体

    /// <summary>
    /// Enabling is refused in teach model or while bLarger is set. Disabling always goes through,
    /// and bAllowInput records the value last applied.
    /// </summary>
    public void SetPlayerInput(bool enable)
    {
        if (isTeachModel && enable)
        {
            return;
        }
        if (playerBuff.bLarger && enable) //如果已经变大，不允许操作
        {
            return;
        }
        playerInput.SetPlayerInput(enable);
        bAllowInput = enable;
    }

    public bool GetPlayerInput()
    {
        return bAllowInput;
    }

    /// <summary>
    /// Lowers the centre by fDownCenter and shortens the height by twice that, so the bottom stays
    /// at 0.06. For example, with fDownCenter 0.3 the centre is 0.66, the height 1.2, and the
    /// bottom 0.66 - 0.6 = 0.06.
    /// </summary>
    public void ShortTheCapsule()
    {
        Vector3 curCenter = new Vector3(0f, 0.96f, 0f);
        playerCollider.center = curCenter + fDownCenter * Vector3.down;
        playerCollider.height = 1.8f - 2 * fDownCenter;
    }

    public void LongTheCapsule()
    {
        // Full height has centre y 0.96, so above 0.9 the capsule is treated as already long, and
        // this only logs.
        if (playerCollider.center.y > 0.9)
        {
            Debug.Log("一次意外的LongTheCapsule，当前已经是长胶囊时触发了");
        }
        Vector3 curCenter = new Vector3(0f, 0.96f, 0f);
        playerCollider.center = curCenter;
        playerCollider.height = 1.8f;
    }
    #endregion

    #region 玩家操作

    ///委托
    public delegate void CommandFunc();

    ///添加操作指令，只有玩家输入时才有用
    public void AddCommand(CommandFunc cmd)
    {
        // Commands run later in order of addition, one per CommandUpdate call.
        arrCommand.Add(cmd);
    }

    /// <summary>
    /// Takes the oldest command and removes it only after it runs, so commands it adds go behind
    /// the rest. Nothing runs while dead.
    /// </summary>
    private void CommandUpdate()
    {
        if (arrCommand.Count > 0 && !dead)
        {
            //玩家输入允许关闭的情况下如果不允许操作，则清空操作指令
            if (!bAllowInput && !isTeachModel)	
            { 
                // The whole queue is dropped rather than kept for later, unless in teach model.
                arrCommand.Clear();
                return;
            }
            CommandFunc cf = (CommandFunc)arrCommand[0];
            cf();
            arrCommand.RemoveAt(0);
        }
    }
    #endregion

    #region 处理被缓存的操作指令
    /// <summary>
    /// Replays the stored move-end swipe as a queued command and then clears it. While bDead is set
    /// it returns early and the swipe stays stored. Attack is not handled here and only logs.
    /// </summary>
    private void DoSavedAnimator_moveEnd()
    {
        if (bDead)
        {
            return;
        }

        if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
        {
            return;
        }

        switch (eSavedAnimatorCommond_moveEnd)
        {
            case SwipeDir.Up:
                AddCommand(new CommandFunc(CommandUp));
                break;
            case SwipeDir.Down:
                AddCommand(new CommandFunc(CommandDown));
                break;
            case SwipeDir.Left:
                AddCommand(new CommandFunc(CommandLeft));
                break;
            case SwipeDir.Right:
                AddCommand(new CommandFunc(CommandRight));
                break;
            case SwipeDir.None:
                break;
            default:
                Debug.Log("DoSavedAnimator_moveEnd中错误的命令……" + eSavedAnimatorCommond_moveEnd);
                break;
        }
        eSavedAnimatorCommond_moveEnd = SwipeDir.None;
    }
    /// <summary>
    /// Same as the move-end replay, but Attack is also accepted and queues CommandAttack.
    /// </summary>
    private void DoSavedAnimator_attackEnd()
    {
        if (bDead)
        {
            return;
        }

        if (eSavedAnimatorCommond_attackEnd == SwipeDir.None)
        {
            return;
        }

        switch (eSavedAnimatorCommond_attackEnd)
        {
            case SwipeDir.Up:
                AddCommand(new CommandFunc(CommandUp));
                break;
            case SwipeDir.Down:
                AddCommand(new CommandFunc(CommandDown));
                break;
            case SwipeDir.Left:
                AddCommand(new CommandFunc(CommandLeft));
                break;
            case SwipeDir.Right:
                AddCommand(new CommandFunc(CommandRight));
                break;
            case SwipeDir.Attack:
                AddCommand(new CommandFunc(CommandAttack));
                break;
            case SwipeDir.None:
                break;
            default:
                Debug.Log("DoSavedAnimator中错误的命令……" + eSavedAnimatorCommond_attackEnd);
                break;
        }
        eSavedAnimatorCommond_attackEnd = SwipeDir.None;
    }
    #endregion

    #region 动作结束

    private void LeftEnd()
    {
        if (bDead || isWin)
        {
            return;
        }

        // A callback that returns true takes over the end of the move, and no state changes below.
        if (LeftEnd_Callback != null && LeftEnd_Callback())
        {
            return;
        }

        // A lane change made during a crouch returns to the crouch state instead of sprinting.
        if (eAnimatorState == Enum_PlayerAnimatorState.crouchWalk ||
            eAnimatorState == Enum_PlayerAnimatorState.crouchJumping)
        {
            eMoveState = Enum_PlayerMoveState.crouch;
            DoSavedAnimator_moveEnd();
            return;
        }
        Vector3 velocity = rigidbody.velocity;
        // On the ground the move becomes a sprint, and the sprint animation is skipped while
        // attacking or in attackEnd so those keep playing. In the air only the leg layer switches
        // to jump during an attack.
        if (bOnSurface)
        {
            eMoveState = Enum_PlayerMoveState.sprint;
            if (!bAttack && eAnimatorState != Enum_PlayerAnimatorState.attackEnd)
            {
                AnimatorSprint();
            }
            eLegState = Enum_LegOnlyLayerState.idle;
            playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
        }
        else
        {
            eMoveState = Enum_PlayerMoveState.jumpDown;
            if (!bAttack)
            {
                eAnimatorState = Enum_PlayerAnimatorState.jumpDown;
                playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }
            else
            {
                eLegState = Enum_LegOnlyLayerState.jump;
                playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
            }
        }
        DoSavedAnimator_moveEnd();
    }

    /// <summary>
    /// Mirror of LeftEnd for the rightward move.
    /// </summary>
    private void RightEnd()
    {
        if (bDead || isWin)
        {
            return;
        }

        if (RightEnd_Callback != null && RightEnd_Callback())
        {
            return;
        }

        // 蹲立路过程中突然死亡，并且切路，则会出现该情况
        if (eAnimatorState == Enum_PlayerAnimatorState.crouchWalk ||
            eAnimatorState == Enum_PlayerAnimatorState.crouchJumping)
        {
            eMoveState = Enum_PlayerMoveState.crouch;
            DoSavedAnimator_moveEnd();
            return;
        }
        Vector3 velocity = rigidbody.velocity;
        if (bOnSurface)
        {
            eMoveState = Enum_PlayerMoveState.sprint;
            if (!bAttack && eAnimatorState != Enum_PlayerAnimatorState.attackEnd)
            {
                AnimatorSprint();
            }
            eLegState = Enum_LegOnlyLayerState.idle;
            playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
        }
        else
        {
            eMoveState = Enum_PlayerMoveState.jumpDown;
            if (!bAttack)
            {
                eAnimatorState = Enum_PlayerAnimatorState.jumpDown;
                playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }
            else
            {
                eLegState = Enum_LegOnlyLayerState.jump;
                playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
            }
        }
        DoSavedAnimator_moveEnd();
    }

    /// <summary>
    /// On the ground a jump ends as FloatEnd. In the air the player switches to falling, and
    /// fJumpDownForce is added on y unless bForceAtHighPt is set.
    /// </summary>
    public void JumpEnd()
    {
        if (bDead)
        {
            return;
        }
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }
        if (eMoveState == Enum_PlayerMoveState.crouch)
        {
            return;
        }
        if (dead)
        {
            return;
        }
        if (bOnSurface)
        {
            FloatEnd();
            return;
        }

        ///由于高起点则无需向下的作用力
        eMoveState = Enum_PlayerMoveState.jumpDown;
        if (!bForceAtHighPt)
        {
            rigidbody.AddForce(0f, fJumpDownForce, 0f);
        }

        if (!bAttack)
        {
            eAnimatorState = Enum_PlayerAnimatorState.jumpDown;
            if (playerAnimator != null)
            {
                playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }
        }

        DoSavedAnimator_moveEnd();
    }

    /// <summary>
    /// Has the List&lt;System.Object&gt; form used by TimeCounter callbacks, and ignores the
    /// argument. Unity's overloaded == makes the null check true for a destroyed object.
    /// </summary>
    private void CrouchEnd(List<System.Object> nothing)
    {
        if (this == null)
        {
            Debug.LogError("this == null，请通知程序员");
        }
        CrouchEnd();
    }

    /// <summary>
    /// Returns to sprint with the full capsule. An attack running at this point ends here, which is
    /// how crouchAttack finishes, because AttackEnd skips it.
    /// </summary>
    private void CrouchEnd()
    {
        if (dead)
        {
            return;
        }
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }
        eMoveState = Enum_PlayerMoveState.sprint;
        LongTheCapsule();
        if (!bAttack)
        {
            AnimatorSprint();
        }
        else
        {
            bAttack = false;
            AnimatorSprint();
        }
        DoSavedAnimator_moveEnd();
    }

    /// <summary>
    /// iCrouchKey of -1 means no crouch timer is running, and it is reset to -1 after clearing so
    /// the timer cannot end the crouch later.
    /// </summary>
    private void CrouchInterrupt()
    {
        if (iCrouchKey == -1)
        {
            Debug.LogError("已经脱离下滑状态了，却仍然触发了下滑的中断操作");
        }
        TimeCounter.ClearTimeData(iCrouchKey);
        iCrouchKey = -1;
    }

    /// <summary>
    /// Restores the sprint state, the full capsule and the idle leg layer, keeping the attack
    /// animation if one is running, then replays any buffered move swipe.
    /// </summary>
    private void FloatEnd()
    {
        if (dead)
        {
            return;
        }
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }

        eMoveState = Enum_PlayerMoveState.sprint;
        LongTheCapsule();
        if (!bAttack)
        {
            AnimatorSprint();
        }

        eLegState = Enum_LegOnlyLayerState.idle;
        playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);

        DoSavedAnimator_moveEnd();
    }

    /// <summary>
    /// Skips crouch attacks, which end through CrouchEnd, and a callback returning true takes over.
    /// Otherwise the blade is sheathed and the stored swipe decides the rest. None ends the attack
    /// and plays attackEnd on the ground, Attack chains the combo with bAttack still true, and any
    /// other swipe ends the attack and is queued.
    /// </summary>
    public void AttackEnd()
    {
        if (bDead)
        {
            return;
        }
        if (!bAttack)
        {
            return;
        }
        if (eAttackState == Enum_AttackState.crouchAttack)
        {
            return;
        }

        if (AttackEnd_Callback != null && AttackEnd_Callback())
        {
            return;
        }

        SheathBlade();
        if (eSavedAnimatorCommond_attackEnd == SwipeDir.None)
        {
            bAttack = false;
            switch (eMoveState)
            {
                case Enum_PlayerMoveState.sprint:
                case Enum_PlayerMoveState.left:
                case Enum_PlayerMoveState.right:
                    DrawBlade();
                    eAnimatorState = Enum_PlayerAnimatorState.attackEnd;
                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                    break;
                case Enum_PlayerMoveState.jump:
                case Enum_PlayerMoveState.jumpDown:
                    Debug.Log("AttackEnd中发现已起跳……" + eMoveState);
                    break;
                default:
                    Debug.Log("AttackEnd中错误的状态……" + eMoveState);
                    break;
            }
        }
        else if (eSavedAnimatorCommond_attackEnd == SwipeDir.Attack)
        {
            eSavedAnimatorCommond_attackEnd = SwipeDir.None;
            ContinueAttack();
        }
        else
        {
            bAttack = false;
            DoSavedAnimator_attackEnd();
        }
    }

    /// <summary>
    /// Outside an attack, the player goes back to sprint on the ground. A jump or any other state
    /// only logs.
    /// </summary>
    public void SheathEnd()
    {
        if (bDead)
        {
            return;
        }
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }
        SheathBlade();
        if (bAttack)
        {
            Debug.Log("SheathEnd中处于攻击状态……" + eMoveState);
            return;
        }
        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
                AnimatorSprint();
                break;
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                Debug.Log("SheathEnd中发现已起跳……" + eMoveState);
                break;
            default:
                Debug.Log("SheathEnd中错误的状态……" + eMoveState);
                break;
        }
    }

    public void HeroShowEnd()
    {
        AnimatorIdle();
    }
    #endregion

    #region 统计及游戏模式部分

    ///杀死了一个敌人，由BasicBoss调用
    public void KillEnemy_Callback(Enum_EnemyType enemyType)
    {
        //统计
        playerCount.KillEnemy(enemyType);

        //战境模式
        if (bArmor)
        {
            AddAnger(iKillEnemyAddAnger, true);
        }

        //无尽模式
        if (ConstValue.isEndless)
        {
            AddCombat();
            AddScore(enemyType);
        }
    }

    #endregion

    #region 接口

    ///清除玩家周边挡路的怪物、边兵……
    public void ClearZhangai(bool clearEnemy)
    {
        // Whether nearby enemies are cleared is passed through to playerView.Revive.
        playerView.Revive(clearEnemy);
    }

    ///播放玩家死亡动作后被调用
    public void ActionAfterDead(List<System.Object> nothing)
    {
        // DoDead schedules this half a second after death, and its only action is the null check.
        if (this == null)
        {
            Debug.LogError("this == null，请通知程序员");
        }
    }

    ///死亡后播放文字动画时屏蔽波次
    public void ActionAfterDead_noWave(List<System.Object> nothing)
    {
        if (this == null)
        {
            Debug.LogError("this == null，请通知程序员");
        }

        playerView.ActionAfterDead(false);
    }

    /// <summary>
    /// Loads the attack effect named by a role prefix, the attack number and "_1". For example,
    /// GuangHuiShen with 2 gives "guanghui2_1". Any role other than the first three uses the
    /// shuishen prefix, and nothing loads while not attacking.
    /// </summary>
    public void LoadAttackEffect(int iAttack)
    {
        if (!bAttack)
        {
            return;
        }

        Transform pAttack;

        if (GodBLL.roleTypeInGame == RoleData.RoleType.HuoYanShen)
        {
            pAttack = EffectManager.LoadEffect("huoshen" + iAttack + "_1", transform);
        }
        else if (GodBLL.roleTypeInGame == RoleData.RoleType.GuangHuiShen)
        {
            pAttack = EffectManager.LoadEffect("guanghui" + iAttack + "_1", transform);
        }
        else if (GodBLL.roleTypeInGame == RoleData.RoleType.TuoShen)
        {
            pAttack = EffectManager.LoadEffect("tuoshen" + iAttack + "_1", transform);
        }
        else
        {
            pAttack = EffectManager.LoadEffect("shuishen" + iAttack + "_1", transform);
        }

        pAttack.localPosition = Vector3.zero;
        pAttack.localRotation = Quaternion.LookRotation(Vector3.forward);
        pAttack.localScale = Vector3.one;
    }

    ///地面震动
    public void LoadDeadShockWaveEffect()
    {
        // The effect sits under the player's parent at the player's local position, raised to at
        // least 0.1 in y.
        Transform effDead = EffectManager.LoadEffect("DeadShockWave", transform.parent);
        Vector3 tranDeadPos = transform.localPosition;
        if (tranDeadPos.y <= 0.1f)
        {
            tranDeadPos.y = 0.1f;
        }
        effDead.localPosition = tranDeadPos;
        effDead.localRotation = Quaternion.identity;
    }
    #endregion

    #region 玩家生命

    public void BeHit(int HitHeart)
    {
        // Example: 3 hearts and a hit of 3 leave 0, which calls DoDead. DoDead returns without
        // dying when immune or after a win, so hearts can stay at or below 0.
        iHeart = iHeart - HitHeart;
        if ((iHeart <= 0))
        {
            DoDead();
        }
    }
    #endregion
}

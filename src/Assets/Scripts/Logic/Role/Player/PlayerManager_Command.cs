/*
 * Turns swipe and attack input into movement and attack state changes, and runs the relay
 * hand-over, the armour energy drain, heart loss and water death. Command entry points first remap
 * direction by eInputTrans, then route by view model and by attack state to a _Moving or
 * _Attacking handler. Each handler maps eMoveState to one outcome: act now, move the legs only,
 * buffer the swipe, move without animation, or refuse. Energy drains on a self-rescheduling
 * TimeCounter chain while armour is worn, and at zero the armour comes off after fUnequipDelay.
 */
using System.Collections.Generic;
using UnityEngine;
using ICSharpCode.SharpZipLib.Zip;
using dradevan.Tools;
using System.Collections;
using Debug = dradevan.Tools.Debug;

public partial class PlayerManager : MonoBehaviour {

    /// <summary>
    /// Once the relay distance ahead falls to fStartJieLiDis or below, the player is pushed back by
    /// the shortfall so it never gets closer. Example: start distance 10 and measured 8 moves both
    /// the transform and posRoleInMiddle 2 units backward.
    /// </summary>
    private bool Update_JieLi()
    {
        float dis = GameMainBLL.ins.CalcJieLiDis_OnForward();

        if (dis <= GameMainBLL.ins.fStartJieLiDis)
        {
            float move = GameMainBLL.ins.fStartJieLiDis - dis;
            transform.position -= move * transform.forward;
            posRoleInMiddle -= move * transform.forward;

            // The relay animation starts only on the ground, and the distance hook is dropped so
            // this check stops being used.
            if (bOnSurface)
            {
                Distance_CallBack = null;
                GameMainBLL.ins.Animator_JieLi();
            }
        }

        // Always false, so used as a CommonBoolCallback it never reports completion.
        return false;
    }


    //接力引发的表现，因为需要等到下坡后才能执行，所以这里进入队列执行
    public void JieLiEnd()
    {
        // The hand-over continues in a coroutine so that it starts on a later frame.
        StartCoroutine(EquipArmor_NSNS_Step4());
    }

    /// <summary>
    /// The effect starts at the player's local pose under the same parent, then is moved 0.8
    /// forward and 1.4 up along the player's world axes.
    /// </summary>
    public void LoadJieliEffect()
    {
        Transform effectTF = EffectManager.LoadEffect("Eff_Role_GiveMeFive", transform.parent);
        effectTF.localPosition = transform.localPosition;
        effectTF.localRotation = transform.localRotation;
        effectTF.position += transform.forward * 0.8f;
        effectTF.position += transform.up * 1.4f;
    }

    private IEnumerator EquipArmor_NSNS_Step4()
    {
        // Waits one frame before switching the active player.
        yield return 1;

        // With the defaults, the end step is scheduled after 0.2 × 1 = 0.2, and the camera returns
        // to normal over the same 0.2.
        TimeCounter.AddTimeData(fJieLi_TimeScale * fJieLi_CameraTime_EndJieLi, EquipArmor_NSNS_End, null);

        GameMainBLL.ins.ChangePlayerManager();
        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.normal, fJieLi_TimeScale * fJieLi_CameraTime_EndJieLi);
    }

    //附身技简化流程简直是玩笑，把当作正常的附身行为
    private void EquipArmor_NSNS_End(List<object> nothing)
    {
        // Finishes the relay: the armour guard is cleared, and temporary immunity ends one second
        // later through Invoke, so a CancelInvoke in ReduceEnergy before then also drops that
        // reset.
        bArmoring = false;
        Invoke("EndImmunityTmp", 1f);

        // Input comes back on and the time scale is restored to 1.
        SetPlayerInput(true);
        GameRootBLL.SetTimeScale(1f);


        //开始能量值的消耗

        if(iReduceEnergyKey == -1)
        {
            // Starts the drain chain only if none is scheduled, because two chains would each
            // remove energy every tick.
            iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, ReduceEnergy);
        }
        else
        {
            Debug.LogError("重复的能量豆减少");
        }

        // The event reports the current bArmor value rather than a fixed true.
        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(bArmor);
        }

        StartCountAnger();

        ResetFormSpeed();

        GameMainBLL.ins.PlayerJieli_End();

        GameMainBLL.ins.uiRootBLL.Resume_TimeGame_Curr();

        bJieliProcessing = false;


        //接力新手教程
        string keyTmp = Enum_PlayerPrefsKey.KeyTeachAfterJieli.ToString();
        // The PlayerPrefs key makes the post-relay tutorial appear only once per device.
        if (!PlayerPrefs.HasKey(keyTmp))
        {
            PlayerPrefs.SetInt(keyTmp, 1);
            GameMainBLL.ins.LoadTeachDialog(Enum_TeachDialogType.AfterJieli);
        }

        ActiveChongkeSpecial();
    }


    /// <summary>
    /// Shows the relay banner, then after 0.2 × 0.3 = 0.06 starts the second camera step, which
    /// lasts 0.2 × 0.5 = 0.1.
    /// </summary>
    private void JieliCameraStep2()
    {
        GameMainBLL.ins.uiRootBLL.ShowUIEffect_WithAnchor(Enum_Effect_DanMu_UI.Eff_DanMu_Jieli.ToString(), new Vector3(0f, 0, 0), new Vector3(1f, 1f, 1f));


        TimeCounter.AddTimeData(fJieLi_TimeScale * fJieLi_CameraStop_AfterStart, JieliCameraStep2_);
    }

    private void JieliCameraStep2_(List<object> nothing)
    {
        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.CCShow_secondStep, fJieLi_TimeScale * fJieLi_CameraTime_ForJiZhang);
    }

    private void EndImmunityTmp()
    {
        playerBuff.bImmunity_tmp = false;
    }

    /// <summary>
    /// Ignored after a win or while a change is already running. bArmoring stays set until
    /// EndAndChangeModel_qing runs after fUnequipDelay (2 by default), which blocks repeated calls.
    /// </summary>
    private void UnEquipArmor()
    {
        if (isWin || bArmoring)
        {
            return;
        }

        bArmoring = true;
        //处理附身技相关逻辑
        //附身技取消
        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(false);
        }

        //取消状态
        if (iKeyUnEquip == -1)
        {
            // iKeyUnEquip is -1 only when no model swap is pending; EndAndChangeModel_qing resets
            // it.
            iKeyUnEquip = TimeCounter.AddTimeData(fUnequipDelay, EndAndChangeModel_qing);
        }
        else
        {
            Debug.LogError("严重错误");
        }
        SetPlayerBorder(false);


        EffectManager.LoadEffect("Eff_Role_bianshen", GetGuadian_Heart(), new Vector3(0, -0.65f, 0), Quaternion.identity);
    }

    //什么时候执行，因为会延迟
    private void EndAndChangeModel_qing(List<object> nouse)
    {
        // Swaps to the light model, drops any attack pose back to the sprint animation, and resets
        // the speed to base with ratio 1. The running speed changes at once only in the normal
        // speed state.
        iKeyUnEquip = -1;
        bArmoring = false;


        ChangePlayerModel(false);

        //重置动画
        if (bAttack || eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
        {
            bAttack = false;
            eAnimatorState = Enum_PlayerAnimatorState.sprint_qing;
            playerAnimator.Play("sprint.sprint_qingjia");
        }

        fNormalSpeed = fBaseSpeed;
        fSpeedRatio = 1f;

        if (eSpeedState == Enum_PlayerSpeedState.normal)
        {
            fRunSpeed_Cur = fNormalSpeed;
        }
    }

    //能力减少定时
    private void ReduceEnergy(List<object> list)
    {
        // A destroyed MonoBehaviour compares equal to null in Unity, so a timer that fires after
        // destruction stops here.
        if (this == null)
        {
            Debug.LogError("this == null，请通知程序员");
            return;
        }

        if (iReduceEnergyKey == -1)
        {
            Debug.LogError("已重置？？非常奇怪");
        }
        else
        {
            // The handle is cleared first and set again only by the reschedule below, so -1
            // reliably means no tick is pending.
            iReduceEnergyKey = -1;
        }


        // The next tick is scheduled before the pause checks, so while armour is worn the chain
        // keeps running through death, skills, HuanJing and 答题模式 and drains nothing in those
        // cases. Without armour the chain ends here.
        if (bArmor)
        {
            iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, ReduceEnergy);
        }
        else
        {
            return;
        }

        if (dead)
        {
            return;
        }

        if (bCastSkill)
        {
            return;
        }

        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {
            return;
        }

        if (ConstValue.attrStageMode == Enum_StageMode.答题模式)
        {
            return;
        }

        float a = iSubEnergyNum;

        // Energy above the cap is clamped to the cap and nothing is subtracted that tick;
        // otherwise one step is removed and the result is floored at 0.
        if (iEnergy > iMaxEnergy)
        {
            iEnergy = iMaxEnergy;
        }
        else
        {
            iEnergy -= a;
        }

        if (iEnergy < 0)
        {
            iEnergy = 0;
        }

        if (OnNengLiangChange != null)
        {
            OnNengLiangChange(iEnergy, iMaxEnergy, 0);
        }
        if (0 >= iEnergy)
        {
            // CancelInvoke cancels every pending Invoke on this component, including a scheduled
            // EndImmunityTmp, before the armour is removed.
            CancelInvoke();
            UnEquipArmor();
        }
    }

    //角色落水死亡调用
    //角色从天上掉到无效区域
    public void FallIntoWater()
    {
        // The shadow hides at once. Death handling runs only if the player is not already dead,
        // while the effects and the water camera play in either case.
        Debug.Log("-----------落水死-------------");
        objPlayerShadow.SetActive(false);


        if (!bDead)
        {
            enumDeadReason = Enum_DeadReason.FallIntoWater;
            DecomposeRole();
            // A hurt of 100 exceeds any heart count used here, so hearts reach 0 and DoDead runs.
            ChangeHeart(100);
        }


        LoadEffect_FallIntoWater();

        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.fallInWater, 0.5f);
    }

    //9 落水死亡特效
    private void LoadEffect_FallIntoWater()
    {
        // The camera effect sits 8.5 units in front of the camera; the role effect sits at the
        // player's local position with its height forced to -0.5.
        Transform effectCamera = EffectManager.LoadEffect("Eff_Camera_DieInWater", playerCamera.cameraObject.transform);
        effectCamera.localPosition = new Vector3(0f, 0f, 8.5f);
        effectCamera.localRotation = Quaternion.identity;

        Transform effectRole = EffectManager.LoadEffect("Eff_Role_DieInWater", transform.parent);
        Vector3 posTmp = transform.localPosition;
        posTmp.y = -0.5f;
        effectRole.localPosition = posTmp;
        effectRole.localRotation = Quaternion.identity;

        SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_FallInWater);
    }

    //角色改变血量
    private bool ChangeHeart(int iHurt)
    {
        // Subtracts iHurt and floors the result at 0. The event fires only when hearts actually
        // fell, and passes the amount lost. Example: 2 hearts and a hurt of 100 give 0 hearts, the
        // event (0, iMaxHeart, 2), DoDead, and a return of false. A zero hurt, or any hurt that
        // leaves hearts above 0, returns true.
        if (iHurt != 0)
        {
            int iHeartBefore = iHeart;
            iHeart -= iHurt;
            if (iHeart < 0)
            {
                iHeart = 0;
            }
            int iHeartRemain = iHeartBefore - iHeart;
            if (OnHeartChange != null && iHeartRemain > 0)
            {
                OnHeartChange(iHeart, iMaxHeart, iHeartRemain);
            }

            if (iHeart <= 0)
            {
                DoDead();
                return false;
            }
        }
        return true;

    }

    //锁定动画，当前动画进入锁定阶段
    public void PlayAnimation(Enum_PlayerAnimationName name)
    {
        // Only records the name; a repeat of the current name is ignored.
        if (currentAnim == name) return;
        currentAnim = name;
    }




    // 上下左右调用
    public void CommandUp()
    {
        // Normal passes the direction through, AllReverse swaps up with down and left with right,
        // and AllRandom drops the input; the other three entry points follow the same scheme.
        switch (eInputTrans)
        {
            case Enum_PlayerInputTranslateType.Normal:
                CommandUp_();
                break;
            case Enum_PlayerInputTranslateType.AllReverse:
                CommandDown_();
                break;
            case Enum_PlayerInputTranslateType.AllRandom:
                break;
            default:
                Debug.LogError("未知的输入转化类型");
                break;
        }
    }

    public void CommandLeft()
    {
        switch (eInputTrans)
        {
            case Enum_PlayerInputTranslateType.Normal:
                CommandLeft_();
                break;
            case Enum_PlayerInputTranslateType.AllReverse:
                CommandRight_();
                break;
            case Enum_PlayerInputTranslateType.AllRandom:
                break;
            default:
                Debug.LogError("未知的输入转化类型");
                break;
        }
    }



    public void CommandRight()
    {
        switch (eInputTrans)
        {
            case Enum_PlayerInputTranslateType.Normal:
                CommandRight_();
                break;
            case Enum_PlayerInputTranslateType.AllReverse:
                CommandLeft_();
                break;
            case Enum_PlayerInputTranslateType.AllRandom:
                break;
            default:
                Debug.LogError("未知的输入转化类型");
                break;
        }
    }

    public void CommandDown()
    {
        switch (eInputTrans)
        {
            case Enum_PlayerInputTranslateType.Normal:
                CommandDown_();
                break;
            case Enum_PlayerInputTranslateType.AllReverse:
                CommandUp_();
                break;
            case Enum_PlayerInputTranslateType.AllRandom:
                break;
            default:
                Debug.LogError("未知的输入转化类型");
                break;
        }
    }


    //和CommandDown冲突了，换个名字
    public void CommandUp_()
    {
        // In HuanJing view up is ignored; otherwise the attack flag chooses the handler.
        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {

        }
        else if (bAttack)
        {
            CommandUp_Attacking();
        }
        else
        {
            CommandUp_Moving();
        }
    }

    /// <summary>
    /// Unlike up and down, left and right also treat the attackEnd animator state as attacking, so
    /// a dodge during the attack's finish goes to the legs-only path.
    /// </summary>
    public void CommandLeft_()
    {
        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {
            CommandLeft_Huanjing();
        }
        else if (bAttack || eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
        {
            CommandLeft_Attacking();
        }
        else
        {
            CommandLeft_Moving();
        }
    }

    public void CommandRight_()
    {
        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {
            CommandRight_Huanjing();
        }
        else if (bAttack || eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
        {
            CommandRight_Attacking();
        }
        else
        {
            CommandRight_Moving();
        }
    }

    /// <summary>
    /// In HuanJing view down is ignored.
    /// </summary>
    public void CommandDown_()
    {
        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {

        }
        else if (bAttack)
        {
            CommandDown_Attacking();
        }
        else
        {
            CommandDown_Moving();
        }
    }

    /// <summary>
    /// In HuanJing view attack is ignored.
    /// </summary>
    public void CommandAttack()
    {
        if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {

        }
        else if (bAttack)
        {
            CommandAttack_Attacking();
        }
        else
        {
            CommandAttack_Moving();
        }
    }

    //管理移动和攻击的函数

    public void CommandUp_Moving()
    {
        // Up from a sprint jumps at once. From a crouch on the ground the crouch is cut short and
        // the jump happens; a crouch in the air, a lane change or a fall buffers the swipe, and
        // during a jump it is refused.
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.crouch:
                if (bOnSurface)
                {
                    CrouchInterrupt();
                    dealEnum = Enum_PlayerStateChange.changeImmediately;
                }
                else
                {
                    dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                }
                break;
            case Enum_PlayerMoveState.idle:
                Debug.Log("不存在的动作状态");
                return;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.jump:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            // Buffers Up only if nothing is waiting already, so the first swipe wins.
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Up;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                // Clears the buffer, counts the jump, shortens the capsule, sheathes the blade if
                // an attack was finishing, then starts jump section 1 and plays the jump sound.
                eSavedAnimatorCommond_moveEnd = SwipeDir.None;
                eMoveState = Enum_PlayerMoveState.jump;
                playerCount.AddPlayerActionTime(Enum_PlayerAction.Jump);

                ShortTheCapsule();


                if (eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
                {
                    SheathBlade();
                }
                eAnimatorState = Enum_PlayerAnimatorState.jump;
                if (playerAnimator != null)
                {
                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }

                JumpSection1();

                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_RoleJump);

                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// From a sprint or a move to the right, the player moves left with the slide animation. A move
    /// already going left buffers the swipe, and in a crouch, jump or fall the player changes lane
    /// without a new animation.
    /// </summary>
    public void CommandLeft_Moving()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.right:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.idle:
                Debug.Log("不存在的动作状态");
                return;
            case Enum_PlayerMoveState.left:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.crouch:
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.moveWithNoAction;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Left;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                // CanLeftMove can refuse the move, in which case nothing changes.
                if (!CanLeftMove())
                {
                    return;
                }
                DoLeftMove();
                eMoveState = Enum_PlayerMoveState.left;
                // While the animator is in a jump or fall pose, it is not switched to the slide.
                if (eAnimatorState != Enum_PlayerAnimatorState.jump && eAnimatorState != Enum_PlayerAnimatorState.jumpDown)
                {
                    eAnimatorState = Enum_PlayerAnimatorState.crouchLeft;

                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }


                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_RoleSlide);
                return;
            case Enum_PlayerStateChange.moveWithNoAction:
                if (!CanLeftMove())
                {
                    return;
                }
                DoLeftMove();
                eMoveState = Enum_PlayerMoveState.left;

                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// Mirror of CommandLeft_Moving for the right lane.
    /// </summary>
    public void CommandRight_Moving()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.left:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.idle:
                Debug.Log("不存在的动作状态");
                return;
            case Enum_PlayerMoveState.right:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.crouch:
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.moveWithNoAction;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Right;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                if (!CanRightMove())
                {
                    return;
                }
                DoRightMove();
                eMoveState = Enum_PlayerMoveState.right;
                if (eAnimatorState != Enum_PlayerAnimatorState.jump && eAnimatorState != Enum_PlayerAnimatorState.jumpDown)
                {
                    eAnimatorState = Enum_PlayerAnimatorState.crouchRight;

                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }

                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_RoleSlide);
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

    /// <summary>
    /// Down from a sprint, a jump or a fall starts a crouch at once. A lane change buffers it, and
    /// a crouch already running refuses it.
    /// </summary>
    public void CommandDown_Moving()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.idle:
                Debug.Log("不存在的动作状态");
                return;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.crouch:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Down;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                eSavedAnimatorCommond_moveEnd = SwipeDir.None;
                eMoveState = Enum_PlayerMoveState.crouch;
                playerCount.AddPlayerActionTime(Enum_PlayerAction.Slide);

                ShortTheCapsule();
                // Jumps straight to the last jump section and pushes down with fCrouchForce (600
                // by default), so a crouch in the air pulls the player to the ground.
                JumpSection4();
                rigidbody.AddForce(Vector3.down * fCrouchForce);

                if (eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
                {
                    SheathBlade();
                }
                // The pose and sound depend on where the crouch began: a landing crouch if it came
                // from a jump or fall, a slide crouch otherwise.
                bool bFromJump = eAnimatorState == Enum_PlayerAnimatorState.jump || eAnimatorState == Enum_PlayerAnimatorState.jumpDown;
                if (bFromJump)
                {
                    eAnimatorState = Enum_PlayerAnimatorState.crouchJumping;
                }
                else
                {
                    eAnimatorState = Enum_PlayerAnimatorState.crouchWalk;
                }

                if (playerAnimator != null)
                {
                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }

                eLegState = Enum_LegOnlyLayerState.idle;
                playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);

                if (bFromJump)
                {
                    SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_RoleLuoDi);
                }
                else
                {
                    SoundManager.PlayerSoundEffect(Enum_SoundEffect.Sound_Eff_RoleXiaHua);
                }

                // The crouch ends after fCrouchTime (0.65 by default); the handle is kept in
                // iCrouchKey.
                iCrouchKey = TimeCounter.AddTimeData(fCrouchTime, CrouchEnd);


                if (CrouchStart_Callback != null)
                {
                    CrouchStart_Callback();
                }

                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }
    //还没有刀
    public void CommandAttack_Moving()
    {
        // An attack starts only from a plain sprint: it saves the start position and plays
        // attackBegin. Every other movement state refuses it.
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.idle:
                Debug.Log("不存在的动作状态");
                return;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
            case Enum_PlayerMoveState.crouch:
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Down;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                bAttack = true;
                eAttackState = Enum_AttackState.attack1;

                attackManager.SaveAttackStartPos();
                eAnimatorState = Enum_PlayerAnimatorState.attackBegin;

                if (playerAnimator != null)
                {
                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }

                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// Up during an attack from a sprint, or from a grounded crouch, records Up as the command to
    /// run when the attack ends and calls AttackEnd. A lane change, a fall or a crouch in the air
    /// buffers it, and idle or a jump refuses it.
    /// </summary>
    public void CommandUp_Attacking()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.crouch:
                if (bOnSurface)
                {
                    CrouchInterrupt();
                    dealEnum = Enum_PlayerStateChange.changeImmediately;
                }
                else
                {
                    dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                }
                break;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.idle:
            case Enum_PlayerMoveState.jump:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.changeImmediately:
                eSavedAnimatorCommond_attackEnd = SwipeDir.Up;
                AttackEnd();
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Up;
                return;
            case Enum_PlayerStateChange.actionOnlyLeg:
                rigidbody.AddForce(0, fJumpForce, 0);
                eSavedAnimatorCommond_moveEnd = SwipeDir.None;
                eMoveState = Enum_PlayerMoveState.jump;
                ShortTheCapsule();


                eLegState = Enum_LegOnlyLayerState.jump;
                if (playerAnimator != null)
                {
                    playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
                }

                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// During an attack, a sprint or a move to the right moves left with the leg layer only, so the
    /// attack animation carries on. A move already left or a crouch buffers the swipe, and a jump
    /// or fall moves without animation.
    /// </summary>
    public void CommandLeft_Attacking()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.right:
                dealEnum = Enum_PlayerStateChange.actionOnlyLeg;
                break;
            case Enum_PlayerMoveState.idle:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.crouch:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.moveWithNoAction;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Left;
                return;
            case Enum_PlayerStateChange.actionOnlyLeg:
                if (!CanLeftMove())
                {
                    return;
                }
                DoLeftMove();
                eMoveState = Enum_PlayerMoveState.left;



                // The leg layer keeps its jump pose if it has one.
                if (eLegState != Enum_LegOnlyLayerState.jump)
                {
                    eLegState = Enum_LegOnlyLayerState.left;
                    playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
                }



                return;
            case Enum_PlayerStateChange.moveWithNoAction:
                if (!CanLeftMove())
                {
                    return;
                }
                DoLeftMove();
                eMoveState = Enum_PlayerMoveState.left;
                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }

    /// <summary>
    /// Mirror of CommandLeft_Attacking for the right lane.
    /// </summary>
    public void CommandRight_Attacking()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.left:
                dealEnum = Enum_PlayerStateChange.actionOnlyLeg;
                break;
            case Enum_PlayerMoveState.idle:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            case Enum_PlayerMoveState.right:
            case Enum_PlayerMoveState.crouch:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.moveWithNoAction;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Right;
                return;
            case Enum_PlayerStateChange.actionOnlyLeg:
                if (!CanRightMove())
                {
                    return;
                }
                DoRightMove();
                eMoveState = Enum_PlayerMoveState.right;



                if (eLegState != Enum_LegOnlyLayerState.jump)
                {
                    eLegState = Enum_LegOnlyLayerState.right;
                    playerAnimator.SetInteger("iLegOnlyLayerState", (int)eLegState);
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

    /// <summary>
    /// Down during an attack from a sprint, jump or fall records Down for when the attack ends and
    /// calls AttackEnd. A lane change buffers it, and idle or a crouch refuses it.
    /// </summary>
    public void CommandDown_Attacking()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.jump:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.changeImmediately;
                break;
            case Enum_PlayerMoveState.idle:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
                dealEnum = Enum_PlayerStateChange.saveForwhile_moveEnd;
                break;
            case Enum_PlayerMoveState.crouch:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_moveEnd:
                if (eSavedAnimatorCommond_moveEnd == SwipeDir.None)
                    eSavedAnimatorCommond_moveEnd = SwipeDir.Down;
                return;
            case Enum_PlayerStateChange.changeImmediately:
                eSavedAnimatorCommond_attackEnd = SwipeDir.Down;
                AttackEnd();
                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }
    /// <summary>
    /// A second attack press is stored in the attack-end buffer only if that slot is empty, and
    /// only from sprint, idle or a fall; other states refuse it.
    /// </summary>
    public void CommandAttack_Attacking()
    {
        Enum_PlayerStateChange dealEnum = Enum_PlayerStateChange.forbidden;

        switch (eMoveState)
        {
            case Enum_PlayerMoveState.sprint:
            case Enum_PlayerMoveState.idle:
            case Enum_PlayerMoveState.jumpDown:
                dealEnum = Enum_PlayerStateChange.saveForwhile_attackEnd;
                break;
            case Enum_PlayerMoveState.left:
            case Enum_PlayerMoveState.right:
            case Enum_PlayerMoveState.crouch:
            case Enum_PlayerMoveState.jump:
                dealEnum = Enum_PlayerStateChange.forbidden;
                break;
            default:
                Debug.Log("不存在的动作状态");
                return;
        }

        switch (dealEnum)
        {
            case Enum_PlayerStateChange.forbidden:
                return;
            case Enum_PlayerStateChange.saveForwhile_attackEnd:
                if (eSavedAnimatorCommond_attackEnd == SwipeDir.None)
                    eSavedAnimatorCommond_attackEnd = SwipeDir.Attack;
                return;
            default:
                Debug.Log("不存在的动作改变类型");
                return;
        }
    }
}

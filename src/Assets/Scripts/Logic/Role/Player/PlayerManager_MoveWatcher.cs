/*
 * Drives the player's physical run each frame: it tracks ground contact, picks the run speed from
 * speed states and buffs, and plays the timed three-section jump in physics steps. It also moves
 * the player along straight track and quarter-circle turns, applies the sideways lane offset, and
 * runs the armor transformation and relay sequences through TimeCounter callbacks. Update calls
 * the frame handlers in a fixed order, and FixedUpdate advances the jump. The handlers share state
 * through the partial class's fields: eMoveState, eAnimatorState, eSpeedState, fRunSpeed_Cur,
 * posRoleInMiddle, turnData, moveHorizon and playerBuff. Pause and resume for shows must be called
 * in pairs, because resume recomputes the speed that pause sets to zero.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public partial class PlayerManager : MonoBehaviour
{
    //玩家碰撞地面，开始跑动行为
    private void OnCollisionEnter(Collision colli)
    {
        // Set before any early return, so that the skill-show case still records ground contact
        // that UpdateActionContinuous and the vertical watcher read.
        bOnSurface = true;

        // Touching ground forces the jump into its last section, so UpdateJump in FixedUpdate
        // stops rewriting vertical velocity.
        JumpSection4();

        //技能展示中
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }
        //增加在空中时候着地的处理
        if (eMoveState == Enum_PlayerMoveState.jump)
        {
            Debug.Log("OnCollisionEnter中发现eMoveState竟然还是" +eMoveState);
            FloatEnd();
        }
        else if (eMoveState == Enum_PlayerMoveState.jumpDown)
        {
            //跳下来后着地
            FloatEnd();
        }
        else
        {
            // && binds tighter than ||, so the else branch runs only when the animator is in
            // jumpDown and the move state is left or right; that is, the player landed during a
            // side move and goes straight back to sprinting.
            if (eAnimatorState != Enum_PlayerAnimatorState.jumpDown ||
                eMoveState != Enum_PlayerMoveState.left &&
                eMoveState != Enum_PlayerMoveState.right)
            {
                // On this branch, only a crouch on landing replays the saved end-of-move
                // animation; other states keep their current animation.
                if (eMoveState == Enum_PlayerMoveState.crouch)
                {
                    DoSavedAnimator_moveEnd();
                }
            }
            else
            {
                // Undoes the ShortTheCapsule done on leaving the ground in OnCollisionExit.
                LongTheCapsule();
                if (dead == false)
                    AnimatorSprint();
            }
        }

        // The callback is optional and is checked for null; it runs after all landing handling
        // above.
        if (EnterSurface_Callback != null)
        {
            if (EnterSurface_Callback())
            {
                return;
            }
        }
    }

    //发送碰撞结束,进行检测
    private void OnCollisionExit()
    {
        //游戏未初始化
        if (isLoadInGame == false)
            return;

        // Cleared before the skill-show guard, so ground state stays accurate even while that show
        // blocks the rest of this handler.
        bOnSurface = false;
        if (eAnimatorState == Enum_PlayerAnimatorState.skillShow)
        {
            Debug.LogError("在技能展示动作中，发生了意外操作");
            return;
        }
        // Only these ground-running animation states turn a loss of contact into a fall; other
        // states, such as attacks or jumps, keep their current handling.
        if (eAnimatorState == Enum_PlayerAnimatorState.moubing ||
            eAnimatorState == Enum_PlayerAnimatorState.sprint_qing ||
            eAnimatorState == Enum_PlayerAnimatorState.sprint_ShengDong ||
            eAnimatorState == Enum_PlayerAnimatorState.sprint_speedup ||
            eAnimatorState == Enum_PlayerAnimatorState.CCShow ||
            eAnimatorState == Enum_PlayerAnimatorState.crouchLeft ||
            eAnimatorState == Enum_PlayerAnimatorState.crouchRight
            )
        {
            //如果蹦床状态则不进行任何动作
            if (playerBuff.bLarger)
            {
                // While bLarger is set, losing contact is ignored entirely, so the player keeps
                // running instead of switching to the fall state.
                return;
            }
            JumpSection4();

            // The move state, the collider shape and the animator integer change together, so the
            // Animator and the movement logic agree that the player is falling.
            eMoveState = Enum_PlayerMoveState.jumpDown;
            ShortTheCapsule();
            eAnimatorState = Enum_PlayerAnimatorState.jumpDown;
            playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
        }
    }

    /// <summary>
    /// 改变速度形式，用这个方法
    /// </summary>
    /// <param name="eSpeed"></param> 移动状态
    public void ChangePlayerSpeedType(Enum_PlayerSpeedState eSpeed)
    {
        //如果是一样的，没必要重复修改。
        if (eSpeed == eSpeedState)
        {
            // Because of this early return, asking again for the current state does not reapply
            // its speed; a change in buffs while already in speedUp is not picked up by this call.
            Debug.Log("重复的移动状态" + eSpeed);
            return;
        }
        eSpeedState = eSpeed;
        switch (eSpeed)
        {
            case Enum_PlayerSpeedState.speedItemJump:
                // Each case writes fRunSpeed_Cur, which UpdateRolePosition multiplies by the frame
                // time to get the distance moved.
                fRunSpeed_Cur = fSpeed_ItemJump;
                break;
            case Enum_PlayerSpeedState.huanjing:
                fRunSpeed_Cur = fRunSpeed_Huanjing;
                break;
            case Enum_PlayerSpeedState.nomove:
                fRunSpeed_Cur = 0;
                break;
            case Enum_PlayerSpeedState.normal:
                fRunSpeed_Cur = fNormalSpeed;
                // The camera blends back from its speedup view over 0.5, but only if it is
                // currently in speedup; other camera states are left alone.
                if (playerCamera.eNormalState == Enum_NormalCameraState.speedup)
                {
                    playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.normal, 0.5f);
                }
                break;
            case Enum_PlayerSpeedState.speedUp:
                // Picks the highest speed among the active speed-up buffs; the double-speed factor
                // below is applied on top, and in this switch only this case applies it.
                SetSpeedType_SpeedUp();
                //如果是一般状态就切换为speedUP状态
                if (playerCamera.eNormalState == Enum_NormalCameraState.normal)
                {
                    playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.speedup, 0.5f);
                }
                if (GodBLL.ins.isDoubleSpeed)
                { 
                    fRunSpeed_Cur *= 2;
                }
      
                break;
            case Enum_PlayerSpeedState.speedDowning:
                //cur越小越慢

                fRunSpeed_Cur = fGraduallySpeed;
                // fRunSpeed_Cur is already set to fGraduallySpeed before these checks, so it keeps
                // that value even when a check logs and breaks.
                if (!playerBuff.bPowerUp)
                {
                    Debug.LogError("错误的进入了减速状态");
                    break;
                }
                if (fRunSpeed_Cur <= fNormalSpeed)
                {
                    Debug.LogError("错误的进入了减速状态");
                    break;
                }
                // Deceleration per second spreads the gap between power and normal speed over
                // fGradually_PowerUp; for example power 20, normal 12 and fGradually_PowerUp 4
                // give 2 per second, which UpdateRoleSpeed subtracts each frame.
                fAccelerate_Gradually = (fPowerSpeed - fNormalSpeed) / fGradually_PowerUp;
                break;
            case Enum_PlayerSpeedState.powerUp:
                fRunSpeed_Cur = fPowerSpeed;
                break;
            case Enum_PlayerSpeedState.processQTE:
                fRunSpeed_Cur = fSpeedQTE;
                break;
            default:
                break;
        }
    }

    //根据状态，为speedUp状态选择速度
    private void SetSpeedType_SpeedUp()
    {
        // Only logs; the code still runs with whatever flags are set.
        if (playerBuff.bSpeedUp == false && playerBuff.bSkillBuff == false &&
            playerBuff.bChargeRunning == false)
        {
            Debug.LogError("纳尼，这应该是在加速状态中啊！");
        }

        //取最高的速度
        float fspeedUp = -1;
        // The maximum starts at -1, so if none of the three flags is set, fRunSpeed_Cur ends at
        // -1. For example, bSpeedUp at 15 with bChargeRunning at 18 gives 18.
        if (playerBuff.bSpeedUp && fspeedUp < fSpeedAfterSpeedUp)
        {
            fspeedUp = fSpeedAfterSpeedUp;
        }
        if (playerBuff.bSkillBuff && fspeedUp < fSpeedAfterSkill)
        {
            fspeedUp = fSpeedAfterSkill;
        }
        if (playerBuff.bChargeRunning && fspeedUp < fSpeedChargerunning)
        {
            fspeedUp = fSpeedChargerunning;
        }
        fRunSpeed_Cur = fspeedUp;
    }

    /// <summary>
    /// 恢复玩家的速度speed
    /// </summary>
    public void RecoverPlayerSpeed()
    {
        //只有在QTE中才会出现
        if (eSpeedState == Enum_PlayerSpeedState.processQTE)
        {
            // Only logs; the buff priority below still runs and replaces the QTE speed.
            Debug.Log("这里应该是搞错了，快来查一查");
        }

        //如果是在buff中的话，返回相应的速度
        if (bItemJump)
        {
            // The chain runs in priority order: item jump, then full power-up, then speed-up
            // buffs, then power-up fading out, then the HuanJing view, then normal. The first
            // match wins.
            ChangePlayerSpeedType(Enum_PlayerSpeedState.speedItemJump);
        }
        else if (playerBuff.bPowerUp && playerBuff.bGradually == false)
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.powerUp);
        }
        else if (playerBuff.bSpeedUp || playerBuff.bSkillBuff || playerBuff.bChargeRunning)
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.speedUp);
        }
        else if (playerBuff.bPowerUp && playerBuff.bGradually == true)
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.speedDowning);
        }
        else if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing)
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.huanjing);
        }
        else
        {
            ChangePlayerSpeedType(Enum_PlayerSpeedState.normal);
        }
    }

    //从角色行为返回时暂停游戏
    public void PauseGame_ForShow(Enum_PauseTypeForShow eType)
    {
        // Must be matched by ResumeGame_ForShow with the same eType, which undoes each step here,
        // including the shadow, the timers, the game state, the boss or the input, the speed and
        // the UI flag.
        ShowHideShadow(false);
        //暂停计时器
        TimeCounter.PauseSomeCounter();
        //各种游戏标记
        GodBLL.gameState = Enum_GameState.Game_Action_Pause;
        // For a boss show the boss keeps acting and only player input is cut; for any other show
        // the boss is paused and input is left as it is.
        if (eType != Enum_PauseTypeForShow.BossShow)
        {
            BasicBoss.Pause();
        }
        else
        {
            SetPlayerInput(false);
        }
        // Setting the speed to nomove also sets eSpeedState, so the resume below must go through
        // RecoverPlayerSpeed to pick a real state again.
        ins.ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
        ConstValue.isHideUI = true;
    }

    public void ResumeGame_ForShow(Enum_PauseTypeForShow eType)
    {
        ShowHideShadow(true);
        //重开暂停的计时器计时器
        TimeCounter.ResumeSomeCounter();
        GodBLL.gameState = Enum_GameState.Game_Running;
        if (eType != Enum_PauseTypeForShow.BossShow)
        {
            BasicBoss.Resume();
        }
        else
        {
            SetPlayerInput(true);
        }
        // Recomputes the speed from the current buffs instead of restoring the value from before
        // the pause, because buffs may have changed during the show.
        ins.RecoverPlayerSpeed();
        ConstValue.isHideUI = false;
    }

    /*************************************************
    *主函数用于更新输入
    *************************************************/
    private void Update()
    {
        //游戏未初始化
        if (isLoadInGame == false)
            return;

        //输入控制(有可能依赖游戏状态）
        playerInput.Update();

        // Input is read above even when the time scale is zero, so pause menus still get input,
        // but no movement or state logic runs while time is stopped.
        if (Time.timeScale == 0)
            return;

        // The order matters: the watchers and commands update state before UpdateRolePosition
        // moves the player with the resulting speed, and the visual updates run after the move.
        UpdateWatcher();          //普通监听，
        CommandUpdate();            //控制移动指令的接收方法，
        UpdateRolePosition();           //处理玩家各种形的位置
        UpdateLarger();         //变大处理
        UpdateMeterial();       //角色材质处理
        UpdateActionContinuous();           //角色持续行为
    }

    /// <summary>
    /// 一般常规性的监听才会放入这个定时器里
    /// </summary>
    private void UpdateWatcher()
    {
        UpdateVerticalWatcher();
    }

    /// <summary>
    /// Runs from FixedUpdate, so fTimeDelay counts fixed physics steps. Each section waits its time
    /// and then writes the next section's starting vertical speed into the rigidbody.
    /// </summary>
    private void UpdateJump()
    {
        //这里保证进入下一个区段的时候才算是一次区段的结束  
        if (eJumpSection != eOldJumpSection)
        {
            // When something outside this method changes the section, the timer restarts from zero
            // on that step and does not count the step.
            eOldJumpSection = eJumpSection;
            fTimeDelay = 0;
        }
        else
        {
            fTimeDelay += Time.fixedDeltaTime;
        }

        switch (eJumpSection)
        {
            case Enum_JumpSection.eSection1:
                // The small tolerance lets a section end on the step where the accumulated
                // fixedDeltaTime is meant to reach fTime1, even if rounding leaves it slightly
                // under.
                if (fTimeDelay > fTime1 - 0.00001f)
                {
                    // fTime2/0.02 counts 0.02-second steps in section 2, and half of one step's
                    // speed change is added. For example, fSpeed1 10, fSpeed2 4 and fTime2 0.3
                    // give 15 steps and a change of 0.4 per step, so the speed is 10 + 0.2 = 10.2.
                    float fSpeedY = fSpeed1 + 
                        (fSpeed1 - fSpeed2) / (fTime2 / 0.02f) / 2;
                    Vector3 vSpeed = rigidbody.velocity;
                    vSpeed.y = fSpeedY;
                    rigidbody.velocity = vSpeed;
                    JumpSection2(null);
                    eJumpSection = Enum_JumpSection.eSection2;
                    eOldJumpSection = eJumpSection;
                    fTimeDelay = 0;
                }
                break;
            case Enum_JumpSection.eSection2:
                if (fTimeDelay > fTime2 - 0.00001f)
                {
                    float fSpeedY = fSpeed2 + 
                        (fSpeed2 - fSpeed3) / (fTime3 / 0.02f) / 2;
                    Vector3 vSpeed = rigidbody.velocity;
                    vSpeed.y = fSpeedY;
                    rigidbody.velocity = vSpeed;
                    eJumpSection = Enum_JumpSection.eSection3;
                    eOldJumpSection = eJumpSection;
                    fTimeDelay = 0;
                    JumpSection3(null);
                }
                break;
            case Enum_JumpSection.eSection3:
                if (fTimeDelay > fTime3 - 0.00001f)
                {
                    // The last section sets fSpeed3 exactly, with no half-step offset, because no
                    // later section follows.
                    float fSpeedY = fSpeed3;
                    Vector3 vSpeed = rigidbody.velocity;
                    vSpeed.y = fSpeedY;
                    rigidbody.velocity = vSpeed;
                    eJumpSection = Enum_JumpSection.eSection4;
                    eOldJumpSection = eJumpSection;
                    fTimeDelay = 0;
                    JumpSection4((List<object>)null);
                }
                break;
            default:
                break;
        }
    }

    //检测竖直方向上的运动
    private void UpdateVerticalWatcher()
    {
        Vector3 vSpeed = rigidbody.velocity;
        Enum_VerticalMoveState eVMove = Enum_VerticalMoveState.noMove;

        // Vertical speeds within 0.001 of zero count as no vertical movement, so tiny physics
        // jitter is not seen as rising or falling.
        if (Mathf.Abs(vSpeed.y) < 0.001)
        {
            eVMove = Enum_VerticalMoveState.noMove;
        }
        else if (vSpeed.y < 0)
        {
            eVMove = Enum_VerticalMoveState.down;
        }
        else
        {
            eVMove = Enum_VerticalMoveState.up;
        }

        if (eMoveState == Enum_PlayerMoveState.jump || eMoveState == Enum_PlayerMoveState.jumpDown)
        {
            // An up-to-not-up change while jumping marks the top of the jump; here it only logs
            // unexpected ground contact or changed gravity.
            if (eLastVMove == Enum_VerticalMoveState.up && eVMove != Enum_VerticalMoveState.up)
            {
                if (bOnSurface)
                {
                    Debug.Log("UpdateVerticalWatcher中最高点出发现bOnSurface为……" + bOnSurface);
                }
                if (Physics.gravity.y < baseGravity.y * fJumpHeightRate * fGravityRate * 0.9f)
                {
                    Debug.Log("UpdateVerticalWatcher中最高点出发现重力已经变化了");
                }

            }
        }
        
        // bChangeV is true for exactly one Update, the frame vertical motion stops; fTime_noVmove
        // records when that happened.
        if (eLastVMove != Enum_VerticalMoveState.noMove && eVMove == Enum_VerticalMoveState.noMove)
        {
            fTime_noVmove = Time.time;
            bChangeV = true;
        }
        else
        {
            if (bChangeV)
            {
                bChangeV = false;
            }
        }

        eLastVMove = eVMove;
    }

    private void UpdateRoleSpeed()
    {
        // Lowers the speed linearly each frame by fAccelerate_Gradually, which
        // ChangePlayerSpeedType set when it entered speedDowning.
        if (playerBuff.bGradually && eSpeedState == Enum_PlayerSpeedState.speedDowning)
        {
            fGraduallySpeed -= fAccelerate_Gradually * Time.deltaTime;
            fRunSpeed_Cur = fGraduallySpeed;
        }

    }

    private void FixedUpdate()
    {
        UpdateJump();
    }

    /// <summary>
    /// posRoleInMiddle tracks the centre line of the track. Each branch resets transform.position
    /// from it or from the turn start, and the sideways lane offset is then translated on top. So
    /// moveHorizon.fCurPos is an absolute offset from the middle, not a per-frame step.
    /// </summary>
    private void UpdateRolePosition()
    {
        if (dead)
            return;

        UpdateRoleSpeed();

        float fStraightMove = 0;

        //玩家正在转弯
        if (turnData.bTurning)
        {
            //直线模拟
            float dis = fRunSpeed_Cur * Time.smoothDeltaTime;
            bool bTurn = true;
            float disRemained = dis;
            if (turnData.straightRemained > 0)
            {
                // If this frame's distance fits in the straight part, the player moves straight
                // and the arc is skipped for this frame.
                if (turnData.straightRemained > dis)
                {
                    turnData.straightRemained -= dis;
                    bTurn = false;
                    fStraightMove += dis;
                    posRoleInMiddle += transform.forward * dis;
                    posRoleInMiddle.y = transform.position.y;
                    transform.position = posRoleInMiddle;
                }
                else
                {
                    fStraightMove += turnData.straightRemained;
                    disRemained = dis - turnData.straightRemained;
                    turnData.straightRemained = 0;
                }
            }

            float fTurnMove = 0;
            if (bTurn)
            {
                // Arc length divided by radius gives the angle in radians; with radius 4, a
                // distance of 1 turns 0.25 rad.
                float dangle = disRemained / turnData.fRadius;
                if (dangle + turnData.angleAccumulated > Mathf.PI / 2)
                {
                    // The distance past the end of the quarter circle is turned back into straight
                    // distance; the end block below moves the player that far along the new
                    // heading.
                    fTurnMove = (dangle + turnData.angleAccumulated - Mathf.PI / 2) * turnData.fRadius;
                    turnData.bTurning = false;

                    PlayerCamera pct = GetComponent<PlayerCamera>();
                    if (pct)
                    {
                        // (angleAccumulated - π/2) is minus the angle still left to turn, so the
                        // camera is told to rotate by that remainder in degrees.
                        pct.SetTurnAngle(
                            Mathf.Sign(turnData.turnAngle) * 
                            (turnData.angleAccumulated - Mathf.PI / 2) * 180 / Mathf.PI);
                    }
                }
                else
                {
                    turnData.angleAccumulated += dangle;
                    if (turnData.angleAccumulated < 0)
                        turnData.angleAccumulated = 0;

                    // Each frame the position is rebuilt from the turn start instead of added to,
                    // so rounding errors do not pile up along the arc.
                    transform.localRotation = turnData.rotationStart;

                    Vector3 posTemp = turnData.poStart;
                    posTemp.y = transform.position.y;
                    transform.position = posTemp;
                    // This is a point on a circle in the start rotation's local frame: forward
                    // r·sin(a) and sideways r·(1−cos a). For example, r 4 and a π/6 give 2 forward
                    // and about 0.54 sideways, with the side chosen by the sign of turnAngle.
                    Vector3 deltaMove = 
                        (Vector3.forward * Mathf.Sin(turnData.angleAccumulated) + 
                        Vector3.right * (1 - Mathf.Cos(turnData.angleAccumulated)) * 
                        Mathf.Sign(turnData.turnAngle)) * turnData.fRadius;
                    deltaMove.y = 0;
                    transform.Translate(deltaMove);
                    posRoleInMiddle = transform.position;

                    Quaternion q = turnData.rotationStart;
                    q *= Quaternion.AngleAxis(turnData.angleAccumulated * 
                        Mathf.Sign(turnData.turnAngle) * 180 / Mathf.PI, Vector3.up);
                    transform.localRotation = q;

                    PlayerCamera pc = GetComponent<PlayerCamera>();
                    if (pc)
                    {
                        // The camera gets this frame's angle change, negated and converted to
                        // degrees, so its turn follows the player's turn step by step.
                        pc.SetTurnAngle((-dangle) * Mathf.Sign(turnData.turnAngle) * 180 / Mathf.PI);
                    }
                }
            }

            //结束转弯
            if (!turnData.bTurning)
            {
                // The final rotation is snapped to the full turnAngle, so the heading after the
                // turn is exact and not the last accumulated angle.
                Quaternion q = turnData.rotationStart;
                q *= Quaternion.AngleAxis(turnData.turnAngle, Vector3.up);
                transform.localRotation = q;

                posRoleInMiddle = turnData.poStart;
                posRoleInMiddle.y = transform.position.y;
                transform.position = posRoleInMiddle;
                // Translate works in the new, rotated frame; with turnAngle +90, new forward is
                // old right and new left is old forward, so this lands on the end of the arc.
                Vector3 deltaMove = Vector3.forward * turnData.fRadius + 
                    Vector3.left * turnData.fRadius * Mathf.Sign(turnData.turnAngle);
                deltaMove.y = 0;
                transform.Translate(deltaMove);

                fStraightMove += fTurnMove;
                transform.Translate(Vector3.forward * fTurnMove);
                posRoleInMiddle = transform.position;
                AdjustPositionAfterTurn();
                
                // Keeps the physics-driven height while taking the horizontal position from the
                // adjusted centre line.
                posRoleInMiddle.y = transform.position.y;
                transform.position = posRoleInMiddle;
            }
        }
        else
        {
            fStraightMove +=  fRunSpeed_Cur * Time.smoothDeltaTime;
            posRoleInMiddle += transform.forward * fRunSpeed_Cur * Time.smoothDeltaTime;
            posRoleInMiddle.y = transform.position.y;
            transform.position = posRoleInMiddle;
        }

        // Runs every moving frame, after the move and before the distance is added; the relay
        // sequence installs Update_JieLi here.
        if (Distance_CallBack != null)
        {
            Distance_CallBack();
        }
        if (ConstValue.isEndless)
        {
            // In endless mode the distance goes to UpdateSumDis_Endless instead of
            // fSumStraightDis.
            UpdateSumDis_Endless(fStraightMove);  //统计无尽的奔跑距离
        }
        else
        {
            fSumStraightDis += fStraightMove;
        }

        if (GodBLL.ins.isShowMeter)
            Debug.Log("当前奔跑米数为 " + fSumStraightDis + " 米");

        bool left = false;
        bool right = false;
        if (moveHorizon.eMoveState == Enum_HorizonMoveState.LeftMoving)
        {
            // A left move raises fCurPos until it passes fCurAim, then clamps to fCurAim and
            // stops; a right move lowers it the same way. So left means a larger value.
            moveHorizon.fCurPos += moveHorizon.fSpeedH * Time.smoothDeltaTime;
            if (moveHorizon.fCurPos > moveHorizon.fCurAim)
            {
                moveHorizon.fCurPos = moveHorizon.fCurAim;
                moveHorizon.eMoveState = Enum_HorizonMoveState.NoMove;
                left = true;
            }
        }
        else if (moveHorizon.eMoveState == Enum_HorizonMoveState.RightMoving)
        {
            moveHorizon.fCurPos -= moveHorizon.fSpeedH * Time.smoothDeltaTime;
            if (moveHorizon.fCurPos < moveHorizon.fCurAim)
            {
                moveHorizon.fCurPos = moveHorizon.fCurAim;
                moveHorizon.eMoveState = Enum_HorizonMoveState.NoMove;
                right = true;
            }
        }
        // Applied every frame, even with no lane change, because the position above was reset to
        // the centre line.
        transform.Translate(Vector3.left * moveHorizon.fCurPos);
        // The end callbacks run after the final offset is applied, so they see the player already
        // in the target lane.
        if (left)
        {
            LeftEnd();
        }
        if (right)
        {
            RightEnd();
        }
    }

    private void UpdateActionContinuous()
    {
        // Death, a win or temporary immunity resets the running-action timer, so a later count
        // starts from zero.
        if (bDead || isWin || playerBuff.bImmunity_tmp)
        {
            fTime_ActionCur = 0;
            return;
        }
        if (eMoveState == Enum_PlayerMoveState.move)
        {
            if (eAnimatorState == Enum_PlayerAnimatorState.sprint_ShengDong)
            {
                fTime_ActionCur = 0;
                return;
            }
            else if (eAnimatorState == Enum_PlayerAnimatorState.sprint_qing ||
                    eAnimatorState == Enum_PlayerAnimatorState.moubing)
            {
                // After sprint_qing or moubing has lasted fTime_Action on the ground, the
                // animation moves on to sprint_ShengDong; in the air the timer keeps counting but
                // the switch waits for ground contact.
                fTime_ActionCur += Time.deltaTime;
                if (fTime_ActionCur > fTime_Action && bOnSurface)
                {
                    fTime_ActionCur = 0;
                    eAnimatorState = Enum_PlayerAnimatorState.sprint_ShengDong;
                    playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
                }
                return;
            }
        }
        else if (eMoveState == Enum_PlayerMoveState.crouch ||
                eMoveState == Enum_PlayerMoveState.jump||
                eMoveState == Enum_PlayerMoveState.jumpDown ||
                eMoveState == Enum_PlayerMoveState.left ||
                eMoveState == Enum_PlayerMoveState.right)
        {
            // Crouch, jumps and side moves keep the timer counting without resetting it, so time
            // spent in them counts toward the switch once the player is back in the move state.
            fTime_ActionCur += Time.deltaTime;
            return;
        }
        fTime_ActionCur = 0;
    }

    void OnDestroy()
    {
        // Clears the static instance only if it still points to this object, so destroying an
        // older copy does not clear a newer one.
        if (ins == this)
            ins = null;
    }

    //拔刀
    public void DrawBlade()
    {
        // The blade objects are only switched when armored.
        if (!bArmor)
            return;

        // DrawBlade, SheathBlade and CombineBlade each leave exactly one of the three blade groups
        // active; null entries in the arrays are skipped.
        for (int i = 0; i < bladeInHand.Length; i++)
        {
            if (bladeInHand[i] != null)
                bladeInHand[i].SetActive(true);
        }
        for (int i = 0; i < bladeOnBack.Length; i++)
        {
            if (bladeOnBack[i] != null)
                bladeOnBack[i].SetActive(false);
        }
        for (int i = 0; i < bladeCombine.Length; i++)
        {
            if (bladeCombine[i] != null)
                bladeCombine[i].SetActive(false);
        }
    }

    //收刀
    public void SheathBlade()
    {
        if (!bArmor)
            return;

        for (int i = 0; i < bladeInHand.Length; i++)
        {
            if (bladeInHand[i] != null)
                bladeInHand[i].SetActive(false);
        }
        for (int i = 0; i < bladeOnBack.Length; i++)
        {
            if (bladeOnBack[i] != null)
                bladeOnBack[i].SetActive(true);
        }
        for (int i = 0; i < bladeCombine.Length; i++)
        {
            if (bladeCombine[i] != null)
                bladeCombine[i].SetActive(false);
        }
    }

    //合刀
    public void CombineBlade()
    {
        if (!bArmor)
            return;

        for (int i = 0; i < bladeInHand.Length; i++)
        {
            if (bladeInHand[i] != null)
                bladeInHand[i].SetActive(false);
        }
        for (int i = 0; i < bladeOnBack.Length; i++)
        {
            if (bladeOnBack[i] != null)
                bladeOnBack[i].SetActive(false);
        }
        for (int i = 0; i < bladeCombine.Length; i++)
        {
            if (bladeCombine[i] != null)
                bladeCombine[i].SetActive(true);
        }
    }

    public void SlowTime()
    {
        // MonoBehaviour.Invoke counts in scaled time, so a delay of scale × duration lasts about
        // fAttackTime_Slowing real seconds; for example, scale 0.2 and 1 give 0.2 scaled seconds,
        // which is about 1 real second.
        Time.timeScale = fAttackTimeScale;
        ins.Invoke("TimeRestore", fAttackTimeScale * fAttackTime_Slowing);
    }

    //切换轻甲和重甲模型
    public void ChangePlayerModel(bool bArmor_)
    {
        // The active model child decides which ThePlayerAnimator receives later SetInteger calls,
        // so playerAnimator is rebound whenever the model switches.
        bArmor = bArmor_;
        if (bArmor)
        {
            // qingjia is looked up with no null check, while zhongjia is checked, so only the
            // armored child may be absent.
            transform.FindChild("qingjia").gameObject.SetActive(false);
            Transform zhongjia = transform.FindChild("zhongjia");
            if (zhongjia != null)
            {
                zhongjia.gameObject.SetActive(true);
                playerAnimator = zhongjia.GetComponent<ThePlayerAnimator>();
            }
            ReLoadFlashControllerScrip();
        }
        else
        {
            Transform zhongjia = transform.FindChild("zhongjia");
            if (zhongjia != null)
            {
                zhongjia.gameObject.SetActive(false);
            }
            transform.FindChild("qingjia").gameObject.SetActive(true);
            playerAnimator = transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
            // The newly activated animator has not yet received the current state, so a jump is
            // ended and other states are sent to it again below.
            if (eMoveState == Enum_PlayerMoveState.jump)
            {
                JumpEnd();
            }
            else
            {
                // These two states are mapped to sprint_qing before being sent to the light-armor
                // animator.
                if (eAnimatorState == Enum_PlayerAnimatorState.moubing ||
                    eAnimatorState == Enum_PlayerAnimatorState.sprint_speedup)
                {
                    eAnimatorState = Enum_PlayerAnimatorState.sprint_qing;
                }
                playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }
        }
    }

    /// <summary>
    /// A menu version of ChangePlayerModel: it swaps the model and animator but does not sync
    /// movement or animation state, and it sheathes the blades when armored.
    /// </summary>
    public void ChangePlayerModel_MainMenu(bool bArmor_)
    {
        bArmor = bArmor_;
        if (bArmor)
        {
            transform.FindChild("qingjia").gameObject.SetActive(false);
            Transform zhongjia = transform.FindChild("zhongjia");
            if (zhongjia != null)
            {
                zhongjia.gameObject.SetActive(true);
                playerAnimator = zhongjia.GetComponent<ThePlayerAnimator>();
            }
            SheathBlade();
        }
        else
        {
            Transform zhongjia = transform.FindChild("zhongjia");
            if (zhongjia != null)
            {
                zhongjia.gameObject.SetActive(false);
            }
            transform.FindChild("qingjia").gameObject.SetActive(true);
            playerAnimator = transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
        }
    }

    public bool GetOnSurface()
    {
        return bOnSurface;
    }

    public Enum_PlayerAnimatorState GetAnimatorState()
    {
        return eAnimatorState;
    }

    public Enum_PlayerMoveState GetMoveState()
    {
        return eMoveState;
    }

    public Enum_AttackState GetAttackState()
    {
        return eAttackState;
    }

    public bool IsAttacking()
    {
        return bAttack;
    }

    public float GetRoadWidth()
    {
        return moveHorizon.fMaxDis;
    }

    public Vector3 GetCameraAim()
    {
        return playerCamera.GetCameraAim();
    }

    public Enum_PlayerSpeedState GetSpeedState()
    {
        return eSpeedState;
    }

    //是否处于无敌状态
    public bool IsImmunity()
    {
        // Any one of these flags is enough; the shield check below is reached only when none of
        // them is set.
        if (playerBuff.bImmunity_tmp || playerBuff.bImmunity_revive || playerBuff.bPowerUp ||
            playerBuff.bLarger || playerBuff.bLarger_delay || playerBuff.bChargeRunning || isWin)
        {
            return true;
        }
        if (playerBuff.bHudun)
        {
            // A query here has a side effect: with a shield, it clears the TimeCounter entry
            // iWuDiKey each time it is called; -1 means no entry is held.
            if (iWuDiKey != -1)
            {
                TimeCounter.ClearTimeDataAndCallback(iWuDiKey);
            }
            else
            {
                Debug.LogError("有护盾的情况下没有iWuDiKey");
            }
            return true;
        }
        return false;
    }

    public void DecomposeRole()
    {
        playerBuff.bHudun = false;
        playerBuff.bImmunity_tmp = false;
        playerBuff.bImmunity_revive = false;
        playerBuff.bPowerUp = false;
        playerBuff.bLarger = false;
        playerBuff.bLarger_delay = false;
        playerBuff.bChargeRunning = false;
        // Only logs if a win was set; isWin is cleared either way.
        if (isWin)
        {
            Debug.LogError("玩家已经胜利，这是什么情况！！？？");
        }
        isWin = false;
    }

    private void EquipArmor_Root()
    {
        if (bDead)
            return;

        if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
            return;

        // Relay is used while relays remain, it is not forbidden and charge running is off; for
        // example, with nMaxJieLi 2, the first two triggers relay and the third equips armor.
        if (nCountJieLi < nMaxJieLi && !bJinZhiJieLi && !playerBuff.bChargeRunning)
        {
            EquipArmor_NSNS();
            nCountJieLi++;
        }
        else
        {
            EquipArmor();
        }
    }

    private void EquipArmor()
    {
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_FenSiJieLi();
        // Anger resets and the player becomes immune until ChangeModel_New runs after
        // fCloseDoorDelay.
        angerValue = 0;
        bArmoring = true;
        playerBuff.bImmunity_tmp = true;
        EffectManager.LoadEffect("Eff_Role_bianshen", GetGuadian_Heart(), new Vector3(0, -0.65f, 0), Quaternion.identity);
        // iKeyEquip holds at most one pending equip timer; ChangeModel_New and
        // EquipArmor_NSNS_Step1 set it back to -1 when their callback runs.
        if (iKeyEquip == -1)
        {
            iKeyEquip = TimeCounter.AddTimeData(fCloseDoorDelay, new TimeData.TimeOut(ChangeModel_New), (List<object>)null, true);
        }
        else
        {
            Debug.LogError("严重错误！");
        }
        GameMainBLL.ins.uiRootBLL.ShowUIEffect_WithAnchor("Eff_DanMu_Center_FansJieli", new Vector3(0, 0, 0), new Vector3(1, 1, 1), UIAnchor.Side.Center);
        if (OnAngerChange != null)
        {
            OnAngerChange(angerValue, 0, false, false);
        }
    }

    /// <summary>
    /// Pauses the game as a player show, switches to the armored model and sprints; RunAgain is the
    /// matching step that resumes it.
    /// </summary>
    private void StopAndChangeModel(List<object> nouse)
    {
        bArmoring = false;
        playerBuff.bImmunity_tmp = false;
        SetPlayerInput(false);
        ins.PauseGame_ForShow(Enum_PauseTypeForShow.PlayerShow);
        ChangePlayerModel(true);
        eMoveState = Enum_PlayerMoveState.sprint;
        AnimatorSprint();
    }

    private void RunAgain(List<object> nouse)
    {
        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(bArmor);
        }
        // RunAgain restarts anger counting and energy draining and grants power-up for
        // fStateTimeAfterBianShen; iReduceEnergyKey guards against a second drain timer.
        IncompleteReset();
        SetPlayerInput(true);
        ins.ResumeGame_ForShow(Enum_PauseTypeForShow.PlayerShow);
        StartCountAnger();
        if (iReduceEnergyKey == -1)
        {
            iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, new TimeData.TimeOut(ReduceEnergy), (List<object>)null, true);
        }
        else
        {
            Debug.LogError("重复的能量豆减少");
        }
        SetStatePowerUp(fStateTimeAfterBianShen);
    }

    private void ChangeModel_New(List<object> nothing)
    {
        if (this == null)
        {
            Debug.LogError("this == null，请通知程序员");
        }
        // Releasing the key first lets a later EquipArmor schedule again.
        iKeyEquip = -1;
        bArmoring = false;
        playerBuff.bImmunity_tmp = false;
        ChangePlayerModel(true);
        // An attack in progress is cancelled and sprint is played directly, because the attack
        // animation would not carry over to the new animator.
        if (bAttack || eAnimatorState == Enum_PlayerAnimatorState.attackEnd)
        {
            bAttack = false;
            eAnimatorState = Enum_PlayerAnimatorState.sprint;
            playerAnimator.Play("sprint.sprint");
        }
        if (OnHeroEquipArmor != null)
        {
            OnHeroEquipArmor(bArmor);
        }
        StartCountAnger();
        if (iReduceEnergyKey == -1)
        {
            iReduceEnergyKey = TimeCounter.AddTimeData(fSubEnergyDeltaTime, new TimeData.TimeOut(ReduceEnergy), (List<object>)null, true);
        }
        else
        {
            Debug.LogError("重复的能量豆减少");
        }
        // The armor entrance animation plays only if the player is running normally in the light
        // sprint.
        if (eAnimatorState == Enum_PlayerAnimatorState.sprint_qing && eMoveState == Enum_PlayerMoveState.move)
        {
            eAnimatorState = Enum_PlayerAnimatorState.CCShow;
            playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            playerAnimator.Play("sprint.CCShow");
        }
        ResetFormSpeed();
        ActiveChongkeSpecial();
    }

    //接力
    private void EquipArmor_NSNS()
    {
        Debug.Log("接力触发");
        // bArmoring is set here, but immunity, input loss and the anger reset wait for Step1 after
        // fJieLi_PreTime.
        bArmoring = true;
        GameMainBLL.ins.uiRootBLL.ShowUIEffect_WithAnchor("Eff_DanMu_Center_FansJieli", new Vector3(0, 0, 0), new Vector3(1, 1, 1), UIAnchor.Side.Center);
        if (iKeyEquip == -1)
        {
            iKeyEquip = TimeCounter.AddTimeData(fJieLi_PreTime, new TimeData.TimeOut(EquipArmor_NSNS_Step1), (List<object>)null, true);
        }
        else
        {
            Debug.LogError("严重错误！");
        }
        if (OnAngerChange != null)
        {
            OnAngerChange(angerValue, 0, false, false);
        }
        currentRoadNode.ShowHideWuDiGround(true);
        currentRoadNode.ShowNextRoadWuDiGround();
    }

    private void EquipArmor_NSNS_Step1(List<object> nothing)
    {
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_FenSiJieLi();
        Debug.Log("接力第一步，进入");
        iKeyEquip = -1;
        ClearBuffs();
        angerValue = 0;
        playerBuff.bImmunity_tmp = true;
        SetPlayerInput(false);
        // The camera move and the Step2 timer use the same duration, fJieLi_TimeScale ×
        // fJieLi_CameraTime_StartJieLi; the game's time scale is lowered right after.
        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.CCShow_firstStep, fJieLi_TimeScale * fJieLi_CameraTime_StartJieLi);
        playerCamera.SetMoveEndCallback(new PlayerCamera.VoidCallback(JieliCameraStep2));
        TimeCounter.AddTimeData(fJieLi_TimeScale * fJieLi_CameraTime_StartJieLi, new TimeData.TimeOut(EquipArmor_NSNS_Step2), (List<object>)null, true, "EquipArmor_NSNS_Step2");
        GameRootBLL.SetTimeScale(fJieLi_TimeScale);
        playerView.ActionAfterDead(true);
        GameMainBLL.ins.uiRootBLL.Pause_TimeGame_Curr();
        bJieliProcessing = true;
        currentRoadNode.ShowHideWuDiGround(true);
        currentRoadNode.ShowNextRoadWuDiGround();
    }

    private void EquipArmor_NSNS_Step2(List<object> nothing)
    {
        Debug.Log("接力第二步，进入");
        GameMainBLL.ins.CreateTheRoleInGame();
        // From here, UpdateRolePosition calls Update_JieLi every frame through Distance_CallBack.
        Distance_CallBack = new CommonBoolCallback(Update_JieLi);
    }
}

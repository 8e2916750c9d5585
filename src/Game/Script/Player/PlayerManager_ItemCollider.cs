/*
 * Handles what happens when the player touches level items and trigger mechanisms. OnItemCollider
 * sorts each item by type. Obstacles are tested by geometry to decide between a bounce back and
 * losing hearts. Enemies, pickups and mechanisms (through ColliderEvent) each get their own
 * handling. After that, shared iEffect bits grant energy, gold and endless score, and the item is
 * returned to its buffer. The same partial class also holds energy and armor gain, the win
 * sequence, teaching flags stored in PlayerPrefs, buff and timer cleanup, the ground shadow and
 * the shield effect.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using dradevan.Tools;
using System;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

public partial class PlayerManager : MonoBehaviour {

    /// <summary>
    /// 碰撞了道具
    /// </summary>
    public void OnItemCollider(ItemNode item, ItemTrigger trigger) {
        // Checked together with trigger.isDestroyAfterTrigger at the end of the method to decide
        // whether the item goes back to its buffer.
        bool need_destroy = true;
        // Items whose id is None are not counted in the player's collection statistics.
        if (item.itemID != Enum_ItemID.None) {
            this.playerCount.AddItemNum(item.itemID);
        }

        // Most cases break out to the shared iEffect handling below. Only the deferred JumpOut
        // enemy returns early, which skips the energy, gold, score, buffer and buff-effect steps.
        switch (item.type) {
            case Enum_ItemType.ZhangAi: 
            case Enum_ItemType.Other: {
                //如果在狂暴模式中，那么直接退出
                if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing) {
                    // In HuanJing mode an obstacle only ends that mode and costs no hearts; the
                    // break still runs the shared iEffect handling.
                    GameRootBLL.ins.QuitHuanJing();
                    break;
                }

                // Bit 1 of iEffect decides whether this contact can cost hearts at all. Without
                // it, ChangeHeart is never called and AfterCollider never runs on the damage
                // paths.
                bool include_hitCharacter = false;
                if ((trigger.iEffect & 1) != 0) {
                    include_hitCharacter = true;
                }

                //判断escape-action时，会需要trigger.type的相关信息。triggr.type可能会被修改（OnCrash），为了以后方面，那么在这里保存一下路状态
                if (trigger.type == Enum_ItemTriggerType.Hurt || trigger.type == Enum_ItemTriggerType.HurtOrDisappear) {
                    // Saved here, before anything later in the collision can change trigger.type.
                    isChangeRoadAfterRevive = trigger.isChangeRoadAfterRevive;

                    // Direct-hurt triggers skip the direction test and cost hearts from any side.
                    if (trigger.isDirectlyHurt) {
                        // While immune, no hearts are lost, but the item is still hidden and may
                        // fly away through AfterCollider.
                        if (this.IsImmunity()) {
                            AfterCollider(item, trigger);
                            break;
                        }
                        bool isDestroy = false;
                        if (include_hitCharacter) {
                            // The item is hidden or flown away only when ChangeHeart returns true.
                            isDestroy = ChangeHeart(item.iHurtNum);
                        }
                        if (isDestroy) {
                            AfterCollider(item, trigger);
                        }
                        break;
                    }
                    //障碍类
                    Vector3 center = trigger.collider.bounds.center;
                    // Bounds extents are half-sizes along the world axes.
                    Vector3 extents = trigger.collider.bounds.extents;
                    // The vector from the player to the obstacle's center, split below into a
                    // forward part and a sideways part.
                    Vector3 center1 = center - transform.position;
                    // dot is the obstacle's distance ahead and dot2 its offset to the player's
                    // right. Example: a center 2 ahead and 0.5 to the right gives dot = 2 and dot2
                    // = 0.5.
                    float dot = Vector3.Dot(center1, transform.forward.normalized);
                    float dot2 = Vector3.Dot(center1, transform.right.normalized);

                    bool isHitFront = false;
                    // True when the obstacle center is level with or behind the player along the
                    // facing direction. Damage below needs this to be false, so the obstacle must
                    // lie ahead.
                    if (dot <= 0) {
                        isHitFront = true;
                    }
                    //如果往左边，或者往右边（不是躲在正向）
                    if ((this.eMoveState == Enum_PlayerMoveState.left || this.eMoveState == Enum_PlayerMoveState.right)
                        && !((eMoveState == Enum_PlayerMoveState.left && dot2 > 0) || (eMoveState == Enum_PlayerMoveState.right && dot2 < 0))
                        ) {
                        // This branch is reached only while strafing toward the obstacle: moving
                        // left with dot2 <= 0, or moving right with dot2 >= 0. The contact counts
                        // as a side graze unless the test below proves a frontal hit.
                        bool hitMissing = true;

                        // A cos near 0 means the player faces along world x, and near ±1 means
                        // along world z. This picks which world extent lies along the player's
                        // forward (my_width) and which lies sideways (my_height).
                        float cos = Vector3.Dot(Vector3.forward, transform.forward.normalized);
                        float my_width = 0;
                        float my_height = 0;

                        if (Mathf.Abs(cos) < 0.01) {
                            my_width = extents.x;
                            my_height = extents.z;
                        } else if (Mathf.Abs(cos) > 0.99) {
                            my_width = extents.z;
                            my_height = extents.x;
                        } else {
                            // For any other heading both sizes stay 0, so the test below compares
                            // raw center distances.
                            Debug.Log("Error，非标准的角度，角色的朝向不在x方向或者y方向上");
                        }

                        // A frontal hit is counted when the obstacle is ahead and its forward gap
                        // exceeds its sideways gap. Example: dot 3, width 1, dot2 0.5, height 1
                        // gives 2 > -0.5, a hit. Example: dot 1.2, width 1, dot2 -1.5, height 0.5
                        // gives 0.2 > 1.0, false, so a graze.
                        if (!isHitFront && (dot - my_width) > Mathf.Abs(dot2) - my_height) {
                            hitMissing = false;
                        }
                        if (hitMissing) {
                            if (this.eMoveState == Enum_PlayerMoveState.left) {
                                // A graze while moving left queues the opposite move, pushing the
                                // player back into the lane without losing hearts.
                                AddCommand(CommandRight);
                            } else if (this.eMoveState == Enum_PlayerMoveState.right) {
                                AddCommand(CommandLeft);
                            } else {
                                Debug.Log("OnItemCollider中的逻辑错误");
                            }
                        } else {
                            // A frontal hit during a strafe takes the same immune or damage path
                            // as a direct hurt.
                            if (this.IsImmunity()) {
                                AfterCollider(item, trigger);
                                break;
                            }
                            bool isDestroy = false;
                            if (include_hitCharacter) {
                                isDestroy = ChangeHeart(item.iHurtNum);
                            }
                            if (isDestroy) {
                                AfterCollider(item, trigger);
                            }
                        }
                    } else {
                        //如果撞到后面
                        if (!isHitFront) {
                            // Reached when not strafing, or when strafing away from the obstacle;
                            // only an obstacle ahead costs hearts.
                            if (this.IsImmunity()) {
                                AfterCollider(item, trigger);
                                break;
                            }
                            bool isDestroy = false;
                            if (include_hitCharacter) {
                                // The death reason and the item's prefab name are recorded only on
                                // this straight-ahead path, before the heart change that may kill
                                // the player.
                                enumDeadReason = Enum_DeadReason.ColliderItem;
                                strDeadItemName = item.strPrefabName;
                                isDestroy = ChangeHeart(item.iHurtNum);
                            }
                            if (isDestroy) {
                                AfterCollider(item, trigger);
                            }
                        }
                    }
                }
                // Every obstacle path ends here and continues to the shared iEffect handling.
                break;
            }
            case Enum_ItemType.Enemy: {
                switch (trigger.type) {
                    case Enum_ItemTriggerType.Attack: {
                            // The Attack range trigger matters only in armor. The enemy is
                            // registered with the attack manager, and an attack command is queued
                            // only if it can be hit and PowerUp is not active.
                            if (bArmor) {
                                attackManager.AddEnemy(item);
                                if (attackManager.CanAttack(item) && !playerBuff.bPowerUp) {
                                    AddCommand(CommandAttack);
                                }
                            }
                            break;
                        }
                    case Enum_ItemTriggerType.DestroyEnemy: {
                            //如果在狂暴模式中，那么直接退出
                            if (GameMainBLL.viewModel == Enum_ViewModel.HuanJing) {
                                GameRootBLL.ins.QuitHuanJing();
                                break;
                            }
                            // Touching the enemy body strikes it when armored or immune. Otherwise
                            // the player loses the enemy's hurt amount, and the result of
                            // ChangeHeart is not used.
                            if (bArmor || IsImmunity()) {
                                this.attackManager.ExecuteStrike(item);
                            } else {
                                ChangeHeart(item.iHurtNum);
                            }
                            break;
                        }
                    case Enum_ItemTriggerType.BossActive: {
                            BasicBoss.ins.ActiveBoss();
                            break;
                        }
                    case Enum_ItemTriggerType.JumpOut: {
                            // The enemy appears when it has no condition, when it is QingJia and
                            // the player is unarmored, or when it is ZhongJia and the player is
                            // armored. Any other combination recycles it at once and returns,
                            // skipping all later processing.
                            if (item.enemyShowCondition == Enum_EnemyShowCondition.None ||
                                    (item.enemyShowCondition == Enum_EnemyShowCondition.QingJia && !bArmor) ||
                                    (item.enemyShowCondition == Enum_EnemyShowCondition.ZhongJia && bArmor)) {
                                item.scriptEnemyAction.OnAppear();
                            } else {
                                item.AddToBuffer();
                                return;
                            }
                            break;
                        }
                }
                break;
            }

            case Enum_ItemType.Collider: {
                // Mechanism items are handled entirely by ColliderEvent.
                ColliderEvent(item, trigger);
                break;
            }
            case Enum_ItemType.JinBi: {
                // Coins and energy beans only play an effect and a sound here. Their gold and
                // energy come from iEffect bits 64 and 16 below.
                switch (item.itemID) {
                    case Enum_ItemID.XiaoJinBi:
                    case Enum_ItemID.ZhongJinBi:
                    case Enum_ItemID.DaJinBi: {
                            EffectManager.LoadEffect("Eff_Role_Eatglod", GetGuadian_Heart(), new Vector3(0, 0, 0), Quaternion.identity, Vector3.one); SoundManager.PlayerSoundEffect(Enum_SoundEffect.Game_EatCoin);
                            break;
                        }
                    case Enum_ItemID.XiaoNengLiangDou:
                    case Enum_ItemID.ZhongNengLiangDou:
                    case Enum_ItemID.DaNengLiangDou: {
                            EffectManager.LoadEffect("Eff_Role_EatEnergy", GetGuadian_Heart(), new Vector3(0, 0.3f, 0), Quaternion.identity, Vector3.one); SoundManager.PlayerSoundEffect(Enum_SoundEffect.Game_EatEnergy);
                            break;
                        }
                }
                break;
            }
            case Enum_ItemType.DaoJu: {
                switch (item.itemID) {
                    //服的骰子，走的时候有效果
                    case Enum_ItemID.TouZi: {
                            // Besides the effect, each TouZi pickup adds one draw to
                            // ChouJiangBLL.iChouJiangTime.
                            EffectManager.LoadEffect("Eff_Role_EatEnergy", GetGuadian_Heart(), new Vector3(0, 0.3f, 0), Quaternion.identity, Vector3.one);
                            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Game_EatEnergy);
                            ChouJiangBLL.iChouJiangTime++;
                            break;
                        }
                    //敌人掉落的粉丝碎片，解锁冲客用
                    case Enum_ItemID.FenSiSuiPian: {
                            // Added to the stored public item count, separately from the
                            // playerCount statistics updated at the top.
                            GodBLL.publicData.ChangeItemNum(item.itemID, 1);
                            break;
                        }
                }
                break;
            }
            case Enum_ItemType.Activity_Word: {
                // iItemValue is used as the word key, in string form, and that word's count rises
                // by one.
                GodBLL.publicData.Activity_ChangeWordNum(item.iItemValue.ToString(), 1);
                EffectManager.LoadEffect("Eff_Role_EatEnergy", GetGuadian_Heart(), new Vector3(0, 0.3f, 0), Quaternion.identity, Vector3.one);
                GameMainBLL.ins.uiRootBLL.ActiveCharacterShow();
                break;
            }
            case Enum_ItemType.Arrow: {
                GameMainBLL.ins.uiRootBLL.QTE_EatArrow(item);
                break;
            }
            default: {
                break;
            }
        }

        // iEffect bits used here and in AfterCollider are: 1 can hurt, 4 endless score, 16 energy,
        // 32 fly away, 64 gold. Example: iEffect 80 (16 + 64) grants energy and gold but no score.
        if ((trigger.iEffect & 16) != 0) {
            AddEnergy(item);
            item.EnergyFly();
        }

        if ((trigger.iEffect & 64) != 0) {
            AddMoney(item);
        }

        //算无尽正常得分
        if ((trigger.iEffect & 4) != 0 && ConstValue.isEndless) {
            // Endless score is added only in endless mode, even when bit 4 is set.
            GodBLL.curEndlessData.iScore += item.iEndlessScore;
        }
        // Triggers not marked isDestroyAfterTrigger leave the item in the scene.
        if (trigger.isDestroyAfterTrigger && need_destroy) {
            item.AddToBuffer();
        }

        //如果通过碰撞有buff道具，那么效果
        CheckDaoJuEffect(item, trigger);
    }

    /// <summary>
    /// 关闭装甲
    /// </summary>
    public void ClickNengliangOK() {
        // The pending unequip timer is cancelled and bArmoring cleared first. This lets the energy
        // fill below reach max with bArmoring false and call EquipArmor_Root, unless armor is
        // already on.
        if (this.iKeyUnEquip != -1) {
            TimeCounter.ClearTimeData(iKeyUnEquip);
            this.iKeyUnEquip = -1;
            this.bArmoring = false;
        }
        AddEnergy(iMaxEnergy);
    }


    /// <summary>
    /// 增加能量
    /// </summary>
    /// <param name="delta"></param>
    public void AddEnergy(float delta) {
        // delta may be negative, and the result is clamped to the range 0 to iMaxEnergy.
        this.iEnergy += delta;
        this.iEnergy = Mathf.Clamp(this.iEnergy, 0, this.iMaxEnergy);
        // Armor equips only on reaching exactly max while neither armored nor mid-transition.
        // Example: max 100, energy 95, delta 10 clamps to 100 and equips.
        if (this.iEnergy == this.iMaxEnergy && !this.bArmor && !this.bArmoring) {
            this.EquipArmor_Root();
        }

        // After the clamp this condition always holds, so every subscriber hears each change with
        // a third argument of 0.
        if (this.iEnergy <= this.iMaxEnergy && OnNengLiangChange != null) {
            OnNengLiangChange(this.iEnergy, this.iMaxEnergy, 0);
        }

    }

    /// <summary>
    /// 增加宝石的
    /// </summary>
    /// <param name="item"></param>
    private void AddMoney(ItemNode item) {
        //金币的基础数量
        int delNum = item.iItemValue;

        //如果是双倍，那么数量增加
        if (playerBuff.bDoubleCoin) {
            // Doubling applies to the base iItemValue. Example: a value of 5 under double coin
            // adds 10.
            delNum *= 2;
        }

        // The same amount goes to the saved gold total and to this stage's earnings, and then the
        // gold display is redrawn.
        GodBLL.publicData.attrJinBi += delNum;
        GameMainBLL.ins.iStageEarnMoney += delNum;

        GodBLL.ins.anchorRT.DrawJinBi();

    }

    /// <summary>
    /// 增加能量
    /// </summary>
    /// <param name="item"></param>
    private void AddEnergy(ItemNode item) {
        // In armor the item's iItemValueZ is used instead of iItemValue. Double energy then
        // multiplies by 2, for example 5 becomes 10.
        int v = this.bArmor ? item.iItemValueZ : item.iItemValue;

        int v1 = this.playerBuff.bDoubleEnergy ? 2 * v : v;
        AddEnergy(v1);
    }


    /// <summary>
    /// 碰撞道具后的处理，销毁、飞效果
    /// </summary>
    private void AfterCollider(ItemNode item, ItemTrigger trigger) {
        // Triggers are hidden before any skill burst or fly-away runs.
        item.HideTriggers();

        // While the bLarger buff is active, the hit item also bursts out money.
        if (this.playerBuff.bLarger) {
            item.BurstMoneyBySkill();
        }

        // Hurt triggers always send the item flying. Any other type does so only when iEffect bit
        // 32 is set.
        switch (trigger.type) {
            case Enum_ItemTriggerType.Hurt: {
                trigger.ItemFly();
                break;
            }
            default: {
                if ((trigger.iEffect & 32) != 0) {
                    trigger.ItemFly();
                    break;
                }
                break;
            }
        }
    }

    /// <summary>
    /// 玩家被近战攻击
    /// </summary>
    /// <param name="iHurt"></param>
    public void SufferMelee(int iHurt) {
        //无敌下，不受攻击
        if (IsImmunity()) {
            // Immunity blocks melee damage completely.
            return;
        }
        //总是最后触发的效果
        //是否掉血，只有部分情况下会掉血
        bool isDestroy = false;

        isDestroy = ChangeHeart(iHurt);
    }


    /// <summary>
    /// 走迷宫失败后的处理方式
    /// </summary>
    private void StopCamera() {
        //摄像机停止
        if (playerCamera) {
            // Turns off the camera component and player input together. It is used both for the
            // win sequence and for the CameraStop mechanism.
            playerCamera.enabled = false;
        }
        SetPlayerInput(false);
    }

    #region 关卡结束
    /// <summary>
    /// 玩家赢了
    /// </summary>
    public void ShowWin(float delayTime) {
        // Movement stops and win statistics are recorded first, because SetCollectDataAfterWin
        // reads the remaining hearts and stops the stage timer. OnGameOver(true) fires after
        // delayTime through GameOverEvent.
        this.ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
        this.SetCollectDataAfterWin();

        isWin = true;
        playerView.Revive(true);
        StopCamera();
        StartCoroutine(this.GameOverEvent(true, delayTime));
        this.eAnimatorState = Enum_PlayerAnimatorState.VictoryShow;
        playerAnimator.Play("win");
    }


    private void SetCollectDataAfterWin() {
        // hp is the number of hearts lost. Example: max 3 with 3 left gives 0, which counts both
        // full-HP and lost-at-most-one clears. With 2 left it gives 1, which counts only the
        // second.
        int hp = iMaxHeart - iHeart;
        if (hp <= 0) {
            playerCount.AddOtherCount(CollectData.Enum_CountType.FullHpClearStageTime, 1);
        }
        if (hp <= 1) {
            playerCount.AddOtherCount(CollectData.Enum_CountType.LoseOneHpClearStageTime, 1);
        }
        // The stage time is read before the stage timer is stopped below.
        playerCount.AddOtherCount(CollectData.Enum_CountType.StageClearTime, GameMainBLL.ins.attrStageTime);

        GameMainBLL.ins.StopStageTimeCounter();
    }
    #endregion

    #region 碰撞到了机关类型
    /// <summary>
    /// 碰撞到机关的响应方式
    /// </summary>
    private void ColliderEvent(ItemNode item, ItemTrigger trigger) {
        // The trigger's collider is disabled before handling, so this mechanism raises no further
        // trigger events.
        trigger.collider.enabled = false;
        switch (item.triggerEffectType) {
            //游戏失败
            case Enum_ItemTriggerEffectType.CameraStop: {
                // isWin is set, the camera and input stop, the UI hides and the game state
                // switches to Game_Action_Pause.
                isWin = true;
                StopCamera();
                ConstValue.isHideUI = true;
                GodBLL.gameState = Enum_GameState.Game_Action_Pause;
                break;
            }
            //误算了过关
            case Enum_ItemTriggerEffectType.ShowWin: {
                // Input, buffs, callbacks and special timers are cleared first, so no pending
                // effect can interrupt the scripted finish that follows.
                this.SetPlayerInput(false);
                this.ClearBuffs();
                this.ClearCallback();
                this.ClearSpecialTimeCounter();

                this.ChangePlayerSpeedType(Enum_PlayerSpeedState.processQTE);

                GameMainBLL.ins.uiRootBLL.HideShow_All_UI(false);

                this.AnimatorSprint();
                isWin = true;
                //移动到中间去
                this.MovetoMiddleBeforeVectory();

                this.SetPlayerBorder(false);

                GameMainBLL.ins.uiRootBLL.Pause_TimeGame_Curr();
                CameraPathControlPoint start = null;

                // The end camera path is placed at the player's middle position, dropped to ground
                // height.
                Vector3 worldPos = this.posRoleInMiddle;
                worldPos.y = 0;
                CameraPathBLL path = CameraPathBLL.LoadCameraPath("CameraPathEnd", GameMainBLL.ins.transform, worldPos, transform.rotation, false, ref start);
                if(start != null) {
                    // The path's first point is moved to the current camera pose, so the path
                    // animation starts where the follow camera is.
                    start.worldPosition = this.playerCamera.cameraObject.transform.position;
                    start.trackDirection = this.playerCamera.cameraObject.transform.forward;
                } else {
                    Debug.LogError("卧槽，严重错误");
                }


                // The follow camera is disabled before the path animator plays, so the path takes
                // over the view.
                this.playerCamera.enabled = false;

                path.scriptCameraAnimator.Play();
                ConstValue.isTeachModel = false;
                ConstValue.isHideUI = true;
                break;
            }
            //过关瞬间会变化时间
            case Enum_ItemTriggerEffectType.SetTimeScaleWhenWin: {
                // iTriggerEffectIndex is a percentage. Example: 50 sets the time scale to 0.5.
                GameRootBLL.SetTimeScale((float)item.iTriggerEffectIndex / 100);
                if(currentRoadNode == null) {
                    ConstTools.LogError("胜利时，当前路段为null了");
                }
                if(currentRoadNode.transTarget == null) {
                    ConstTools.LogError("胜利时，柱子点为null了");
                }
                // The pillar position comes from the current road node's target. Scene_End is
                // looked up under the target's grandparent and Scene_End_zhuzi under its parent.
                // Update_Win is then installed as Distance_CallBack.
                posZhuzi = currentRoadNode.transTarget.position;
                transSceneEnd = currentRoadNode.transTarget.parent.parent.FindChild("Scene_End");
                transZhuzi = currentRoadNode.transTarget.parent.FindChild("Scene_End_zhuzi");

                Distance_CallBack = Update_Win;
                break;
            }

            case Enum_ItemTriggerEffectType.Boss: {
                break;
            }
            case Enum_ItemTriggerEffectType.Condition: {
                // Records the trigger's index in the collision counters.
                this.playerCount.AddColliderIndex(item.iTriggerEffectIndex);
                break;
            }
            case Enum_ItemTriggerEffectType.QuitHuanJing: {
                GameRootBLL.ins.QuitHuanJing();

                break;
            }

            case Enum_ItemTriggerEffectType.TeachOperation: {
                //如果教学结束使用
                if (IsFinishTeachStage() && ConstValue.iStageIndex == 1) { break; }
                if (IsFinishBrainTeach() && ConstValue.iStageIndex == 3) { break; }

                // waitForInput is set even when the index is not a defined action. TeachSuccess
                // clears it and destroys the teaching object.
                this.waitForInput = true;
                // The index is read as a player action. Only defined values load a teaching object
                // named "Teach_" plus the action's name.
                Enum_PlayerAction action = (Enum_PlayerAction)item.iTriggerEffectIndex;
                if (Enum.IsDefined(typeof(Enum_PlayerAction), action)) {
                    GameMainBLL.ins.iOperateSoundTime++;
                    if (this.teach != null) {
                        this.teach.AimAction = action;
                    }

                    StringBuilder objectName = new StringBuilder();
                    objectName.Append("Teach_");
                    objectName.Append(action.ToString());

                    GameMainBLL.ins.LoadOperationTeachObject(objectName.ToString());
                }

                break;
            }
            case Enum_ItemTriggerEffectType.TeachSetTimeScale0: {
                //如果教学结束使用
                if (IsFinishTeachStage() && ConstValue.iStageIndex == 1) { break; }
                if (IsFinishBrainTeach() && ConstValue.iStageIndex == 3) { break; }

                // The game freezes only if time is already slowed below 1, for example by an
                // earlier SetTimeScale trigger.
                if (Time.timeScale < 1) {
                    GameRootBLL.SetTimeScale(0);
                }

                break;
            }

            case Enum_ItemTriggerEffectType.AllowOperation: {
                // Ends teaching mode if a teach component is attached, then gives control back to
                // the player.
                TeachFinish();
                this.SetPlayerInput(true);
                break;
            }

            case Enum_ItemTriggerEffectType.AddAnger: {
                // iTriggerEffectIndex is the amount of anger to add.
                AddAnger(item.iTriggerEffectIndex, true);
                break;
            }

            case Enum_ItemTriggerEffectType.ShowDialog: {
                // Undefined indexes show nothing. The Boss dialog shows once per device through
                // its PlayerPrefs key. EatEnergy and AllowInput repeat until their teaching is
                // marked finished. AllowInput_Brain marks the brain teaching finished when it
                // shows.
                Enum_TeachDialogType teachDialogType = (Enum_TeachDialogType)item.iTriggerEffectIndex;
                if (Enum.IsDefined(typeof(Enum_TeachDialogType), teachDialogType)) {
                    switch (teachDialogType) {
                        case Enum_TeachDialogType.Boss: {
                                string bossKey = Enum_PlayerPrefsKey.TeachOfBossFight.ToString();
                                if (!PlayerPrefs.HasKey(bossKey)) {
                                    GameMainBLL.ins.LoadTeachDialog(teachDialogType);
                                    PlayerPrefs.SetInt(bossKey, 1);
                                    PlayerPrefs.Save();
                                    TimeCounter.PauseSomeCounter();
                                }
                                break;
                            }
                        case Enum_TeachDialogType.EatEnergy: {
                                if (IsFinishSkillTeach()) {
                                    break;
                                }
                                GameMainBLL.ins.LoadTeachDialog(teachDialogType);
                                TimeCounter.PauseSomeCounter();
                                break;
                            }
                        case Enum_TeachDialogType.AllowInput: {
                                if (!IsFinishTeachStage()) {
                                    GameMainBLL.ins.LoadTeachDialog(teachDialogType);
                                    TimeCounter.PauseSomeCounter();
                                }
                                break;
                            }
                        case Enum_TeachDialogType.UseSkill: {
                                if (IsFinishSkillTeach()) {
                                    break;
                                }
                                // In the air, the skill dialog waits for landing through
                                // EnterSurface_Callback. Only the immediate path pauses the
                                // counters here.
                                if (eMoveState == Enum_PlayerMoveState.jump || eMoveState == Enum_PlayerMoveState.jumpDown) {
                                    EnterSurface_Callback += ShowSkillTeach;
                                } else {
                                    this.ShowSkillTeach();
                                    TimeCounter.PauseSomeCounter();
                                }
                                break;
                            }
                        case Enum_TeachDialogType.AllowInput_Brain: {
                                if (!IsFinishBrainTeach()) {
                                    GameMainBLL.ins.LoadTeachDialog(teachDialogType);
                                    PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishBrainTeach.ToString(), 1);
                                    PlayerPrefs.Save();
                                    TimeCounter.PauseSomeCounter();
                                }
                                break;
                            }
                    }
                }
                break;
            }

            case Enum_ItemTriggerEffectType.TeachFinish: {
                // Sets the flag that IsFinishTeachStage reads and saves it at once.
                PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyFinishTeach.ToString(), 1);
                PlayerPrefs.Save();
                break;
            }

            case Enum_ItemTriggerEffectType.SetTimeScale: {
                // Same percentage rule as SetTimeScaleWhenWin, but without the win setup.
                GameRootBLL.SetTimeScale((float)item.iTriggerEffectIndex / 100);
                break;
            }

            case Enum_ItemTriggerEffectType.SetTimeScale0: {
                // Like TeachSetTimeScale0, but with no check on teaching progress.
                if (Time.timeScale < 1) {
                    GameRootBLL.SetTimeScale(0);
                }
                break;
            }

            case Enum_ItemTriggerEffectType.ShowTanMu: {
                // Defined banner types pick an effect and a placement. BossWarning and QTEWarning
                // show in the UI at fixed positions and scales, and StageClear loads as a world
                // effect under GameMainBLL. Only the QTEWarning effect is kept, in
                // transJiYiXunLian.
                Enum_TanMuType type = (Enum_TanMuType)item.iTriggerEffectIndex;
                Vector3 uiPos = Vector3.zero;
                Vector3 uiSclae = Vector3.one;
                Transform trans_tmp = null;
                if (Enum.IsDefined(typeof(Enum_TanMuType), type)) {
                    string eff_Name = null;
                    bool isUIPos = false;
                    bool isToCache = false;
                    switch (type) {
                        case Enum_TanMuType.BossWarning: {
                            eff_Name = "TanMu_BossWaring";
                            uiPos = new Vector3(0, -260, 0);
                            uiSclae = new Vector3(120, 120, 1);
                            isUIPos = true;
                            break;
                        }
                        case Enum_TanMuType.StageClear: {
                            eff_Name = "TanMu_TongGuan";
                            trans_tmp = GameMainBLL.ins.transform;
                            uiPos = Vector3.zero;
                            isUIPos = false;
                            break;
                        }
                        case Enum_TanMuType.QTEWarning: {
                            eff_Name = "Eff_DanMu_Center_JiYiXunLian";
                            uiPos = new Vector3(0, 0, 0);
                            uiSclae = new Vector3(1, 1, 1);
                            isUIPos = true;
                            isToCache = true;
                            break;
                        }
                    }

                    if (isUIPos) {
                        //效果的销毁有统一的方式，所以可以不用记住荧光棒特效
                        Transform trans = GameMainBLL.ins.uiRootBLL.ShowUIEffect(eff_Name, uiPos, uiSclae);
                        if (isToCache) {
                            transJiYiXunLian = trans;
                        }
                    } else {
                        EffectManager.LoadEffect(eff_Name, trans_tmp, uiPos, Quaternion.identity);
                    }
                }

                break;
            }

            case Enum_ItemTriggerEffectType.QTE: {
                //刚获得记忆碎片效果时，销毁
                if (transJiYiXunLian != null && transJiYiXunLian.gameObject.activeSelf) {
                    ObjectManager.Destroy(EffectManager.strPoolName, transJiYiXunLian);

                }

                // Before the brain teaching is finished, the QTE gets a fixed single step whose
                // answer is Up, with Up and Down arrows. After that it uses the view's own
                // sequence.
                if (PlayerPrefs.HasKey(Enum_PlayerPrefsKey.KeyFinishBrainTeach.ToString())) {
                    GameMainBLL.ins.uiRootBLL.QTE_SetView(item.iTriggerEffectIndex, item.transform.position);
                } else {
                    List<QTEViewBLL.QTENode> list = new List<QTEViewBLL.QTENode>();
                    QTEViewBLL.QTENode node;
                    node = new QTEViewBLL.QTENode(); node.answer = Enum_Direction.Up; node.arrowLeft = Enum_Direction.Up; node.arrowRight = Enum_Direction.Down; list.Add(node);
                    GameMainBLL.ins.uiRootBLL.QTE_SetView(item.iTriggerEffectIndex, item.transform.position, list);
                }
                QTEStart();
                break;
            }

            case Enum_ItemTriggerEffectType.QTE_EatArrow: {
                GameMainBLL.ins.uiRootBLL.QTE_EatArrow(item);
                break;
            }

            //禁止机关
            case Enum_ItemTriggerEffectType.JinZhiJieLi: {
                // JinZhiJieLi sets bJinZhiJieLi and YunXuJieLi clears it. Both are plain toggles
                // driven by level mechanisms.
                bJinZhiJieLi = true;
                break;
            }

            case Enum_ItemTriggerEffectType.YunXuJieLi: {
                bJinZhiJieLi = false;
                break;
            }

            case Enum_ItemTriggerEffectType.ShowAfterQteWin: {
                // The item's follow-up event runs only if the previous QTE was won.
                if (GameMainBLL.ins.uiRootBLL.QTE_GetPrevResult()) {
                    item.EventRun_ShowAfterQTEWin();
                }

                break;
            }
            case Enum_ItemTriggerEffectType.Teach_JiLuYi: {
                // A static flag read by QTEViewBLL.
                QTEViewBLL.bTeachJLY = true;
                break;
            }
            case Enum_ItemTriggerEffectType.GestureBegin: {
                GameMainBLL.ins.BeginGesture(); break;
            }
            case Enum_ItemTriggerEffectType.GestureEnd: {
                GameMainBLL.ins.EndGesture(); break;
            }
            case Enum_ItemTriggerEffectType.ForceShowAccount: {
                VictoryShowEnd(); break;
            }

        }
    }

    /// <summary>
    /// A missing key reads as 0, so the result is false until the TeachFinish mechanism stores 1.
    /// Any nonzero value counts as finished.
    /// </summary>
    public static bool IsFinishTeachStage() {
        string key = Enum_PlayerPrefsKey.KeyFinishTeach.ToString();
        int v = 0;
        if (PlayerPrefs.HasKey(key)) {
            v = PlayerPrefs.GetInt(key);
        }

        return v != 0;
    }

    public static bool IsFinishBrainTeach() {
        string key = Enum_PlayerPrefsKey.KeyFinishBrainTeach.ToString();
        int v = 0;
        if (PlayerPrefs.HasKey(key)) {
            v = PlayerPrefs.GetInt(key);
        }

        return v != 0;
    }

    /// <summary>
    /// Set by ShowSkillTeach the first time the skill dialog is actually shown.
    /// </summary>
    private bool IsFinishSkillTeach() {
        int v = 0;
        string key = Enum_PlayerPrefsKey.KeyFinishSkillTeach.ToString();
        if (PlayerPrefs.HasKey(key)) {
            v = PlayerPrefs.GetInt(key);
        }

        return v != 0;
    }

    /// <summary>
    /// The dialog shows only once, and only while armored with full anger and not reviving. It
    /// returns whether the dialog was shown.
    /// </summary>
    private bool ShowSkillTeach() {
        if (IsFinishSkillTeach()) {
            return false;
        }
        if (!this.bArmor || angerValue < iMaxAnger) {
            return false;
        }
        if (this.bReviving) {
            return false;
        }
        GameMainBLL.ins.LoadTeachDialog(Enum_TeachDialogType.UseSkill);
        string key = Enum_PlayerPrefsKey.KeyFinishSkillTeach.ToString();
        PlayerPrefs.SetInt(key, 1);
        return true;
    }

    /// <summary>
    /// Called when the player performs the prompted action. It releases the input wait set by a
    /// TeachOperation trigger.
    /// </summary>
    public void TeachSuccess() {
        this.waitForInput = false;
        GameMainBLL.ins.DestroyOperationTeachObject();
    }

    /// <summary>
    /// Does nothing when no teach component is attached, so repeated calls are harmless.
    /// </summary>
    public void TeachFinish() {
        if (this.teach != null) {
            this.isTeachModel = false;
            this.teach.enabled = false;
            this.teach = null;
        }
    }
    #endregion
    #region 武装攻击
    /// <summary>
    /// 出拳攻击生效
    /// </summary>
    public void HurtPoint() {
        // Runs the armor punch at its hit point, presumably from an animation event.
        this.attackManager.ExecuteAttack();
    }
    #endregion

    #region 游戏结束处理
   

    private IEnumerator GameOverEvent(bool isWin, float delaySecond) {
        // WaitForSeconds uses scaled time, so a time scale of 0 holds back the OnGameOver
        // callback.
        yield return new WaitForSeconds(delaySecond);
        if (this.OnGameOver != null) {
            OnGameOver(isWin);
        }

    }



    #endregion

    #region 持久化功能

    /// <summary>
    /// Only sets bForeverArmor; other code reads the flag.
    /// </summary>
    public void AffordEquipArmor() {
        //长时间唤醒装甲人
        bForeverArmor = true;

    }

    #endregion

    #region Private 功能（结束功能集合）

    /// <summary>
    /// Besides the queued commands, it clears the move-end and attack-end commands saved for after
    /// the current animations.
    /// </summary>
    private void ClearCommand() {
        this.arrCommand.Clear();
        this.eSavedAnimatorCommond_moveEnd = SwipeDir.None;
        this.eSavedAnimatorCommond_attackEnd = SwipeDir.None;
    }

    /// <summary>
    /// Removes pending move, landing and attack callbacks, including a deferred ShowSkillTeach.
    /// </summary>
    private void ClearCallback() {
        this.LeftEnd_Callback = null;
        this.RightEnd_Callback = null;
        this.EnterSurface_Callback = null;
        this.AttackEnd_Callback = null;
    }

    private void ClearBuffs() {
        // The flags are cleared first, then each running timer. A key of -1 means no timer, and
        // every key is reset to -1 afterwards.
        this.playerBuff.bHudun = false;
        this.playerBuff.bDoubleEnergy = false;
        this.playerBuff.bSpeedUp = false;
        this.playerBuff.bCiTie = false;
        this.playerBuff.bImmunity_tmp = false;
        this.playerBuff.bImmunity_revive = false;
        this.playerBuff.bPowerUp = false;
        this.playerBuff.bGradually = false;//冲破墙头只是效果buff
        this.playerBuff.bSkillBuff = false;
        this.playerBuff.bChargeRunning = false;
        this.playerBuff.bStunned = false;

        if (this.iCiTieKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iCiTieKey);
        }
        if (this.iSpeedUpKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iSpeedUpKey);
        }
        if (this.iWuDiKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iWuDiKey);
        }
        if (this.iWuDiFirstEffectKey != -1) {
            // The first-effect timer of invincibility is cleared without its callback, unlike the
            // others.
            TimeCounter.ClearTimeData(iWuDiFirstEffectKey);
        }
        if (this.iDoubleEnergyKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iDoubleEnergyKey);
        }
        if (this.iPowerUpKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iPowerUpKey);
        }
        if (this.iSkillBuffKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iSkillBuffKey);
        }
        if (this.iChargeRunningKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iChargeRunningKey);
        }
        if (this.iImReviveKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iImReviveKey);
        }
        if (this.iStunnedKey != -1) {
            TimeCounter.ClearTimeDataAndCallback(iStunnedKey);
        }
        this.iCiTieKey = -1;
        this.iSpeedUpKey = -1;
        this.iWuDiKey = -1;
        this.iWuDiFirstEffectKey = -1;
        this.iDoubleEnergyKey = -1;
        this.iPowerUpKey = -1;
        this.iSkillBuffKey = -1;
        this.iChargeRunningKey = -1;
        this.iImReviveKey = -1;
        this.iStunnedKey = -1;
        // The UI buff display is cleared only when the main UI exists.
        if (GameMainBLL.ins != null && GameMainBLL.ins.uiRootBLL != null) {
            GameMainBLL.ins.uiRootBLL.ClearBuffs();
        }
    }

    /// <summary>
    /// 清楚计时器
    /// </summary>
    private void ClearSpecialTimeCounter() {
        //清空逐渐增加怒气值
        if (this.iKeyAutoAddAnger != -1) {
            // Anger is reset to 0 even when no auto-anger timer is running.
            TimeCounter.ClearTimeData(iKeyAutoAddAnger);
            this.iKeyAutoAddAnger = -1;
        }
        this.iAngerValue = 0;
        //清空持续减化的能量值
        if (this.iReduceEnergyKey != -1) {
            TimeCounter.ClearTimeData(iReduceEnergyKey);
            this.iReduceEnergyKey = -1;
        }


        //清空脱甲倒计时Key
        if (this.iKeyUnEquip != -1) {
            TimeCounter.ClearTimeData(iKeyUnEquip);
            this.iKeyUnEquip = -1;
            // Cancelling either the unequip or the equip timer also ends the armor transition
            // flag, so AddEnergy can equip again.
            this.bArmoring = false;//停止脱甲动画
        }
        //清空装甲计时器
        if (this.iKeyEquip != -1) {
            TimeCounter.ClearTimeData(iKeyEquip);
            this.iKeyEquip = -1;
            this.bArmoring = false;
        }
        if (this.iKeyEndLarger != -1) {
            // The larger-size timer is cleared together with its callback.
            TimeCounter.ClearTimeDataAndCallback(this.iKeyEndLarger);
            this.iKeyEndLarger = -1;
        }

    }
    #endregion

    #region 玩家阴影功能
    /// <summary>
    /// 创建玩家阴影
    /// </summary>
    private void CreateShadow() {
        // The shadow comes from the God pool as a child of the player. ShowHideShadow needs it to
        // exist first.
        transPlayerShadow = ObjectManager.LoadPrefab(Enum_PoolName.God.ToString(), "Shadow", this.transform);
        objPlayerShadow = transPlayerShadow.gameObject;
    }
    private void ShowHideShadow(bool show) {
        objPlayerShadow.SetActive(show);
    }



    private void LateUpdate() {
        // The shadow is not moved while the game is frozen.
        if(Time.timeScale == 0) {
            return;
        }
        if (objPlayerShadow != null && objPlayerShadow.activeSelf) {
            // The shadow follows the player's x and z at ground height y = 0. Running in
            // LateUpdate places it after this frame's movement.
            v3ShadowPosition = this.transform.position;
            v3ShadowPosition.y = 0;
            if (transPlayerShadow) {
                transPlayerShadow.position = v3ShadowPosition;
            }
        }
    }
    #endregion

    #region 自己身上特效

    /// <summary>
    /// 玩家无敌效果
    /// </summary>
    private void PlayerWuDi(Enum_PlayerWuDiState state) {
        // Any previous shield effect goes back to the pool first, so at most one is attached.
        DestroyPoolItem(EffectManager.strPoolName, ref transEffectWuDi);

        switch (state) {
            case Enum_PlayerWuDiState.None: {

                // None also cancels the first-effect timer and turns the shield flag off.
                if (iWuDiFirstEffectKey != -1) {
                    TimeCounter.ClearTimeData(iWuDiFirstEffectKey);
                    iWuDiFirstEffectKey = -1;
                }

                playerBuff.bHudun = false;
                break;
            }
            case Enum_PlayerWuDiState.Start: {

                playerBuff.bHudun = true;

                transEffectWuDi = EffectManager.LoadEffect("Eff_Role_Defense", this.transform);
                transEffectWuDi.localPosition = Vector3.zero;
                transEffectWuDi.localRotation = Quaternion.identity;
                transEffectWuDi.localScale = Vector3.one;
                SoundManager.PlayerSoundEffect(Enum_SoundEffect.Game_HuDun);

                break;
            }
            case Enum_PlayerWuDiState.End: {
                // The end state keeps bHudun true and only swaps to the ending effect. The shield
                // drops only on None.
                playerBuff.bHudun = true;


                transEffectWuDi = EffectManager.LoadEffect("Eff_Role_Defense_end", this.transform);
                transEffectWuDi.localPosition = Vector3.zero;
                transEffectWuDi.localRotation = Quaternion.identity;
                transEffectWuDi.localScale = Vector3.one;
                break;
            }
        }
    }

    /// <summary>
    /// 从池子中销毁对象
    /// </summary>
    private void DestroyPoolItem(string poolName, ref Transform trans) {
        // A null field is left alone. Otherwise the object goes back to its pool and the caller's
        // field is set to null through ref.
        if (trans != null) {
            ObjectManager.Destroy(poolName, trans, 0, true);
            trans = null;
        }
    }
    #endregion


}

using UnityEngine;
using System;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// PlayerManager：怒气与技能、道具buff、速度、动画状态、手势与幻境。
/// </summary>
public partial class PlayerManager : MonoBehaviour
{
    #region 速度

    [HideInInspector]
    public int iNormalSpeedUpKey = -1;   //常规加速计时器
    float fItemDoubleCoinTime = 5.0f;

    /// <summary>
    /// 基础速度与当前速度的倍数（物件触发器按它拉长）
    /// </summary>
    public float speedRatio
    {
        get { return fSpeedRatio; }
    }

    private void InitSpeedVar()
    {
        fNormalSpeed = fBaseSpeed;
        fSpeedRatio = 1f;
        fRunSpeed_Cur = 0f;
        eSpeedState = Enum_PlayerSpeedState.nomove;  //开跑前原地不动，Start_RoleRun 再切到 normal
        iStageMaxSpeed = (int)fBaseSpeed;
        listAddSpeed.Clear();
        fAddSpeedDeltaTime = 0f;
        // In endless mode, base speed rises by 1 every 10 s, one list entry per whole unit up to
        // fSpeedAfterSpeedUp. For example, a base of 8 and a target of 12 give four steps,
        // reaching 12 after 40 s. In other modes the list stays empty, so NormalSpeedUp never
        // raises the speed.
        if (ConstValue.isEndless)
        {
            //无尽模式：每 10 秒基础速度加 1，直到加速后的速度
            fAddSpeedDeltaTime = 10f;
            iStageMaxSpeed = (int)fSpeedAfterSpeedUp;
            // The loop starts from the truncated base. A base of 8.5 starts counting at 8.
            for (int i = (int)fBaseSpeed; i < iStageMaxSpeed; i++)
            {
                listAddSpeed.Add(1);
            }
        }
    }

    /// <summary>
    /// 按冲客特长调整道具时间、怒气增量; 技能撞碎障碍爆出的金币数
    /// </summary>
    private void AdjustBaseData()
    {
        iKillEnemyAddAnger = 1;
        iItemAddAnger = 1;
        // 按障碍的伤害数 (ItemNode.iHurtNum) 取: 每颗心 1~5 个, 同刀兵 (EnemyAction) 的爆金币
        lstBurstMoney = new MoneyMinMax[iMaxHeart + 1];
        // Slot i is for an obstacle that hurts i hearts and yields i to 5i coins. Slot 0 yields
        // none. The length iMaxHeart+1 makes slot iMaxHeart valid.
        for (int i = 0; i < lstBurstMoney.Length; i++)
        {
            lstBurstMoney[i].iMinMoney = i;
            lstBurstMoney[i].iMaxMoney = i * 5;
        }
        // EnumLength means no form is set. The specials below are skipped, but anger increments
        // and the coin table above are already set.
        if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
            return;
        // The bonus adds onto the current duration, so each call stacks it again.
        fItemDoubleCoinTime += GodBLL.publicData.GetData_ByRoleSpecial(GodBLL.formType_NSNS, PublicData.Enum_PlayerSpecial.Special_DoubleGold);
        fItemCiTieTime += GodBLL.publicData.GetData_ByRoleSpecial(GodBLL.formType_NSNS, PublicData.Enum_PlayerSpecial.Special_CiTie);
        fItemWuDiTime += GodBLL.publicData.GetData_ByRoleSpecial(GodBLL.formType_NSNS, PublicData.Enum_PlayerSpecial.Special_HuDun);
    }

    private void StartSpeedUpTimeCount()
    {
        // A key of -1 means no pending timer. This guard keeps the speed-up chain single.
        if (iNormalSpeedUpKey != -1)
            return;
        iNormalSpeedUpKey = TimeCounter.AddTimeData(fAddSpeedDeltaTime, NormalSpeedUp);
    }

    private void NormalSpeedUp(List<object> nothing)
    {
        // The key is cleared first because this timer has fired, and the re-arm below needs -1.
        iNormalSpeedUpKey = -1;
        // A destroyed Unity object compares equal to null when a late timer arrives. Death ends
        // the chain.
        if (this == null || dead)
            return;
        // isLockSpeed pauses the ramp without stopping the timer. Each step is capped at
        // iStageMaxSpeed.
        if (!isLockSpeed && iAddSpeedStep < listAddSpeed.Count && fNormalSpeed < iStageMaxSpeed)
        {
            fNormalSpeed = Mathf.Min(fNormalSpeed + listAddSpeed[iAddSpeedStep], iStageMaxSpeed);
            iAddSpeedStep++;
            // For example, a base of 10 and a normal speed of 12 give a ratio of 1.2.
            fSpeedRatio = fNormalSpeed / fBaseSpeed;
            // In other speed states the current speed is left alone, and only fNormalSpeed moves.
            if (eSpeedState == Enum_PlayerSpeedState.normal)
            {
                fRunSpeed_Cur = fNormalSpeed;
            }
        }
        // Re-arms even when locked or at the cap, so the chain runs until death or destruction.
        StartSpeedUpTimeCount();
    }

    public void PauseSpeedUpCounter()
    {
        TimeCounter.PauseTimeData(iNormalSpeedUpKey);
    }

    public void ResumeSpeedUpCounter()
    {
        TimeCounter.ResumeTimeData(iNormalSpeedUpKey);
    }

    /// <summary>
    /// 加速道具结束，恢复速度
    /// </summary>
    public void RestoreSpeed(List<object> nothing)
    {
        // Key and flag are cleared before RecoverPlayerSpeed runs.
        iSpeedUpKey = -1;
        playerBuff.bSpeedUp = false;
        DestroyPoolItem(EffectManager.strPoolName, ref transEffectSpeedUp);
        RecoverPlayerSpeed();
    }

    #endregion

    #region 怒气 技能

    public float angerValue
    {
        get { return iAngerValue; }
        set { iAngerValue = value; }
    }

    public bool IsAngerFull()
    {
        return iAngerValue >= iMaxAnger;
    }

    public void AddAnger(float add, bool showInfo)
    {
        // The event gets the requested add, not the applied one. For example, with anger 9 of 10
        // and an add of 3, the value is 10 and the event reports 3.
        iAngerValue = Mathf.Clamp(iAngerValue + add, 0f, iMaxAnger);
        if (OnAngerChange != null)
        {
            OnAngerChange(iAngerValue, add, showInfo, false);
        }
    }

    public void ChangeAngerDirectly(float value)
    {
        iAngerValue = Mathf.Clamp(value, 0f, iMaxAnger);
        if (OnAngerChange != null)
        {
            // The final true marks a direct set, so the add is reported as 0.
            OnAngerChange(iAngerValue, 0f, false, true);
        }
    }

    /// <summary>
    /// 穿甲后，怒气随时间自动增长
    /// </summary>
    private void StartCountAnger()
    {
        if (iKeyAutoAddAnger != -1)
            return;
        iKeyAutoAddAnger = TimeCounter.AddTimeData(fAddAngerDeltaTime, AutoAddAnger);
    }

    private void AutoAddAnger(List<object> nothing)
    {
        iKeyAutoAddAnger = -1;
        // The chain stops for good once the armor is gone. It is re-armed before the add, so
        // casting or being full only skips this tick.
        if (this == null || dead || !bArmor)
            return;
        StartCountAnger();
        if (!bCastSkill && !IsAngerFull())
        {
            AddAnger(fAddAngerNum, false);
        }
    }

    /// <summary>
    /// 放技能：怒气满（或用技能道具 isDaoju）时，进入技能展示
    /// </summary>
    public void UseSkill(bool isDaoju)
    {
        // Stunned, dead, unarmored or mid-cast callers are ignored even with a skill item.
        if (dead || bCastSkill || !bArmor || playerBuff.bStunned)
            return;
        // An item cast neither needs full anger nor spends it.
        if (!isDaoju && !IsAngerFull())
            return;

        bCastSkill = true;
        fTimeStartSkill = Time.time;
        // This temporary immunity is cleared by EndImmunityTmp.
        playerBuff.bImmunity_tmp = true;
        if (!isDaoju)
        {
            ChangeAngerDirectly(0f);
        }
        playerCount.PlayerUseSkill();
        if (isTeachModelBak)
        {
            waitForInput = false;
        }
        StartSkillCamera();
    }

    /// <summary>
    /// 冲客变身后自带的特长（arrRoleAttr 的 SpecialDescribeSprite 列）
    /// </summary>
    private void ActiveChongkeSpecial()
    {
        if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
            return;
        string strSpecial = GodBLL.publicData.GetRoleAttr(GodBLL.formType_NSNS, PublicData.Enum_RoleAttrIndex.SpecialDescribeSprite, 0);
        // Enum.Parse throws if the text is not an exact member name.
        Enum_ItemSingleEffect eEffect = (Enum_ItemSingleEffect)Enum.Parse(typeof(Enum_ItemSingleEffect), strSpecial);
        // An AddSpeed special fills anger instead of giving the speed buff.
        if (eEffect == Enum_ItemSingleEffect.AddSpeed)
        {
            //变身即可使用技能
            ChangeAngerDirectly(iMaxAnger);
        }
        else
        {
            Buff_DaoJuEffect(eEffect);
        }
    }

    #endregion

    #region 道具 buff

    /// <summary>
    /// 吃到道具：buff、加怒气、加血
    /// </summary>
    private void CheckDaoJuEffect(ItemNode item, ItemTrigger trigger)
    {
        // iEffect is a bit set, so anger, healing and a single effect can all come from one
        // pickup.
        if ((trigger.iEffect & (int)Enum_ItemEffect.AddAnger) != 0)
        {
            AddAnger(iItemAddAnger, true);
        }
        // Healing stops at iMaxHeart. The -1 tells listeners this is a gain, whereas ChangeHeart
        // passes hearts lost.
        if ((trigger.iEffect & (int)Enum_ItemEffect.AddHp) != 0 && iHeart < iMaxHeart)
        {
            iHeart++;
            if (OnHeartChange != null)
            {
                OnHeartChange(iHeart, iMaxHeart, -1);
            }
        }
        if (trigger.itemSingleEffect != Enum_ItemSingleEffect.None)
        {
            Buff_DaoJuEffect(trigger.itemSingleEffect);
        }
    }

    public void Buff_DaoJuEffect(Enum_ItemSingleEffect eEffect)
    {
        if (dead)
            return;

        // Each buff keeps its timer key, so a repeat pickup hands the running key back to
        // SetTimeData.
        switch (eEffect)
        {
            case Enum_ItemSingleEffect.WuDi:
                PlayerWuDi(Enum_PlayerWuDiState.Start);
                iWuDiKey = TimeCounter.SetTimeData(iWuDiKey, fItemWuDiTime, WuDiEnd);
                // The ending effect fires fItemWuDiEndTime before the shield ends. For example, 8
                // s and 2 s give 6 s.
                iWuDiFirstEffectKey = TimeCounter.SetTimeData(iWuDiFirstEffectKey, fItemWuDiTime - fItemWuDiEndTime, WuDiEndEffect);
                DanMu_ListByRight(eEffect);
                break;
            case Enum_ItemSingleEffect.CiTie:
                playerBuff.bCiTie = true;
                if (transEffectCiTie == null)
                {
                    transEffectCiTie = EffectManager.LoadEffect("Eff_Role_CiTie", transform);
                }
                iCiTieKey = TimeCounter.SetTimeData(iCiTieKey, fItemCiTieTime, CiTieEnd);
                DanMu_ListByRight(eEffect);
                break;
            case Enum_ItemSingleEffect.DoubleEnergy:
                playerBuff.bDoubleEnergy = true;
                iDoubleEnergyKey = TimeCounter.SetTimeData(iDoubleEnergyKey, fItemDoubleEnergyTime, DoubleEnergyEnd);
                DanMu_ListByRight(eEffect);
                break;
            case Enum_ItemSingleEffect.JinBiShuangBei:
                playerBuff.bDoubleCoin = true;
                iDoubleCoinKey = TimeCounter.SetTimeData(iDoubleCoinKey, fItemDoubleCoinTime, DoubleCoinEnd);
                DanMu_ListByRight(eEffect);
                break;
            case Enum_ItemSingleEffect.AddSpeed:
                playerBuff.bSpeedUp = true;
                if (transEffectSpeedUp == null)
                {
                    transEffectSpeedUp = EffectManager.LoadEffect("Eff_Role_SpeedUp", transform);
                }
                iSpeedUpKey = TimeCounter.SetTimeData(iSpeedUpKey, fItemSpeedUpTime, RestoreSpeed);
                ChangePlayerSpeedType(Enum_PlayerSpeedState.speedUp);
                break;
            case Enum_ItemSingleEffect.PowerUp:
                SetStatePowerUp(fItemSpeedUpTime);
                break;
            case Enum_ItemSingleEffect.SkillBuff:
                playerBuff.bSkillBuff = true;
                // A zero or negative fSkillBuff_Continous falls back to the speed item's duration.
                iSkillBuffKey = TimeCounter.SetTimeData(iSkillBuffKey, fSkillBuff_Continous > 0f ? fSkillBuff_Continous : fItemSpeedUpTime, SkillBuffEnd);
                ChangePlayerSpeedType(Enum_PlayerSpeedState.speedUp);
                break;
            case Enum_ItemSingleEffect.ChargeRunning:
                playerBuff.bChargeRunning = true;
                iChargeRunningKey = TimeCounter.SetTimeData(iChargeRunningKey, fTime_ChargeRunning, ChargeRunningEnd);
                ChangePlayerSpeedType(Enum_PlayerSpeedState.speedUp);
                StartSolidWater();
                break;
            // KaiJu effects return here and never raise BeginBuff.
            case Enum_ItemSingleEffect.KaiJu100:
                ChargeRunning_StartGame(100f);
                return;
            case Enum_ItemSingleEffect.KaiJu200:
                ChargeRunning_StartGame(200f);
                return;
            case Enum_ItemSingleEffect.KaiJu500:
                ChargeRunning_StartGame(500f);
                return;
            case Enum_ItemSingleEffect.XuanYun:
                playerBuff.bStunned = true;
                iStunnedKey = TimeCounter.SetTimeData(iStunnedKey, fTimeBeStunned, StunnedEnd);
                break;
            case Enum_ItemSingleEffect.EnterHuanJing:
                GameRootBLL.ins.LoadHuanJing();
                break;
            // Unlisted effects do nothing and raise no event.
            default:
                return;
        }

        if (BeginBuff != null)
        {
            BeginBuff(eEffect);
        }
    }

    private void WuDiEnd(List<object> nothing)
    {
        iWuDiKey = -1;
        PlayerWuDi(Enum_PlayerWuDiState.None);
    }

    private void WuDiEndEffect(List<object> nothing)
    {
        iWuDiFirstEffectKey = -1;
        // The closing effect plays only while the shield is still up.
        if (playerBuff.bHudun)
        {
            PlayerWuDi(Enum_PlayerWuDiState.End);
        }
    }

    private void CiTieEnd(List<object> nothing)
    {
        iCiTieKey = -1;
        playerBuff.bCiTie = false;
        DestroyPoolItem(EffectManager.strPoolName, ref transEffectCiTie);
    }

    private void DoubleEnergyEnd(List<object> nothing)
    {
        iDoubleEnergyKey = -1;
        playerBuff.bDoubleEnergy = false;
    }

    private void DoubleCoinEnd(List<object> nothing)
    {
        iDoubleCoinKey = -1;
        playerBuff.bDoubleCoin = false;
    }

    private void SkillBuffEnd(List<object> nothing)
    {
        iSkillBuffKey = -1;
        playerBuff.bSkillBuff = false;
        RecoverPlayerSpeed();
    }

    private void ChargeRunningEnd(List<object> nothing)
    {
        iChargeRunningKey = -1;
        playerBuff.bChargeRunning = false;
        RecoverPlayerSpeed();
        KeepRoleSafe();
    }

    private void StunnedEnd(List<object> nothing)
    {
        iStunnedKey = -1;
        playerBuff.bStunned = false;
    }

    /// <summary>
    /// 强力补给：一段时间内无敌并以 fPowerSpeed 冲刺
    /// </summary>
    private void SetStatePowerUp(float fTime)
    {
        playerBuff.bPowerUp = true;
        iPowerUpKey = TimeCounter.SetTimeData(iPowerUpKey, fTime, PowerUpEnd);
        ChangePlayerSpeedType(Enum_PlayerSpeedState.powerUp);
    }

    private void PowerUpEnd(List<object> nothing)
    {
        iPowerUpKey = -1;
        playerBuff.bPowerUp = false;
        RecoverPlayerSpeed();
    }

    /// <summary>
    /// 角色胸口挂点，吃道具等特效挂在这里
    /// </summary>
    public Transform GetGuadian_Heart()
    {
        Transform trans = transform.FindChild("Guadian_Heart");
        // Falls back to the role root when the mount point is missing.
        return trans != null ? trans : transform;
    }

    #endregion

    #region 动画

    public void AnimatorIdle()
    {
        SetAnimatorState(Enum_PlayerAnimatorState.idle);
    }

    public void AnimatorSprint()
    {
        // The unarmored form always uses the qing sprint. Armored forms pick by speed state.
        if (!bArmor)
            SetAnimatorState(Enum_PlayerAnimatorState.sprint_qing);
        else if (eSpeedState == Enum_PlayerSpeedState.speedUp || eSpeedState == Enum_PlayerSpeedState.powerUp)
            SetAnimatorState(Enum_PlayerAnimatorState.sprint_speedup);
        else
            SetAnimatorState(Enum_PlayerAnimatorState.moubing);
    }

    public void AnimatorHeroShow()
    {
        // Resets the state parameter before forcing the HeroShow clip.
        AnimatorIdle();
        playerAnimator.Play("HeroShow");
    }

    public void AnimatorJieLi()
    {
        playerAnimator.Play("JieLi.JieLi");
    }

    private void SetAnimatorState(Enum_PlayerAnimatorState eState)
    {
        eAnimatorState = eState;
        if (playerAnimator == null)
        {
            // The lookup is lazy and throws if the qingjia child or its component is missing.
            playerAnimator = transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
        }
        playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
    }

    /// <summary>
    /// 菜单、剧情中展示角色（不在游戏中）
    /// </summary>
    public void ShowStart()
    {
        isLoadInGame = false;
        eMoveState = Enum_PlayerMoveState.idle;
        if (playerAnimator == null)
        {
            playerAnimator = transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
        }
    }

    #endregion

    #region 手势 幻境

    public void BeginGesture()
    {
        ClearCommand();
        SetPlayerInput(false);
    }

    public void EndGesture()
    {
        SetPlayerInput(true);
    }

    public void EnterHuanjing()
    {
        IncompleteReset();
        ResetPlayerPos_V();
    }

    public void QuitHuanjing()
    {
        IncompleteReset();
        KeepRoleSafe();
    }

    #endregion
}

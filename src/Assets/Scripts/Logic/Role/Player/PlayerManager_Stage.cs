/*
 * Runs the player's in-stage behaviour: it picks equipment levels by revive type, tracks
 * endless-mode distance, combos and kills, and drives the grow/shrink buff. It also computes jump
 * and item-jump physics, handles QTE pauses, the victory and timeout sequences, the right-side
 * buff banners and the revive flicker. Several features are two-step: a start method sets flags,
 * colliders and TimeCounter timers, and a per-frame or timer callback (UpdateLarger,
 * UpdateMeterial, JumpSection2 to 4, SolidWater) finishes the work. TimeCounter keys are held in
 * fields, and -1 means no timer is pending. fBodyTimeCur is shared by the grow and shrink phases,
 * which is why DoSmaller rescales it when it interrupts growth.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan.Tools;
using dradevan.Item;
using Debug = dradevan.Tools.Debug;

public partial class PlayerManager : MonoBehaviour
{
    #region ret_Data
	/// <summary>
	/// Maps the adjust-enemy enum onto the enemy enum. Only Human1 and Human2 are mapped; any other
	/// value logs an error and returns None, so callers get a value rather than an exception.
	/// </summary>
	private static dradevan.Item.Enum_EnemyType TranslateType(dradevan.Item.Enum_EnemyTypeInAdjust eType)
    {
        switch (eType)
        {
            case dradevan.Item.Enum_EnemyTypeInAdjust.Human1:
                return dradevan.Item.Enum_EnemyType.Human1;
            case dradevan.Item.Enum_EnemyTypeInAdjust.Human2:
                return dradevan.Item.Enum_EnemyType.Human2;
            default:
                dradevan.Tools.Debug.LogError("未赋值的敌人类型");
                return dradevan.Item.Enum_EnemyType.None;
        }
    }
	
#region SetWeaponArmor
    /// <summary>
    /// 设置角色最大生命数。
    /// 跑道上玩，重生要根据这个最大生命值。
    /// </summary>
    private void SetPlayerMaxHeart()
    {
        // The armor level comes from GetRoleLevelCamail, so on a change revive the raised armor
        // level also raises the maximum hearts.
        int iRoleLevelCamail = GetRoleLevelCamail();
        int roleType = GodBLL.GetTypeName(GodBLL.roleTypeInGame);
        // The table row key packs the role type into hundreds, for example role type 0 gives 102
        // and role type 2 gives 302.
        int indexKey = (roleType + 1) * 100 + 2;
        // Levels are 1-based and the table columns are 0-based, hence level - 1; the level must be
        // at least 1 for a valid column. int.Parse throws if the stored text is not an integer.
        string sMaxHeart = GodBLL.publicData.GetWeaponData(indexKey, iRoleLevelCamail - 1, 7);
        iMaxHeart = int.Parse(sMaxHeart);
    }
    /// <summary>
    /// 1、如果是本源，返回玩家的等级。
    /// 2、如果是还原，返回关卡历史的等级。
    /// 3、如果是变身，返回关卡历史的等级+1，已达上限则返回关卡历史的等级。
    /// </summary>
    /// <returns></returns>
    public int GetRoleLevel()
    {
        // Primeval reads the saved role data for the role in play, and the two revive types read
        // the stage-best record. ChangeRevive returns one above the record, capped at the maximum:
        // iLevel 4 with iLevelMax 5 gives 5, and iLevel 5 with max 5 stays 5.
        switch (eReviveType)
        {
            case Enum_PlayerReviveType.Primeval:
                return GodBLL.roleData[(int)GodBLL.roleTypeInGame].level;                
            case Enum_PlayerReviveType.NoumenonRevive:
                return bestRoleData.iLevel;
            case Enum_PlayerReviveType.ChangeRevive:                
                if (bestRoleData.iLevel < bestRoleData.iLevelMax)
                {
                    return bestRoleData.iLevel + 1;
                }
                return bestRoleData.iLevel;
            default:
                // Any other revive type logs and returns -1; callers that subtract 1 for a table
                // index would then get -2.
                dradevan.Tools.Debug.LogError("严重bug，请通知程序员");
                return -1;
        }
    }
    /// <summary>
    /// 1、如果是本源，返回玩家的武器等级。
    /// 2、如果是还原，返回关卡历史的武器等级。
    /// 3、如果是变身，返回关卡历史的武器等级+1，已达上限则返回关卡历史的武器等级。
    /// </summary>
    /// <returns></returns>
    public int GetRoleLevelWeapon()
    {
        // Same selection as GetRoleLevel, applied to the weapon level and its maximum.
        switch (eReviveType)
        {
            case Enum_PlayerReviveType.Primeval:
                return GodBLL.roleData[(int)GodBLL.roleTypeInGame].levelWeapon;
            case Enum_PlayerReviveType.NoumenonRevive:
                return bestRoleData.iLevelWeapon;
            case Enum_PlayerReviveType.ChangeRevive:                
                if (bestRoleData.iLevelWeapon < bestRoleData.iLevelWeaponMax)
                {
                    return bestRoleData.iLevelWeapon + 1;
                }
                return bestRoleData.iLevelWeapon;
            default:
                dradevan.Tools.Debug.LogError("严重bug，请通知程序员");
                return -1;
        }
    }
    /// <summary>
    /// 1、如果是本源，返回玩家的护甲等级。
    /// 2、如果是还原，返回关卡历史的护甲等级。
    /// 3、如果是变身，返回关卡历史的护甲等级+1，已达上限则返回关卡历史的护甲等级。
    /// </summary>
    /// <returns></returns>
    public int GetRoleLevelCamail()
    {
        // Same selection as GetRoleLevel, applied to armor; SetPlayerMaxHeart depends on this
        // value.
        switch (eReviveType)
        {
            case Enum_PlayerReviveType.Primeval:
                return GodBLL.roleData[(int)GodBLL.roleTypeInGame].levelCamail;                
            case Enum_PlayerReviveType.NoumenonRevive:
                return bestRoleData.iLevelCamail;
            case Enum_PlayerReviveType.ChangeRevive:
                if (bestRoleData.iLevelCamail < bestRoleData.iLevelCamailMax)
                {
                    return bestRoleData.iLevelCamail + 1;
                }
                return bestRoleData.iLevelCamail;
            default:
                dradevan.Tools.Debug.LogError("严重bug，请通知程序员");
                return -1;
        }
    }
    /// <summary>
    /// 1、如果是本源，返回玩家的鞋子等级。
    /// 2、如果是还原，返回关卡历史的鞋子等级。
    /// 3、如果是变身，返回关卡历史的鞋子等级+1，已达上限则返回关卡历史的鞋子等级。
    /// </summary>
    /// <returns></returns>
    public int GetRoleLevelShoes()
    {
        // Same selection as GetRoleLevel, applied to shoe level and its maximum.
        switch (eReviveType)
        {
            case Enum_PlayerReviveType.Primeval:
                return GodBLL.roleData[(int)GodBLL.roleTypeInGame].levelShoes;                
            case Enum_PlayerReviveType.NoumenonRevive:
                return bestRoleData.iLevelShoes;
            case Enum_PlayerReviveType.ChangeRevive:                
                if (bestRoleData.iLevelShoes < bestRoleData.iLevelShoesMax)
                {
                    return bestRoleData.iLevelShoes + 1;
                }
                return bestRoleData.iLevelShoes;
            default:
                dradevan.Tools.Debug.LogError("严重bug，请通知程序员");
                return -1;
        }
    }
#endregion

#region UpdateLucheng

    private void Draw_attrSumDis()
    {
        // Both the game singleton and its UI root may be absent, for example before the scene is
        // set up, so the redraw is skipped rather than throwing.
        if (GameMainBLL.ins != null && GameMainBLL.ins.uiRootBLL != null)
        {
            GameMainBLL.ins.uiRootBLL.Draw_LuCheng();
        }
    }

    private void UpdateSumDis_Endless(float fStraightDis_thisUpdate)
    {
        // While an active boss exists, neither the total distance nor the section distance grows,
        // so boss fights don't count as travelled ground.
        if (BasicBoss.ins != null && BasicBoss.ins.bActive)
        {
            return;
        }
        fSumStraightDis += fStraightDis_thisUpdate;
        Draw_attrSumDis();

        // The section counter grows in step with the total distance but is kept separately.
        fSectionSumEndless += fStraightDis_thisUpdate;


    }
    private void AddCombat()
    {
        // Combos are counted only in endless mode.
        if(!ConstValue.isEndless)
        {
            return;
        }
        // The first hit of a chain only starts the clock and drops any pending skill delay, so
        // that delay never widens the window of the very first gap.
        if (iCombat == 0)
        {
            iCombat++;
            fLastCombatTime = Time.time;
            Debug.Log("连击数为" + iCombat);
            if (fTimeSkillDelay > 0f) 
            {
                fTimeSkillDelay = 0f;
            }
            return;
        }
        //由于技能是每隔一秒攻击，所以逃跑boss技能和玩家砍杀boss之间就会有个1秒的空挡。该私有方法会采取下面的解决方法。
        float fInterval = fCombatInterval_B;
        // The chain window is fCombatInterval_A while the count is below the display threshold,
        // and B after it.
        if (this.iCombat < this.iCombat_Show)
        {
            fInterval = fCombatInterval_A;
        }
        if (fTimeSkillDelay > 0f)
        {
            // A pending skill delay widens this one window and is then consumed. For example, B =
            // 1 and a delay of 1 give a 2-second window for this hit only.
            fInterval += fTimeSkillDelay;
            fTimeSkillDelay = 0f;
        }

        if (Time.time - this.fLastCombatTime > fInterval)
        {
            // A gap longer than the window restarts the chain at 1, counting this hit, rather than
            // 0.
            this.iCombat = 1;
            this.fLastCombatTime = Time.time;
        }
        else
        {
            this.iCombat++;
            this.fLastCombatTime = Time.time;
            if (this.iCombat >= this.iCombat_Show)
            {
                if (this.ShowCombat != null)
                {
                    
                    // Hitting exactly iCombat_Max shows the final combo, resets to 0 so the next
                    // hit takes the first-hit branch, and counts one finished max combo. For
                    // example, with a max of 10 the tenth hit calls ShowCombat(10, true). The
                    // reset and FinishMaxCombat run only inside the branch where ShowCombat is
                    // set.
                    if (this.iCombat == this.iCombat_Max)
                    {
                        this.ShowCombat(this.iCombat,true);
                        this.iCombat = 0;
                        this.FinishMaxCombat();
                        
                    }
                    else if (this.iCombat > this.iCombat_Max)
                    {
                        Debug.LogError("连击数超过了上限");
                        this.ShowCombat(this.iCombat, false);
                    }
                    else
                    {
                        this.ShowCombat(this.iCombat,false);
                    }
                }
                else
                {
                    Debug.LogError("ShowCombat为空");
                }
            }
        }
    }
    #endregion

#region 统计信息
    private void AddScore(Enum_EnemyType enemyType)
    {
        // Kills are tallied per enemy type in the endless record; the first kill of a type creates
        // its entry with 1.
        if (GodBLL.curEndlessData.lstNumKillEnemy.ContainsKey(enemyType) == true) {
            GodBLL.curEndlessData.lstNumKillEnemy[enemyType]++; 
        }else{
            GodBLL.curEndlessData.lstNumKillEnemy[enemyType] = 1; 
        }        
    }

    private void FinishMaxCombat()
    {
        // Counts how many times the full combo was reached, not the highest combo value.
        GodBLL.curEndlessData.iMaxCombat++;
    }
#endregion

#region Larger

    public void BeginDoLarger()
    {
        // bLarger is set inside DoLarger, so this check rejects a second grow item only after
        // DoLarger has run.
        if (playerBuff.bLarger == true)
        {
            Debug.LogError("连续吃到变大");
            return;
        }
        GameMainBLL.ins.uiRootBLL.HideShow_All_UI_Not_LB(false);
        // An attack in progress is ended first, with its saved follow-up command cleared, so it
        // cannot replay after growing.
        if (bAttack)
        {
            eSavedAnimatorCommond_attackEnd = SwipeDir.None;
            this.AttackEnd();
        }
        DoLarger();
        // The shrink timer is added only when no key is pending; DoSmaller puts the key back to
        // -1, so each grow gets one end timer.
        if (-1 == iKeyEndLarger)
        {
            iKeyEndLarger = TimeCounter.AddTimeData(fTimeToChange, DoSmaller_);
        }
    }
    public void DoLarger()
    {
        // DoLarger leaves everything unchanged while a shrink is running.
        if (bSmallProcess == true)
        {
            return;// 如果正在变小的过程中，不允许强行变大。
        }
        // The large box collider replaces the normal collider for the whole buff, and EndSmaller
        // swaps them back.
        boxLarger.enabled = true;
        playerCollider.enabled = false;
        playerBuff.bLarger = true;
        // Growth restarts from 0; UpdateLarger then advances fBodyTimeCur toward fTimeToLarge.
        this.fBodyTimeCur = 0f;
        this.bLargeProcess = true;
        this.SetPlayerInput(false);
        this.playerCamera.SetCameraState(Enum_PlayerCameraState.Larger);

    }

    public void CompletelyLarge()
    {
        // Called by UpdateLarger when growth reaches full size; after this UpdateLarger leaves the
        // scale alone until a shrink starts.
        bLargeProcess = false;
        bSoundJiao = true;
    }



    #region DoSmaller

    /// <summary>
    /// The timer callback signature takes a parameter list, which is ignored here.
    /// </summary>
    public void DoSmaller_(List<object> nothing)
    {
        DoSmaller();
    }
    public void DoSmaller()
    {
        // The key is cleared first, so a later BeginDoLarger may schedule a new end timer.
        this.iKeyEndLarger = -1;
        bSoundJiao = false;
        if (this.bLargeProcess == true)
        {
            // Converts growth progress into an equal shrink position so the scale does not jump.
            // For example, with fTimeToLarge 1, 0.25 s grown and fTimeToSmall 2, shrinking starts
            // at 1.5 s, which is fraction 0.75 of the shrink and the same scale as 0.25 of the
            // growth.
            this.fBodyTimeCur = (this.fTimeToLarge - fBodyTimeCur)/this.fTimeToLarge * fTimeToSmall;
            this.bLargeProcess = false;
        }
        else
        {
            // From full size the shrink starts at its beginning.
            this.fBodyTimeCur = 0f;
        }
        this.bSmallProcess = true;
    }
    private void EndSmaller()
    {
        this.bSmallProcess = false;
        this.playerBuff.bLarger = false;
        this.boxLarger.enabled = false;
        this.playerCollider.enabled = true;
        // Scale, animation speed, input and UI are restored here because UpdateLarger returns on
        // the last shrink frame without writing them.
        this.transform.localScale = new Vector3(1f, 1f, 1f);
        this.playerAnimator.SetSpeed(1f);
        this.SetPlayerInput(true);
        GameMainBLL.ins.uiRootBLL.HideShow_All_UI_Not_LB(true);

        //Immunity
        this.playerBuff.bLarger_delay = true;
        this.Invoke("EndSmaller_EndImmunity", 1f);
        this.playerCamera.SetCameraState(Enum_PlayerCameraState.normal);

    }
    private void EndSmaller_EndImmunity()
    {
        this.playerBuff.bLarger_delay = false;
    }
    public void UpdateLarger()
    {
        if (this.bLargeProcess)
        {
            // Each call advances the phase by Time.deltaTime, clamped at fTimeToLarge.
            fBodyTimeCur += Time.deltaTime;
            if(fBodyTimeCur >= this.fTimeToLarge)
            {
                fBodyTimeCur = this.fTimeToLarge;
                this.CompletelyLarge();
            }
            // Scale goes linearly from 1 to fMaxLarger. Animator speed is the inverse, so scale 2
            // plays the animation at half speed.
            float fRate = Mathf.Lerp(1f, this.fMaxLarger, fBodyTimeCur / fTimeToLarge);
            transform.localScale = new Vector3(fRate, fRate, fRate);
            this.playerAnimator.SetSpeed(1/fRate);

            // Only the x size of the large box is interpolated; the other axes keep vecBoxExtents.
            float fBoxLargerX = Mathf.Lerp(this.fBox_X_Start, this.fBox_X_End, fBodyTimeCur / fTimeToLarge);
            Vector3 vecExtent = this.vecBoxExtents;
            vecExtent.x = fBoxLargerX;
            boxLarger.size = vecExtent;
        
        }
        else if (this.bSmallProcess)
        {
            fBodyTimeCur += Time.deltaTime;
            // Once the shrink time is used up, EndSmaller takes over and this frame writes no
            // scale.
            if (fBodyTimeCur >= fTimeToSmall)
            {
                this.EndSmaller();
                return;
            }
            // Mirror of the growth step: scale goes from fMaxLarger back toward 1, and the box x
            // size from fBox_X_End back to fBox_X_Start.
            float fRate = Mathf.Lerp(fMaxLarger, 1f, fBodyTimeCur / this.fTimeToSmall);
            transform.localScale = new Vector3(fRate, fRate, fRate);
            this.playerAnimator.SetSpeed(1 / fRate);

            float fBoxLargerX = Mathf.Lerp(this.fBox_X_End, this.fBox_X_Start, fBodyTimeCur / fTimeToSmall);
            Vector3 vecExtent = this.vecBoxExtents; vecExtent.x = fBoxLargerX;
            boxLarger.size = vecExtent;
        }
    }

#endregion
    public void SoundJiaoBu()
    {
    }
    #endregion

#region Attr

    private void SetFormBase_ByRoleAttr()
    {
        // EnumLength marks that no form is chosen, and then no attributes are set.
        if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.EnumLength)
        {
            return;
        }


        RoleData.NSNS_FormType iType = GodBLL.formType_NSNS;
        int iTypeInt = (int)iType;
        int iLevel = GodBLL.NSNS_formData[(int)iTypeInt].level;

        //通用
        iMaxEnergy = 100f;
        // Attribute columns are 0-based, so level - 1 is used. InvariantCulture makes "1.5" parse
        // the same under any device locale.
        fSkillBuff_Continous = float.Parse(GodBLL.publicData.GetRoleAttr(iType, PublicData.Enum_RoleAttrIndex.SpeedUp_Time, iLevel - 1), System.Globalization.CultureInfo.InvariantCulture);
        iMaxAnger = 9f;
          
        float fSpecial_CD_Reduce = GodBLL.publicData.GetData_ByRoleSpecial(GodBLL.formType_NSNS, PublicData.Enum_PlayerSpecial.Special_CD_Reduce);
        // The form's special cooldown reduction lowers the base of 9; for example a reduction of 2
        // gives 7.
        iMaxAnger -= fSpecial_CD_Reduce;

        // Skill speed always reads column 0, whatever the level.
        this.fSpeedAfterSkill = float.Parse(GodBLL.publicData.GetRoleAttr(iType, PublicData.Enum_RoleAttrIndex.SkillSpeed, 0), System.Globalization.CultureInfo.InvariantCulture);        
    }
   

    #endregion

    public void AddCommandLeft()
    {
        // These four wrappers give parameterless entry points that queue one direction command
        // each through AddCommand.
        AddCommand(CommandLeft);
    }
    public void AddCommandRight()
    {
        AddCommand(CommandRight);
    }
    public void AddCommandUp()
    {
        AddCommand(CommandUp);
    }
    public void AddCommandDown()
    {
        AddCommand(CommandDown);
    }
    public void TimeRestore()
    {
        // Puts the global time scale back to normal speed.
        UnityEngine.Time.timeScale = 1f;
    }
    
    #region QTE
    private void QTEStart()
    {
        GameMainBLL.ins.uiRootBLL.HideShow_All_UI_Not_LB(false);
        // Buffs are cleared on QTE start, and QTEFinish does not restore them.
        this.ClearBuffs();
        // Energy drain and automatic anger gain are paused only if their timers exist (key not
        // -1); QTEFinish resumes them the same way.
        if (this.iReduceEnergyKey != -1)
        {
            TimeCounter.PauseTimeData(iReduceEnergyKey);
        }
        if (this.iKeyAutoAddAnger != -1)
        {
            TimeCounter.PauseTimeData(this.iKeyAutoAddAnger);
        }
        ChangePlayerSpeedType(Enum_PlayerSpeedState.processQTE);
        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.processQTE_NCS, 0.5f);
        bQTE_Process = true;
    }

    public void QTEFinish()
    {
        GameMainBLL.ins.uiRootBLL.HideShow_All_UI_Not_LB(true);
        // QTEFinish also clears bJinZhiJieLi, which QTEStart does not set.
        this.bJinZhiJieLi = false;
        if (this.iReduceEnergyKey != -1)
        {
            TimeCounter.ResumeTimeData(iReduceEnergyKey);
        }
        if(this.iKeyAutoAddAnger != -1){
            TimeCounter.ResumeTimeData(this.iKeyAutoAddAnger);
        }
        ChangePlayerSpeedType(Enum_PlayerSpeedState.normal);
    
        // The camera blends back over 0.5 s, matching the blend at QTE start.
        playerCamera.SetChangeNormalCamera(Enum_NormalCameraState.normal,0.5f);
        bQTE_Process = false;
    }
    #endregion

    /// <summary>
    /// 不受重力影响，耗费速度1的时间，使到达高度fFirst.高度超过跳跃一半时，开始速度递减
    /// </summary>
    private void JumpSection1()
    {
        // Applies only while jumping or falling from a jump.
        if ((eMoveState != Enum_PlayerMoveState.jump)&&(eMoveState != Enum_PlayerMoveState.jumpDown))
        {
            return;
        }
        // CalcAllThings must run first: it applies the take-off force and computes fGrav1 to
        // fGrav4, which this and the later sections use.
        CalcAllThings();
        eJumpSection = Enum_JumpSection.eSection1;

        // A section time near zero would give a meaningless division result, so gravity falls back
        // to base gravity scaled by fJumpHeightRate; the later sections use the same fallback.
        if (fTime1 > 0.0001f)
        {
            Physics.gravity = Vector3.up * fGrav1;
        }
        else
        {
            Physics.gravity = baseGravity * fJumpHeightRate;
        }
    }

    /// <summary>
    /// 耗费速度2的时间，使到达高度。最好不要设置为0.
    /// </summary>
    private void JumpSection2(List<object> nothing)
    {
        // Takes a parameter list like other TimeCounter callbacks and switches gravity to the
        // second section's value.
        eJumpSection = Enum_JumpSection.eSection2;

        if (fTime2 > 0.0001f)
        {
            Physics.gravity = Vector3.up * fGrav2;
        }
        else
        {
            Physics.gravity = baseGravity * fJumpHeightRate;
        }
    }
    /// <summary>
    /// 耗费速度3的时间，使到达高度
    /// </summary>
    private void JumpSection3(List<object> nothing)
    {
        // Switches gravity to the third section's value, using the same near-zero fallback.
        eJumpSection = Enum_JumpSection.eSection3;
        
        if (fTime3 > 0.0001f)
        {
            Physics.gravity = Vector3.up * fGrav3;
        }
        else
        {
            Physics.gravity = baseGravity * fJumpHeightRate;
        }
    }

    private void JumpSection4(List<object> nothing)
    {
        // Adapter so the parameterless JumpSection4 can be used as a timer callback.
        JumpSection4();
    }
    private void JumpSection4()
    {
        // A fourth-section gravity that is zero or upward leaves gravity unchanged.
        if (fGrav4 > -0.0001f)
        {
            return;
        }
        // During an item jump section 4 is skipped; ItemJumpEnd clears bItemJump and then calls
        // this method, so the item jump still ends in section 4.
        if (this.bItemJump == true)
        {
            //吃到蘑菇结束，是一定要进section4的
            return;
        }
        // Reaching section 4 while jumping in section none or 2 is treated as an error: the state
        // is logged and gravity is left as it is.
        if (((eMoveState == Enum_PlayerMoveState.jump) || (eMoveState == Enum_PlayerMoveState.jumpDown)) &&
            ((eJumpSection == Enum_JumpSection.eNone) || (eJumpSection == Enum_JumpSection.eSection2)))
        {
            Debug.LogError("跳跃时遇到意外，应该是刚刚起跳，却因为未知原因触发了JumpSection4");
            Debug.LogError("运动状态eMoveState =" + this.eMoveState.ToString() + "，跳跃阶段eJumpSection =" +
                this.eJumpSection.ToString() + "，当前重力值" + Physics.gravity.y);
            Debug.LogError("当前位置pos.y =" + this.transform.position.y + "，当前速度值vec.y =" + this.rigidbody.velocity.y);
            return;
        }

        //1、刚起跳时跳跃阶段为eNone。
        if ((this.eJumpSection == Enum_JumpSection.eNone) || (eJumpSection == Enum_JumpSection.eSection2))
        {
            // Outside a jump, section none or 2 is accepted only when crouching; any other state
            // logs and returns.
            if (this.eMoveState != Enum_PlayerMoveState.crouch)
            {
                Debug.LogError("跳跃时遇到意外，应该是刚刚起跳，却因为未知原因触发了JumpSection4");
                Debug.LogError("运动状态eMoveState =" + this.eMoveState.ToString() + "，跳跃阶段eJumpSection =" +
                    this.eJumpSection.ToString() + "，当前重力值" + Physics.gravity.y);
                Debug.LogError("当前位置pos.y =" + this.transform.position.y + "，当前速度值vec.y =" + this.rigidbody.velocity.y);
                return;
            }
        }
        eJumpSection = Enum_JumpSection.eSection4;
        if (fTime4 > 0.0001f)
        {
            Physics.gravity = Vector3.up * fGrav4;
        }
        else
        {
            Physics.gravity = baseGravity * fJumpHeightRate;
        }
    }

    /// <summary>
    /// 三时间一速度，计算重力沙系数，计算初始速度，施加一定时间的，等于三时间一速度总时间的，就是他们需要的力
    /// </summary>
    private void CalcAllThings()
    {
        // fFirstHeight / fTime1 is the average speed over section 1. Doubling it and subtracting
        // fSpeed1 gives the starting speed of a linear slow-down to fSpeed1. For example, height
        // 2, time 0.5 and fSpeed1 2 give an average of 4 and a start of 6.
        float fV1 = fFirstHeight / this.fTime1;// 只是一个临时速度
        fV1 = fV1 * 2 - fSpeed1;//减为瞬时速度
        // Adds half of one step's speed change, using 0.02 as the physics step length. In the
        // example, (6 - 2) / 25 / 2 = 0.08, so fV0 = 6.08.
        float fV0 = fV1 + (fV1 - this.fSpeed1) / (fTime1 / 0.02f) / 2f;
        // A force applied over one 0.02 s step to a mass of 1 gives a speed change of fV0, so the
        // force is fV0 / 0.02; in the example that is 304.
        this.fJumpForce = fV0 * 1f / 0.02f;
        this.rigidbody.AddForce(0f, this.fJumpForce, 0f);

        // Each section's gravity is its speed change divided by its time. In the example, (2 - 6)
        // / 0.5 = -8 for section 1.
        this.fGrav1 = (this.fSpeed1 - fV1) / fTime1;
        this.fGrav2 = (this.fSpeed2 - this.fSpeed1) / fTime2;
        this.fGrav3 = (this.fSpeed3 - this.fSpeed2) / fTime3;
        this.fGrav4 = (this.fSpeed4 - this.fSpeed3) / fTime4;
    }
#endregion

#region ItemJump

    public void StartItemJump(Transform transTrigger)
    {
        //横跳板蘑菇弹簧
        bItemJump = true;
        eSavedAnimatorCommond_moveEnd = SwipeDir.None;
        if (eMoveState == Enum_PlayerMoveState.crouch)
        {
            // A crouch is interrupted first so its end does not act during the jump.
            CrouchInterrupt();
        }
        CalcSpeed_ItemJump(transTrigger);
        ChangePlayerSpeedType(Enum_PlayerSpeedState.speedItemJump);

        Vector3 vec = rigidbody.velocity;
        // Vertical speed is zeroed so the force below always gives the same height, whatever the
        // player was doing.
        vec.y = 0f;
        rigidbody.velocity = vec;

        this.eJumpSection = Enum_JumpSection.eNone;
        Physics.gravity = Vector3.up * fGrav_ItemJump;

        rigidbody.AddForce(0f, fForce_ItemJump, 0f);
        this.eMoveState = Enum_PlayerMoveState.jump;

        this.ShortTheCapsule();

        this.eAnimatorState = Enum_PlayerAnimatorState.jump;
        if (playerAnimator != null)
        {
            playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
        }


        // Landing and starting a crouch both end the item jump through the same callback.
        this.EnterSurface_Callback = ItemJumpEnd;
        this.CrouchStart_Callback = ItemJumpEnd;
        // Fixed time is recorded so ItemJumpEnd can ignore contacts during the first 0.1 s.
        fStartTime_fixed = Time.fixedTime;
        //加姿势
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_CaiMoGu();
    }
    private bool ItemJumpEnd()
    {
        // A surface contact within 0.1 s of take-off keeps the jump running: the callbacks stay
        // registered. A crouch start is not ignored.
        if (Time.fixedTime - fStartTime_fixed < 0.1f)
        {
            if (eMoveState != Enum_PlayerMoveState.crouch)//我把Crouch也算进来呢。
            {
                return true;

            }
        }
        this.EnterSurface_Callback = null;
        this.CrouchStart_Callback = null;

        bItemJump = false;

        RecoverPlayerSpeed();
        // bItemJump is already false here, so JumpSection4 no longer returns at its item-jump
        // check.
        this.JumpSection4();

        return true;

    }

    private void CalcSpeed_ItemJump(Transform transTrigger)
    {
        // The trigger's offset along the player's forward axis lengthens or shortens the jump, so
        // it lands the same distance past the trigger.
        float fDif = Vector3.Dot(transTrigger.position - transform.position, transform.forward);
        float fDis = fDis_ItemJump + fDif;
        if (fDis <= 0f)
        {
            Debug.LogError("严重错误，蘑菇弹跳严重错误");
            // A non-positive distance falls back to the base distance after logging.
            fDis = fDis_ItemJump;
        }
        // Flight lasts twice fTime_ItemJump (rise and fall), hence the division by 2. For example,
        // base 10 with the trigger 2 ahead gives 12, and at fTime 0.5 the forward speed is 12.
        fSpeed_ItemJump = fDis / fTime_ItemJump / 2f;
        //fTime_ItemJump 升到最高 fHeight_ItemJump，再同样落下：重力，和一个物理步里加上起跳速度的力（刚体质量 1）
        fGrav_ItemJump = -2f * fHeight_ItemJump / (fTime_ItemJump * fTime_ItemJump);
        // With height 3 and time 0.5, gravity is -24 and the launch speed is 2·3/0.5 = 12, which
        // reaches 0 after 0.5 s at height 3. At a 0.02 s step the force is 600.
        fForce_ItemJump = 2f * fHeight_ItemJump / fTime_ItemJump / Time.fixedDeltaTime;
    }

    public void StartItemHMove()
    {
        // A horizontal item move needs a side lane, because it always carries the player to the
        // other side.
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Middle)
        {
            Debug.LogError("奇怪，明明不在边道上");
            return;
        }
        this.bItemHMove = true;
        moveHorizon.fSpeedH = this.fSpeedH_ItemHMove;
        SetPlayerInput(false);
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Left)
        {
            this.moveHorizon.eMoveState = Enum_HorizonMoveState.RightMoving;
            // From the left lane the target is -fMaxDis and the lane becomes Right; the other
            // branch mirrors this with +fMaxDis.
            this.moveHorizon.fCurAim = -moveHorizon.fMaxDis;
            this.playerCurrentRoad = Enum_PlayerCurrentRoad.Right;
            this.eMoveState = Enum_PlayerMoveState.right;
            //因为逻辑帧速度很大，可能会出现jump、jumpdown时吃到，却更新为crouchRight.这样跳板结束，就会进入crouch状态.
            if ((eAnimatorState != Enum_PlayerAnimatorState.jump)&&(eAnimatorState != Enum_PlayerAnimatorState.jumpDown))
            {
                 this.eAnimatorState = Enum_PlayerAnimatorState.crouchRight;
                 this.playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }
        
            // Only the callback for the direction being moved is registered; ItemHMoveEnd clears
            // both.
            this.RightEnd_Callback = ItemHMoveEnd;
        }
        else
        {
            this.moveHorizon.eMoveState = Enum_HorizonMoveState.LeftMoving;
            this.moveHorizon.fCurAim = moveHorizon.fMaxDis;
            this.playerCurrentRoad = Enum_PlayerCurrentRoad.Left;
            this.eMoveState = Enum_PlayerMoveState.left;
            if ((eAnimatorState != Enum_PlayerAnimatorState.jump) && (eAnimatorState != Enum_PlayerAnimatorState.jumpDown))
            {
                this.eAnimatorState = Enum_PlayerAnimatorState.crouchLeft;
                this.playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
            }

            this.LeftEnd_Callback = ItemHMoveEnd;
        }
        eSavedAnimatorCommond_moveEnd = SwipeDir.None;

        //加姿势
        GameMainBLL.ins.uiRootBLL.Mission_TeShu_QuanTao();
    }
    private bool ItemHMoveEnd()
    {
        bItemHMove = false;
        // The item speed is replaced by the normal fSpeedH, and input is given back.
        moveHorizon.fSpeedH = fSpeedH;
        SetPlayerInput(true);
        this.LeftEnd_Callback = null;
        this.RightEnd_Callback = null;
        return false;
    }

#endregion


#region 加速区
	//======================================SolidWater========================
        /// <summary>
        /// 调用该方法，ChargeRunning为true时。道路上显示5米透明地，替换秒前边的显示区域。
        /// </summary>
    public void ChargeRunning_StartGame(float fMeter)
    {
        // The buff duration is distance over speed; for example 50 m at 25 gives 2 s.
        fTime_ChargeRunning = fMeter / this.fSpeedChargerunning;
        Buff_DaoJuEffect(Enum_ItemSingleEffect.ChargeRunning);
    }
    /// <summary>
    ///调用该方法，ChargeRunning为true时。道路上显示5米透明地，替换秒前边的显示区域。
    /// </summary>
    private void StartSolidWater()
    {

        SolidWater(null);
    }

    private void SolidWater(List<object> nothing)
    {
        if (playerBuff.bChargeRunning == true)
        {
            // While the buff lasts, this method re-schedules itself every 0.5 s and shows the
            // ground on the current and next road nodes. Once bChargeRunning is false, no new
            // timer is added and the chain stops.
            TimeCounter.AddTimeData(0.5f, SolidWater);
     
            currentRoadNode.ShowHideWuDiGround(true);
            currentRoadNode.ShowNextRoadWuDiGround();
        }
    }
#endregion

#region Victory
    public void SGShowEnd()
    {
        AnimatorIdle();
    }
    public void AnimatorSGShow()
    {
        eAnimatorState = Enum_PlayerAnimatorState.SGShow;
        if (playerAnimator == null)
        {
            // The animator is looked up on the child object on demand if it was not assigned.
            playerAnimator = transform.FindChild("qingjia").GetComponent<ThePlayerAnimator>();
        }

        playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
    }
    public Enum_NormalCameraState GetCameraNormalType()
    { 
        return playerCamera.eNormalState;
    }
    public void VictoryShowEnd()
    {
        if (null != OnGameOver)
        {
            // Passes the stored win flag to whoever subscribed to the game-over event.
            OnGameOver(isWin);
        }
    }
    public void VictoryEffect_OnZhuzi_3D()
    {
        // Only transSceneEnd is checked; the second effect is parented to transZhuzi.
        if (null != transSceneEnd)
        {
            Transform eff_GanBing = EffectManager.LoadEffect("Eff_Scene_GanBing", transSceneEnd);
            // Both effects are reset to their parent's origin, rotation and unit scale.
            eff_GanBing.localPosition = Vector3.zero;
            eff_GanBing.localRotation = Quaternion.identity;
            eff_GanBing.localScale = Vector3.one;
            Transform eff_AnNiu = EffectManager.LoadEffect("Eff_Scene_AnNiu", transZhuzi);
            eff_AnNiu.localPosition = Vector3.zero;
            eff_AnNiu.localRotation = Quaternion.identity;
            eff_AnNiu.localScale = Vector3.one;

        }

    }
    public void VictoryEffect_OnZhuzi_2D()
    {

        // Shows the end-of-scene banner at the screen centre, at its own position and unit scale.
        GameMainBLL.ins.uiRootBLL.ShowUIEffect_WithAnchor(Enum_Effect_DanMu_UI.Eff_DanMu_Center_SceneEnd.ToString(),
                                                                             Vector3.zero, new Vector3(1f,1f,1f), UIAnchor.Side.Center);
    }


    public void MovetoMiddleBeforeVectory()
    {
        //已经居中
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Middle)
        {
            return;
        }
        // The direction follows the current lane, the target is the middle (0), and the speed is
        // fixed at 1.25.
        if (playerCurrentRoad == Enum_PlayerCurrentRoad.Left)
        {
            this.moveHorizon.eMoveState = Enum_HorizonMoveState.RightMoving;
        }
        else
        {
            this.moveHorizon.eMoveState = Enum_HorizonMoveState.LeftMoving;
        }
        this.moveHorizon.fCurAim = 0;
        this.moveHorizon.fSpeedH = 1.25f;
    }
    private bool Update_Win()
    {
        Vector3 vecForward = this.transform.forward;

        // Projects the offset to the goal point onto the forward axis; a negative value means the
        // player has passed it.
        float fMidLength = Vector3.Dot(this.posZhuzi - this.transform.position, vecForward);

        if (fMidLength < 0)
        {
            // The player snaps onto the goal point, and the distance callback is cleared so the
            // win is not started twice.
            transform.position = this.posZhuzi;
            this.Distance_CallBack = null;
            NSNSShowWin();
            return true;
        }
        return false;
    }
    public void NSNSShowWin()
    {
        // Movement is stopped and the collected data saved before the win flag and the victory
        // animation are set.
        this.ChangePlayerSpeedType(Enum_PlayerSpeedState.nomove);
        this.SetCollectDataAfterWin();
        
        this.isWin = true;
        playerView.Revive(true);
        this.StopCamera();
        this.eAnimatorState = Enum_PlayerAnimatorState.VictoryShow;
        this.playerAnimator.SetInteger("iAnimatorState", (int)this.eAnimatorState);
    }
#endregion

#region Death 
    public void TimeLimited()
    {
        enumDeadReason = Enum_DeadReason.TimeOut;
        // bTimeLimited is true only while DecomposeRole and DoDead run, so those calls can tell a
        // timeout from other deaths.
        bTimeLimited = true;

            DecomposeRole();
            DoDead();

            eAnimatorState = Enum_PlayerAnimatorState.fail;
            playerAnimator.SetInteger("iAnimatorState", (int)eAnimatorState);
        bTimeLimited = false;
    }
    public void DanMu_ListByRight(Enum_ItemSingleEffect itemSingleEffect)
    { 
        Transform transDestroyTmp = null;
        Enum_Effect_DanMu_UI enum_Effect_DanMu = Enum_Effect_DanMu_UI.Eff_DanMu_hudun;
        // Picks the stored banner and effect name for the buff. An unknown buff logs an error and
        // keeps the shield name with a null banner.
        switch (itemSingleEffect)
	    {
            case Enum_ItemSingleEffect.WuDi:
                transDestroyTmp = transDanMu_hudun;
                enum_Effect_DanMu = Enum_Effect_DanMu_UI.Eff_DanMu_hudun;
        		break;
       		case Enum_ItemSingleEffect.JinBiShuangBei:
            transDestroyTmp = transDanMu_jinbi;
            enum_Effect_DanMu = Enum_Effect_DanMu_UI.Eff_DanMu_jinbi;
        		break;
		    case Enum_ItemSingleEffect.DoubleEnergy:
            transDestroyTmp = transDanMu_nengliang;
            enum_Effect_DanMu = Enum_Effect_DanMu_UI.Eff_DanMu_nengliang;
		        break;
		    case Enum_ItemSingleEffect.CiTie:
            transDestroyTmp = transDanMu_xifu;
            enum_Effect_DanMu = Enum_Effect_DanMu_UI.Eff_DanMu_xifu;
		        break;
		    default:
		        Debug.LogError("严重错误");
		        break;
	    }
        // -1 means the banner is already showing or no slot is free, and then nothing is spawned.
        int iIndex = this.GetDanMuRight_Index(transDestroyTmp);
        if (-1 != iIndex)
        {
            transDestroyTmp = GameMainBLL.ins.uiRootBLL.ShowUIEffect_WithAnchor(enum_Effect_DanMu.ToString(),
                                                                                 Vector3.zero, new Vector3(1f,1f,1f), UIAnchor.Side.Right);
            // Each slot sits 50 units below the previous one; slot 2 is placed 100 units down.
            transDestroyTmp.localPosition -= iIndex * 50 * Vector3.up;
            // The new banner is stored both in its slot and in its per-buff field, so a later call
            // sees it as active.
            transDanMuRight4[iIndex] = transDestroyTmp;
            switch (itemSingleEffect)
	        {
                case Enum_ItemSingleEffect.WuDi:
                transDanMu_hudun = transDestroyTmp;
        		break;
       		    case Enum_ItemSingleEffect.JinBiShuangBei:
                transDanMu_jinbi = transDestroyTmp;
        		break;
		        case Enum_ItemSingleEffect.DoubleEnergy:
                transDanMu_nengliang = transDestroyTmp;
		        break;
		        case Enum_ItemSingleEffect.CiTie:
                transDanMu_xifu = transDestroyTmp;
		        break;
		        default:
		        Debug.LogError("严重错误");
		        break;
	        }       

        } 
        //弹幕右侧，从下到上n个buff，如果有相同放到原位。
    }

    private int GetDanMuRight_Index(Transform trans)
    {
        // An active banner for the same buff is kept where it is.
        if (trans != null && trans.gameObject.activeSelf == true)
        {
            return -1;
        }
        // The first slot that is empty or holds an inactive banner is reused. If every slot is
        // active, an error is logged.
        for (int i = 0; i < transDanMuRight4.Length; i++)
        {
            if (null == transDanMuRight4[i] || transDanMuRight4[i].gameObject.activeSelf == false)
            {
                return i;    
            }
        }
        Debug.LogError("严重错误");
        return -1;

    }
#endregion

#region grafitti
    private void SetPlayerBorder(bool bBorder)
    {
        // Below quality level 1 the shader is left alone.
        if ((int)GodBLL.quality < 1)
        { 
            return;
        }
        if (null == GameMainBLL.ins)
        {
            return;
        }
        if ((bBorder))
        {
            ChangeMatShader(GameMainBLL.ins.shaderBorder);
        }
        else
        {
            ChangeMatShader(GameMainBLL.ins.shaderBase);
        }

    }  
       #endregion

    /// <summary>
    /// 玩家感觉良好。
    /// </summary>
    public void KeepRoleSafe()
    {
            // Runs the after-death view action with false and shows the ground on the current and
            // next road nodes.
            playerView.ActionAfterDead(false);
        currentRoadNode.ShowHideWuDiGround(true);
        currentRoadNode.ShowNextRoadWuDiGround();
    }

    private void ReLoadFlashControllerScrip()
    {
    }

    #region meterial
    public void ChangeMatShader(Shader shader)
    {
        foreach (GameObject game in materials)
        {
            // Clearing the shader before assigning it makes the material take the new shader even
            // when it is the same object. Each renderer.material access works on that renderer's
            // own material instance.
            game.renderer.material.shader = null;
            game.renderer.material.shader = shader;
            //大白有光晕的
            if (GodBLL.formType_NSNS == RoleData.NSNS_FormType.Dabai)
            {
                game.renderer.material.SetColor("_RimColor", new Color(1f, 0f, 0f, 1f));
                game.renderer.material.SetFloat("_RimPower", 0.2f);
                game.renderer.material.SetFloat("_Intensity", 0.79f);
        
            }
           
            #endregion
        }
    }

    private void UpdateMeterial()
    {
        if (this.bFlicking)
        {
            // Flicking without a timer key ends the immunity at once, which also restores full
            // alpha.
            if (this.iImReviveKey == -1)
            {
                this.RemoveImmunityRevive(null);
                Debug.LogError("严重错误");
                return;
            }
            float fAlreadyTime = TimeCounter.GetTakenTime(this.iImReviveKey);
            // Alpha is |cos(π·t/0.5)| over each 0.5 s period: 1 at 0 s, 0 at 0.25 s and 1 again at
            // 0.5 s, so the model fades out and back every half second.
            float fMode = fAlreadyTime % 0.5f;
            float fAlpha = Mathf.Cos(fMode / 0.5f * 3.1415926f);
            fAlpha = Mathf.Abs(fAlpha);
            foreach (GameObject game in materials)
            {
                game.renderer.material.SetFloat("_Alpha", fAlpha);
            }
        }
    }
#region 特技


    #region 复活消失
    private void ActiveImmunityRevive()
    {
        this.bFlicking = true;
        playerBuff.bImmunity_revive = true;
        // Immunity lasts 2.5 s; the stored key is what UpdateMeterial reads for the flicker phase.
        this.iImReviveKey = TimeCounter.SetTimeData(this.iImReviveKey, 2.5f, RemoveImmunityRevive, null);
    }
    private void RemoveImmunityRevive(List<object> listParam)
    {
        this.bFlicking = false;
        playerBuff.bImmunity_revive = false;
        this.iImReviveKey = -1;
        foreach (GameObject game in materials)
        {
            // Alpha is set back to 1 so the model is not left partly transparent when the flicker
            // stops mid-cycle.
            game.renderer.material.SetFloat("_Alpha", 1f);
        }

    }

    #endregion
#endregion 
    private void ActiveSkillSpecial()
    {
        switch (GodBLL.formType_NSNS)
        {
            case RoleData.NSNS_FormType.Nvchongke:
                break;
            case RoleData.NSNS_FormType.Dama:
                break;
            case RoleData.NSNS_FormType.Lgn:
                break;
            case RoleData.NSNS_FormType.Dabai:
                break;
            default:
                Debug.LogError("..do nothing");
                break;
        }
    }
}

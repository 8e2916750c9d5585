/*
 * Plain value structs: independent buff flags, role and equipment levels with their maxima, and a
 * money minimum and maximum.
 */
using UnityEngine;

/// <summary>
/// Each flag is a separate bool, so any mix can be active at once, and a new PlayerBuff starts with
/// every flag false.
/// </summary>
public struct PlayerBuff
{
    public bool bHudun;
    public bool bDoubleEnergy;
    public bool bSpeedUp;
    public bool bCiTie;
    public bool bDoubleCoin;
    //临时无敌
    public bool bImmunity_tmp;
    //复活无敌
    public bool bImmunity_revive;
    public bool bPowerUp;
    //渐变级buff
    public bool bGradually;
    //放大器
    public bool bLarger;
    //放大器打印延时
    public bool bLarger_delay;
    public bool bSkillBuff;
    public bool bChargeRunning;
    public bool bStunned;
}

//各种属性的最值
public struct PartRoleData
{
    public int iLevel;
    public int iLevelMax;
    public int iLevelWeapon;//武器等级
    public int iLevelCamail;//甲等级
    public int iLevelShoes;//鞋子等级
    public int iLevelWeaponMax;
    public int iLevelCamailMax;
    public int iLevelShoesMax;
}

//金币的最值
public struct MoneyMinMax
{
    public int iMinMoney;
    public int iMaxMoney;
}

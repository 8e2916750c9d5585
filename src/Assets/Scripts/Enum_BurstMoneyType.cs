using UnityEngine;

/// <summary>
/// How an enemy's coins burst out. The values start at 0.
/// </summary>
public enum Enum_BurstMoneyType   //怪物爆出金币的方式
{
    fly = 0,    //飞出
    lieDown,    //散落在地
}

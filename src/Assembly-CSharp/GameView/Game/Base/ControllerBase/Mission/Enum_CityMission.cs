/*
 * Stage enums; Enum_StageMode's members are Chinese identifiers fixed at 0 to 3, and
 * Enum_StageState uses explicit 0, 1, 2.
 */
using UnityEngine;

public enum Enum_StageMode
{
    普通关卡 = 0,
    寻宝模式 = 1,
    答题模式 = 2,
    无尽模式 = 3,
}

public enum Enum_StageJointModel
{
    Fixed,    //固定
    Random     //随机，每一段随机有一条分支（分支分为两条道）
}

public enum Enum_WinType
{
    Base = 0,
    Distance,
    KillEnemyNum,
    EarnItem,
    TotalKillEnemy
}

public enum Enum_StageState
{
    NoNeeding = 0,
    Lock = 1,
    Open = 2
}

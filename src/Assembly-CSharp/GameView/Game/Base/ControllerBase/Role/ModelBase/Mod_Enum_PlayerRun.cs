/*
 * Groups the player-side enums: movement and animator states, attack steps, lanes, horizontal
 * moves, death causes, action and count categories, and input remapping modes. Several are written
 * to animator parameters or used as array indices, so their numeric order is part of their
 * contract.
 */
using UnityEngine;

public enum Enum_PlayerMoveState      //主角移动状态
{
    idle = 0,
    sprint,     //跑动
    move,
    left,       //左移中
    right,      //右移中
    jump,       //起跳
    jumpDown,   //下落
    crouch,     //下滑
}

/// <summary>
/// Values are implicit, so the number stored in iAnimatorState follows declaration order; for
/// example dead is 15 and ReadyToJieLi is 20.
/// </summary>
public enum Enum_PlayerAnimatorState  //动画机 iAnimatorState 的值
{
    idle = 0,
    sprint,
    sprint_qing,        //轻甲跑
    moubing,            //重甲跑
    sprint_speedup,     //加速跑
    sprint_ShengDong,   //跑动中的生动动作
    jump,
    jumpDown,
    crouchWalk,
    crouchJumping,
    crouchLeft,
    crouchRight,
    attackBegin,
    attackEnd,
    skillShow,
    dead,
    fail,
    VictoryShow,
    SGShow,
    CCShow,
    ReadyToJieLi,
}

public enum Enum_AttackState
{
    None = 0,
    attack1,
    attack2,
    attack3,
    attack4,
    attack5,
    crouchAttack,
}

public enum Enum_PlayerCurrentRoad    //左中右三条道，左移减一，右移加一
{
    Left = 0,
    Middle = 1,
    Right = 2,
}

public enum Enum_HorizonMoveState
{
    NoMove = 0,
    LeftMoving,
    RightMoving,
}

public enum Enum_DeadReason
{
    ColliderItem = 0,   //撞到障碍
    FallIntoWater,      //落水
    TimeOut,            //超时
}

public enum Enum_PlayerAction         //CollectData.arrPlayerActionTime 的下标，2、3为左右移动
{
    /// <summary>
    /// Values are explicit because they are array indices; changing one moves that action's timing
    /// to a different slot.
    /// </summary>
    Jump = 0,
    Slide = 1,
    MoveLeft = 2,
    MoveRight = 3,
}

public enum Enum_PlayerAnimationName
{
    None = 0,
}

public enum Enum_PlayerInputTranslateType  //输入转化
{
    Normal = 0,
    AllReverse,     //全部反向
    AllRandom,      //随机（不响应）
}

public enum Enum_LegOnlyLayerState    //动画机 iLegOnlyLayerState 的值
{
    idle = 0,
    jump,
    left,
    right,
}

public enum Enum_CountChangeType      //PlayerCount.OnAddTime 的统计类型
{
    PlayerAction = 0,
    EatItemNum,
    KillEnemy,
    PlayerDead,
    PlayerRevive,
    PlayerSkill,
}

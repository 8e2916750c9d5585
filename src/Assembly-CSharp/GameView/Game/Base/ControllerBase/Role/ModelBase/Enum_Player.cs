using UnityEngine;

/// <summary>
/// Enum_PlayerSpeedState状态flow:
/// (1)state机解析，先判断state状态是否可以切换，forbidden继续，不forbidden就执行切换，reset执行玩意逻辑
/// (2)角色状态解析
/// 
/// eLastSpeedState:要切回去的状态
/// eCurSpeedState:保留过去的状态，为了随时切回去
/// </summary>


public enum Enum_PlayerSpeedState   //主角行动状态
{
    normal = 0,    //正常移动状态
    nomove = 1,     //禁行状态
    speedUp = 2,    //加速状态
    huanjing = 3,   //幻境状态
    powerUp = 4,    //强力补给状态
    speedDowning = 5,   //减速状态
    speedItemJump = 6,  //速度增加道具触发后跳跃状态
    processQTE = 7      //进入QTE状态吃箭
}

public enum Enum_PlayerStateChange
{
    changeImmediately = 0,    //立即执行
    saveForwhile_moveEnd = 1,   //当前移动结束后再执行
    saveForwhile_attackEnd = 2, //当前攻击动作结束后再执行
    forbidden = 3,   //禁行
    moveWithNoAction = 4,
    actionOnlyLeg = 5
}

/// <summary>
/// Primeval is 0, so an unset revive type means a full revive.
/// </summary>
public enum Enum_PlayerReviveType         //角色复活类型
{
    Primeval,           //完整的原身复活
    ChangeRevive,       //替身复活
    NoumenonRevive,     //本尊复活
}

/// <summary>
/// None is 0, so an unset invincibility state reads as None.
/// </summary>
public enum Enum_PlayerWuDiState
{
    None = 0,
    Start,
    End
};

/// <summary>
/// E_ROLE is 0 and therefore the default.
/// </summary>
public enum Enum_Role3D_Type
{
    E_ROLE,
    E_FORM
}

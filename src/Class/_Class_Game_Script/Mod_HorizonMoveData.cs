using UnityEngine;

/// <summary>
/// noMove is 0, so the default state is no vertical movement.
/// </summary>
public enum Enum_VerticalMoveState
{
    noMove = 0,
    up = 1,
    down = 2
}

/// <summary>
/// 横轴移动
/// </summary>
public struct HorizonMoveData
{
    /// <summary>
    /// In a default HorizonMoveData every float is zero.
    /// </summary>
    public Enum_HorizonMoveState eMoveState;   //移动状态
    public float fSpeedH;
    public float fMaxDis;	//改变量
    public float fCurPos;
    public float fCurAim;
}

/// <summary>
/// 90度转弯
/// </summary>
public struct TurnData
{
    /// <summary>
    // 是否转弯中
    /// </summary>
    public bool bTurning;
    /// <summary>
    /// 转弯半径圆点位置
    /// </summary>
    public Vector3 poCircleCenter;
    /// <summary>
    /// 初始方向
    /// </summary>
    public Vector3 poStart;
    /// <summary>
    /// 起始方向
    /// </summary>
    public Quaternion rotationStart;
    /// <summary>
    /// 转弯半径
    /// </summary>
    public float fRadius;
    /// <summary>
    /// 转弯角度
    /// </summary>
    public float turnAngle;
    /// <summary>
    /// 已经转过的角度
    /// </summary>
    public float angleAccumulated;
    /// <summary>
    /// 剩余的直行距离
    /// </summary>
    public float straightRemained;
};

/*
 * Serializable step data: action type, duration, camera and aim positions, aim mode and an aim
 * index.
 */
using UnityEngine;

/// <summary>
/// 技能镜头的一步，位置都相对玩家
/// </summary>
[System.Serializable]
public class CameraMoveStep
{
    public Enum_CameraMoveType eStepType;
    public float fStepTime;
    public Vector3 posCamera;
    public Vector3 posAim;
    public Enum_AimChangeType eAimChange;
    public int iAimIndex;
}

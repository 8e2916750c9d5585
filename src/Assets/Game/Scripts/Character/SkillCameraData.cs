/*
 * Inspector-editable ordered list of camera steps, run one after another.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 玩家身上配的技能镜头步骤，SkillCamera逐步执行
/// </summary>
public class SkillCameraData : MonoBehaviour
{
    public List<CameraMoveStep> moveSteps = new List<CameraMoveStep>();
}

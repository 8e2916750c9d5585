using UnityEngine;

/// <summary>
/// 场景里挂着各机位PlayerCameraStruct的物体，PlayerCamera开始时读它们调整机位参数
/// </summary>
public class AdjustData : MonoBehaviour
{
}

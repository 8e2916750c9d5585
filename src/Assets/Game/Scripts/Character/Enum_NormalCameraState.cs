/// <summary>
/// 跟随相机的各种机位，PlayerCamera按它取距离、高度等参数(可由AdjustData上的PlayerCameraStruct调整)
/// </summary>
public enum Enum_NormalCameraState
{
    normal = 0,             //默认机位
    RocknCity = normal,
    Univ,
    LeftNRight,
    Laser,
    MiniBoss01,
    Pick,
    Zero,
    speedup,                //加速
    CCShow_firstStep,       //接力第一步
    CCShow_secondStep,      //接力第二步
    fallInWater,            //落水
    processQTE_NCS,         //QTE
    Max
}

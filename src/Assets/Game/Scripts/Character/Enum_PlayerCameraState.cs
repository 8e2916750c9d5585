/// <summary>
/// 跟随相机的状态
/// </summary>
public enum Enum_PlayerCameraState
{
    normal = 0,     //跟随
    RunAfter,       //换机位时追赶
    Larger,         //变大
    Stay            //停住
}

/// <summary>
/// 技能镜头一步的动作
/// </summary>
public enum Enum_CameraMoveType
{
    NomoveJustWait = 0, //不动，只等待
    PosCameraMove,      //移动相机
    PosAimMove,         //移动注视点
    PosBothMove,        //两个都移动
    AimChange,          //立刻换注视方式
    CameraChange        //立刻换相机位置
}

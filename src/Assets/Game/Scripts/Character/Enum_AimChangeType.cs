/// <summary>
/// 技能镜头的注视方式
/// </summary>
public enum Enum_AimChangeType
{
    MoveImmediately = 0,    //注视相对玩家的点
    GuaDian                 //注视玩家身上的挂点(locatePt)
}

/// <summary>
/// 为表演而暂停游戏的类型
/// </summary>
public enum Enum_PauseTypeForShow
{
    PlayerShow = 0,
    BossShow,
}

/// <summary>
/// 冲客的解锁类型(角色属性表的 ChongKeType 列)
/// </summary>
public enum Enum_ChongKeType
{
    ZhongJiChongKe = 0,
    GuanJunChongKe = 1,
}

/// <summary>
/// Text.arrItem_Name_MiaoShu 道具表的列
/// </summary>
public enum Enum_ItemConfigValue
{
    Name = 0,
    MiaoShu,
    IconName,
    Price,
    Prefab,
    EnumLength
}

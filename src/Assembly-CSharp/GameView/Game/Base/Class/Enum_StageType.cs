/// <summary>
/// 关卡类型（关卡表的“关卡类型”列）
/// </summary>
public enum Enum_StageType
{
    Normal = 0,
    New = 1,
}

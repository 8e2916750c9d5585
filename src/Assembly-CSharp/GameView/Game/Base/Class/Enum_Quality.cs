/// <summary>
/// Three quality levels from Low (0) to High (2), so numeric comparisons follow the order.
/// </summary>
public enum Enum_Quality
{
    Low,
    Medium,
    High
}

/// <summary>
/// 画质的分档
/// </summary>
public class Quality
{
    public const Enum_Quality normal = Enum_Quality.Medium;
}

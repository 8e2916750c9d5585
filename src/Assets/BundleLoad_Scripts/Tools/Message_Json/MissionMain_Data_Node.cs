/// <summary>
/// 主线任务数据.
/// </summary>
public class MissionMain_Data_Node
{
    /// <summary>
    /// Column positions in a main-mission row. MissionView_New reads name at 1, text at 2,
    /// condition type at 3, coins at 7 and item at 8.
    /// </summary>
    public enum Enum_MissionMain_Data_Type //这是int 类型.
    {
        任务ID,
        任务名称,
        任务文本,
        条件类型,
        数量X,
        数量Y,
        数量Z,
        奖励金币,
        奖励道具,
        长度数量,
    }

    public enum Enum_MissionMainFinshed_Type
    {
        None,
        未完成,
        进行中,
        已完成,
    }

    public Enum_MissionMain_Data_Type enumMissionMain;
    /// <summary>
    /// Indexed by Enum_MissionMain_Data_Type values.
    /// </summary>
    public string[] strMissionMainData;
    public Enum_MissionMainFinshed_Type enum_finshed_type;

}

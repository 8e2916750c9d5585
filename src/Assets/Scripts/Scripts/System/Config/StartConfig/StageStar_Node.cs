/// <summary>
/// Holds one stage star config entry: an entry type tag and an array of string fields.
/// </summary>
public class StageStar_Node
{
    public Enum_StageStar_Type enumStageStar;
    public string[] strStageStarData;

    public StageStar_Node()
    {
    }

    /// <summary>
    /// Members are numbered consecutively from 0 to 20, so each can be used as an int position.
    /// </summary>
    public enum Enum_StageStar_Type: int
    {
        关卡索引 = 0,
        特殊任务ID1 = 1,
        特殊任务ID2 = 2,
        首次奖励1 = 3,
        首次奖励2 = 4,
        特殊奖励1 = 5,
        特殊权重1 = 6,
        特殊奖励2 = 7,
        特殊权重2 = 8,
        三星时间 = 9,
        三星奖励 = 10,
        二星时间 = 11,
        二星奖励 = 12,
        一星时间 = 13,
        一星奖励 = 14,
        凭证产出 = 15,
        凭证消耗 = 16,
        星级限制 = 17,
        关卡描述 = 18,
        关卡类型 = 19,
        长度数量 = 20,
    }
}

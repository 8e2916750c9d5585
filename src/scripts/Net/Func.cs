/// <summary>
/// 协议号
/// </summary>
public enum Func
{
    AddRankData = 1000,     // 提交名字和分数
    GetRankData = 1001,     // 取排行榜
}

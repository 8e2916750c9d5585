/*
 * One leaderboard row, filled by Action1001 from the reply body as ID, name and score.
 */
namespace GameRanking.Pack
{
    /// <summary>
    /// 排行榜的一行
    /// </summary>
    public class RankData
    {
        public int UserID { get; set; }
        public string UserName { get; set; }
        public int Score { get; set; }
    }
}

using System.Collections.Generic;

namespace GameRanking.Pack
{
    /// <summary>
    /// 1001 回包: 第一行的 UserName 是 "最高分,第7名分数,总人数,自己名次(0起)", 之后是排行榜
    /// </summary>
    public class Response1001Pack : ResponsePack
    {
        public List<RankData> Items { get; set; }
    }
}

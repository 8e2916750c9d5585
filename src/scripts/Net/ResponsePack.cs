/*
 * Base server reply, carrying only an error text.
 */
namespace GameRanking.Pack
{
    /// <summary>
    /// 服务器的回包
    /// </summary>
    public class ResponsePack
    {
        public string ErrorInfo { get; set; }
    }
}

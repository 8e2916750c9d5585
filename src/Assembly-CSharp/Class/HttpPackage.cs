/// <summary>
/// http 请求的包: 回包数据 或 错误
/// </summary>
public class HttpPackage : SocketPackage
{
    public byte[] ResponseBytes { get; set; }
    public bool IsOverTime { get; set; }
}

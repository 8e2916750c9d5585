/// <summary>
/// 服务器回包的包头: 状态码(0 成功), 消息号, 协议号, 描述
/// </summary>
public class PackageHead
{
    public int StatusCode { get; set; }
    public int MsgId { get; set; }
    public int ActionId { get; set; }
    public string Description { get; set; }
}

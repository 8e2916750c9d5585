using System;

/// <summary>
/// 一次请求的包 (socket 与 http 共用部分)
/// </summary>
public class SocketPackage
{
    public int MsgId { get; set; }
    public int ActionId { get; set; }
    public string ErrorMsg { get; set; }        // 为空表示没有出错
    public Action<object> FuncCallback { get; set; }
}

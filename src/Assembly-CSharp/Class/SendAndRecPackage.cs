/// <summary>
/// 归一化的socket和httpPackage包，
/// 申请文件在Http账户的class文件夹下，不要建多的静态类
/// </summary>

public delegate void NetPushCallback(SocketPackage package);

/// <summary>
/// Declares the transport choice, with Http as 0 and therefore the default, plus two contracts: one
/// turns a byte array into a PackageHead and body bytes, and one receives HttpPackage responses.
/// </summary>
public enum NetworkType
{
    Http = 0,
    Socket
}

public interface IHeadFormater
{
    bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes);
}

public interface IHttpCallback
{
    void OnHttpRespond(HttpPackage package, object ud);
}

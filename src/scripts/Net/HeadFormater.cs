/*
 * Splits a raw reply into a PackageHead and the remaining body bytes. It returns false instead of
 * throwing when the data ends before the head is complete.
 */
using System.IO;

/// <summary>
/// 解析回包: 包头 (int 状态码, int 消息号, int 协议号, string 描述) + 包体
/// </summary>
public class HeadFormater : IHeadFormater
{
    public bool TryParse(byte[] data, out PackageHead head, out byte[] bodyBytes)
    {
        head = null;
        bodyBytes = null;
        try
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(data));
            head = new PackageHead() { StatusCode = reader.ReadInt32(), MsgId = reader.ReadInt32(), ActionId = reader.ReadInt32(), Description = reader.ReadString() };
            // The body is every byte after the length-prefixed description string. A 40-byte reply
            // whose head ends at position 25 gives a 15-byte body.
            bodyBytes = reader.ReadBytes(data.Length - (int)reader.BaseStream.Position);
            return true;
        }
        catch (IOException)
        {
            return false;
        }
    }
}

using System.Collections.Generic;

/// <summary>
/// 服务器下发的配置
/// </summary>
public class configNet
{
    public class ConfigData
    {
        public int type;            // 254: 活动
        public List<ushort> data;   // 活动: 第一个是活动ID, 之后是剩余天数等
    }
}

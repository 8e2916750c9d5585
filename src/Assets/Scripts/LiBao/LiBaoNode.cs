using UnityEngine;

public class LiBaoNode
{
    /// <summary>
    /// icon 的图片名字
    /// </summary>
    /// <remarks>新版本中 点击图标用无敌 复活道具</remarks>
    public string[] iconName;
    /// <summary>
    /// 小图标的编号
    /// </summary>
    public dradevan.Item.Enum_ItemID[] enumId;
    /// <summary>
    /// 小图标 itemID
    /// </summary>
    public int[] itemId;
    /// <summary>
    /// 小道具 文字
    /// </summary>
    public string[] textName;
    public int[] num;
    /// <summary>
    /// 礼包的已完成次数
    /// </summary>
    public int id;
    /// <summary>
    /// 锁和 获得文字
    /// </summary>
    public string textLock;
    public int itemNum;
    /// <summary>
    /// 礼包名称 ，用于读取存档
    /// 购买次数
    /// </summary>
    public dradevan.Item.Enum_ItemID liBaoId;
    /// <summary>
    /// 钻石 购买
    /// </summary>
    public int money;

    /// <summary>
    /// Sets only liBaoId, id and money. The arrays, texts and itemNum keep their defaults until
    /// assigned.
    /// </summary>
    public LiBaoNode(dradevan.Item.Enum_ItemID liBaoId,int id,int money)
    {
        this.liBaoId = liBaoId;
        this.id = id;
        this.money = money;
    }
}

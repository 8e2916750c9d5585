using UnityEngine;

namespace dradevan.Item
{
  public class ItemEnum
  {
    public ItemEnum ()
    {
    }
  }

  /// <summary>
  /// 物件飞行类型
  /// </summary>
  public enum Enum_ItemFlyType
  {
    FlyToDefault,
    FlyToPlayer,
  }
}

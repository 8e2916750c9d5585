/*
 * When a collider carrying an ItemTrigger enters, checks whether its item node has one of the six
 * listed item IDs. If it does and the node has an ItemFly component, that component is set to
 * FlyToPlayer. Any other collider is ignored.
 */
using UnityEngine;

namespace dradevan.Item
{
  public class ItemCiTieEffect : MonoBehaviour {

    public ItemCiTieEffect () {
    }
    void Start () {

    }

    public void OnTriggerEnter (Collider colliderObj) {
      ItemTrigger trigger = colliderObj.GetComponent<ItemTrigger> ();
      if (trigger && trigger.itemNode) {
        if (
        trigger.itemNode.itemID == Enum_ItemID.XiaoNengLiangDou
        || trigger.itemNode.itemID == Enum_ItemID.ZhongNengLiangDou
        || trigger.itemNode.itemID == Enum_ItemID.DaNengLiangDou 
          || trigger.itemNode.itemID == Enum_ItemID.XiaoJinBi 
          || trigger.itemNode.itemID == Enum_ItemID.ZhongJinBi 
          || trigger.itemNode.itemID == Enum_ItemID.DaJinBi) {
          ItemFly fly = trigger.itemNode.GetComponent<ItemFly> ();
          if (fly) {
            fly.Set (Enum_ItemFlyType.FlyToPlayer, trigger.itemNode);
          }
        }
      }
    }

  }
}

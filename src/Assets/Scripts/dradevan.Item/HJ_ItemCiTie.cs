/*
 * When a collider carrying an ItemTrigger whose item node is XiaoJinBi enters, sets that node's
 * ItemFly, if present, to FlyToPlayer.
 */
using UnityEngine;

namespace dradevan.Item
{
	public class HJ_ItemCiTie : MonoBehaviour {

		public HJ_ItemCiTie() {
	}
	void Start () {
	
	}
	
	public void OnTriggerEnter(Collider colliderObj) 
	{
		ItemTrigger trigger = colliderObj.GetComponent<ItemTrigger> ();
        if (trigger && trigger.itemNode &&  (trigger.itemNode.itemID == Enum_ItemID.XiaoJinBi)) 
        {
				ItemFly fly = trigger.itemNode.GetComponent<ItemFly> ();
				if (fly) {
					fly.Set (Enum_ItemFlyType.FlyToPlayer, trigger.itemNode);
				}
		}
	}
	
	}
}

/*
 * Buffers items that touch the boss's view collider and knocks them all away on request. Colliders
 * tagged "DiWu" that carry an ItemTrigger with an item node are stored by the node's iIndex. Each
 * node gets a callback so that a deleted item leaves the buffer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using dradevan;
using dradevan.Item;

public class BossView : MonoBehaviour
{
    private bool isTriggerKnockFly = false;

    private string strDiWuTag = "DiWu";

    Hashtable tableBuffer = new Hashtable();

    void Start()
    {
        
    }

    public void OnTriggerEnter(Collider colliderObj)
    {
        if (colliderObj.tag.Equals(strDiWuTag))
        {
            ItemTrigger trigger = colliderObj.gameObject.GetComponent<ItemTrigger>();
            if (trigger && trigger.itemNode)
            {
                string strkey = trigger.itemNode.iIndex.ToString();
                // A second trigger from the same item is ignored.
                if (!tableBuffer.ContainsKey(strkey))
                {
                    trigger.itemNode.OnDeleItemInViewBuffer = OnDeleItemInViewBuffer;
                    tableBuffer.Add(strkey, trigger);
                }

            }
        }
    }

    public void OnDeleItemInViewBuffer(ItemNode node)
    {
        string strKey = node.iIndex.ToString();
        if (tableBuffer.ContainsKey(strKey))
        {
            tableBuffer.Remove(strKey);
        }
    }

    public void KnockFly()
    {
        isTriggerKnockFly = true;
        ItemTrigger trigger = null;
        // 撞飞车辆
        foreach (string strKey in tableBuffer.Keys)
        {
            trigger = tableBuffer[strKey] as ItemTrigger;
            trigger.ItemFly();
        }

        tableBuffer.Clear();
        // After every buffered item flies, the buffer is emptied and the view object destroyed.
        Destroy(gameObject);
    }
}

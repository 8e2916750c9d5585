using UnityEngine;
using dradevan.Item;

/// <summary>
/// 玩家视野（角色下的 PlayerView 节点）：复活、胜利、接力时清掉玩家前方挡路的障碍物（以及怪物）。
/// </summary>
public class PlayerView : MonoBehaviour
{
    public float fViewDistance = 30f;   //清理范围：玩家身后少许到前方 fViewDistance 米

    ///复活、胜利：清除挡路的障碍，clearEnemy 时连怪物一起清除
    public void Revive(bool clearEnemy)
    {
        ClearInView(clearEnemy);
    }

    ///死亡、接力之后：清除玩家周边的障碍，clearEnemy 时连怪物一起清除
    public void ActionAfterDead(bool clearEnemy)
    {
        ClearInView(clearEnemy);
    }

    private void ClearInView(bool clearEnemy)
    {
        // The parent node is treated as the player; without a parent this node itself is used.
        Transform transPlayer = transform.parent != null ? transform.parent : transform;
        ItemNode[] items = FindObjectsOfType<ItemNode>();
        for (int i = 0; i < items.Length; i++)
        {
            ItemNode item = items[i];
            if (!item.gameObject.activeInHierarchy)
                continue;
            bool isBlock = item.type == Enum_ItemType.ZhangAi || item.type == Enum_ItemType.Other ||
                (clearEnemy && item.type == Enum_ItemType.Enemy);
            if (!isBlock)
                continue;
            // Distance along the player's forward axis, so sideways offset is ignored: an item 5 m
            // aside and 10 m ahead gives 10 and is cleared.
            float fDis = Vector3.Dot(item.transform.position - transPlayer.position, transPlayer.forward);
            if (fDis > -2f && fDis < fViewDistance)
            {
                item.AddToBuffer();
            }
        }
    }
}

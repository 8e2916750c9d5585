/*
 * Serves as the static entry point for the item pool. On spawn it becomes ins and takes the pool
 * name, then loads items from that pool and returns them to the pool's root either at once or
 * after a delay. IsKept exempts living bosses and HJ_Eye enemies from return unless deletion is
 * forced. It also tracks moving items, which remove themselves through a callback. It can create
 * single items raised to the player's current road height.
 */
using UnityEngine;
using System.Collections.Generic;
using PathologicalGames;
using dradevan.Tools;

namespace dradevan.Item {
    public class ItemManager : MonoBehaviour {
        /// <summary>
        /// Set in OnSpawned; the static return methods read ins.transBuffParent, so they need a
        /// spawned instance.
        /// </summary>
        public static ItemManager ins;
        const int iDeleteWaitTime = 1;

        /// <summary>
        /// 用于缓存Item的父对象
        /// </summary>
        Transform transBuffParent;

        /// <summary>
        /// 所有ItemGroupNode的父对象
        /// </summary>
        public GameObject objTempRootParent;

        /// <summary>
        /// 记录ItemEvent的索引值
        /// </summary>
        public static int iGroupNodeIndex = 0;

        /// <summary>
        /// Assigned in OnSpawned from Enum_PoolName.Item. Start looks the pool up by this name, so
        /// OnSpawned must run before Start.
        /// </summary>
        public static string strPoolName = string.Empty;

        public List<ItemMove> listMoveItem = new List<ItemMove>();

        void Start() {
            var pool= PathologicalGames.PoolManager.Pools[strPoolName];
            if (pool!=null)
            {
                // Returned items are parented under the pool's own transform.
                this.transBuffParent = pool.transform;
            }
        }

        void OnSpawned() {
            ins = this;
            iGroupNodeIndex = 0;

            strPoolName=Enum_PoolName.Item.ToString();
        }

        void OnDespawned() {
            this.CancelInvoke();
        }

        #region Move物体花式运动

        public void AddMoveItem(ItemMove node) {
            // The item receives the removal callback so it can take itself out of listMoveItem.
            node.OnRemoveMoveItem = RemoveMoveItem;
            listMoveItem.Add(node);
        }
        void RemoveMoveItem(ItemMove node)
        {
            listMoveItem.Remove(node);
        }

        #endregion

        /// <summary>
        /// 加载Item到到内存，返回的对象需要自行实例化
        /// </summary>
        public static Transform GetItem(string name, Transform parent) {
            return ObjectManager.LoadPrefab(strPoolName, name, parent);
        }

        /// <summary>
        /// 某项物体返回到缓存池
        /// </summary>
        public static void AddNode2Buff(Transform trans) {
            ObjectManager.Destroy(strPoolName, trans, ins.transBuffParent);
        }

        /// <summary>
        /// 不回收的物体: 没死的Boss, 幻境的眼睛 (强制删除时都回收)
        /// </summary>
        static bool IsKept(ItemNode node, bool forceDelete) {
            // Only enemies can be kept, and forceDelete makes this always return false.
            if (node.type == Enum_ItemType.Enemy && (!forceDelete)) {
                switch (node.enemyType) {
                    case Enum_EnemyType.Boss_ZhutianTongzi:
                    case Enum_EnemyType.Boss_DuMoJiang:
                    case Enum_EnemyType.Boss_ZhutianTongzi2:
                    case Enum_EnemyType.Boss_ZhutianTongzi3:
                    case Enum_EnemyType.Boss_DuMoJiang2:
                    case Enum_EnemyType.Boss_DuMoJiang3:
                    case Enum_EnemyType.Endless_Boss_ZhutianTongzi:
                    case Enum_EnemyType.Endless_Boss_ZhutianTongzi2:
                    case Enum_EnemyType.Endless_Boss_ZhutianTongzi3:
                    case Enum_EnemyType.Endless_Boss_DuMoJiang:
                    case Enum_EnemyType.Endless_Boss_DuMoJiang2:
                    case Enum_EnemyType.Endless_Boss_DuMoJiang3:
                        if (!node.isBossDead) {
                            return true;
                        }
                        // A dead boss falls through to false and is recycled.
                        break;

                    case Enum_EnemyType.HJ_Eye:
                        return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 隔一段时间后回收物体到缓存池
        /// </summary>
        public static void AddNode2BuffByTime(ItemNode node, float delayTime,bool forceDelete) {
            if (IsKept(node, forceDelete)) {
                return;
            }

            ObjectManager.Destroy(strPoolName, node.transform, ins.transBuffParent, delayTime);
        }

        /// <summary>
        /// 回收物体到缓存池
        /// </summary>
        public static void AddNode2Buff(ItemNode node,bool destroyNow,bool forceDelete) {
            if (IsKept(node, forceDelete)) {
                return;
            }
            // Delay in seconds: 0 when destroyNow is set, otherwise 1, or 3 for enemies.
            int iDelayTime = iDeleteWaitTime;
            if (destroyNow) {
                iDelayTime = 0;
            }
            else {
                if (node.type == Enum_ItemType.Enemy) {
                    iDelayTime *= 3;
                }
            }
            ObjectManager.Destroy(strPoolName, node.transform, ins.transBuffParent, iDelayTime);
        }

        /// <summary>
        /// 回收物体到缓存池
        /// </summary>
        public static void AddNodes2Buff(ItemNode[] nodes, bool destroyNow) {
            for (int n = 0; n < nodes.Length; n++) {
                AddNode2Buff(nodes[n], destroyNow,false);
            }
        }

        /// <summary>
        /// 回收物体到缓存池
        /// </summary>
        public static void AddNodes2BuffAutoTime(ItemNode[] nodes, float startDelay,float deltaTime) {
            // Example: with start 0.1 and step 0.1, three nodes get 0.1, 0.2 and 0.3 s. A kept
            // node still uses up its time slot.
            float fTime = startDelay;
            for (int n = 0; n < nodes.Length; n++) {
                AddNode2BuffByTime(nodes[n], fTime,false);
                fTime += deltaTime;
            }
        }

        /// <summary>
        /// 创建单个item
        /// </summary>
        /// <returns></returns>
        public static ItemNode CreateSingleItem(string itemName) {
            // 加载Item到场景
            Transform transItem = GetItem(itemName, ins.transform);
            ItemNode node = null;
            if (transItem) {
                node = transItem.GetComponent<ItemNode>();

                // 调整物件的坐标
                if (node != null) {
                    if (PlayerManager.ins != null) {
                        // The offset from the bottom point to the origin is added to the road
                        // node's height, so the item's bottom rests at road height. World x and z
                        // are set to 0.
                        Vector3 v3BottomPos = node.transBottomPoint.position;
                        Vector3 v3Origin = node.transform.position;

                        Vector3 v3ItemDelta = v3Origin - v3BottomPos;

                        Vector3 v3PlayerPosOrigin = Vector3.zero;
                        v3PlayerPosOrigin.y = PlayerManager.ins.currentRoadNode.transform.position.y + v3ItemDelta.y;

                        node.transform.position = v3PlayerPosOrigin;
                    }
                    // Marks the item as not belonging to an item group.
                    node.isHaveGroup = false;
                }
            }
            return node;
        }

        /// <summary>
        /// 创建单个item
        /// </summary>
        /// <returns></returns>
        public static ItemNode CreateSingleItem(string itemName,bool isSetPosition) {
            // 加载Item到场景
            Transform transItem = GetItem(itemName, ins.transform);
            ItemNode node = null;
            if (transItem) {
                node = transItem.GetComponent<ItemNode>();

                // 调整物件的坐标
                if (node != null) {
                    // Works like the one-argument overload, but placement happens only when
                    // isSetPosition is true.
                    if (PlayerManager.ins != null&&isSetPosition) {
                        Vector3 v3BottomPos = node.transBottomPoint.position;
                        Vector3 v3Origin = node.transform.position;

                        Vector3 v3ItemDelta = v3Origin - v3BottomPos;

                        Vector3 v3PlayerPosOrigin = Vector3.zero;
                        v3PlayerPosOrigin.y = PlayerManager.ins.currentRoadNode.transform.position.y + v3ItemDelta.y;

                        node.transform.position = v3PlayerPosOrigin;
                    }
                    node.isHaveGroup = false;
                }
            }
            return node;
        }

        /// <summary>
        /// 调整同一列怪物的位置
        /// </summary>
        public static void AdjustEnemyPosition() {
            // Every scene instance found by FindObjectsOfType re-sorts its own enemies.
            EnemyListManager[] scripts = FindObjectsOfType<EnemyListManager>();
            for (int n = 0; n < scripts.Length; n++) {
                scripts[n].SortEnemy();
            }
        }
    }
}

/*
 * Represents one section of an item group, with a length, an index and a data file name.
 * ParseStream reads the section's record, sizes its trigger box and makes sure the parsed
 * ItemGroupData for the file is cached in GodBLL. LoadData later builds the items under a new
 * TempRoot child and retries every 0.2 s until the data reports it has finished loading. The
 * trigger passes player entry to the owning ItemGroup. When the player leaves at least 6 s after
 * entering, the section returns its items to the pool and disables their events and enemy lists.
 * Create and SetRandomInfo build a free-standing random section that loads at once and takes its
 * length from the loaded data.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.IO;
using dradevan.Event;
using PathologicalGames;
using dradevan.Tools;
using dradevan.Road;

namespace dradevan.Item {
    public class ItemGroupNode : MonoBehaviour {
        /// <summary>
        /// ItemGroupNode长度
        /// </summary>
        public int iLength = 0;
        /// <summary>
        /// ItemGroupNode的索引
        /// </summary>
        public int iIndex = 0;
        /// <summary>
        /// 文件名
        /// </summary>
        public string strFileName = string.Empty;
        /// <summary>
        /// 绑定当前ItemGroupNode节点所属ItemGroup脚本
        /// </summary>
        public ItemGroup scriptItemGroup;

        /// <summary>
        /// 是否已经加载了文件
        /// </summary>
        public bool isLoadData = false;

        /// <summary>
        /// 是否已经销毁
        /// </summary>
        public bool isDestroy = false;

        /// <summary>
        /// 所有事件
        /// </summary>
        public List<EventNode> listEvent;

        /// <summary>
        /// 存储当前加载的所有
        /// </summary>
        GameObject objTempRoot;

        /// <summary>
        /// 存储当前ItemGroupNode下连接的直道的ID，表示解锁直道的长度，此值仅用于随机段落存在
        /// </summary>
        public int iConnectStraightRelease = 0;

        /// <summary>
        /// 是否为随机段落
        /// </summary>
        bool isRandomGroup = false;

        /// <summary>
        /// 当前段落连接岔路条数
        /// </summary>
        public int iConnectRoadNum = 0;

        /// <summary>
        /// 玩家在进入ItemGroup后的时间
        /// </summary>
        float fEnterTime;

        /// <summary>
        /// 缓存Hashtable，需要Hashtable进行复制的时候将使用
        /// </summary>
        Hashtable tableCache;

        /// <summary>
        /// 是否有Hashtable的缓存
        /// </summary>
        bool isHaveCache;

        void Start() {

        }

        /// <summary>
        /// Pooled instances are reused, so the flags are reset on spawn. Only the reference to the
        /// old TempRoot is dropped here, not the object itself.
        /// </summary>
        void OnSpawned() {
            if (objTempRoot) {
                objTempRoot = null;
            }
            isRandomGroup = false;
            isDestroy = false;
            isLoadData = false;
        }

        void OnDespawned() {

        }

        /// <summary>
        /// 解析并创建ItemGroupNode节点
        /// </summary>
        /// <param name="r">Reader.</param>
        public void ParseStream(BinaryReader r) {
            // The record is a name string (".btb" is appended), an Int16 index and an Int16
            // length, read in that order.
            strFileName = r.ReadString()+".btb";
            iIndex = r.ReadInt16();
            iLength = r.ReadInt16();

            // SetCollider depends on iLength and iIndex, so it must follow those reads.
            SetCollider();

            isRandomGroup = false;

            // The index is zero-padded to three digits, for example 7 becomes "007".
            transform.name = iIndex.ToString("000");
            //此时加载缓存文件到内存
            LoadDataToBuffer(strFileName,this);
        }

        /// <summary>
        /// 加载Item数据到内存，数据要经过解析
        /// </summary>
        public static void LoadDataToBuffer(string fileName,MonoBehaviour mono) {
            // On a cache hit the parsed data is reused; if it has not been loaded in this stage,
            // its events are set up again under EventManager. This check runs before the
            // empty-name test.
            if (GodBLL.ContainsItemGroupData(fileName)) {
                ItemGroupData data = GodBLL.GetItemGroupData(fileName);
                if (!data.isLoadInThisStage) {
                    data.InitEvent(EventManager.ins.transform);
                }
                return;
            }

            if (string.IsNullOrEmpty(fileName)) {
                return;
            }

            string strPath = null;
            // The file is read from the StreamDiWu folder under streaming assets.
            strPath = Path.Combine(Application.streamingAssetsPath,"StreamDiWu");
            strPath = Path.Combine(strPath, fileName);
            ItemGroupData data2 = new ItemGroupData(fileName);

            // The data is cached as soon as LoadFromStream returns. Whether loading has actually
            // finished is tracked by its isLoadOver flag, which InitItemByBuffer checks.
            data2.LoadFromStream(strPath, EventManager.ins.transform,mono);

            GodBLL.AddItemGroupData(fileName, data2);
        }

        /// <summary>
        /// 创建ItemGroupNode对象
        /// </summary>
        public static ItemGroupNode Create(string fileName, Vector3 localPosition, Quaternion rotation)
        {
            ItemGroupNode scriptGroupNode = null;
            // The node is parented under ItemManager rather than an ItemGroup, so scriptItemGroup
            // stays unset and player entry does not call SetCurrentIndex.
            Transform transNode = ObjectManager.LoadPrefab(ItemManager.strPoolName, "ItemGroupNode", ItemManager.ins.transform);
            if (transNode)
            {
                transNode.localPosition = localPosition;
                transNode.localRotation = rotation;

                scriptGroupNode = transNode.GetComponent<ItemGroupNode>();
                if (scriptGroupNode)
                {
                    scriptGroupNode.SetRandomInfo(fileName);
                }
            }

            return scriptGroupNode;
        }

        /// <summary>
        /// 加载Node数据
        /// </summary>
        public void LoadData(Enum_ViewModel model) {
            if (isLoadData) {
                return;
            }


            // The flag is set before the data lookup, so a node with no cached data still counts
            // as loaded and is not queued again.
            isLoadData = true;

            ItemGroupData data = GodBLL.GetItemGroupData(strFileName);
            if (data == null) {
                return;
            }
            tableCache = null;
            isHaveCache = data.isNeedHashtable;
            if (isHaveCache) {
                tableCache = data.tableTemp;
            }
            InitItemByBuffer(data, model);
        }

        void InitItemByBuffer(ItemGroupData data, Enum_ViewModel model) {
            // While the data is not finished, LoadPrepare waits 0.2 s and calls this again,
            // repeating until it is.
            if (!data.isLoadOver) {
                StartCoroutine(LoadPrepare(data, model));
                return;
            }
            objTempRoot = new GameObject("TempRoot");
            objTempRoot.transform.parent = transform;
            objTempRoot.transform.localPosition = Vector3.zero;
            objTempRoot.transform.localScale = Vector3.one;
            objTempRoot.transform.localRotation = Quaternion.identity;

            objTempRoot.SetActive(true);

            // 加载Item
            listEvent = data.listEvent;

            Quaternion qNodeRotation = transform.rotation;
            Vector3 v3NodePosition = transform.position;
            Vector3 v3Scale = Vector3.one;
            // The node's world pose at unit scale, passed so the data can place items relative to
            // this section.
            Matrix4x4 TRSNodeMatrix = Matrix4x4.TRS(v3NodePosition, qNodeRotation, v3Scale);

            // iLength is passed by ref, so LoadItemGroup can overwrite the section length.
            float fMaxDistance = data.LoadItemGroup(objTempRoot.transform, ref iLength, TRSNodeMatrix, model);
            if (isRandomGroup) {
                //随机段落需要调整整个长度
                iConnectStraightRelease = iLength;
                // A random section's trigger box is resized to the length it just received.
                SetCollider();
            }
        }

        IEnumerator ShowParentDelay(float time) {
            objTempRoot.SetActive(true);
            yield return new WaitForSeconds(time);
            objTempRoot.SetActive(true);
        }

        /// <summary>
        /// 等待数据第一帧加载完毕
        /// </summary>
        IEnumerator LoadPrepare(ItemGroupData data, Enum_ViewModel model) {
            yield return new WaitForSeconds(0.2f);
            InitItemByBuffer(data, model);
        }

        /// <summary>
        /// 设置碰撞盒
        /// </summary>
        void SetCollider() {
            // Integer division counts whole 56-unit blocks. Example: a length of 168 gives 3
            // blocks and an offset of 0.5 × 2 × 56 = 56, while 56 or 100 gives 0.
            int iDeltaPosition = Mathf.RoundToInt(0.5f * (iLength / 56 - 1) * 56f);
            int iColliderLength = iLength;
            int iColliderDeltaPosition = 0;
            int iColliderWidth = 8;

            // 如果是第一段，那么加长响应区域
            if (iIndex == 0) {
                int iDeltaLength = 26;
                iColliderLength = iLength + iDeltaLength;
                iColliderDeltaPosition = -(iDeltaLength >> 1);
                iColliderWidth = iColliderWidth * 3;
            } else {
                iColliderWidth = iColliderWidth + 3;
            }

            BoxCollider boxCollider = null;
            // An existing collider is reused, so calling this again only resizes the box.
            if (transform.collider == null) {
                boxCollider = gameObject.AddComponent<BoxCollider>();
            }
            else {
                boxCollider = transform.collider as BoxCollider;
            }

            boxCollider.center = new Vector3(0, 0, iColliderDeltaPosition + iDeltaPosition);
            boxCollider.size = new Vector3(iColliderWidth, 200, iColliderLength);
            boxCollider.isTrigger = true;
        }

        /// <summary>
        /// 用于设置随机的传入信息
        /// </summary>
        public void SetRandomInfo(string fileName) {
            strFileName = fileName;
            // Random sections take their index from ItemManager's static counter, which is reset
            // when ItemManager spawns.
            iIndex = ItemManager.iGroupNodeIndex;
            ItemManager.iGroupNodeIndex++;

            isRandomGroup = true;

            LoadData(GameMainBLL.viewModel);
        }

        /// <summary>
        /// 碰撞处理
        /// </summary>
        public void OnTriggerEnter(Collider colliderObj) {
            if (!colliderObj.tag.Equals("Player")) {
                return;
            }

            // Re-entering restarts the 6 s window used on exit.
            fEnterTime = Time.time;
            if (scriptItemGroup) {
                // 设置当前加载段落
                scriptItemGroup.SetCurrentIndex(iIndex);
            }
        }

        public void OnTriggerExit(Collider colliderObj) {
            if (!colliderObj.tag.Equals("Player")) {
                return;
            }

            // section会归0，表示玩家回退上一段
            if (GameMainBLL.ins.isLockAllTrigger) {
                // While GameMainBLL.ins.isLockAllTrigger is set, leaving the section does not
                // clear it.
                return;
            }

            float fDeltaTime = Time.time - fEnterTime;
            // Leaving less than 6 s after the last entry keeps the items.
            if (fDeltaTime < 6f) {
                return;
            }

            DestroyChildren();
        }

        void ShowAllItem() {
           
        }

        /// <summary>
        /// 销毁所有障碍物，将障碍物缓存
        /// </summary>
        public void DestroyChildren() {
            // isDestroy makes clearing happen once until the next spawn resets it.
            if (isDestroy) {
                return;
            }

            if (isRandomGroup) {
                // 如果是随机的话，需要判断是否存在其他岔路
                iConnectRoadNum--;
                // Example: with iConnectRoadNum at 2, the first call drops it to 1 and returns;
                // the second drops it to 0 and clears.
                if (iConnectRoadNum > 0) {
                    // 说明存在其下岔路，需要返回
                    return;
                }
            }

            ShowAllItem();

            ItemNode[] nodes = transform.GetComponentsInChildren<ItemNode>();
            // Items are returned with a stagger: the first after 0.1 s and each next one 0.1 s
            // later. Items that IsKept protects are skipped.
            ItemManager.AddNodes2BuffAutoTime(nodes, 0.1f, 0.1f);

            ItemEvent[] eventNodes = transform.GetComponentsInChildren<ItemEvent>();
            for (int n = 0; n < eventNodes.Length; n++) {
                eventNodes[n].enabled = false;
            }

            EnemyListManager[] list=transform.GetComponentsInChildren<EnemyListManager>();
            for (int n = 0; n < list.Length;n++ )
            {
                list[n].enabled = false;
            }

            isDestroy = true;
            // This component is also disabled, along with the events and enemy lists.
            this.enabled = false;
        }
    }
}

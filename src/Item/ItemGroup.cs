/*
 * Holds the ordered ItemGroupNode sections read from a binary stream and streams their items in as
 * the player moves forward. ParseStream reads the bound straight index and the node records,
 * spawns one node per record from the item pool, and lays the nodes end to end along +Z in iIndex
 * order. When a node reports player entry through SetCurrentIndex, LoadNextData queues unloaded
 * nodes backwards from that index. It then queues nodes forwards until about 135 units of length
 * lie ahead. Each queued load waits 0.2 s longer than the one before, in its own coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using dradevan.Event;
using PathologicalGames;
using dradevan.Road;
using dradevan.Tools;

namespace dradevan.Item {
    public class ItemGroup:MonoBehaviour {
        //当ItemGroup加载的时候休息多久，防止一帧内加载的量太多造成的卡顿问题
        const float fLoadDelayDelta = 0.2f;
        bool isInit = false;
        /// <summary>
        /// Delay for the next queued load. It is reset to 0 by each LoadNextData call and shared by
        /// the backward and forward passes, so their delays form one rising series.
        /// </summary>
        float fLoadDelayTime;

        /// <summary>
        /// 当前ItemGroup起始的坐标点
        /// </summary>
        public Vector3 v3StartPoint = new Vector3();

        /// <summary>
        /// 绑定的直道索引
        /// </summary>
        public int iBindingStraightIndex = 0;

        /// <summary>
        /// 存储这个ItemGroup下所有的ItemGroupNode节点
        /// </summary>
        public List<ItemGroupNode> listItemGroupNode = new List<ItemGroupNode>();

        /// <summary>
        /// 当前玩家所在的节点
        /// </summary>
        public int iCurrentNodeIndex = 0;

        /// <summary>
        /// Stays -1 until the first SetCurrentIndex call, then keeps that first index.
        /// </summary>
        public int iHeroStartIndex = -1;

        [HideInInspector]
        public StraightGroup scriptBoundStraightGroup;

        Enum_ViewModel viewModel;

        void Start() {

        }

        /// <summary>
        /// 解析bitmap文件
        /// </summary>
        /// <param name="r">Binary reader.</param>
        public void ParseStream(System.IO.BinaryReader r, List<StraightGroup> listStraight) {
            // Stream layout: an Int16 straight index, an Int16 node count, then each node's own
            // record, which ItemGroupNode.ParseStream reads in the same pass.
            iBindingStraightIndex = r.ReadInt16();

            listItemGroupNode.Clear();

            // FirstOrDefault yields null when no straight has this index, and the back-link is
            // then left unset.
            scriptBoundStraightGroup = listStraight.FirstOrDefault(n=> n.GetIndex()==iBindingStraightIndex);
            if (scriptBoundStraightGroup)
            {
                scriptBoundStraightGroup.scriptBoundItemGroup = this;
            }

            int iNodeCount = r.ReadInt16();

            Transform trans = null;
            string strItemGroupNode = "ItemGroupNode";
            for (int n = 0; n < iNodeCount; n++) {
                // 创建item
                trans = ObjectManager.LoadPrefab(ItemManager.strPoolName, strItemGroupNode, this.transform);
                if (!trans) {
                    continue;
                }

                ItemGroupNode node = trans.GetComponent<ItemGroupNode>();
                if (node) {
                    // 解析独立节点数据
                    node.ParseStream(r);
                    node.scriptItemGroup = this;
                    listItemGroupNode.Add(node);
                }
            }

            UpdateItemGroupNodePosition();
        }

        void UpdateItemGroupNodePosition() {
            Vector3 v3Start = new Vector3();
            Vector3 v3Direct = Vector3.forward;

            // Sorting by iIndex makes placement follow section order rather than stream order.
            var v = listItemGroupNode.OrderBy(node => node.iIndex);
            listItemGroupNode = v.ToList();

            for (int n = 0; n < listItemGroupNode.Count; n++) {
                // Positions are world space, starting at the origin. Example: lengths 56, 84 and
                // 56 give z = 0, 56 and 140.
                listItemGroupNode[n].transform.position = v3Start;

                v3Start += (v3Direct * listItemGroupNode[n].iLength);
            }
        }

        public void SetCurrentIndex(int index) {
            if (iHeroStartIndex == -1) {
                iHeroStartIndex = index;
            }
            iCurrentNodeIndex = index;

            // Before StartInit has run, the view model is taken from GameMainBLL.viewModel.
            if (!isInit) {
                viewModel = GameMainBLL.viewModel;
            }

            LoadNextData(iCurrentNodeIndex, viewModel);
        }

        public void StartInit(Enum_ViewModel model) {
            viewModel = model;

            isInit = true;
            //第一次需要将1和2全部加载，以避免初始数据缓存不足的情况
            LoadNextData(0, viewModel);
        }

        void LoadPrevData(int startIndex, Enum_ViewModel model) {
            // Walks back from startIndex, inclusive, and stops at the first node already loaded,
            // so only the unloaded run directly behind the player is queued.
            for (int n = startIndex; n >= 0; n--) {
                if (!listItemGroupNode[n].isLoadData) {
                    StartCoroutine(LoadNextDataCoroutine(listItemGroupNode[n], fLoadDelayTime, model));
                    fLoadDelayTime += fLoadDelayDelta;
                }
                else {
                    return;
                }
            }
        }

        void LoadNextData(int startIndex, Enum_ViewModel model) {
            fLoadDelayTime = 0f;
            LoadPrevData(startIndex, model);
            int iLength = 0;
            int n = 0;
            // Adds up the lengths of the already loaded nodes right after startIndex and stops at
            // the first unloaded one, leaving n on it.
            for (n = startIndex + 1; n < listItemGroupNode.Count; n++) {
                if (listItemGroupNode[n].isLoadData) {
                    iLength = iLength + listItemGroupNode[n].iLength;
                }
                else {
                    break;
                }
            }
            // Example: if the loaded nodes ahead total 56 + 56 = 112, which is under 135, the node
            // at n is queued. If its length is 56, the total becomes 168, which is at least 135,
            // and queuing stops.
            if (iLength < 135) {
                for (; n < listItemGroupNode.Count; n++) {
                    StartCoroutine(LoadNextDataCoroutine(listItemGroupNode[n], fLoadDelayTime, model));
                    iLength = iLength + listItemGroupNode[n].iLength;
                    fLoadDelayTime += fLoadDelayDelta;
                    if (iLength >= 135) {
                        break;
                    }
                }
            }
        }

        IEnumerator LoadNextDataCoroutine(ItemGroupNode node, float time, Enum_ViewModel model) {
            yield return new WaitForSeconds(time);
            // The flag is checked again after the wait because an earlier coroutine or call may
            // already have loaded this node.
            if (!node.isLoadData) {
                node.LoadData(model);
            }
        }
    }
}

/*
 * Builds one group of straight road pieces from level data and keeps a bound item group lined up
 * with it. ParseStream loads each piece under this transform and links the pieces into a chain
 * through previous and next. It also names the object after the group index, so GetIndex and the
 * node getters depend on it running first. UpdateBoundDiWuGroupPosition passes the group's
 * rotation angle to every node and copies this transform's position and rotation to the bound item
 * group.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using dradevan.Item;

namespace dradevan.Road
{
    /// <summary>
    /// 关卡里的一组直路，读自场景编辑器(SE_StraightGroup)存的关卡数据，路块首尾相连
    /// </summary>
    public class StraightGroup : MonoBehaviour
    {
        //一块直路的长度
        const float fRoadLength = 55.9f;

        [HideInInspector]
        public bool isStageStart = false;
        [HideInInspector]
        public bool isLoop = false;
        [HideInInspector]
        public int iCurrentRotateEulerAngle = 0;
        [HideInInspector]
        public float fDistance = 0f;
        [HideInInspector]
        public ItemGroup scriptBoundItemGroup = null;

        List<RoadNode> listRoad = new List<RoadNode>();

        public int GetIndex()
        {
            // Reads back the name written in ParseStream. For example, "007" gives 7, and a name
            // that is not a number throws a FormatException.
            return int.Parse(this.transform.name);
        }

        public RoadNode GetFirstNode()
        {
            return listRoad.Count > 0 ? listRoad[0] : null;
        }

        public RoadNode GetLastNode()
        {
            return listRoad.Count > 0 ? listRoad[listRoad.Count - 1] : null;
        }

        /// <summary>
        /// 与SE_StraightGroup.SerializeStream对应
        /// </summary>
        public void ParseStream(BinaryReader r, string[] arrPrefabName, string poolName)
        {
            // The Int16 group index becomes a three-digit name, so 7 is stored as "007".
            this.transform.name = r.ReadInt16().ToString("000");
            isStageStart = r.ReadBoolean();
            isLoop = r.ReadBoolean();

            listRoad.Clear();
            int count = r.ReadInt16();
            RoadNode prev = null;
            for (int i = 0; i < count; i++)
            {
                int prefabIndex = r.ReadInt16();
                int nameIndex = r.ReadInt16();
                Transform trans = ObjectManager.LoadPrefab(poolName, arrPrefabName[prefabIndex], this.transform);
                // By this point both Int16 values of a piece that failed to load have been read,
                // so the stream stays aligned, and the chain links straight over the missing
                // piece.
                if (!trans)
                {
                    continue;
                }
                trans.localScale = Vector3.one;
                trans.localRotation = Quaternion.identity;
                // The position comes from the stored index, not from the loop counter, so index 2
                // sits at 111.8 along local forward, and a skipped piece leaves a gap.
                trans.localPosition = Vector3.forward * fRoadLength * nameIndex;
                trans.name = nameIndex.ToString("000");

                RoadNode road = trans.GetComponent<RoadNode>();
                road.Reset();
                road.previous = prev;
                if (prev)
                {
                    prev.next = road;
                }
                prev = road;
                listRoad.Add(road);
            }
            // Uses the stored count, so pieces that failed to load still count. For example, 3
            // pieces give 167.7.
            fDistance = count * fRoadLength;
        }

        /// <summary>
        /// 绑定的物件组跟着直路组走
        /// </summary>
        public void UpdateBoundDiWuGroupPosition()
        {
            for (int i = 0; i < listRoad.Count; i++)
            {
                listRoad[i].iCurrentRotateEulerAngle = iCurrentRotateEulerAngle;
            }
            if (scriptBoundItemGroup)
            {
                scriptBoundItemGroup.transform.position = this.transform.position;
                scriptBoundItemGroup.transform.rotation = this.transform.rotation;
            }
        }
    }
}

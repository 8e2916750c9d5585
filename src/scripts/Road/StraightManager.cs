/*
 * Reads every straight group of a level from one stream. For each group it creates a child object
 * with a StraightGroup and stores that group in the table, keyed by its group index as a string.
 * The groups are read back to back, so each group's ParseStream must read exactly its own bytes.
 * CreateCameraPathGroup adds the start road piece and records which camera path the opening shot
 * should follow.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace dradevan.Road
{
    /// <summary>
    /// 关卡里所有的直路组，读自场景编辑器(SE_StraightManager)存的关卡数据
    /// </summary>
    public class StraightManager : MonoBehaviour
    {
        //key:直路组索引
        public Hashtable tableStraightGroup = new Hashtable();

        //开场镜头
        [HideInInspector]
        public bool isHaveCamearPath = false;
        [HideInInspector]
        public string strCameraPathName = string.Empty;

        /// <summary>
        /// 与SE_StraightManager.SerializeStream对应
        /// </summary>
        public void ParseStream(BinaryReader r, string[] arrPrefabName, string poolName)
        {
            tableStraightGroup.Clear();
            int count = r.ReadInt16();
            for (int i = 0; i < count; i++)
            {
                GameObject obj = new GameObject();
                obj.transform.parent = this.transform;
                obj.transform.localPosition = Vector3.zero;
                obj.transform.localRotation = Quaternion.identity;
                obj.transform.localScale = Vector3.one;

                StraightGroup group = obj.AddComponent<StraightGroup>();
                group.ParseStream(r, arrPrefabName, poolName);
                // The key has no leading zeros: the name "007" gives 7 and then the key "7". A
                // repeated index replaces the earlier table entry, but the earlier object stays a
                // child.
                tableStraightGroup[group.GetIndex().ToString()] = group;
            }
        }

        public List<StraightGroup> GetStraightList()
        {
            List<StraightGroup> listStraight = new List<StraightGroup>();
            // Collects the groups from the child objects rather than from the table, and by
            // default only active ones are returned.
            listStraight.AddRange(this.GetComponentsInChildren<StraightGroup>());
            return listStraight;
        }

        /// <summary>
        /// 起点前的出场路段，开场镜头沿CameraPath走过它
        /// </summary>
        public void CreateCameraPathGroup(Enum_StartRoadType type)
        {
            ObjectManager.LoadPrefab(RoadManager.strPoolName, Enum_RoadPrefabName.Road_Start.ToString(), this.transform);
            // The path name is "CameraPath" followed by the name of the enum member.
            strCameraPathName = "CameraPath" + type.ToString();
            isHaveCamearPath = true;
        }
    }
}

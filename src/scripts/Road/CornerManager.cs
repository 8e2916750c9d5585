/*
 * Builds the corner pieces of a road from a binary stream, then links each corner's RoadNode into
 * the node chains of the straight road groups. ParseStream must run first. It creates one prefab
 * per corner under this object and adds a CornerNode, which reads that corner's connection
 * indices. MakeCornerLink then finds those CornerNodes through GetCornerList. It uses their
 * indices as keys into the StraightManager's group table and sets previous and next links in both
 * directions.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace dradevan.Road { 
public class CornerManager : MonoBehaviour
{
    void Start()
{

}


    /// <summary>
    /// The reader must sit exactly at an Int16 corner count. Each corner record is then an Int16
    /// index into arrPrefabName, followed by the fields that CornerNode.ParseStream reads.
    /// </summary>
    public void ParseStream(BinaryReader r,string[] arrPrefabName,string poolName) 
    {
        int index = 0;
        int iCount = r.ReadInt16();
        Transform objConer = null;
        for (int i = 0; i < iCount; i++) {
            index = r.ReadInt16();
            // Creating the prefab under this transform is what lets GetCornerList find it later.
            objConer = ObjectManager.LoadPrefab(poolName, arrPrefabName[index],transform);

            CornerNode node = objConer.gameObject.AddComponent<CornerNode>();
            node.ParseStream( r);
        }
    }

    public void MakeCornerLink(StraightManager straightManager) {
        List<CornerNode> listCorner = GetCornerList();
        Hashtable table = straightManager.tableStraightGroup;

        StraightGroup group = null;

        StraightGroup groupConnect = null;

        RoadNode node = null;
        RoadNode linkNode = null;
        for (int i = 0; i < listCorner.Count; i++)
        {
            node = listCorner[i].GetComponent<RoadNode>();

            // Groups are keyed by the index as text, so iStartIndex 4 looks up "4". When no group
            // is stored under that key, this incoming link is skipped.
            group = table[listCorner[i].iStartIndex.ToString()] as StraightGroup;
            if (group != null)
            {
                linkNode = group.GetLastNode();
                linkNode.next = node;
                node.previous = linkNode;
            }

            switch (listCorner[i].shape)
            {
                case Enum_RoadShape.TShape:
                    // On a T corner the left branch becomes next and the right branch becomes
                    // next2, so the corner has two successors and each one's previous points back
                    // to it.
                    groupConnect = table[listCorner[i].iLeftIndex.ToString()] as StraightGroup;
                    if (groupConnect) {
                        linkNode = groupConnect.GetFirstNode();
                        linkNode.previous = node;
                        node.next = linkNode;
                    }
                    groupConnect = table[listCorner[i].iRightIndex.ToString()] as StraightGroup;
                    if (groupConnect) {
                        linkNode = groupConnect.GetFirstNode();
                        linkNode.previous = node;
                        node.next2 = linkNode;
                    }
                    break;
                case Enum_RoadShape.Left:
                case Enum_RoadShape.Right:
                    groupConnect = table[listCorner[i].iEndIndex.ToString()] as StraightGroup;
                    if (groupConnect)
                    {
                        linkNode = groupConnect.GetFirstNode();
                        linkNode.previous = node;
                        node.next = linkNode;
                    }
                    break;
            }
        }

    }


    public List<CornerNode> GetCornerList() {
        // This overload leaves out CornerNodes on inactive objects, and it also includes one
        // placed on this object itself.
        CornerNode[] arrNode = transform.GetComponentsInChildren<CornerNode>();
        List<CornerNode> listNode = new List<CornerNode>();
        listNode.AddRange(arrNode);

        return listNode;
    }
}
}

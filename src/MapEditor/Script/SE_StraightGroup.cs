/*
 * Keeps one group of road pieces as numbered children laid end to end along the local forward
 * axis, and reports its length and selection to a listener. Children carry three-digit index
 * names. SortChild renumbers them from 000 in the order of their current names and places each one
 * iStraightRoadDistance further along. Update reruns the length count and the sort whenever the
 * child count changes, and AddRoad and SE_StraightNode move requests lead to the same sort, which
 * then fires OnDistanceChange. Serialize, SerializeStream and Deserialize save or rebuild the
 * children as indexes into a shared prefab list.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;

using dradevan.Road;

public class SE_StraightGroup : MonoBehaviour {

    //循环父路参数
    public bool isLoop = false;
    public int iDistance = 0;
    public bool isSelected = false;
    /// <summary>
    /// Length of one straight piece: 55.9 rounds to 56, so a group with 3 straight pieces reports
    /// 168.
    /// </summary>
    public static int iStraightRoadDistance = Mathf.RoundToInt(55.9f);

    //-------------
    private bool isSelectedPrev = false;
    /// <summary>
    /// Child count at the last length count; Update compares against it to notice added or removed
    /// children.
    /// </summary>
    private int iPrevChildNum = 0;

    public delegate void DistanceChange();
    public DistanceChange OnDistanceChange;

    public delegate void SelectedChange(SE_StraightGroup selected);
    public SelectedChange OnSelectedChange;

    [HideInInspector]
    public bool isStageStart = false;

    [HideInInspector]
    public int iCurrentRotateEulerAngle = 0;

    [HideInInspector]
    public SE_DiWuGroupManager scriptBoundDiWuGroup = null;

	// Use this for initialization
	void Start () {
        isSelectedPrev = isSelected;
	}
	
    // Update is called once per frame
	void Update () {
        if (iPrevChildNum != this.transform.childCount)
        {
            //重新计算距离
            UpdateDistance();
            SortChild();
        }

        // The listener hears only a change to true; a deselection just updates the stored state.
        if (isSelectedPrev != isSelected)
        {
            if (OnSelectedChange != null && isSelected)
            {
                OnSelectedChange(this);
            }
            isSelectedPrev = isSelected;
        }
    }

    //计算距离
    void UpdateDistance()
    {
        int tempStraightCount = 0;
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.GetChild(i);
            //统计直路数量
            RoadNode road = child.GetComponent<RoadNode>();
            // Only children with a RoadNode of straight shape add length. Other children are still
            // placed by SortChild, one step each.
            if(road != null && RoadEnum.IsStraightRoad(road.roadShape))
            {
                tempStraightCount++;
            }
        }

        iDistance = tempStraightCount * iStraightRoadDistance; 
        iPrevChildNum = this.transform.childCount;
    }

    //排序子对象
    void SortChild()
    {
        int tempSortCount = 0;
        int tempStartIndex = 0;
        int tempEndLoopTag = 0;
        string strKey = null;
        int childCount = this.transform.childCount;
        Vector3 v = Vector3.zero;
        // Scans names 000 to 999 and renames the children it finds to consecutive indexes, closing
        // gaps. For example, 000, 002 and 005 become 000, 001 and 002 at z = 0, 56 and 112. A new
        // name is never above the current scan name, so a renamed child is not found twice.
        while (tempSortCount < childCount)
        {
            // The scan stops after 1000 names, so children with non-index or duplicate names
            // cannot keep the loop running forever. Such children are left where they are.
            if (tempEndLoopTag >= 1000)
            {
                break;
            }

            strKey = tempEndLoopTag.ToString("000");
            Transform child = this.transform.FindChild(strKey);
            if (child)
            {
                child.name = tempStartIndex.ToString("000");
                child.localPosition = v;
                v += Vector3.forward * iStraightRoadDistance;
                tempStartIndex += 1;
                tempSortCount += 1;
            }

            tempEndLoopTag += 1;
        }


        if (this.OnDistanceChange != null)
        {
            OnDistanceChange();
        }
    }

    public int GetIndex()
    {
        // The name must be a plain integer string such as "002"; anything else makes int.Parse
        // throw.
        return int.Parse(this.transform.name);
    }

    public void AddRoad(RoadNode baseRoad)
    {
        GameObject addRoad = Instantiate(baseRoad.gameObject) as GameObject;
        addRoad.transform.parent = this.transform;
        addRoad.transform.localScale = Vector3.one;
        addRoad.transform.localPosition = Vector3.zero;
        addRoad.transform.localRotation = Quaternion.identity;
        // After a sort the existing names are 000 to n-2, so naming the new piece n-1 keeps it
        // last.
        addRoad.name = (this.transform.childCount - 1).ToString("000");


        SE_StraightNode scriptNode = addRoad.AddComponent<SE_StraightNode>();
        // Each added piece reports its move requests here, where its name is swapped with a
        // neighbour's.
        scriptNode.OnMove += OnMove;

        UpdateDistance();
        SortChild();
    }

    void OnMove(bool isMoveUp, SE_StraightNode node)
    {
        //得到当前坐标索引
        int tempCurrentIndex = node.GetIndex();
        int tempOtherIndex = 0;

        // Moves past either end are ignored: index 0 cannot go up, and the last index cannot go
        // down.
        if (isMoveUp)
        {
            if (tempCurrentIndex == 0)
            {
                return;
            }
            tempOtherIndex = tempCurrentIndex - 1;
        }
        else
        {
            if (tempCurrentIndex == this.transform.childCount - 1)
            {
                return;
            }
            tempOtherIndex = tempCurrentIndex + 1;
        }

        // Only the names are swapped. SortChild then places both pieces at their new indexes, so
        // moving 002 up swaps it with 001.
        Transform otherChild = this.transform.FindChild(tempOtherIndex.ToString("000"));
        if (otherChild)
        {
            otherChild.name = tempCurrentIndex.ToString("000");
            node.transform.name = tempOtherIndex.ToString("000");
        }
        
       
        SortChild();
    }

    public string GetDistance()
    {
        return iDistance + "米";
    }

    public void UpdateBoundDiWuGroupPosition()
    {
        if(scriptBoundDiWuGroup)
        {
            // Copies the local transform, so the two objects line up in the world only when they
            // share a parent space.
            scriptBoundDiWuGroup.transform.localPosition = this.transform.localPosition;
            scriptBoundDiWuGroup.transform.localRotation = this.transform.localRotation;
        }
    }

    public void Serialize(XmlDocument doc, XmlElement root, List<RoadNode> listRoadPrefab)
    {
        XmlAttribute atr;

        atr = doc.CreateAttribute("NameIndex");
        atr.Value = this.name;
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("StageStart");
        atr.Value = this.isStageStart.ToString();
        root.Attributes.Append(atr);

        atr = doc.CreateAttribute("Loop");
        atr.Value = this.isLoop.ToString();
        root.Attributes.Append(atr);

        // Relies on the consecutive three-digit names that SortChild assigns, looking each child
        // up by index.
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.Find(i.ToString("000"));
            RoadNode road = child.GetComponent<RoadNode>();

            //创建XML
            XmlElement eRoad = doc.CreateElement("Road");

            //保存路索引
            RoadNode tempPrefab = listRoadPrefab.FirstOrDefault(n =>
            {
                return n.strPrefabPath.Equals(road.strPrefabPath);
            });
            // A piece whose prefab path is not in listRoadPrefab is skipped. The saved indexes are
            // positions in that list, so loading must use a list in the same order.
            if (!tempPrefab)
            {
                continue;
            }

            int roadIndex = listRoadPrefab.IndexOf(tempPrefab);
            atr = doc.CreateAttribute("PrefabIndex");
            atr.Value = roadIndex.ToString();
            eRoad.Attributes.Append(atr);

            //保存路名字
            atr = doc.CreateAttribute("Name");
            atr.Value = road.name;
            eRoad.Attributes.Append(atr);        
            
            //添加到循环路节点中
            root.AppendChild(eRoad);
        }
    }

    public void SerializeStream(BinaryWriter w, List<RoadNode> listRoadPrefab)
    {
        // The group index comes from this object's name and is narrowed to short.
        w.Write((short)this.GetIndex());

        w.Write(isStageStart);
        w.Write(isLoop);
        // The count covers only children whose prefab path is in the list, which matches the
        // pieces the loop below writes. Each piece then writes two shorts: prefab index, then name
        // index.
        w.Write((short)Enumerable.Range(0, this.transform.childCount).Count(i => listRoadPrefab.Any(n => n.strPrefabPath.Equals(this.transform.Find(i.ToString("000")).GetComponent<RoadNode>().strPrefabPath))));
        for (int i = 0; i < this.transform.childCount; i++)
        {
            Transform child = this.transform.Find(i.ToString("000"));
            RoadNode road = child.GetComponent<RoadNode>();

            //保存路索引
            RoadNode tempPrefab = listRoadPrefab.FirstOrDefault(n =>
            {
                return n.strPrefabPath.Equals(road.strPrefabPath);
            });
            if (!tempPrefab)
            {
                continue;
            }

            int roadIndex = listRoadPrefab.IndexOf(tempPrefab);

            //保存路索引
            w.Write((short)roadIndex);

            //保存路名字
            w.Write((short)int.Parse(road.name));
        }
    }

    public void Deserialize(XmlElement root, List<string> listPrefabName, List<RoadNode> listRoadPrefab)
    {
        string tempName = root.GetAttribute("NameIndex");
        this.transform.name = tempName;

        if (root.HasAttribute("StageStart") == true)
        {
            string strValue = root.GetAttribute("StageStart");
            this.isStageStart = bool.Parse(strValue);
        }

        if (root.HasAttribute("Loop") == true)
        {
            this.isLoop = bool.Parse(root.GetAttribute("Loop"));
        }

        int roadIndex = 0;
        XmlNodeList nodes = root.SelectNodes("Road");
        for (int i = 0; i < nodes.Count; i++)
        {
            XmlElement eRoad = nodes[i] as XmlElement;
            // PrefabIndex is a position in listPrefabName. The path found there is matched against
            // listRoadPrefab, and the road is skipped when no prefab has that path.
            roadIndex = int.Parse(eRoad.GetAttribute("PrefabIndex"));

            tempName = listPrefabName[roadIndex];
            RoadNode tempPrefab = listRoadPrefab.FirstOrDefault(n =>
            {
                return n.strPrefabPath.Equals(tempName);
            });
            if (tempPrefab)
            {
                GameObject objRoad = Instantiate(tempPrefab.gameObject) as GameObject;
                objRoad.transform.parent = this.transform;
                objRoad.transform.localScale = Vector3.one;
                objRoad.transform.localPosition = Vector3.zero;
                // New pieces keep their saved names at position zero. On the next frame, Update
                // sees the changed child count and sorts them into place.
                objRoad.name = eRoad.GetAttribute("Name");
            }
        }

    }
}

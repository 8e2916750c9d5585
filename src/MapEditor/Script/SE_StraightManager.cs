/*
 * Owns a stage's road groups as children named by a running static index. It keeps one group
 * selected and one marked as the stage start, and shows the selected and total lengths on two
 * labels. Awake creates the first group, and more come from the inspector add flag or from
 * Deserialize. Each frame it refreshes the labels and, when the child count changes, passes the
 * current group list to the DiWu list manager. Saving and loading hand each group's content to
 * SE_StraightGroup in list order.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System.IO;
using System.Linq;
using dradevan.Road;
using dradevan.Tools;

public class SE_StraightManager : MonoBehaviour {

    /// <summary>
    /// Static, so it carries over between instances and is reset only by Reset; it names the next
    /// group created.
    /// </summary>
    public static int iStraightIndex = 0;
    public GameObject objStraightManagerPrefab;
    public SE_StraightGroup scriptCurrentRoadGroup;
    public UILabel labelCurrentStraightDistance;
    public UILabel labelStageDistance;
    public SE_DiWuListManager scriptDiWuListManager;

    int iPrevChildNum = 0;
    public bool add = false;

	// Use this for initialization
    void Awake()
    {
        AddBaseStraightRoadManager(iStraightIndex);
    }

	void Start () {
        if(labelCurrentStraightDistance && scriptCurrentRoadGroup)
        {
            labelCurrentStraightDistance.text = scriptCurrentRoadGroup.GetDistance();

            UpdateStageDistance();
        }
	}
	
    // Update is called once per frame
	void Update () {
        // Inspector toggle: setting it adds one group and then clears itself.
        if (add)
        {
            AddBaseStraightRoadManager(iStraightIndex);
            add = false;
        }

        if(iPrevChildNum != this.transform.childCount)
        {
            // Runs on any change in the child count, including the first frame, so the DiWu list
            // is trimmed to the groups that still exist.
            scriptDiWuListManager.DeleChildAfterDeleStraight(GetStraightList());
            iPrevChildNum = this.transform.childCount;
        }
			
        UpdateStageDistance();
        SetStraightDistance();
    }

    void ClearAll()
    {
        // Goes backward because removing a child shifts the later indexes. DestroyImmediate
        // empties the children before Reset adds group 000.
        for (int i = this.transform.childCount - 1; i >= 0; i--)
        {
            GameObject.DestroyImmediate(this.transform.GetChild(i).gameObject);
        }
    }

    public void Reset()
    {
        ClearAll();
        iStraightIndex = 0;
        AddBaseStraightRoadManager(iStraightIndex);
    }

    public bool IsHaveChild()
    {
        return GetStraightList().Count > 0;
    }

    public SE_StraightGroup AddBaseStraightRoadManager(int index)
    {
        GameObject TestStraight = Instantiate(objStraightManagerPrefab) as GameObject;
        TestStraight.transform.parent = this.transform;
        TestStraight.transform.localPosition = Vector3.zero;
        TestStraight.transform.localScale = Vector3.one;
        TestStraight.transform.localRotation = Quaternion.identity;
        TestStraight.name = index.ToString("000");

        SE_StraightGroup script = TestStraight.GetComponent<SE_StraightGroup>();
        // Group 0 becomes the current, selected and stage-start group. A later group is marked as
        // stage start only when no existing group already is.
        if (index == 0)
        {
            scriptCurrentRoadGroup = script;
            scriptCurrentRoadGroup.isSelected = true;
            scriptCurrentRoadGroup.isStageStart = true;
        }
        else
        {
            List<SE_StraightGroup> listStraightGroup = GetStraightList();
            SE_StraightGroup stageStart = listStraightGroup.FirstOrDefault(n =>
            {
                bool tempIsStart = true;
                return n.isStageStart == tempIsStart;
            });
            if (!stageStart)
            {
                script.isStageStart = true;
            }
        }

        // Assigned with = rather than +=, so the group has only this manager as a listener.
        script.OnSelectedChange = OnSelectChanged;
        script.OnDistanceChange = SetStraightDistance;

        iStraightIndex += 1;
        return script;
    }

    public void SetStraightDistance()
    {
        if(labelCurrentStraightDistance)
        {
            if (scriptCurrentRoadGroup)
            {
                labelCurrentStraightDistance.text = scriptCurrentRoadGroup.GetDistance();
            }
            else
            {
                labelCurrentStraightDistance.text = "No Select Straight Group";
            }
        }

        UpdateStageDistance();
    }

    public int GetStageDistance()
    {
        // Sums the cached lengths of the active groups below this object; for example, groups of
        // 112 and 56 give 168.
        SE_StraightGroup[] tempGroupArray = this.GetComponentsInChildren<SE_StraightGroup>();
        int tempDistance = 0;
        for(int i=0;i<tempGroupArray.Length;i++)
        {
            tempDistance += tempGroupArray[i].iDistance;
        }

        return tempDistance;
    }

    public void UpdateStageDistance()
    {
        int tempDistance = GetStageDistance();
        if(labelStageDistance)
        {
            labelStageDistance.text = tempDistance + "米";
        }
    }

    /// <summary>
    /// Keeps a single selection by clearing every other group. Their change to false fires no
    /// callback, so this does not recurse.
    /// </summary>
    void OnSelectChanged(SE_StraightGroup isSelected)
    {
        SE_StraightGroup[] tempGroupArray = this.GetComponentsInChildren<SE_StraightGroup>();
        for(int i=0;i<tempGroupArray.Length;i++)
        {
            if(!tempGroupArray[i].Equals(isSelected))
            {
                tempGroupArray[i].isSelected = false;
            }
        }

        this.scriptCurrentRoadGroup = isSelected;

        SetStraightDistance();
    }

    public List<SE_StraightGroup> GetStraightList()
    {
        List<SE_StraightGroup> listStraight = new List<SE_StraightGroup>();
        SE_StraightGroup[] tempGroupArray = this.GetComponentsInChildren<SE_StraightGroup>();
        listStraight.AddRange(tempGroupArray);

        return listStraight;
    }

    //xml序列化关卡场景结构
    public void Serialize(XmlDocument doc, XmlElement root, List<RoadNode> listRoadPrefab)
    {
        List<SE_StraightGroup> listStraight = GetStraightList();

        //创建节点
        XmlElement straightRoot = doc.CreateElement("StraightRoot");
        for(int i=0;i<listStraight.Count;i++)
        {

            XmlElement eStraight = doc.CreateElement("StraightManager");

            //保存索引
            listStraight[i].Serialize(doc, eStraight, listRoadPrefab);
            
            //循环父路子路添加到节点中
            straightRoot.AppendChild(eStraight);
        }

        //循环父路节点添加到编辑器主节点中
        root.AppendChild(straightRoot);
    }

    public void SerializeStream(BinaryWriter w, List<RoadNode> listRoadPrefab)
    {
        List<SE_StraightGroup> listStraight = GetStraightList();
        w.Write((short)listStraight.Count);
        for (int i = 0; i < listStraight.Count; i++)
        {
            //保存索引
            listStraight[i].SerializeStream(w, listRoadPrefab);
        }
    }

    public void Deserialize(XmlElement root, List<string> listPrefabName, List<RoadNode> listRoadPrefab, string version)
    {
        //获得循环根节点
        XmlElement eStraightManager = null;
        XmlElement eStraightRoot = root;
        // Version "0" files keep the StraightManager elements directly under root; later versions
        // nest them in StraightRoot.
        if (!version.Equals("0"))
        {
            eStraightRoot = root.SelectSingleNode("StraightRoot") as XmlElement;           
        }

        XmlNodeList nodes = eStraightRoot.SelectNodes("StraightManager");
        // The first saved group loads into the existing current group rather than a new one, so
        // scriptCurrentRoadGroup must be set.
        if (nodes.Count > 0)
        {
            eStraightManager = nodes[0] as XmlElement;
            this.scriptCurrentRoadGroup.Deserialize(eStraightManager, listPrefabName, listRoadPrefab);
            this.scriptCurrentRoadGroup.isSelected = true;
        }

        // Each further element adds a group named by the next static index before loading its
        // roads.
        for (int i = 1; i < nodes.Count; i++)
        {
            eStraightManager = nodes[i] as XmlElement;
            SE_StraightGroup straightGroup = AddBaseStraightRoadManager(iStraightIndex);
            straightGroup.Deserialize(eStraightManager, listPrefabName, listRoadPrefab);
        }
    }
}

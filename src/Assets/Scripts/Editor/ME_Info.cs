/*
 * Holds the road settings of a map section and, in random mode, previews a road group in the
 * scene. Each frame Update keeps the label strings in step with the enums. When the chosen group
 * changes, it builds or reuses a cached set of road prefabs, hides the previous set and hides the
 * editor's ground list. Leaving random mode shows the ground list again and hides every cached
 * group. The enums are saved as names and parsed back on load.
 */
using UnityEngine;
using System.Collections;
using dradevan.Road;
using dradevan.Tools;
using System.Xml;

public class ME_Info : MonoBehaviour 
{
    /// <summary>
    /// Found in Start; Update reads its objGroundList when not in random mode, so a
    /// MapEditorManager is expected in the scene.
    /// </summary>
    MapEditorManager mapEditor = null;
    public bool isRandom = false;
    public Enum_RoadTypeOfRandom roadType;
    public int level = 1;
	public string strRoadType = string.Empty;
    /// <summary>
    /// Labels indexed by the integer value of roadType; every enum value used must be below the
    /// array length.
    /// </summary>
    string[] arrRoadType = new string[7] { "随机路段", "Boss路段", "奖励路段", "无", "无", "过度-城市2乡村", "过度-乡村2城市" };
    /// <summary>
    /// Cache of built road groups keyed by enum name; each value is the root GameObject of that
    /// group.
    /// </summary>
    Hashtable tableRoadGroup = new Hashtable();

    public Enum_RoadGroupName roadGroupName = Enum_RoadGroupName.City01;
    /// <summary>
    /// Last group shown; Update rebuilds when roadGroupName differs from it.
    /// </summary>
    public Enum_RoadGroupName prevRoadGroupName;
    public string strRoadGroupName = string.Empty;
    string[] arrRoadGroupName = new string[25] 
        {
        "过度城市-水","过度水-城市", 
        "城市组合1", "城市组合2","水组合1","水组合2","水组合3","水组合4",
        "水组合5","水组合6","水组合7","水组合8","水组合9","水组合10","水组合11",
        "水组合12","水组合13","水组合14","水组合15","水组合16",
        "纯城市",
        "趣味路段1",
        "趣味路段2",
        "趣味路段3",
        "趣味路段4"
       };

    // 路段环境
    public Enum_RoadEnvironment roadEnvironment;
    public string strRoadEnvironment = string.Empty;
    string[] arrRoadEnvironment = new string[6] 
        {
            "城市",
            "乡村",
            "错误",
            "错误",
            "错误",
            "错误"
        };

	// Use this for initialization
	void Start () 
    {
        mapEditor = FindObjectOfType<MapEditorManager>();
    }

    public void Reset()
    {
        isRandom = false;
    }

	// Update is called once per frame
	void Update () 
    {
        // Label lookups by the integer value of each enum, so a value of 1 picks the second entry.
        strRoadType = arrRoadType[(int)roadType];
        strRoadGroupName = arrRoadGroupName[(int)roadGroupName];
        strRoadEnvironment = arrRoadEnvironment[(int)roadEnvironment];

		// Level is kept at 1 or above.
		if (level < 1)
		{
			level = 1;
		}

        if (isRandom)
        {
            if (roadGroupName != prevRoadGroupName)
            {
                UpdateRoadGroup();
            }
        }
        else
        {
            if (mapEditor.objGroundList.activeSelf == false)
            {
                // Switches the remembered name between City01 and City02, so the comparison in
                // random mode can see a change and show a group again. The ground list then
                // returns and all cached groups are hidden.
                prevRoadGroupName = prevRoadGroupName == Enum_RoadGroupName.City01 ? Enum_RoadGroupName.City02 : Enum_RoadGroupName.City01;
                mapEditor.objGroundList.SetActive(true);
                foreach (string str in tableRoadGroup.Keys)
                {
                    GameObject obj = tableRoadGroup[str] as GameObject;
                    obj.SetActive(false);
                }
            }
        }
	}

    /// <summary>
    /// Shows the selected group, creating it on first use, then hides the previous one by finding
    /// the child named after it.
    /// </summary>
    void UpdateRoadGroup()
    {
        string str = roadGroupName.ToString();
        // 加载新路段
        if (tableRoadGroup.ContainsKey(str))
        {
            GameObject obj = tableRoadGroup[str] as GameObject;
            obj.SetActive(true);
        }
        else
        {
            GameObject root = new GameObject();
            root.name = str;
            root.transform.parent = transform;

            int roadGroupIndex = (int)roadGroupName;
            // 路段
            int arrayListCount = ConstValue.arrRoadGroup.GetLength(1);
            float startZ = 0;
            for (int index = 0; index < arrayListCount; index++)
            {
                Transform trans = ObjectManager.LoadPrefab(Enum_PoolName.Road.ToString(),
                                                              ConstValue.arrRoadGroup[roadGroupIndex, index].ToString());
                trans.parent = root.transform;
                Vector3 pos = trans.position;
                pos.z = startZ;
                trans.position = pos;
                // Pieces are laid end to end along z, 55.9 units apart, so three pieces sit at z
                // 0, 55.9 and 111.8.
                startZ += 55.9f;
            }

            tableRoadGroup.Add(str, root);
        }

        // 删除旧路段
        str = prevRoadGroupName.ToString();
        if (tableRoadGroup.ContainsKey(str))
        {
            Transform trans = transform.FindChild(str);
            trans.gameObject.SetActive(false);
        }

        // Recorded so that Update stops rebuilding until the selection changes.
        prevRoadGroupName = roadGroupName;

        if (mapEditor != null)
        {
            mapEditor.objGroundList.SetActive(false);
        }
    }

    /// <summary>
    /// Writes RoadType, IsRandom, Level, roadGroupName and roadEnvironment as attributes on root,
    /// with enums stored by name.
    /// </summary>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlAttribute attributeActive = doc.CreateAttribute("RoadType");
        attributeActive.Value = roadType.ToString();
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("IsRandom");
        attributeActive.Value = isRandom.ToString();
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Level");
        attributeActive.Value = level.ToString();
        root.Attributes.Append(attributeActive);

        attributeActive = doc.CreateAttribute("roadGroupName");
        attributeActive.Value = roadGroupName.ToString();
        root.Attributes.Append(attributeActive);

        attributeActive = doc.CreateAttribute("roadEnvironment");
        attributeActive.Value = roadEnvironment.ToString();
        root.Attributes.Append(attributeActive);
    }

    /// <summary>
    /// Every attribute is optional and a missing one leaves the current value; Enum.Parse throws on
    /// a name the enum does not define.
    /// </summary>
    public void Deserialize(XmlElement root)
    {
        if (root.HasAttribute("IsRandom"))
        {
            isRandom = bool.Parse(root.GetAttribute("IsRandom"));
        }
        if (root.HasAttribute("Level"))
        {
            level = int.Parse(root.GetAttribute("Level"));
        }

        string str = string.Empty;
        if (root.HasAttribute("RoadType"))
        {
            str = root.GetAttribute("RoadType");
            roadType = (Enum_RoadTypeOfRandom)System.Enum.Parse(typeof(Enum_RoadTypeOfRandom), str);
        }

        if (root.HasAttribute("roadGroupName"))
        {
            str = root.GetAttribute("roadGroupName");
            roadGroupName = (Enum_RoadGroupName)System.Enum.Parse(typeof(Enum_RoadGroupName), str);
        }
        if (root.HasAttribute("roadEnvironment"))
        {
            str = root.GetAttribute("roadEnvironment");
            roadEnvironment = (Enum_RoadEnvironment)System.Enum.Parse(typeof(Enum_RoadEnvironment), str);
        }
    }
}

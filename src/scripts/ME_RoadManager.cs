/*
 * Keeps each road segment in the editor matched to a prefab enum. listName starts as the enum of
 * each road's prefab path. When an entry differs from its road's path, Update swaps in that prefab
 * from the Road pool in place of the old road. Serialize writes the enum names to XML, and
 * Deserialize reads them back into the existing slots.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Xml;
using dradevan.Road;

/// <summary>
/// 编辑器中跑道管理GameObject
/// </summary>
public class ME_RoadManager : MonoBehaviour
{
    /// <summary>
    /// Update indexes both lists with the same i, so each listName entry belongs to the road at the
    /// same position.
    /// </summary>
    public List<RoadNode> listRoads = new List<RoadNode>();                 // 跑道的物体上的信息
    public List<Enum_RoadPrefabName> listName = new List<Enum_RoadPrefabName>();    // 跑道预设的名字的枚举

	// Use this for initialization
	void Start () 
    {
        Enum_RoadPrefabName name = Enum_RoadPrefabName.None;
        for (int i = 0; i < listRoads.Count; i++)
        {
            // GetRoadNameEnum throws if a path isn't an Enum_RoadPrefabName member.
            name = GetRoadNameEnum(listRoads[i].strPrefabPath);
            listName.Add(name);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        string strName = string.Empty;
        Transform tOld = null;
        Transform tNew = null;
        RoadNode node = null;
        for (int i = 0; i < listRoads.Count; i++)
        {
            // None and Road_Start entries are never swapped; they are re-read from the road each
            // frame.
            if (listName[i] == Enum_RoadPrefabName.None || listName[i] == Enum_RoadPrefabName.Road_Start)
            {
                listName[i] = this.GetRoadNameEnum(listRoads[i].strPrefabPath);
            }
            else
            {
                strName = listName[i].ToString();
                // When the entry matches the road's prefab path there is nothing to do. Otherwise
                // the named prefab is loaded and takes the old road's parent, position, rotation,
                // name and active state before the old road is destroyed.
                if (strName.Equals(listRoads[i].strPrefabPath))
                {
                    continue;
                }
                tOld = listRoads[i].transform;
                tNew = ObjectManager.LoadPrefab(Enum_PoolName.Road.ToString(), strName);
                // If the pool returns nothing, the old road stays and the swap is tried again next
                // frame.
                if (tNew != null)
                {
                    tNew.parent = tOld.parent;
                    tNew.position = tOld.position;
                    tNew.rotation = tOld.rotation;
                    tNew.name = tOld.name;
                    tNew.gameObject.SetActive(tOld.gameObject.activeSelf);
                    node = tNew.GetComponent<RoadNode>();
                    if (node != null)
                    {
                        listRoads[i] = node;
                    }
                    // DestroyImmediate removes the old road at once rather than at the end of the
                    // frame.
                    GameObject.DestroyImmediate(tOld.gameObject);
                }
            }
        }
	}

    /// <summary>
    /// 根据跑道预设名字获取对应的枚举
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    private Enum_RoadPrefabName GetRoadNameEnum(string name)
    {
        Enum_RoadPrefabName rpName = (Enum_RoadPrefabName)Enum.Parse(typeof(Enum_RoadPrefabName), name);

        return rpName;
    }

    /// <summary>
    /// 存为XML
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="root"></param>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        XmlAttribute attr = null;
        string strName = null;
        // Example: three roads give RoadNum 3 and the attributes RoadName0 to RoadName2.
        attr = doc.CreateAttribute("RoadNum");
        attr.Value = listName.Count.ToString();
        root.Attributes.Append(attr);
        for (int i = 0; i < listName.Count; i++)
        {
            strName = "RoadName" + i;
            attr = doc.CreateAttribute(strName);
            attr.Value = listName[i].ToString();
            root.Attributes.Append(attr);
        }
    }

    /// <summary>
    /// 从XML中读取跑道信息
    /// </summary>
    /// <param name="root"></param>
    public void Deserialize(XmlElement root)
    {
        string strName = string.Empty;
        // Only slots that already exist are filled, and a missing attribute leaves its slot
        // unchanged. The roads themselves change on the next Update.
        for (int i = 0; i < listName.Count; i++)
        {
            strName = "RoadName" + i;
            if (root.HasAttribute(strName))
            {
                listName[i] = GetRoadNameEnum(root.GetAttribute(strName));
            }
        }
    }
}

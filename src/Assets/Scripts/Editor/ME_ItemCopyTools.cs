/*
 * Keeps a row of copies of one prefab, spaced along local z, as one editable group. Start takes
 * the existing children as the list. Each frame, Update grows or shrinks the row when num changes
 * and re-lays every item at the current spacing. Serialize writes the group and one InnerNode per
 * copy to XML; SerializeStream writes a compact binary form that includes linked event numbers
 * from an ME_EventUsed component; Deserialize recreates the copies from XML, with branches for
 * older file versions. The first list item stands for the whole row, since its ItemNode type and
 * its y are saved for the group.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Tools;
using System.Xml;
using System.IO;

public class ME_ItemCopyTools : MonoBehaviour 
{
    /// <summary>
    /// Item objects in row order; the item at index n is named n in four digits, such as "0003".
    /// Methods that read list[0] need the list to be non-empty.
    /// </summary>
    List<GameObject> list = new List<GameObject>();
    public ME_ItemNodeUsed attrItemNodeUsed 
    {
        get
        {
            return itemNodeUsed;
        }
    }
    public List<GameObject> listItem
    {
        get 
        {
            return list;
        }
    }

    /// <summary>
    /// Group number, written first by SerializeStream.
    /// </summary>
    [HideInInspector]
    public int iGroupIndex = 0;
    [HideInInspector]
    public GameObject objPrefab = null;

    ME_ItemNodeUsed itemNodeUsed = null;
    Transform transGround;
    /// <summary>
    /// Wanted number of copies; UpdateNum clamps it to 1..20.
    /// </summary>
    public int num = 1;
    public int iStartNum = -1;
    /// <summary>
    /// Spacing along local z between copies; UpdateDistance raises values at or below 0.00001 to
    /// 0.1.
    /// </summary>
    public float distance = 3f;
    [HideInInspector]
    public bool isRecountY = false;

    /// <summary>
    /// Values from the previous frame; Update compares num against iPrevNum to detect an edit.
    /// </summary>
    int iPrevNum = 1;
    float fPrevDistance = 1f;

	// Use this for initialization
	void Start () 
    {
        // Starting from the current values means nothing is rebuilt on the first frame.
        iPrevNum = num;
        fPrevDistance = distance;

        for (int index = 0; index < transform.childCount; index++) 
        {
            Transform trans = transform.GetChild(index);
            list.Add(trans.gameObject);
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (num != iPrevNum)
        {
            UpdateNum();
            iPrevNum = num;
        }
        // Runs every frame. Layout uses fPrevDistance, which still holds the last frame's value,
        // so a new distance shows up one frame later.
        UpdateDistance();
        fPrevDistance = distance;
	}

    /// <summary>
    /// Drops the entry at index from the list only, then renames the rest to match their new
    /// positions; removing index 1 of four turns "0002" and "0003" into "0001" and "0002". Because
    /// num drops while iPrevNum does not, the next Update calls UpdateNum.
    /// </summary>
    public void RemoveItem(int index)
    {
        listItem.RemoveAt(index);
        num--;
        for (int j = 0; j < listItem.Count; j++)
        {
            listItem[j].name = j.ToString("0000");
        }

    }

    /// <summary>
    /// Ground transform for SetItemYPosition and template for new copies.
    /// </summary>
    public void Set(Transform transGround, GameObject objPrefab) 
    {
        this.transGround = transGround;
        this.objPrefab = objPrefab;
    }

    /// <summary>
    /// Acts only when isRecountY is set. It uses the ItemNode's bottom point to put the item's base
    /// at ground height: with the ground at y 2 and the pivot 0.5 above the bottom point, y becomes
    /// 2.5.
    /// </summary>
    public void SetItemYPosition(Transform trans) 
    {
        if (!isRecountY)
        {
            return;
        }

        ItemNode node = trans.GetComponent<ItemNode>();
        Vector3 transBottomPos = node.transBottomPoint.position;
        Vector3 v3Offset = node.transform.position - transBottomPos;
        
        Vector3 v3 = Vector3.zero;
        v3.y = transGround.position.y + v3Offset.y;
        trans.position = v3;
    }

    /// <summary>
    /// Reuses list items up to num, creates new copies from objPrefab past the end of the list,
    /// then deactivates the surplus. With 5 items and num 3, items 3 and 4 are hidden; with num 7,
    /// two new items named "0005" and "0006" are added.
    /// </summary>
    void UpdateNum()
    {
        num = Mathf.Clamp(num, 1, 20);
        int index = 0;
        Vector3 pos = Vector3.zero;
        // Every copy takes the y of the first item's local position.
        pos.y = list[0].transform.localPosition.y;
        for (index = 0; index < num; index++)
        {
            if (index < list.Count)
            {
                list[index].SetActive(true);
                list[index].transform.localPosition = pos;
                SetItemYPosition(list[index].transform);
            }
            else
            {
                GameObject obj = Instantiate(objPrefab) as GameObject;
                obj.transform.parent = transform;
                obj.transform.localPosition = pos;
                obj.transform.localScale = Vector3.one;
                SetItemYPosition(obj.transform);
                obj.name = index.ToString("0000");
     
                list.Add(obj);
            }
            pos.z += fPrevDistance;
        }

        // Continues from num, so only items beyond the wanted count are hidden; they stay in the
        // list and are reused if num grows.
        for (; index < list.Count; index++)
        {
            list[index].SetActive(false);
        }
    }

    /// <summary>
    /// Sets each item's local position to x 0, its own y, and a z that grows by fPrevDistance per
    /// item, including hidden items.
    /// </summary>
    void UpdateDistance()
    {
        // Fetched on first use and exposed through attrItemNodeUsed.
        if (!itemNodeUsed)
        {
            itemNodeUsed = transform.GetComponent<ME_ItemNodeUsed>();
        }

        if (distance <= 0.00001f)
        {
            distance = 0.1f;
        }

        Vector3 pos = Vector3.zero;

        pos = Vector3.zero;
        pos.y = list[0].transform.localPosition.y;

        for (int index = 0; index < list.Count; index++)
        {
            pos.y = list[index].transform.localPosition.y;
            list[index].transform.localPosition = pos;
            pos.z += fPrevDistance;
        }
    }

    /// <summary>
    /// The invariant culture keeps '.' as the decimal mark, so values parse the same on any locale
    /// and match the float.Parse calls in Deserialize.
    /// </summary>
    public static void SavePosition(XmlDocument doc, XmlElement root, Vector3 position)
    {
        XmlAttribute attributeActive = doc.CreateAttribute("X");
        attributeActive.Value = position.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Y");
        attributeActive.Value = position.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Z");
        attributeActive.Value = position.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
    }

    /// <summary>
    /// Writes the four quaternion components rather than Euler angles.
    /// </summary>
    public static void SaveRotation(XmlDocument doc, XmlElement root, Quaternion rotate)
    {
        XmlAttribute attributeActive = doc.CreateAttribute("RotateX");
        attributeActive.Value = rotate.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("RotateY");
        attributeActive.Value = rotate.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("RotateZ");
        attributeActive.Value = rotate.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("RotateW");
        attributeActive.Value = rotate.w.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attributeActive);
    }

    /// <summary>
    /// 存储
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="root"></param>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        // Group attributes come from the fields and the first item; Type lets a loader tell this
        // node kind apart.
        XmlElement chunk = doc.CreateElement("Node");
        XmlAttribute attributeActive = doc.CreateAttribute("Type");
        attributeActive.Value = "ME_ItemCopyTools";
        chunk.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("PrefabName");
        attributeActive.Value = objPrefab.name;
        chunk.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Distance");
        attributeActive.Value = distance.ToString(System.Globalization.CultureInfo.InvariantCulture);
        chunk.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("Num");
        attributeActive.Value = num.ToString();
        chunk.Attributes.Append(attributeActive);

        attributeActive = doc.CreateAttribute("ItemType");
        // ItemType is the first copy's type and decides which branch Deserialize takes.
        ItemNode node = list[0].GetComponent<ItemNode>();
        attributeActive.Value = node.type.ToString();
        chunk.Attributes.Append(attributeActive);

        attributeActive = doc.CreateAttribute("ChildY");
        attributeActive.Value = list[0].transform.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        chunk.Attributes.Append(attributeActive);
        attributeActive = doc.CreateAttribute("StartNum");
        attributeActive.Value = iStartNum.ToString();
        chunk.Attributes.Append(attributeActive);

        for (int index = 0; index < num; index++)
        {
            XmlElement itemChunk = doc.CreateElement("InnerNode");
            // Looks up copies by their four-digit name; an InnerNode is appended even when none is
            // found, so the element count stays equal to num.
            Transform trans = transform.FindChild(index.ToString("0000"));
            if (trans)
            {
                node = trans.GetComponent<ItemNode>();

                attributeActive = doc.CreateAttribute("ClassType");
                attributeActive.Value = "ItemNode";
                itemChunk.Attributes.Append(attributeActive);

                attributeActive = doc.CreateAttribute("HurtNum");
                attributeActive.Value = node.iHurtNum.ToString();
                itemChunk.Attributes.Append(attributeActive);
                // 如果是敌人，需要保存敌人预制体
                if (node.type == Enum_ItemType.Enemy)
                {
                    attributeActive = doc.CreateAttribute("PrefabName");
                    attributeActive.Value = node.strPrefabName;
                    itemChunk.Attributes.Append(attributeActive);

                    attributeActive = doc.CreateAttribute("ShowCondition");
                    attributeActive.Value = node.enemyShowCondition.ToString();
                    itemChunk.Attributes.Append(attributeActive);

                    attributeActive = doc.CreateAttribute("ShowDistance");
                    attributeActive.Value = node.iEnemyJumpOutDistance.ToString();
                    itemChunk.Attributes.Append(attributeActive);
                }

                // Stores the world position, not the local one.
                SavePosition(doc, itemChunk, trans.position);
            }
            chunk.AppendChild(itemChunk);
        }

        root.AppendChild(chunk);
    }

    /// <summary>
    /// Binary order: short group index, prefab name, float distance, sbyte num, float world y of
    /// the first copy, sbyte start number and item type name. Only when an ME_EventUsed is present
    /// does it add a bool start-hide flag, an sbyte event count and one short per event index.
    /// </summary>
    public void SerializeStream(BinaryWriter writer)
    {
        writer.Write((short)iGroupIndex);
        writer.Write(objPrefab.name);
        writer.Write(distance);
        writer.Write((sbyte)num);
        writer.Write(list[0].transform.position.y);
        writer.Write((sbyte)iStartNum);

        ItemNode node = list[0].GetComponent<ItemNode>();
        writer.Write(node.type.ToString());

        ME_EventUsed eventUsed = GetComponent<ME_EventUsed>();
        if (eventUsed)
        {
            writer.Write(eventUsed.isStartHide);
            writer.Write((sbyte)eventUsed.listEvent.Count);

            for (int index = 0; index < eventUsed.listEvent.Count; index++)
            {
                writer.Write((short)eventUsed.listEvent[index].iIndex);
            }
        }
    }

    /// <summary>
    /// 解析
    /// </summary>
    /// <param name="root"></param>
    /// <param name="version"></param>
    public void Deserialize(XmlElement root, float version, Transform transGround)
    {
        this.transGround = transGround;
        string strValue = root.GetAttribute("PrefabName");
        // The group prefab is looked up by name through ME_ItemListManager.GetPrefab.
        objPrefab = ME_ItemListManager.GetPrefab(strValue);
        distance = float.Parse(root.GetAttribute("Distance"), System.Globalization.CultureInfo.InvariantCulture);
        num = int.Parse(root.GetAttribute("Num"));

        if (root.HasAttribute("StartNum"))
        {
            iStartNum = int.Parse(root.GetAttribute("StartNum"));
        }

        // All copies are placed at the saved world y with x and z at 0; their spacing is not
        // restored here.
        float cy = float.Parse(root.GetAttribute("ChildY"), System.Globalization.CultureInfo.InvariantCulture);
        Vector3 pos = new Vector3();
        pos.y = cy;

        strValue = root.GetAttribute("ItemType");
        Enum_ItemType itemType = (Enum_ItemType)System.Enum.Parse(typeof(Enum_ItemType), strValue);
        GameObject enemyPrefab = null;
        switch (itemType)
        {
            // The JinBi branch creates num copies of the group prefab, named by index.
            case Enum_ItemType.JinBi:
                for (int index = 0; index < num; index++)
                {
                    GameObject obj = Instantiate(objPrefab) as GameObject;
                    obj.transform.parent = transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.position = pos;
                    obj.name = index.ToString("0000");

                    // Gravity is turned off and the body made kinematic so physics does not move
                    // the copies from where they are placed.
                    if (obj.rigidbody != null)
                    {
                        obj.rigidbody.useGravity = false;
                        obj.rigidbody.isKinematic = true;
                    }
                }
                // Files older than 1.13 get a suffix appended to the object name.
                if (version < 1.13f)
                {
                    transform.name += "-[S-直线物体]";
                }
                break;
            case Enum_ItemType.Enemy:
                XmlNodeList itemList = root.SelectNodes("InnerNode");
                // This branch follows the InnerNode elements rather than num, so the number of
                // copies matches the saved nodes.
                for (int index = 0; index < itemList.Count; index++)
                {
                    XmlElement element = itemList[index] as XmlElement;
                    GameObject obj = null;
                    // From version 1.05, each node names its own prefab and carries a show
                    // condition and distance. Older files use the group prefab and keep the
                    // ItemNode defaults for those values.
                    if (version >= 1.05f)
                    {
                        strValue = element.GetAttribute("PrefabName");
                        enemyPrefab = ME_ItemListManager.GetPrefab(strValue);
                        obj = Instantiate(enemyPrefab) as GameObject;
                    }
                    else
                    {
                        obj = Instantiate(objPrefab) as GameObject;
                    }

                    obj.transform.parent = transform;
                    obj.transform.localScale = Vector3.one;
                    obj.transform.position = pos;
                    obj.name = index.ToString("0000");

                    ItemNode node = obj.GetComponent<ItemNode>();
                    node.iHurtNum = int.Parse(element.GetAttribute("HurtNum"));

                    if (version >= 1.05f)
                    {
                        strValue = element.GetAttribute("ShowCondition");
                        node.enemyShowCondition = (Enum_EnemyShowCondition)System.Enum.Parse(typeof(Enum_EnemyShowCondition), strValue);

                        node.iEnemyJumpOutDistance = int.Parse(element.GetAttribute("ShowDistance"));
                    }
                }
                if (version < 1.13f)
                {
                    transform.name += "-[E-敌人]";
                }
                break;
            // Other item types create no copies.
            default:
                break;
        }
    }
}

/*
 * Holds the editable list of drop-info entries for a stage. It writes the list to XML or to the
 * binary stream, and reads it back from XML. Deserialize adds to listInfos rather than replacing
 * it, so the list is cleared with Reset first, as SE_Manager's new-scene step does before a load.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;

/// <summary>
/// 地块表
/// </summary>
public class SE_RoadInfo : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// 地块掉落信息
    /// </summary>
    [UnityEngine.HideInInspector]
    public List<SE_RoadInfoNode> listInfos = new List<SE_RoadInfoNode>();

    // Use this for initialization
    void Start()
    {
        Reset();
    }

    /// <summary>
    /// 重置
    /// </summary>
    public void Reset()
    {
        listInfos.Clear();
    }

    /// <summary>
    /// 添加一个地块信息
    /// </summary>
    public SE_RoadInfoNode AddNode()
    {
        SE_RoadInfoNode node = new SE_RoadInfoNode();
        listInfos.Add(node);

        return node;
    }

    /// <summary>
    /// 删除指定索引的地块
    /// </summary>
    /// <param name="index"></param>
    public void DeleNodeAt(int index)
    {
        // An index outside the list is ignored.
        if (index >= 0 && index < listInfos.Count)
        {
            listInfos.RemoveAt(index);
        }
    }

    public void SerializeStream(BinaryWriter w)
    {
        // The binary output is sorted by iStartMeter, and OrderBy keeps list order for ties. The
        // XML keeps list order, and listInfos itself is not reordered.
        IEnumerable<SE_RoadInfoNode> listCopy = listInfos.OrderBy(node1 => node1.roadInfo.iStartMeter);
        List<SE_RoadInfoNode> listWrite = listCopy.ToList<SE_RoadInfoNode>();
        int length = listWrite.Count;
        // The count is a single byte, so more than 255 entries wrap.
        w.Write((byte)length);

        SE_RoadInfoNode node = null;
        for (int i = 0; i < length; i++)
        {
            node = listWrite[i];

            node.SerializeStream(w);
        }
    }

    public void SerializeXML(XmlDocument doc, XmlElement root)
    {
        //掉落数量
        XmlAttribute attr = doc.CreateAttribute("Num");
        attr.Value = listInfos.Count.ToString();
        root.Attributes.Append(attr);

        //掉落组列表
        XmlElement node = null;
        int length = listInfos.Count;
        SE_RoadInfoNode info = null;
        for (int i = 0; i < length; i++)
        {
            node = doc.CreateElement("Node");
            info = listInfos[i];
            info.SerializeXML(doc, node);

            root.AppendChild(node);
        }
    }

    public void Deserialize(XmlElement root)
    {
        // The number of entries comes from the Node children; each one becomes a new entry added
        // through AddNode.
        XmlNodeList listNode = root.SelectNodes("Node");

        int num = listNode.Count;

        XmlElement node = null;
        SE_RoadInfoNode info = null;

        for (int i = 0; i < num; i++)
        {
            info = AddNode();
            node = listNode[i] as XmlElement;
            info.Deserialize(node);
        }
    }
}

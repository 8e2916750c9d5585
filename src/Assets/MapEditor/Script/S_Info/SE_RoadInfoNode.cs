/*
 * Wraps one RoadDropInfo and converts it to XML attributes or a binary record, and reads it back
 * from XML. Both bool arrays are stored as strings of '1' and '0', one character per element in
 * index order.
 */
using dradevan.Road;
using dradevan.Tools;
using System.Text;
using System.Xml;

/// <summary>
/// 地块信息节点
/// </summary>
public class SE_RoadInfoNode
{
    public RoadDropInfo roadInfo;

    public SE_RoadInfoNode()
    {
        //构造一个无参构造函数
        roadInfo = new RoadDropInfo();
        // arrDropFrom always has three flags; arrIsDropItem has one flag per entry in
        // ConstValue.arrDropItems, all starting false.
        roadInfo.arrDropFrom = new bool[3];
        roadInfo.arrIsDropItem = new bool[ConstValue.arrDropItems.Length];
    }

    /// <summary>
    /// 添加整数属性
    /// </summary>
    /// <param name="root"></param>
    /// <param name="doc"></param>
    /// <param name="name"></param>
    /// <param name="attrValue"></param>
    private void AddIntAttribute(XmlElement root,XmlDocument doc,string name,int attrValue)
    {
        XmlAttribute attr = doc.CreateAttribute(name);
        attr.Value = attrValue.ToString();
        root.Attributes.Append(attr);
    }

    /// <summary>
    /// A missing attribute gives 0; an attribute that is present but not numeric makes int.Parse
    /// throw.
    /// </summary>
    private int GetInAttribute(XmlElement root, string attrName)
    {
        int value = 0;
        if (root.HasAttribute(attrName))
        {
            value = int.Parse(root.GetAttribute(attrName));
        }

        return value;
    }

    public void SerializeStream(System.IO.BinaryWriter w)
    {
        // The meters are written as shorts, and the total and percent as single bytes, so values
        // outside 0..255 wrap. The two flag strings follow as BinaryWriter length-prefixed
        // strings.
        w.Write((short)roadInfo.iStartMeter);
        w.Write((short)roadInfo.iEndMeter);
        w.Write((byte)roadInfo.iDropTotalNum);
        w.Write((byte)roadInfo.iDropPercent);

        string str = GetStringData(roadInfo.arrDropFrom);
        w.Write(str);

        str = GetStringData(roadInfo.arrIsDropItem);
        w.Write(str);
    }

    /// <summary>
    /// Example: {true, false, true} becomes "101", and an empty array gives an empty string.
    /// </summary>
    private string GetStringData(bool[] array)
    {
        StringBuilder sb = new StringBuilder();

        bool b = false;
        for (int i = 0; i < array.Length; i++)
        {
            b = array[i];
            sb.Append(b?"1":"0");
        }

        return sb.ToString();
    }

    public void SerializeXML(XmlDocument doc, XmlElement root)
    {
        AddIntAttribute(root, doc, "StartMeter", roadInfo.iStartMeter);
        AddIntAttribute(root, doc, "EndMeter", roadInfo.iEndMeter);
        AddIntAttribute(root, doc, "DropTotalNum", roadInfo.iDropTotalNum);
        AddIntAttribute(root, doc, "DropPercent", roadInfo.iDropPercent);

        string str = GetStringData(roadInfo.arrDropFrom);
        XmlAttribute attr = doc.CreateAttribute("DropFrom");
        attr.Value = str;
        root.Attributes.Append(attr);

        str = GetStringData(roadInfo.arrIsDropItem);
        attr = doc.CreateAttribute("DropGroup");
        attr.Value = str;
        root.Attributes.Append(attr);
    }

    public void Deserialize(XmlElement root)
    {
        roadInfo.iStartMeter =GetInAttribute(root,"StartMeter");
        roadInfo.iEndMeter = GetInAttribute(root, "EndMeter");
        roadInfo.iDropTotalNum = GetInAttribute(root, "DropTotalNum");
        roadInfo.iDropPercent = GetInAttribute(root, "DropPercent");

        // Only '1' sets a flag, and flags are never cleared here, so this relies on a freshly
        // constructed node. Example: "010" sets only index 1. A string longer than the array
        // throws.
        string strFrom = root.GetAttribute("DropFrom");
        char[] ArrCFrom = strFrom.ToCharArray();
        int length = ArrCFrom.Length;
        for (int i = 0; i < length; i++)
        {
            if (ArrCFrom[i].Equals('1'))
            {
                roadInfo.arrDropFrom[i] = true;
            }
        }
        
        string strGroup = root.GetAttribute("DropGroup");
        ArrCFrom = strGroup.ToCharArray();
        length = ArrCFrom.Length;
        for (int i = 0; i < length; i++)
        {
            if (ArrCFrom[i].Equals('1'))
            {
                roadInfo.arrIsDropItem[i] = true;
            }
        }
    }
}

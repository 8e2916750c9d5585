/*
 * Holds one corner road's connection indices to straight roads, with -1 meaning not connected, and
 * renames its object every frame to show those links. It writes the indices and its prefab index
 * to XML or a binary stream and reads them back from XML.
 */
using UnityEngine;
using System.Text;
using dradevan.Road;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;

public class SE_CornerNode : MonoBehaviour
{

  public RoadNode road;
  public SE_CornerManager cornerManager;
  public int iStartIndex = -1;
  public int iEndIndex = -1;
  public int iLeftIndex = -1;
  public int iRightIndex = -1;

  void Awake()
  {
    road = this.gameObject.GetComponent<RoadNode>();
  }

  // Use this for initialization
  void Start()
  {

  }

  // Update is called once per frame
  void Update()
  {
    // For a curve with start 2 and end -1 the name becomes "2 connect non"; for a T-shape with 1,
    // 3 and 4 it becomes "1 connect 3 - 4". For any other shape the builder stays empty, so the
    // name is cleared.
    StringBuilder builder = new StringBuilder();
    switch (road.roadShape)
    {
      case Enum_RoadShape.Left:
      case Enum_RoadShape.Right:
        if (iStartIndex != -1 || iEndIndex != -1)
        {
          AddTextToBuilder(builder, iStartIndex);
          builder.Append(" connect ");
          AddTextToBuilder(builder, iEndIndex);
        }
        else
        {
          builder.Append("NoConnect");
        }
        break;
      case Enum_RoadShape.TShape:
        if (iStartIndex != -1 || iLeftIndex != -1 || iRightIndex != -1)
        {
          AddTextToBuilder(builder, iStartIndex);
          builder.Append(" connect ");
          AddTextToBuilder(builder, iLeftIndex);
          builder.Append(" - ");
          AddTextToBuilder(builder, iRightIndex);
        }
        else
        {
          builder.Append("NoConnect");
        }
        break;
    }

    transform.name = builder.ToString();
  }

  void AddTextToBuilder(StringBuilder sb, int index)
  {
    if (index < 0)
    {
      sb.Append("non");
    }
    else
    {
      sb.Append(index);
    }
  }

  public void Serialize(XmlDocument doc, XmlElement root, List<RoadNode> listRoad)
  {
    XmlElement element = doc.CreateElement("Node");
    XmlAttribute att = doc.CreateAttribute("StartIndex");
    att.Value = iStartIndex.ToString();
    element.Attributes.Append(att);
    att = doc.CreateAttribute("EndIndex");
    att.Value = iEndIndex.ToString();
    element.Attributes.Append(att);
    att = doc.CreateAttribute("LeftIndex");
    att.Value = iLeftIndex.ToString();
    element.Attributes.Append(att);
    att = doc.CreateAttribute("RightIndex");
    att.Value = iRightIndex.ToString();
    element.Attributes.Append(att);
    // The prefab index is the position of the first prefab in listRoad with the same path, and 0
    // if there is none. SE_CornerManager.Deserialize reads it back through the parallel name list.
    RoadNode roadItem = listRoad.FirstOrDefault(n => n.strPrefabPath.Equals(road.strPrefabPath));
    int prefabIndex = 0;
    if (roadItem)
    {
      prefabIndex = listRoad.IndexOf(roadItem);
    }
    att = doc.CreateAttribute("PrefabIndex");
    att.Value = prefabIndex.ToString();
    element.Attributes.Append(att);
    root.AppendChild(element);
  }

  public void SerializeStream(BinaryWriter w, List<RoadNode> listRoadPrefab)
  {
    RoadNode roadItem = listRoadPrefab.FirstOrDefault(n => n.strPrefabPath.Equals(road.strPrefabPath));
    int prefabIndex = 0;
    if (roadItem)
    {
      prefabIndex = listRoadPrefab.IndexOf(roadItem);
    }

    // Five 16-bit values in a fixed order: prefab, start, end, left, right. The short cast keeps
    // -1 as -1.
    w.Write((short)prefabIndex);
    w.Write((short)iStartIndex);
    w.Write((short)iEndIndex);
    w.Write((short)iLeftIndex);
    w.Write((short)iRightIndex);
  }

  /// <summary>
  /// All four attributes must be present as integers, or int.Parse throws.
  /// </summary>
  public void Deserialize(XmlElement root)
  {
    iStartIndex = int.Parse(root.GetAttribute("StartIndex"));
    iEndIndex = int.Parse(root.GetAttribute("EndIndex"));
    iLeftIndex = int.Parse(root.GetAttribute("LeftIndex"));
    iRightIndex = int.Parse(root.GetAttribute("RightIndex"));
  }
}

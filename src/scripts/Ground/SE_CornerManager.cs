/*
 * Keeps the placed corner roads as children and checks their connection indices every five
 * seconds, showing a message when two corners share a connection index. It also writes the corners
 * to XML or a binary stream and rebuilds them from XML, through AddRoad and SE_CornerNode's own
 * serialize methods.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.IO;
using dradevan.Road;

public class SE_CornerManager : MonoBehaviour
{
  public ME_MessageBox msgBox;
  public SE_StraightManager straightManager;

  // Use this for initialization
  void Start()
  {
    StartCoroutine(CheckConnect());
  }

  /// <summary>
  /// Deletes the children from last to first with DestroyImmediate, so removing one does not shift
  /// the indices still to be visited.
  /// </summary>
  public void Reset()
  {
    for (int i = transform.childCount - 1; i >= 0; i--)
    {
      DestroyImmediate(transform.GetChild(i).gameObject);
    }
  }

  public bool IsHaveChild()
  {
    return GetCornerList().Count > 0;
  }

  /// <summary>
  /// Each run waits 5 seconds, checks, and starts a new run of itself, so the check repeats for as
  /// long as the object is active.
  /// </summary>
  IEnumerator CheckConnect()
  {
    yield return new WaitForSeconds(5);
    CheckKey();
    StartCoroutine(CheckConnect());
  }

  /// <summary>
  /// Start indices are compared only with other start indices. The end index of a curve and the
  /// left or right index of a T-shape share a second table, so a curve's end clashing with a T's
  /// left index counts as a duplicate. The loop stops at the first duplicate, so only one message
  /// is shown.
  /// </summary>
  void CheckKey()
  {
    Hashtable tableNormal = new Hashtable();
    Hashtable tableLeftRight = new Hashtable();
    bool hasRepId_normal = false;
    bool hasRepId_leftOrRight = false;
    SE_CornerNode[] arrCorner = transform.GetComponentsInChildren<SE_CornerNode>();
    List<SE_StraightGroup> list = straightManager.GetStraightList();
    for (int i = 0; i < arrCorner.Length; i++)
    {
      if (IsHaveKey(tableNormal, arrCorner[i].iStartIndex))
      {
        hasRepId_normal = true;
      }

      switch (arrCorner[i].road.roadShape)
      {
        case Enum_RoadShape.Left:
        case Enum_RoadShape.Right:
          if (IsHaveKey(tableLeftRight, arrCorner[i].iEndIndex))
          {
            hasRepId_leftOrRight = true;
          }
          break;
        case Enum_RoadShape.TShape:
          if (IsHaveKey(tableLeftRight, arrCorner[i].iLeftIndex))
          {
            hasRepId_leftOrRight = true;
          }
          if (IsHaveKey(tableLeftRight, arrCorner[i].iRightIndex))
          {
            hasRepId_leftOrRight = true;
          }
          break;
      }

      if (hasRepId_normal || hasRepId_leftOrRight)
      {
        msgBox.Show(ME_MessageBox.ButtonType.OK, "弯路连接索引有重复!", null);
        break;
      }
    }
  }

  private bool IsIndexContains(List<SE_StraightGroup> List, int index)
  {
    return false;
  }

  /// <summary>
  /// Checks for the index and records it in one step: the first call with 4 stores "4" and returns
  /// false, and the second returns true. Negative indices are never recorded or reported.
  /// </summary>
  bool IsHaveKey(Hashtable table, int index)
  {
    if (index < 0)
    {
      return false;
    }
    if (table.ContainsKey(index.ToString()))
    {
      return true;
    }
    else
    {
      table.Add(index.ToString(), string.Empty);
    }
    return false;
  }


  /// <summary>
  /// Clones the road prefab under this object and attaches a SE_CornerNode that points back here;
  /// "NoConnect" is only a first name, which the node's Update rewrites.
  /// </summary>
  public SE_CornerNode AddRoad(RoadNode baseRoad)
  {
    GameObject obj = Instantiate(baseRoad.gameObject) as GameObject;
    obj.transform.parent = transform;
    obj.transform.localScale = Vector3.one;
    obj.transform.localPosition = Vector3.zero;
    SE_CornerNode script = obj.AddComponent<SE_CornerNode>();
    script.cornerManager = this;
    obj.name = "NoConnect";
    return script;
  }

  public List<SE_CornerNode> GetCornerList()
  {
    SE_CornerNode[] arrCorner = transform.GetComponentsInChildren<SE_CornerNode>();
    List<SE_CornerNode> listCorner = new List<SE_CornerNode>();
    listCorner.AddRange(arrCorner);
    return listCorner;
  }

  public void Serialize(XmlDocument doc, XmlElement root, List<RoadNode> listRoadPrefab)
  {
    List<SE_CornerNode> listCorner = GetCornerList();
    XmlElement eCorners = doc.CreateElement("CornerRoot");
    for (int i = 0; i < listCorner.Count; i++)
    {
      listCorner[i].Serialize(doc, eCorners, listRoadPrefab);
    }
    root.AppendChild(eCorners);
  }

  /// <summary>
  /// Writes the corner count as a 16-bit value, then each corner's record.
  /// </summary>
  public void SerializeStream(BinaryWriter w, List<RoadNode> listRoadPrefab)
  {
    List<SE_CornerNode> listCorner = GetCornerList();
    w.Write((short)listCorner.Count);
    for (int i = 0; i < listCorner.Count; i++)
    {
      listCorner[i].SerializeStream(w, listRoadPrefab);
    }
  }

  public void Deserialize(XmlElement root, List<string> listRoadPrefabName, List<RoadNode> listRoadPrefab, string version)
  {
    // Data of version "0" holds no CornerRoot, so nothing is rebuilt.
    if (version.Equals("0"))
    {
      return;
    }
    XmlElement eCorners = root.SelectSingleNode("CornerRoot") as XmlElement;
    int index = 0;
    XmlNodeList list = eCorners.SelectNodes("Node");
    for (int i = 0; i < list.Count; i++)
    {
      XmlElement e = list[i] as XmlElement;
      index = int.Parse(e.GetAttribute("PrefabIndex"));
      // PrefabIndex selects a path in listRoadPrefabName, and the corner is created only if a
      // prefab with that path exists.
      RoadNode obj = listRoadPrefab.FirstOrDefault(n => n.strPrefabPath.Equals(listRoadPrefabName[index]));
      if (obj)
      {
        SE_CornerNode coner = AddRoad(obj);
        coner.Deserialize(e);
      }
    }
  }

}

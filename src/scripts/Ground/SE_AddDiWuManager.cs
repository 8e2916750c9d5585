/*
 * Builds the editor's catalogue of saved ground-object group files and places those groups on the
 * map. On Start, InitFileName lists the XML files in DiWuData, creates one drag-list node per file
 * and one filter tag per leading character, and LoadItemPrefab caches every item prefab under
 * Resources. SetCurrentSelected loads the chosen file into xmlCurrentDoc, which AddCurrentSelected
 * then places. AddDiWuGroup places a group under a three-digit container named after its
 * straight-road group, rebuilds its items from the XML, and counts placed items by prefab name in
 * tableCount. MoveGroup swaps a group's index with its neighbour.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using dradevan.Item;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using dradevan.Tools;
using dradevan.Road;
using Debug = dradevan.Tools.Debug;

public class SE_AddDiWuManager : MonoBehaviour
{

  public UILabel labelBeiZhu;
  public UIPopupList popupListName;
  XmlDocument xmlCurrentDoc;
  public SE_Manager seManager;
  GameObject objDiWuParent;
  public GameObject objDiWuGroupPrefab;
  public SE_DiWuListManager scriptDiWuList;
  public SE_DiWuDragRoot scriptDiWuDragRoot;
  public GameObject objNameTagList;
  public GameObject objNameTagNode;
  public UIGrid gridListDiFile;
  public Transform transDragCamera;
  /// <summary>
  /// Maps a prefab name to a placed-item count that is stored as a string, so every update parses
  /// the old value and writes back a new string.
  /// </summary>
  public Hashtable tableCount = new Hashtable();
  List<SE_TagKeyNode> listTags = new List<SE_TagKeyNode>();

  void Awake()
  {
    // AddDiWuGroup fetches this again if it is still null when a group is placed.
    objDiWuParent = seManager.objDiWuList;
  }

  // Use this for initialization
  void Start()
  {
    // InitFileName runs before the drag root is hidden, because AddNode is called on that root
    // while the files are listed.
    InitFileName();
    // Fills the static listPrefabs, which AddDiWuGroup, AddListItem and AddSignItem search by
    // name.
    LoadItemPrefab();
    scriptDiWuDragRoot.Hide();
  }

  // Update is called once per frame
  void Update()
  {

  }

  /// <summary>
  /// Returns how many groups sit under the container for the current straight-road group, for
  /// example 3 when "007" has three children; 0 if there is no parent or no container yet.
  /// </summary>
  int GetGroupNum()
  {
    if (objDiWuParent)
    {
      int straightIndex = seManager.scriptStraightManager.scriptCurrentRoadGroup.GetIndex();
      Transform temp = objDiWuParent.transform.FindChild(straightIndex.ToString("000"));
      if (temp)
      {
        return temp.childCount;
      }
    }
    return 0;
  }

  /// <summary>
  /// Static, so it is shared by every instance and refilled by each InitFileName call;
  /// SetCurrentSelected searches it.
  /// </summary>
  static public List<FileInfo> listFiles = new List<FileInfo>();
  static List<GameObject> listPrefabs = new List<GameObject>();

  void LoadItemPrefab()
  {
    UnityEngine.Object[] pbs = null;
    pbs = Resources.LoadAll("Prefabs/NSNS_Item");

    listPrefabs.Clear();
    for (int i = 0; i < pbs.Length; i++)
    {
      listPrefabs.Add(pbs[i] as GameObject);
    }
  }

  void InitFileName()
  {
    string path = "Assets/MapEditor/Data/DiWuData";
    DirectoryInfo dir = new DirectoryInfo(path);
    FileInfo[] fileArray = dir.GetFiles();
    Debug.Log(path + " file num " + fileArray.Length / 2);
    popupListName.items.Clear();
    listFiles.Clear();

    List<FileInfo> listFileInfo = new List<FileInfo>();
    listFileInfo.AddRange(fileArray);

    // Sorts by name so the nodes in each letter bucket are added in alphabetical order.
    IEnumerable<FileInfo> query = listFileInfo.OrderBy(node => node.Name);
    listFileInfo = query.ToList();
    Hashtable tableFiles = new Hashtable();// key : letter value : List<SE_DiWuDragNode> 
    List<SE_DiWuDragNode> listDragNode = null;

    for (int j = 0; j < listFileInfo.Count; j++)
    {
      if (listFileInfo[j].Extension.Equals(".xml"))
      {
        // Lower-casing first lets "Tree.xml" and "tree.xml" both land under the key "t"; a name
        // starting with "_" or any non-ASCII letter goes to "other".
        char[] arr = listFileInfo[j].Name.ToLower().ToCharArray();
        int file1stIndex = arr[0];
        string key = string.Empty;
        //define a-z and 0-9
        if ((file1stIndex >= 48 && file1stIndex <= 57) ||
           (file1stIndex >= 97 && file1stIndex <= 122))
        {
          key = arr[0].ToString();
        }
        else
        {
          key = "other";
        }

        if (tableFiles.ContainsKey(key))
        {
          listDragNode = tableFiles[key] as List<SE_DiWuDragNode>;
        }
        else
        {
          listDragNode = new List<SE_DiWuDragNode>();
          tableFiles.Add(key, listDragNode);
        }

        // Every XML file is recorded, but it joins a tag bucket only if AddNode returned a node.
        listFiles.Add(listFileInfo[j]);
        SE_DiWuDragNode temp = scriptDiWuDragRoot.AddNode(listFileInfo[j]);
        if (temp != null)
        {
          listDragNode.Add(temp);
        }
      }
    }


    List<string> listTemp = new List<string>();
    foreach (string s in tableFiles.Keys)
    {
      listTemp.Add(s);
    }

    // Sorts the bucket keys so the tags appear in order, for example "0", "a", "o", "other", "p".
    IEnumerable<string> list2 = listTemp.OrderBy(node => node);
    listTemp = list2.ToList();

    for (int i = 0; i < listTemp.Count; i++)
    {
      GameObject obj = Instantiate(objNameTagNode) as GameObject;
      obj.transform.parent = objNameTagList.transform;
      // Tags are named "002", "003", and so on, in sorted key order.
      obj.name = (i + 2).ToString("000");
      obj.transform.localPosition = Vector3.zero;
      obj.transform.localScale = Vector3.one;
      SE_TagKeyNode tag = obj.GetComponent<SE_TagKeyNode>();
      if (tag != null)
      {
        // The tag shows the key upper-cased and gets the drag nodes of its bucket.
        tag.SetData(listTemp[i].ToUpper(), tableFiles[listTemp[i]] as List<SE_DiWuDragNode>);
      }
      listTags.Add(tag);
      obj.SetActive(true);
    }

    UIGrid grid = objNameTagList.GetComponent<UIGrid>();
    // Asks the grid to lay out the new tag nodes again.
    grid.repositionNow = true;

    if (popupListName.items.Count > 0)
    {
      popupListName.value = popupListName.items[0];
    }
  }

  /// <summary>
  /// Unchecks all tags, then refreshes the list; SelectedAllTag does the same with every tag
  /// checked.
  /// </summary>
  public void ClearAllFilterTag()
  {
    for (int i = 0; i < listTags.Count; i++)
    {
      listTags[i].checkState = false;
    }
    UpdateDrarList();
  }

  public void SelectedAllTag()
  {
    for (int i = 0; i < listTags.Count; i++)
    {
      listTags[i].checkState = true;
    }
    UpdateDrarList();
  }

  /// <summary>
  /// Re-lays out the file grid and puts the drag camera back at (0, 0, -10).
  /// </summary>
  public void UpdateDrarList()
  {
    if (gridListDiFile != null)
    {
      gridListDiFile.repositionNow = true;
    }
    transDragCamera.localPosition = new Vector3(0, 0, -10);
  }

  /// <summary>
  /// Takes a file name without its extension and matches it against listFiles; if nothing matches,
  /// the label and xmlCurrentDoc are left as they were.
  /// </summary>
  public void SetCurrentSelected(string name)
  {
    string fullName = name + ".xml";
    FileInfo file = listFiles.FirstOrDefault(n => n.Name.Equals(fullName));
    if (file != null)
    {
      XmlDocument doc = new XmlDocument();
      doc.Load(file.FullName);
      XmlElement root = doc.SelectSingleNode("Root") as XmlElement;
      if (labelBeiZhu)
      {
        labelBeiZhu.text = root.GetAttribute("BeiZhu");
      }
      xmlCurrentDoc = doc;
    }
  }

  /// <summary>
  /// Collects the group infos from anywhere below objDiWuParent, not just from one container.
  /// </summary>
  List<SE_DiWuGroupInfo> GetGroupList()
  {
    SE_DiWuGroupInfo[] arrayInfo = objDiWuParent.transform.GetComponentsInChildren<SE_DiWuGroupInfo>();
    List<SE_DiWuGroupInfo> listInfo = new List<SE_DiWuGroupInfo>();
    listInfo.AddRange(arrayInfo);
    return listInfo;
  }

  /// <summary>
  /// Invoked through the OnMove callback that AddDiWuGroup sets. Both flags are cleared before the
  /// edge checks, so a request at the first or last index is consumed without a move. For index 2
  /// moving up, the group at index 1 is found, the two indices are swapped, and the container's
  /// manager is told to re-sort.
  /// </summary>
  void MoveGroup(SE_DiWuGroupInfo info)
  {
    SE_DiWuGroupInfo target = null;
    int targetIndex = 0;
    int count = GetGroupNum();
    Transform temp = objDiWuParent.transform;
    if (info.moveUp)
    {
      info.moveUp = false;
      if (info.iIndex == 0)
      {
        return;
      }
      targetIndex = info.iIndex - 1;
    }
    else if (info.moveDown)
    {
      info.moveDown = false;
      if (info.iIndex == count - 1)
      {
        return;
      }
      targetIndex = info.iIndex + 1;
    }
    List<SE_DiWuGroupInfo> listInfo = GetGroupList();
    target = listInfo.FirstOrDefault(n => n.iIndex == targetIndex);
    if (target)
    {
      int index = target.iIndex;
      target.SetIndex(info.iIndex);
      info.SetIndex(index);
    }

    SE_DiWuGroupManager manager = info.transform.parent.GetComponent<SE_DiWuGroupManager>();
    if (manager)
    {
      manager.isForceSort = true;
    }
  }


  /// <summary>
  /// Places a group from saved map data at the indices given by the caller.
  /// </summary>
  public void LoadDiWuGroup(XmlDocument doc, int groupIndex, int straightIndex)
  {
    AddDiWuGroup(doc, groupIndex, straightIndex, true);
  }

  // 列表里选中的物件组 (popupListName 选的) 放到当前直路组上
  public void AddCurrentSelected() { AddSelectedDiWuGroup(xmlCurrentDoc); }

  /// <summary>
  /// Appends the group after the existing ones on the current straight-road group: with 3 groups
  /// already there, the new one gets index 3.
  /// </summary>
  public void AddSelectedDiWuGroup(XmlDocument doc)
  {
    int groupIndex = GetGroupNum();
    int straightIndex = seManager.scriptStraightManager.scriptCurrentRoadGroup.GetIndex();
    AddDiWuGroup(doc, groupIndex, straightIndex, false);
  }

  /// <summary>
  /// Finds or creates the container, instantiates the group prefab, reads the root attributes and
  /// builds each Item.
  /// </summary>
  void AddDiWuGroup(XmlDocument doc, int groupIndex, int straightIndex, bool isLoadData)
  {
    int newGroupIndex = groupIndex;
    int newStraightIndex = straightIndex;
    if (!objDiWuParent)
    {
      objDiWuParent = seManager.objDiWuList;
    }
    Transform temp = objDiWuParent.transform.FindChild(newStraightIndex.ToString("000"));

    // The new container copies the local position and rotation of the matching straight group, and
    // the container and straight group are linked to each other.
    if (temp == null)
    {
      SE_StraightGroup straitScript = scriptDiWuList.GetStraightManager(straightIndex);
      GameObject straightGroup = new GameObject();
      straightGroup.transform.parent = objDiWuParent.transform;
      straightGroup.transform.localPosition = straitScript.transform.localPosition;
      straightGroup.transform.localRotation = straitScript.transform.localRotation;
      straightGroup.transform.localScale = Vector3.one;
      straightGroup.name = newStraightIndex.ToString("000");
      temp = straightGroup.transform;

      SE_DiWuGroupManager manager = straightGroup.AddComponent<SE_DiWuGroupManager>();
      straitScript.scriptBoundDiWuGroup = manager;
      manager.scriptBoundStraightGroup = straitScript;
    }

    GameObject obj = Instantiate(objDiWuGroupPrefab) as GameObject;
    obj.transform.parent = temp;
    obj.transform.localPosition = Vector3.zero;
    obj.transform.localScale = Vector3.one;
    obj.transform.localRotation = Quaternion.identity;

    XmlElement root = doc.SelectSingleNode("Root") as XmlElement;
    // Version and the float attributes are parsed with the invariant culture, so "1.1" reads the
    // same on any system locale.
    float version = float.Parse(root.GetAttribute("Version"), System.Globalization.CultureInfo.InvariantCulture);
    SE_DiWuGroupInfo script = obj.GetComponent<SE_DiWuGroupInfo>();
    string fileName = root.GetAttribute("FileName");
    script.SetIndex(newGroupIndex, fileName);
    script.OnMove = new SE_DiWuGroupInfo.Move(MoveGroup);
    script.strBeiZhu = root.GetAttribute("BeiZhu");
    script.iDiWuLength = int.Parse(root.GetAttribute("MapLength"));
    // When loading map data the stored straight index is used; otherwise the group belongs to the
    // straight group that is current now.
    if (isLoadData)
    {
      script.iStraightRoadIndex = straightIndex;
    }
    else
    {
      script.iStraightRoadIndex = seManager.scriptStraightManager.scriptCurrentRoadGroup.GetIndex();
    }

    // Files below version 1.1 have no ground-name data to load.
    if (version >= 1.1f)
    {
      script.LoadGroundName(root);
    }

    //add collider for Diwugroup
    int z = Mathf.RoundToInt(0.5f * (script.iDiWuLength / 56 - 1) * 56);
    BoxCollider collider = script.gameObject.AddComponent<BoxCollider>();
    collider.center = new Vector3(0, 5, z);
    collider.size = new Vector3(8, 10, script.iDiWuLength);

    XmlNodeList list = root.SelectNodes("Item");
    string prefabName = null;
    GameObject objTempPrefab = null;
    // An Item with no PrefabName is a list of nodes built by AddListItem. Otherwise it is a single
    // object, and it is skipped without notice when no cached prefab has that name.
    for (int i = 0; i < list.Count; i++)
    {
      XmlElement e = list[i] as XmlElement;
      prefabName = e.GetAttribute("PrefabName");

      if (string.IsNullOrEmpty(prefabName))
      {
        AddListItem(e, obj);
      }
      else
      {
        objTempPrefab = listPrefabs.FirstOrDefault(n => n.name.Equals(prefabName));
        if (objTempPrefab)
        {
          AddSignItem(objTempPrefab, obj, e);
        }
      }
    }
  }

  /// <summary>
  /// Creates an empty holder named after ObjName and adds one instance of the Node's prefab for
  /// each InnerNode. The instances are named "000", "001", and so on, are placed from X/Y/Z, get
  /// HurtNum, and each adds 1 to the prefab's count.
  /// </summary>
  void AddListItem(XmlElement e, GameObject objParent)
  {
    GameObject objNode = null;
    XmlElement node = e.SelectSingleNode("Node") as XmlElement;
    GameObject obj = new GameObject();
    obj.transform.parent = objParent.transform;
    obj.transform.localPosition = Vector3.zero;
    obj.transform.localScale = Vector3.one;
    obj.transform.localRotation = Quaternion.identity;
    obj.name = e.GetAttribute("ObjName");

    string prefabName = node.GetAttribute("PrefabName");
    GameObject objTempPrefab = listPrefabs.FirstOrDefault(n => n.name.Equals(prefabName));
    XmlNodeList list = node.SelectNodes("InnerNode");
    for (int i = 0; i < list.Count; i++)
    {
      objNode = Instantiate(objTempPrefab) as GameObject;
      objNode.transform.parent = obj.transform;
      objNode.transform.localScale = Vector3.one;
      objNode.transform.localRotation = Quaternion.identity;
      objNode.name = i.ToString("000");
      XmlElement ee = list[i] as XmlElement;
      objNode.transform.localPosition = GetSavedPosition(ee);
      ItemNode script = objNode.GetComponent<ItemNode>();
      script.iHurtNum = int.Parse(ee.GetAttribute("HurtNum"));

      AddItemNum(prefabName);
    }
  }

  /// <summary>
  /// Instantiates one item under the group and, if RotateX is present, sets the four stored
  /// quaternion components directly; without it the prefab's own rotation is kept.
  /// </summary>
  void AddSignItem(GameObject objPrefab, GameObject objParent, XmlElement e)
  {
    GameObject obj = Instantiate(objPrefab) as GameObject;
    obj.name = e.GetAttribute("ObjName");
    obj.transform.parent = objParent.transform;
    obj.transform.localPosition = GetSavedPosition(e);
    if (e.HasAttribute("RotateX"))
    {
      Quaternion rotate = new Quaternion();
      rotate.x = float.Parse(e.GetAttribute("RotateX"), System.Globalization.CultureInfo.InvariantCulture);
      rotate.y = float.Parse(e.GetAttribute("RotateY"), System.Globalization.CultureInfo.InvariantCulture);
      rotate.z = float.Parse(e.GetAttribute("RotateZ"), System.Globalization.CultureInfo.InvariantCulture);
      rotate.w = float.Parse(e.GetAttribute("RotateW"), System.Globalization.CultureInfo.InvariantCulture);
      obj.transform.localRotation = rotate;
    }
    obj.transform.localScale = Vector3.one;

    //Node* is MoneyList
    if (e.ChildNodes.Count > 0)
    {
      XmlElement eItemNode = e.ChildNodes[0] as XmlElement;
      // A first child that is not a Collider element is read as money-list data: it is
      // deserialized with format 1.13, counted by its node total iNum rather than by 1, and the
      // method returns.
      if (!eItemNode.Name.Equals("Collider"))
      {
        ME_MoneyList script = obj.GetComponent<ME_MoneyList>();
        script.Deserialize(eItemNode, 1.13f);
        AddItemNum(script.GetListNodePrefabName(), script.iNum);
        return;
      }
    }

    //Node* is item
    ItemNode itemScript = obj.GetComponent<ItemNode>();
    //init collider
    if (itemScript.type == Enum_ItemType.Collider)
    {
      Transform tempTrigger = obj.transform.FindChild("Triggers");
      if (tempTrigger)
      {
        // Adds a cube as a visible marker for the collider that LoadCollider applies, placing it
        // at the collider's centre and scaling it to the collider's size; its own collider is then
        // destroyed so that only the loaded one remains.
        GameObject objSizeChild = GameObject.CreatePrimitive(PrimitiveType.Cube);
        objSizeChild.transform.parent = tempTrigger;
        BoxCollider collider = LoadCollider(e, tempTrigger);
        objSizeChild.transform.localPosition = collider.center;
        objSizeChild.transform.localScale = collider.size;
        Destroy(objSizeChild.collider);
      }
    }

    AddItemNum(itemScript.strPrefabName);
  }

  /// <summary>
  /// Adds delta to the stored count, or stores delta if the name is new: "Coin" at "4" with delta 3
  /// becomes "7".
  /// </summary>
  void AddItemNum(string prefabName, int delta)
  {
    if (tableCount.ContainsKey(prefabName))
    {
      int num = int.Parse(tableCount[prefabName].ToString());
      num += delta;
      tableCount[prefabName] = num.ToString();
    }
    else
    {
      tableCount.Add(prefabName, delta.ToString());
    }
  }

  /// <summary>
  /// Adds one: a new name starts at "1", and the next call makes it "2".
  /// </summary>
  void AddItemNum(string prefabName)
  {
    int num = 1;
    if (tableCount.ContainsKey(prefabName))
    {
      num = int.Parse(tableCount[prefabName].ToString());
      num++;
      tableCount[prefabName] = num.ToString();
    }
    else
    {
      tableCount.Add(prefabName, num.ToString());
    }
  }

  /// <summary>
  /// Logs each prefab name with its count as a warning.
  /// </summary>
  public void ShowItemNumLog()
  {
    foreach (string s in tableCount.Keys)
    {
      Debug.LogWarning(s + "     " + tableCount[s].ToString());
    }
  }

  /// <summary>
  /// Copies the centre and size from the first Collider element onto the BoxCollider of the
  /// trigger's first child, and returns that collider. It returns null if there is no Collider
  /// element or the child has no BoxCollider.
  /// </summary>
  BoxCollider LoadCollider(XmlElement root, Transform trigger)
  {
    Transform child = trigger.GetChild(0);
    if (!child)
    {
      return null;
    }
    XmlNodeList list_collider = root.SelectNodes("Collider");
    if (list_collider.Count > 0)
    {
      XmlElement eCollider = list_collider[0] as XmlElement;
      Vector3 vC = new Vector3();
      Vector3 vS = new Vector3();
      vC.x = float.Parse(eCollider.GetAttribute("ColliderX"), System.Globalization.CultureInfo.InvariantCulture);
      vC.y = float.Parse(eCollider.GetAttribute("ColliderY"), System.Globalization.CultureInfo.InvariantCulture);
      vC.z = float.Parse(eCollider.GetAttribute("ColliderZ"), System.Globalization.CultureInfo.InvariantCulture);
      vS.x = float.Parse(eCollider.GetAttribute("ColliderSizeX"), System.Globalization.CultureInfo.InvariantCulture);
      vS.y = float.Parse(eCollider.GetAttribute("ColliderSizeY"), System.Globalization.CultureInfo.InvariantCulture);
      vS.z = float.Parse(eCollider.GetAttribute("ColliderSizeZ"), System.Globalization.CultureInfo.InvariantCulture);

      BoxCollider c = child.collider as BoxCollider;
      if (c != null)
      {
        c.center = vC;
        c.size = vS;
      }
      return c;
    }
    return null;
  }

  /// <summary>
  /// Reads the X, Y and Z attributes as an invariant-culture local position.
  /// </summary>
  Vector3 GetSavedPosition(XmlElement node)
  {
    Vector3 v = new Vector3();
    v.x = float.Parse(node.GetAttribute("X"), System.Globalization.CultureInfo.InvariantCulture);
    v.y = float.Parse(node.GetAttribute("Y"), System.Globalization.CultureInfo.InvariantCulture);
    v.z = float.Parse(node.GetAttribute("Z"), System.Globalization.CultureInfo.InvariantCulture);
    return v;
  }

}

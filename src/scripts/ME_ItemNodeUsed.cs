/*
 * Tracks one item placed in the edited map: its id, lane, move settings, trigger effect and event
 * targets. It writes the item to XML or a binary stream and rebuilds it from XML. Awake gives each
 * new instance an id from a static counter, and Update snaps x to the chosen lane and refreshes
 * the inspector labels for the trigger type. Deserialize creates the object from a prefab found
 * through ME_ItemListManager.GetPrefab, reads its attributes, and for collider items loads the box
 * and stores target ids, which FindEventTarget later resolves against the full list of placed
 * items. Event data is read and written through ME_EventUsed.
 */
using UnityEngine;
using System.Xml;
using System.IO;
using System.Text;
using dradevan.Item;
using System.Collections.Generic;
using System.Linq;
using dradevan.Road;
using dradevan.Event;

/// <summary>
/// 编辑器中放在游戏场景中显示的物件的代码
/// </summary>
public class ME_ItemNodeUsed : MonoBehaviour
{
    public string strName;
    public string strTriggerType = string.Empty;            // 编辑器中显示的触发器效果类型
    public string strTriggerIndexType = string.Empty;       // 编辑器中显示的触发器效果索引类型
    /// <summary>
    /// None leaves the x position as it is, while the other three values snap x in Update.
    /// </summary>
    public enum Enum_Road
    {
        None = 0, Left, Middle, Right
    }
    public GameObject objTrigger;                   // 触发器的容器
    public Enum_ItemTriggerEffectType triggerEffectType;     // 已经设置了的触发器效果类型
    public int iTriggerEffectIndex;                 // 已经设置了的触发器效果索引
    public Enum_Road road;                          // 物件或者触发器的跑道

    /// <summary>
    /// Set from iIndex in Awake and replaced by the saved id when loaded. Event targets are stored
    /// and resolved by this value.
    /// </summary>
    public int id;                                  // 给Item分配的唯一索引

    private string strPrefabName;   // 该物件对应的预设名字
    public string prefabName { get { return strPrefabName; } }

    [HideInInspector]
    public Enum_ItemType type;      // 该物件的Item类型

    public bool isAbleMove;         // 物件是否可以移动
    public float fMoveSpeed;        // 物件的移动速度
    [HideInInspector]
    public int iGroupIndex;         // 物体组的索引
    [HideInInspector]
    public bool isMoveableItem;     // 是否是可以移动的Item

    public List<ME_ItemNodeUsed> listEventTarget = new List<ME_ItemNodeUsed>();   // 存储该事件具体指向的目标
    /// <summary>
    /// Filled only by Deserialize for ShowAfterQteWin colliders, and turned into listEventTarget by
    /// FindEventTarget.
    /// </summary>
    private List<int> listTempEventTargetID = new List<int>();  // 解析XML的时候读取出来的目标

    /// <summary>
    /// Static, so it counts across all instances; it only increases in Awake.
    /// </summary>
    public static int iIndex = 0;   // 给Item唯一的索引的自增长变量

    // 触发器类型字符串表
    public static string[] arrTriggerType = new string[] { "无", "摄像机停止", "显示胜利界面", "触发BOSS模式", "条件触发器", "退出幻境", "教学基础操作", "教学结束开启操作", "增加怒气", "显示对话", "完成教学", "设置TimeScale", "暂停游戏", "显示弹幕", "显示QTE", "QTE吃箭头(无用)", "屏蔽接力", "允许接力", "不可用,否则出错", "教学-暂停游戏", "QTE胜利后显示", "教学-记录仪", "手势开始", "手势结束", "强制显示结算" };

    // 触发器效果索引的含义
    private static string[] arrTriggerIndexType = new string[] { "无", "无", "无", "Boss ID", "触发器ID", "无", "动作ID", "无", "怒气增加量", "对话ID", "无", "TimeScale值(100倍)", "无", "弹幕ID", "QTE难度", "无", "无", "无", "无", "无", "无", "无", "无", "无", "无" };

    /// <summary>
    /// Example: when iIndex is 42 this item gets id 42 and the name "000042", and the next item
    /// gets 43.
    /// </summary>
    void Awake()
    {
        id = iIndex;
        name = iIndex.ToString("000000");
        strName = name;
        iIndex++;
    }

    void Start()
    {
        // The ItemNode may sit on this object or on its first child. Only the direct case looks up
        // the Triggers container here.
        ItemNode node = GetComponent<ItemNode>();
        if (node)
        {
            string strType = node.type.ToString();
            type = node.type;
            switch (type)
            {
                case Enum_ItemType.Collider:        // 设置碰撞器的触发器物体
                    SetTriggerObject();
                    break;
            }
        }
        else          // 碰撞器可能会被嵌套一层的情况
        {
            Transform tChild = transform.GetChild(0);
            if (tChild)
            {
                node = tChild.GetComponent<ItemNode>();
                if (node)
                {
                    string strType = node.type.ToString();
                    type = node.type;
                }
            }
        }
    }

    /// <summary>
    /// Runs every frame, so the lane always overrides any local x set elsewhere: Left puts x at
    /// -2.6667, Middle at 0 and Right at 2.6667.
    /// </summary>
    void Update()
    {
        // 根据跑到把地物放在正确的位置上
        switch (road)
        {
            case Enum_Road.Left:
                SetPosition(-2.6667f);
                break;
            case Enum_Road.Middle:
                SetPosition(0.0f);
                break;
            case Enum_Road.Right:
                SetPosition(2.6667f);
                break;
        }

        // Both arrays are indexed by the enum's integer value, so their entries have to stay in
        // the enum's order. The second array names what iTriggerEffectIndex means for that effect
        // type.
        strTriggerType = arrTriggerType[(int)triggerEffectType];                // 把触发器类型显示在编辑器中
        strTriggerIndexType = arrTriggerIndexType[(int)triggerEffectType];      // 把触发器效果索引显示在编辑器中
    }

    /// <summary>
    /// 设置碰撞器的触发器的容器
    /// </summary>
    private void SetTriggerObject()
    {
        // Expects a direct child named Triggers that holds the box colliders.
        objTrigger = transform.FindChild("Triggers").gameObject;
    }

    /// <summary>
    /// 根据跑道设置物体正确的位置
    /// </summary>
    /// <param name="x"></param>
    private void SetPosition(float x)
    {
        // Only x changes; y and z keep whatever the editor set.
        Vector3 tPosition = transform.localPosition;
        tPosition.x = x;
        transform.localPosition = tPosition;
    }

    /// <summary>
    /// 设置物体对应的预设名字
    /// </summary>
    /// <param name="prefabName"></param>
    public void SetPrefabName(string prefabName)
    {
        strPrefabName = prefabName;

        // 判断是不是可以移动的物体，根据名字是不是包含“_Move”
        isMoveableItem = !(strPrefabName.IndexOf("_Move") == -1);
    }

    /// <summary>
    /// 保存Collider的信息
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="root"></param>
    /// <param name="obj"></param>
    private void SaveCollider(XmlDocument doc, XmlElement root, GameObject obj)
    {
        // Writes the box centre and size as six attributes on the given element, using invariant
        // culture so the decimal separator is the same on every locale. LoadCollider reads them
        // back under the same names.
        BoxCollider collider = (BoxCollider)obj.collider;
        XmlAttribute attr = doc.CreateAttribute("ColliderX");
        attr.Value = collider.center.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);
        attr = doc.CreateAttribute("ColliderY");
        attr.Value = collider.center.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);
        attr = doc.CreateAttribute("ColliderZ");
        attr.Value = collider.center.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("ColliderSizeX");
        attr.Value = collider.size.x.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);
        attr = doc.CreateAttribute("ColliderSizeY");
        attr.Value = collider.size.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);
        attr = doc.CreateAttribute("ColliderSizeZ");
        attr.Value = collider.size.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);
    }

    /// <summary>
    /// 从XML中读取Collider的信息
    /// </summary>
    /// <param name="root"></param>
    private void LoadCollider(XmlElement root)
    {
        // The container is found here if Start hasn't set it yet, as when this is called from
        // Deserialize right after AddComponent.
        if (!objTrigger)
        {
            SetTriggerObject();
        }

        // Only the first Collider element is read, and it is applied to the first trigger child,
        // although Serialize writes one element per child.
        Transform objCollider = objTrigger.transform.GetChild(0);
        if (!objCollider)
        {
            return;
        }

        XmlNodeList nodeList = root.SelectNodes("Collider");
        // With no Collider element, the box keeps the prefab's own centre and size.
        if (nodeList.Count >= 1)
        {
            XmlElement newroot = nodeList[0] as XmlElement;
            Vector3 center = new Vector3();
            Vector3 size = new Vector3();
            center.x = float.Parse(newroot.GetAttribute("ColliderX"), System.Globalization.CultureInfo.InvariantCulture);
            center.y = float.Parse(newroot.GetAttribute("ColliderY"), System.Globalization.CultureInfo.InvariantCulture);
            center.z = float.Parse(newroot.GetAttribute("ColliderZ"), System.Globalization.CultureInfo.InvariantCulture);

            size.x = float.Parse(newroot.GetAttribute("ColliderSizeX"), System.Globalization.CultureInfo.InvariantCulture);
            size.y = float.Parse(newroot.GetAttribute("ColliderSizeY"), System.Globalization.CultureInfo.InvariantCulture);
            size.z = float.Parse(newroot.GetAttribute("ColliderSizeZ"), System.Globalization.CultureInfo.InvariantCulture);

            BoxCollider collider = (BoxCollider)objCollider.collider;
            if (collider != null)
            {
                collider.center = center;
                collider.size = size;
            }
        }
    }

    /// <summary>
    /// 获取EventTarget的数据
    /// </summary>
    /// <returns></returns>
    private string GetListTargetData()
    {
        // Example: targets with ids 5 and 9 give "5|9", and an empty list gives an empty string.
        if (listEventTarget.Count == 0)
        {
            return string.Empty;
        }

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < listEventTarget.Count; i++)
        {
            // Null entries, such as targets that have been destroyed, are skipped.
            if (listEventTarget[i] == null)
            {
                continue;
            }
            sb.Append(listEventTarget[i].id);
            if (i + 1 < listEventTarget.Count)
            {
                sb.Append('|');
            }
        }

        return sb.ToString();
    }

    /// <summary>
    /// 把EventTarget的数据设置给listTempEventTarget
    /// </summary>
    /// <param name="data"></param>
    private void SetDataToListTarget(string data)
    {
        // Empty pieces are skipped, so an empty attribute yields an empty list, while a
        // non-numeric piece makes int.Parse throw.
        string[] ids = data.Split('|');
        listTempEventTargetID.Clear();
        for (int i = 0; i < ids.Length; i++)
        {
            if (string.IsNullOrEmpty(ids[i]))
            {
                continue;
            }
            listTempEventTargetID.Add(int.Parse(ids[i]));
        }
    }

    /// <summary>
    /// 查找对应的目标
    /// </summary>
    /// <param name="list">场景中所有的物体</param>
    public void FindEventTarget(List<ME_ItemNodeUsed> list)
    {
        // The list is cleared for every effect type, but only ShowAfterQteWin refills it.
        listEventTarget.Clear();
        switch (triggerEffectType)
        {
            case Enum_ItemTriggerEffectType.ShowAfterQteWin:        // 如果是需要设置目标的类型
                {
                    ME_ItemNodeUsed target;
                    for (int i = 0; i < listTempEventTargetID.Count; i++)
                    {
                        // 查找目标
                        target = list.FirstOrDefault(n => n.id == listTempEventTargetID[i]);
                        if (target != null)
                        {
                            listEventTarget.Add(target);
                        }
                    }

                    break;
                }
        }
    }

    /// <summary>
    /// 存储到XML
    /// </summary>
    /// <param name="doc"></param>
    /// <param name="root"></param>
    public void Serialize(XmlDocument doc, XmlElement root)
    {
        // 这个物体对应的类型
        XmlAttribute attr = doc.CreateAttribute("ClassType");
        attr.Value = "ME_ItemNodeUsed";
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("id");
        attr.Value = id.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("Name");
        attr.Value = strName;
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("Road");
        attr.Value = road.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("PrefabName");               // 对应的预设名称
        attr.Value = strPrefabName;
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("AbleMove");                 // 是否可以移动
        attr.Value = isAbleMove.ToString();
        root.Attributes.Append(attr);

        attr = doc.CreateAttribute("MoveSpeed");                // 移动速度
        attr.Value = fMoveSpeed.ToString(System.Globalization.CultureInfo.InvariantCulture);
        root.Attributes.Append(attr);

        // Deserialize reads the position back from X, Y and Z and the rotation from RotateX to
        // RotateW. Position is saved in world space, rotation in local space.
        ME_ItemCopyTools.SavePosition(doc, root, transform.position);
        ME_ItemCopyTools.SaveRotation(doc, root, transform.localRotation);

        // type is set in Start or Deserialize, and only collider items get the trigger attributes
        // and Collider elements.
        if (type == Enum_ItemType.Collider)     // 如果是碰撞器类型，存储碰撞器相关的信息
        {
            attr = doc.CreateAttribute("TriggerEffectIndex");
            attr.Value = iTriggerEffectIndex.ToString();
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("TriggerEffectType");
            attr.Value = triggerEffectType.ToString();
            root.Attributes.Append(attr);

            switch (triggerEffectType)
            {
                case Enum_ItemTriggerEffectType.ShowAfterQteWin:        // 如果需要设置目标，存储一组ID列表
                    attr = doc.CreateAttribute("EventTargetID");
                    attr.Value = GetListTargetData();
                    root.Attributes.Append(attr);
                    break;
            }

            // One Collider element, tagged with its Index, is written for each child of the
            // Triggers container.
            int iCount = objTrigger.transform.childCount;
            XmlElement node;
            Transform tChild;
            for (int i = 0; i < iCount; i++)
            {
                node = doc.CreateElement("Collider");
                attr = doc.CreateAttribute("Index");
                attr.Value = i.ToString();
                node.Attributes.Append(attr);
                tChild = objTrigger.transform.GetChild(i);
                SaveCollider(doc, node, tChild.gameObject);
                root.AppendChild(node);
            }
        }

        // 存储物体上的事件信息
        ME_EventUsed mainEvent = transform.GetComponent<ME_EventUsed>();
        if (mainEvent)
        {
            mainEvent.Serialize(doc, root);
        }
    }

    /// <summary>
    /// 序列化为二进制流
    /// </summary>
    /// <param name="writer"></param>
    public void SerializeStream(BinaryWriter writer)
    {
        // The field order here is the binary format: the id and counts are 16-bit, strings are
        // length-prefixed by BinaryWriter, and floats take 4 bytes each.
        writer.Write((short)id);
        writer.Write(strPrefabName);  // 对应的预设名称

        writer.Write(isAbleMove);               // 是否可以移动
        writer.Write(fMoveSpeed);               // 移动速度

        writer.Write(transform.position.x);
        writer.Write(transform.position.y);
        writer.Write(transform.position.z);

        writer.Write(transform.localRotation.x);
        writer.Write(transform.localRotation.y);
        writer.Write(transform.localRotation.z);
        writer.Write(transform.localRotation.w);

        // 是否是碰撞器物体
        bool isCollider = type == Enum_ItemType.Collider;
        writer.Write(isCollider);
        if (isCollider)     // 如果是碰撞器类型，存储碰撞器相关的信息
        {
            // 放在游戏中只有索引
            writer.Write((short)iTriggerEffectIndex);
            writer.Write(triggerEffectType.ToString());

            // Only the first trigger child's box is written. It is followed by a byte flag: 1 plus
            // a target count and the target ids for ShowAfterQteWin, or 0 otherwise.
            Transform tChild = objTrigger.transform.GetChild(0);
            BoxCollider collider = (BoxCollider)tChild.collider;
            writer.Write(collider.center.x);
            writer.Write(collider.center.y);
            writer.Write(collider.center.z);
            writer.Write(collider.size.x);
            writer.Write(collider.size.y);
            writer.Write(collider.size.z);

            switch (triggerEffectType)
            {
                case Enum_ItemTriggerEffectType.ShowAfterQteWin:        // 如果需要设置目标，存储一组ID列表
                    {
                        byte b = 1;
                        writer.Write((byte)b);
                        writer.Write((short)listEventTarget.Count);
                        for (int i = 0; i < listEventTarget.Count; i++)
                        {
                            writer.Write((short)listEventTarget[i].id);
                        }
                        break;
                    }
                default:
                    writer.Write((byte)0);
                    break;
            }
        }

        // 存储物体上的事件信息
        ME_EventUsed mainEvent = transform.GetComponent<ME_EventUsed>();
        if (mainEvent)
        {
            // Written only when an ME_EventUsed is present: its start-hidden flag, the event count
            // as a signed byte, then each event's index as a short.
            writer.Write(mainEvent.isStartHide);
            writer.Write((sbyte)mainEvent.listEvent.Count);

            for (int i = 0; i < mainEvent.listEvent.Count; i++)
            {
                writer.Write((short)mainEvent.listEvent[i].iIndex);
            }
        }
    }

    /// <summary>
    /// 从XML中读取并实例化物体
    /// </summary>
    /// <param name="root">XML中对应物体的节点信息</param>
    /// <param name="objParent">实例化的物体的父节点</param>
    /// <returns></returns>
    public static GameObject Deserialize(XmlElement root, GameObject objParent, float version)
    {
        string strClassType = root.GetAttribute("ClassType");               // 对应的类型
        string strPrefabName = root.GetAttribute("PrefabName");             // 对应预设的名字

        GameObject obj = null;
        // An item with no prefab name becomes an empty GameObject. An unknown prefab name logs a
        // message and returns null without creating anything.
        if (string.IsNullOrEmpty(strPrefabName))        // 如果没有对应的预设
        {
            obj = new GameObject();
        }
        else
        {
            // 找到预设
            GameObject objPrefab = ME_ItemListManager.GetPrefab(strPrefabName);
            if (objPrefab)
            {
                // 实例化物体
                obj = Instantiate(objPrefab) as GameObject;
            }
            else
            {
                dradevan.Tools.Debug.Log("objPrefab is null");

                return null;
            }
        }

        // 设置物体的父节点
        obj.transform.parent = objParent.transform;
        obj.transform.localScale = Vector3.one;
        // Adding the component runs Awake on the active object, so it first draws a fresh counter
        // id and name, which the attributes below may then replace.
        ME_ItemNodeUsed itemNode = obj.AddComponent<ME_ItemNodeUsed>();

        // Files from version 1.13 on carry the Name and ObjName attributes; older files keep the
        // counter name from Awake.
        if (version >= 1.13f)
        {
            itemNode.strName = root.GetAttribute("Name");
        }

        itemNode.SetPrefabName(strPrefabName);

        // 存储对应物体的信息
        if (root.HasAttribute("TriggerEffectIndex"))
        {
            itemNode.iTriggerEffectIndex = int.Parse(root.GetAttribute("TriggerEffectIndex"));
        }

        // 存储对应物体的信息
        if (root.HasAttribute("TriggerEffectType"))
        {
            string strTriggerEffectType = root.GetAttribute("TriggerEffectType");
            itemNode.triggerEffectType = (Enum_ItemTriggerEffectType)System.Enum.Parse(typeof(Enum_ItemTriggerEffectType), strTriggerEffectType);
        }

        // 存储对应物体的可移动信息
        if (root.HasAttribute("AbleMove"))
        {
            // MoveSpeed is read whenever AbleMove is present, so the two have to be saved
            // together, as Serialize does.
            itemNode.isAbleMove = bool.Parse(root.GetAttribute("AbleMove"));
            itemNode.fMoveSpeed = float.Parse(root.GetAttribute("MoveSpeed"), System.Globalization.CultureInfo.InvariantCulture);
        }

        if (root.HasAttribute("id"))
        {
            // The saved id replaces the one Awake drew from the counter; without the attribute,
            // the counter value stays.
            itemNode.id = int.Parse(root.GetAttribute("id"));
        }

        Vector3 position = new Vector3();
        // X, Y and Z are required, and a missing one makes float.Parse throw.
        position.x = float.Parse(root.GetAttribute("X"), System.Globalization.CultureInfo.InvariantCulture);
        position.y = float.Parse(root.GetAttribute("Y"), System.Globalization.CultureInfo.InvariantCulture);
        position.z = float.Parse(root.GetAttribute("Z"), System.Globalization.CultureInfo.InvariantCulture);
        // 读取物体的位置信息
        obj.transform.position = position;

        // 读取物体的旋转信息
        if (root.HasAttribute("RotateX"))
        {
            Quaternion rotation = new Quaternion();
            rotation.x = float.Parse(root.GetAttribute("RotateX"), System.Globalization.CultureInfo.InvariantCulture);
            rotation.y = float.Parse(root.GetAttribute("RotateY"), System.Globalization.CultureInfo.InvariantCulture);
            rotation.z = float.Parse(root.GetAttribute("RotateZ"), System.Globalization.CultureInfo.InvariantCulture);
            rotation.w = float.Parse(root.GetAttribute("RotateW"), System.Globalization.CultureInfo.InvariantCulture);
            obj.transform.localRotation = rotation;
        }

        // 在哪个跑道上
        { 
            // Road is required and must name an Enum_Road member, or Enum.Parse throws.
            string strRoad = root.GetAttribute("Road");
            itemNode.road = (Enum_Road)System.Enum.Parse(typeof(Enum_Road), strRoad);
        }

        if (version >= 1.13f)
        {
            obj.name = root.GetAttribute("ObjName");
        }

        ItemNode node = obj.GetComponent<ItemNode>();
        if (node != null)
        {
            itemNode.type = node.type;

            // 以前版本没有显示地物名字的处理
            if (version < 1.13f)
            {
                // For pre-1.13 files a type tag is appended to a name: JinBi and Enemy change the
                // parent's name, while the other listed types change the object's own name.
                switch (node.type)
                {
                    case Enum_ItemType.JinBi:
                        objParent.name += "-[S-直线物体]";
                        break;
                    case Enum_ItemType.Enemy:
                        objParent.name += "-[E-敌人]";
                        break;
                    case Enum_ItemType.Collider:
                        obj.name += "-[C-碰撞]";
                        break;
                    case Enum_ItemType.RefreshPoint:
                        obj.name += "-[R-刷新点]";
                        break;
                    case Enum_ItemType.ItemGroup:
                        obj.name += "-[H-弧线物体]";
                        break;
                    case Enum_ItemType.DaoJu:
                        obj.name += "-[D-道具]";
                        break;
                    default:
                        break;
                }
            }

            switch (node.type)
            {
                case Enum_ItemType.JinBi:
                    break;
                case Enum_ItemType.Enemy:               // 敌人对应的处理
                    break;
                case Enum_ItemType.Collider:            // 碰撞器对应的处理
                    {
                        // Called here because Start, which would otherwise set the container, has
                        // not yet run on the new component.
                        itemNode.SetTriggerObject();        // 设置触发器容器
                        itemNode.LoadCollider(root);        // 加载碰撞器信息

                        switch (itemNode.triggerEffectType)
                        {
                            case Enum_ItemTriggerEffectType.ShowAfterQteWin:
                                {
                                    string strIDList;
                                    // The target ids are only stored here. FindEventTarget has to
                                    // be run with every loaded item to turn them into references.
                                    if (root.HasAttribute("EventTargetID"))
                                    {
                                        strIDList = root.GetAttribute("EventTargetID");
                                        itemNode.SetDataToListTarget(strIDList);
                                    }

                                    break;
                                }
                        }
                        break;
                    }
                case Enum_ItemType.ItemGroup:
                    break;
                case Enum_ItemType.DaoJu:
                    break;
                default:
                    break;
            }
        }

        // 读取物体的事件信息
        ME_EventUsed mainEvent = obj.AddComponent<ME_EventUsed>();
        mainEvent.Deserialize(root);

        return obj;
    }
}

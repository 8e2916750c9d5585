/*
 * Parses a binary item-group file into parent-group records and single-node records, then spawns
 * them under a road transform as staggered coroutines. LoadFromStream hands ParseStreamDelegate to
 * DataReader, which reads a version string, a header, the event nodes and then, through
 * ParseStream, both record arrays, each branching on version thresholds. LoadItemGroup creates one
 * root object per parent record, then starts one coroutine per node record, each 0.08 s after the
 * previous one. Child nodes are chained into position by their parent record's AddChild. tableTemp
 * maps record ids to spawned objects and is handed to ShowAfterQteWin collider items, so parsing
 * must finish before LoadItemGroup is called.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using dradevan.Data;
using dradevan.Event;
using dradevan.Road;
using dradevan.Tools;

namespace dradevan.Item
{
  public class ItemGroupData
  {
    /// <summary>
    /// Added once per node record, including child records that are skipped. Record i therefore
    /// starts at i * 0.08 s, and with 10 records the last one starts at 0.72 s.
    /// </summary>
    public const float fLoadDelayDelta = 0.08f;
    public bool isLoadOver;
    /// <summary>
    /// Accumulated by reference inside LoadItemGroupByStream, then read back by LoadItemGroup for
    /// its return value.
    /// </summary>
    private float fLoadDelayTime;
    public bool isRandom;
    public string strKeyLevel;
    public string strFileName;
    public bool isLoadInThisStage;
    public int iMapLength;
    public bool isBuffBoss;
    public Enum_RoadEnvironment roadEnvironment;
    // 是否需要table
    public bool isNeedHashtable;
    public Enum_RoadTypeOfRandom roadType;
    private ItemParentData[] arrParentData;
    private ItemSingleNodeData[] arrStreamItemData;
    public List<EventNode> listEvent = new List<EventNode>();
    public int iLevel = 1;
    public List<EventNodeData> listEventData = new List<EventNodeData>();
    public Enum_EnemyType bossType = Enum_EnemyType.None;
    /// <summary>
    /// Keys are record ids turned into strings and values are GameObjects. It is cleared by Reset
    /// and at the start of every load.
    /// </summary>
    public Hashtable tableTemp = new Hashtable();
    public Enum_RoadGroupName roadGroupName = Enum_RoadGroupName.City01;
    public int iNextRoadLength = 1;
    public string strJiangLiRoadName = string.Empty;
    public int iPlayerSpeed = 20;
    public sbyte bMinLevel = 1;
    /// <summary>
    /// bMinLevel and bMaxLevel are read from the file only for random groups whose roadType is
    /// Boss. Otherwise they keep 1 and 2.
    /// </summary>
    public sbyte bMaxLevel = 2;
    public string strNextBossRoadName = string.Empty;

    public ItemGroupData (string fileName)
    {
      this.strFileName = fileName;
    }

    /// <summary>
    /// Clears only per-stage flags and the object cache. The parsed record arrays and listEventData
    /// are kept, so the same data can be loaded again.
    /// </summary>
    public void Reset ()
    {
      this.isLoadInThisStage = false;
      this.isBuffBoss = false;
      this.tableTemp.Clear ();
    }

    #region 加载
    /// <summary>
    /// 加载组物件，可以设定延迟加载
    /// </summary>
    /// <returns>返回加载所需的总时间.</returns>
    public float LoadItemGroup(
      Transform parent, 
      ref int mapLength, 
      Matrix4x4 m , Enum_ViewModel model)
    {
      this.fLoadDelayTime = 0f;
      this.LoadItemGroupByStream (parent, ref mapLength, m, ref this.fLoadDelayTime , model);
      return this.fLoadDelayTime + 0.24f;
    }

    /// <summary>
    /// Creates a fresh EventNode under parent for each stored EventNodeData and replaces listEvent
    /// with them. It then marks the group as loaded in this stage.
    /// </summary>
    public void InitEvent(Transform parent)
    {
      this.listEvent.Clear ();
      EventNode en = null;
      for (int i = 0; i < this.listEventData.Count; i++) {
        en = EventManager.CreateEvent (parent);
        en.Set (this.listEventData [i]);
        this.listEvent.Add (en);
      }
      this.isLoadInThisStage = true;
    }

    /// <summary>
    /// An existing key is overwritten, so when ids repeat the most recently spawned object wins.
    /// Parent roots and single nodes share this key space.
    /// </summary>
    private void AddObjectToHash (int id, GameObject obj)
    {
      string strID = id.ToString ();
      if (this.tableTemp.ContainsKey (strID)) {
        tableTemp [strID] = obj;
      } else {
        this.tableTemp.Add (strID, obj);
      }
    }

    /// <summary>
    /// 从二进制流加载一个组物件
    /// </summary>
    /// <param name="parent">父亲节点，用以命名用</param>
    private void LoadItemGroupByStream(
      Transform parent, 
      ref int mapLength, 
      Matrix4x4 m, 
      ref float delayTime, Enum_ViewModel model)
    {
      // The caller's mapLength is overwritten with the parsed length.
      mapLength = this.iMapLength;
      this.tableTemp.Clear ();

      int i = 0;
      ItemParentData parentData = null;
      int length = this.arrParentData.Length;
      GameObject obj0 = null;
      for (i = 0; i < length; i++) {
        parentData = this.arrParentData[i];
        // Clear drops the previous root and resets the counters, so each load chains child
        // positions from scratch.
        parentData.Clear ();
        obj0 = parentData.InitParentObject (parent, this.listEvent, model);
        //加入缓存
        if (this.isNeedHashtable) {
          this.AddObjectToHash (parentData.id, obj0);
        }
      }
      // Speed ratio and role type are sampled once per load. Every child coroutine uses these
      // values even if they change while it waits.
      float heroSpeedRatio = 1f; // 给所有的子节点使用
      if (PlayerManager.ins) {
        heroSpeedRatio = PlayerManager.ins.speedRatio;
      }
      int roleType = (int)GodBLL.roleTypeInGame;// 给所有的子节点使用
      ItemSingleNodeData data = null;
      length = this.arrStreamItemData.Length;
      for (i = 0; i < length; i++) {
        data = this.arrStreamItemData[i];
        //加载子节点物件
        if (data.isChild) {
          // iGroupIndex is used directly as an index into arrParentData, so it must be below the
          // number of parsed parent records.
          parentData = this.arrParentData [(int)data.iGroupIndex];
          if (parentData.IsAbleAddChild ()) {
            // The count rises when the child is scheduled, not when it spawns. This lets
            // IsAbleAddChild cap the children before any coroutine has run.
            parentData.iCurrentNum += 1;
            // Coroutines run on GameRootBLL.ins because this class is not a MonoBehaviour. The
            // root transform is captured now, while the child is created later.
            GameRootBLL.ins.StartCoroutine (this.LoadChildObject (parentData.objRoot.transform, m, delayTime, data, parentData, heroSpeedRatio, roleType, model));
          }
        } 
        //単体物件
        else {
          GameRootBLL.ins.StartCoroutine (this.LoadSingleObject (parent, m, delayTime, data));
        }
        //不能使用data.time * speedRatio,这样会导致加载时间不一致
        delayTime += fLoadDelayDelta;
      }
    }
		
    /// <summary>
    /// 延迟加载子对象
    /// </summary>
    /// <returns>The child object.</returns>
    /// <param name="parent">父节点引用.</param>
    /// <param name="m">偏移值.</param>
    /// <param name="delayTime">延迟加载时间.</param>
    /// <param name="node">Node.</param>
    private IEnumerator LoadChildObject(
      Transform parent, 
      Matrix4x4 m, 
      float delayTime,
      ItemSingleNodeData node, 
      ItemParentData parentData, 
      float heroSpeedRatio, int roleType, Enum_ViewModel model)
    {
      // The parsed delay is used as is. The speed ratio passed in affects only enemy spacing, not
      // timing.
      yield return new WaitForSeconds (delayTime);

      // InitChildObject uses the parent record's prefab unless the child record is an enemy with
      // its own prefab name.
      ItemNode itemNode = node.InitChildObject(parent, parentData.strPrefabName);
      if (itemNode) {
        // AddChild is called only when a pooled ItemNode was obtained. A failed spawn therefore
        // does not advance the position chain, even though it was already counted in iCurrentNum.
        parentData.AddChild (itemNode, m, heroSpeedRatio, roleType, model);
      }
    }

    /// <summary>
    /// 延迟加载单体物件
    /// </summary>
    /// <returns>The child object.</returns>
    /// <param name="parent">父节点引用.</param>
    /// <param name="m">偏移值.</param>
    /// <param name="delayTime">延迟加载时间.</param>
    /// <param name="node">Node.</param>
    private IEnumerator LoadSingleObject(
      Transform parent, 
      Matrix4x4 m, 
      float delayTime,
      ItemSingleNodeData node)
    {
      yield return new WaitForSeconds (delayTime);

      // Only single nodes are cached by id. Child nodes never enter tableTemp.
      ItemNode itemNode = node.InitSingleObject(parent, this.listEvent, m);
      if (this.isNeedHashtable && itemNode != null) {
        if (itemNode.type == Enum_ItemType.Collider
          && itemNode.triggerEffectType == Enum_ItemTriggerEffectType.ShowAfterQteWin)  {
          // The item receives a reference to this same Hashtable, so it sees entries added by
          // later coroutines, and the table is cleared again on the next load.
          itemNode.tableCache = this.tableTemp;
        }
        //加入缓存
        this.AddObjectToHash (node.id, itemNode.gameObject);
      }
    }

    #endregion

    #region 解析
    /// <summary>
    /// eventParent travels to the delegate as element 0 of listParam.
    /// </summary>
    public void LoadFromStream(string path, Transform eventParent, MonoBehaviour mono)
    {
      List<object> listParam = new List<object> ();
      listParam.Add (eventParent);
      DataReader.Load (path, mono, this.ParseStreamDelegate, listParam);
    }

    /// <summary>
    /// Fields must be read in exactly the file's order, since each read depends on the flags and
    /// version read before it. The version string is parsed with the invariant culture, so "1.06"
    /// parses the same whatever the device's decimal separator.
    /// </summary>
    public void ParseStreamDelegate(BinaryReader reader, List<object> listParam)
    {
      string strTemp = reader.ReadString ();
      float version = float.Parse (strTemp, System.Globalization.CultureInfo.InvariantCulture);

      this.iMapLength = reader.ReadInt16 ();
      string strEnvironment = null;
      // The environment name exists only from version 1.06. Older files keep the previous
      // roadEnvironment value.
      if (version >= 1.06f) {
        strEnvironment = reader.ReadString ();
        this.roadEnvironment = (Enum_RoadEnvironment)Enum.Parse (typeof(Enum_RoadEnvironment), strEnvironment);
      }
      this.isRandom = reader.ReadBoolean ();
      // Before 1.06 the level byte is always present. From 1.06 it is present only for random
      // groups, and non-random groups keep their previous iLevel and strKeyLevel.
      if (version < 1.06f) {
        this.iLevel = reader.ReadSByte ();
        this.strKeyLevel = this.iLevel.ToString ();
      } else {
        if (this.isRandom) {
          this.iLevel = reader.ReadSByte ();
          this.strKeyLevel = this.iLevel.ToString ();
          // strEnvironment is reused here as a scratch string for the next two enum names.
          strEnvironment = reader.ReadString ();
          this.roadType = (Enum_RoadTypeOfRandom)Enum.Parse (typeof(Enum_RoadTypeOfRandom), strEnvironment);
          strEnvironment = reader.ReadString ();
          this.roadGroupName = (Enum_RoadGroupName)Enum.Parse (typeof(Enum_RoadGroupName), strEnvironment);
          // The boss block follows only when the parsed roadType is Boss.
          if (roadType == Enum_RoadTypeOfRandom.Boss) {
            this.iNextRoadLength = reader.ReadSByte ();
            this.strJiangLiRoadName = reader.ReadString ();
            this.iPlayerSpeed = reader.ReadSByte ();
            this.bMinLevel = reader.ReadSByte ();
            this.bMaxLevel = reader.ReadSByte ();    
            this.strNextBossRoadName = reader.ReadString ();
          }
        }
      }

      Transform eventParent = listParam [0] as Transform;
      // The event count is a signed byte, so at most 127 events are read and a negative count
      // reads none.
      sbyte num = reader.ReadSByte ();
      this.listEvent.Clear ();
      EventNode en = null;
      for (int i = 0; i < num; i++) {
        en = EventManager.CreateEvent (eventParent);
        en.ParseStream (reader);
        this.listEvent.Add (en);
        // The data of each event is also stored so that InitEvent can rebuild the nodes later.
        this.listEventData.Add (en.eventData);
      }

      // Both flags are set only after every record has been parsed, so isLoadOver never signals a
      // partial read.
      this.ParseStream (reader, version);
      this.isLoadInThisStage = true;
      this.isLoadOver = true;
    }

    /// <summary>
    /// Reads an Int16 count of parent records followed by those records, then an Int16 count of
    /// node records followed by those records.
    /// </summary>
    public void ParseStream(BinaryReader r, float version)
    {
      int i = 0;
      ItemParentData parentData = null;
      int length = r.ReadInt16 ();
      this.arrParentData = new ItemParentData[length];
      string strBoss_ZhutianTongzi = Enum_EnemyType.Boss_ZhutianTongzi.ToString ();
      string strBoss_DuMoJiang = Enum_EnemyType.Boss_DuMoJiang.ToString ();
      for (i = 0; i < length; i++) {
        parentData = new ItemParentData ();
        parentData.ParseStream (r, version);
        this.arrParentData [i] = parentData;
      }
      ItemSingleNodeData nodeData = null;
      length = r.ReadInt16 ();
      this.arrStreamItemData = new ItemSingleNodeData[length];
      bool isNeedHashtable = false;
      bool isChild = false;
      for (i = 0; i < length; i++) {
        nodeData = new ItemSingleNodeData ();
        // The value returned is the node's need-for-table flag, not its child flag.
        isChild = nodeData.ParseStream (r, version);
        if (!isNeedHashtable) {
          // Once any record needs the table, the flag stays true for the whole group.
          isNeedHashtable = isChild;
        }
        this.arrStreamItemData [i] = nodeData;
      }
      this.isNeedHashtable = isNeedHashtable;
    }
    #endregion

    /// <summary>
    /// Returns true when the name contains "Boss_" anywhere, and false for null or empty names.
    /// </summary>
    private bool IsEnemyBoss(string prefabName)
    {
      if (string.IsNullOrEmpty (prefabName)) {
        return false;
      }
      return prefabName.IndexOf ("Boss_") != -1;
    }
  }

  /// <summary>
  /// One parent group whose children are spawned as a chain under a shared root. It holds the
  /// parsed fields plus per-load state that Clear and InitParentObject reset.
  /// </summary>
  public class ItemParentData
  {
    public short id;
    public short iGroupIndex;
    public string strPrefabName;
    public float fChildNodeDistance;
    public sbyte bChildNum;
    //所有子物件的Y坐标值。这个物件的真正坐标是原先值及这个值的和
    public float fChildY;
    /// <summary>
    /// A value of -1 means every one of bChildNum children may show, as resolved in
    /// InitParentObject.
    /// </summary>
    public sbyte bStartNum;
    public Enum_ItemType type;
    public bool isStartHide;
    public short[] arrEventIndex;

    #region 缓存数据
    /// <summary>
    /// The cap on how many child records may spawn in this load. InitParentObject sets it, and
    /// events may change it through RunEvent.
    /// </summary>
    private int iShowNum;
    public int iCurrentNum;
    private int iEnemyIndex;
    private bool isShow;
    public GameObject objRoot;
    private Vector3 v3NextPosition;
    private Vector3 v3DeltaPosition;
    /// <summary>
    /// The number of children placed so far in this load. A value of 0 marks the first child.
    /// </summary>
    private int iTempIndex;
    #endregion

    public ItemParentData()
    {
    }

    /// <summary>
    /// iShowNum and isShow are not reset here because InitParentObject sets them again.
    /// </summary>
    public void Clear ()
    {
      this.objRoot = null;
      this.iCurrentNum = 0;
      this.iEnemyIndex = 0;
      this.iTempIndex = 0;
    }

    #region 加载
    /// <summary>
    /// 添加节点到父物件中，并实现物件位置的偏移
    /// </summary>
    public void AddChild(ItemNode node, Matrix4x4 m, 
      float heroSpeedRatio, int roleType, Enum_ViewModel model)
    {
      //初始化父位置
      if (this.iTempIndex == 0) {
        // The first child keeps its parsed position and seeds the chain. Each later child ignores
        // its own position and takes v3NextPosition. The chain is stored before the group matrix
        // is applied, so each child is transformed exactly once. For example, a first child at z
        // 10 with a distance of 2 puts the next children at z 12 and 14 before transformation.
        this.v3NextPosition = node.transform.position;
      }
      else {
        //首次sharepoint不能因为改变父物件的偏移量而对子物件的位置偏移值进行偏移
        node.transform.position = this.v3NextPosition;
      }
      //组物件的位移
      node.transform.position = m.MultiplyPoint3x4 (node.transform.position);
      //增加敌人节点位置
      if (type == Enum_ItemType.Enemy && model == Enum_ViewModel.Base) {
        // The index rises before it is used, so the first enemy step reads column 1. It wraps to 0
        // at the row length; with 3 columns the steps use 1, 2, 0, 1 and so on.
        this.iEnemyIndex++;
        int length = ConstValue.arrEnemySpace.GetLength (1);
        if (this.iEnemyIndex >= length) {
          this.iEnemyIndex = 0;
        }
        // The step is scaled by the hero speed ratio. It is set after this child is placed, so it
        // spaces the next child.
        this.v3DeltaPosition = Vector3.forward * (ConstValue.arrEnemySpace[roleType, this.iEnemyIndex] * heroSpeedRatio);
        node.InitStartPosition ();
      }
      // For non-enemy groups this adds the fixed step set in InitParentObject.
      this.v3NextPosition += v3DeltaPosition;
      iTempIndex++;
    }

    /// <summary>
    /// 是否可以添加子物件
    /// </summary>
    public bool IsAbleAddChild()
    {
      // For example, with bStartNum 3 and 5 child records, only the first 3 scheduled records
      // spawn. A cap of 0 blocks every child.
      if (this.iCurrentNum >= this.iShowNum) {
        return false; //为了随机
      }
      return true;
    }
    #endregion

    #region 解析
    /// <summary>
    /// The id is read only from version 1.13, so older records keep 0. A negative event count makes
    /// the array allocation throw.
    /// </summary>
    public void ParseStream(BinaryReader r, float version)
    {
      if (version >= 1.13f) {
        this.id = r.ReadInt16 ();
      }
      this.iGroupIndex = r.ReadInt16 ();
      this.strPrefabName = r.ReadString ();
      this.fChildNodeDistance = r.ReadSingle ();
      this.bChildNum = r.ReadSByte ();
      this.fChildY = r.ReadSingle ();
      this.bStartNum = r.ReadSByte ();
      string enumType = r.ReadString ();
      this.type = (Enum_ItemType)Enum.Parse(typeof(Enum_ItemType), enumType);
      this.isStartHide = r.ReadBoolean ();
      int eventNum = r.ReadSByte ();
      this.arrEventIndex = new short[eventNum];
      for (int i = 0; i < eventNum; i++) {
        this.arrEventIndex[i] = r.ReadInt16 ();
      }
    }
    #endregion

    /// <summary>
    /// 初始化父物件并实现事件的绑定
    /// </summary>
    /// <returns>The parent object.删除提高效率.</returns>
    public GameObject InitParentObject(Transform parent, List<EventNode> listEvent, Enum_ViewModel model)
    {
      // A new root is made on every load rather than taken from the pool. It is named after the
      // parent's child count including itself, so the first root under an empty parent is "001".
      GameObject objParent = new GameObject ();
      objParent.transform.parent = parent;
      objParent.transform.localPosition = Vector3.zero;
      objParent.transform.localScale = Vector3.one;
      objParent.transform.localRotation = Quaternion.identity;
      objParent.name = parent.childCount.ToString ("000");

      //物件是否显示
      objParent.SetActive (!this.isStartHide);

      //初始化确认物件的显示
      this.iShowNum = this.bStartNum; //如果是-1则直接让num ＝ －
      // For example, bStartNum -1 with bChildNum 6 gives a cap of 6.
      if (this.iShowNum == -1) {//如果是-1则直接让num ＝ －， 如果不是-1则让＝－1会造成覆盖的原始值
        this.iShowNum = this.bChildNum;
      }
      //enemy item do not have own position, calculate by speed
      if (type == Enum_ItemType.Enemy && model == Enum_ViewModel.Base) {
        // Enemy groups in Base view keep the per-child step that AddChild sets, instead of a fixed
        // distance.
        objParent.AddComponent<EnemyListManager> ();
      } else {
        // The step is along the world z axis, taken before the group matrix is applied to each
        // child.
        this.v3DeltaPosition = Vector3.forward * this.fChildNodeDistance;
      }
      //运行事件
      if (this.arrEventIndex != null && this.arrEventIndex.Length > 0) {
        ItemEvent itemEvent = objParent.GetComponent<ItemEvent> ();
        if(!itemEvent) itemEvent = objParent.AddComponent<ItemEvent>();
        itemEvent.SetEvent (this.arrEventIndex, listEvent);
        // Events receive the cap by reference, so they can change how many children spawn. This
        // happens before any child is scheduled, because every parent root is built first.
        itemEvent.RunEvent (ref this.iShowNum);
      }

      // Read after events run, since events may change the root's active state.
      this.isShow = objParent.activeSelf;
      this.objRoot = objParent;
      return objParent;
    }
  }

  /// <summary>
  /// One parsed node record, either a child of a parent group or a standalone item with optional
  /// collider, event and Item_Group data.
  /// </summary>
  public class ItemSingleNodeData
  {
    public bool isChild;
    private float fVersion;
    private bool isEnemy;
    public short id;
    public short iGroupIndex;
    public Vector3 position;
    public Quaternion rotation;
    /// <summary>
    /// Read only for enemy child records.
    /// </summary>
    public byte bEnemyShowCondition;
    public byte bEnemyJumpOutDistance;
    public string strPrefabName;
    public bool isAbleMove;
    public float fMoveSpeed;
    public short iTriggerEffectIndex;
    //陷进类型故意和多特效类型一致
    public Enum_ItemTriggerEffectType triggerType;
    private Enum_ColliderExpandParam enumColliderExpandParam;
    //Q事件可以的参数
    public List<int> listEventParam;
    public Vector3 v3TriggerPosition;
    public Vector3 v3TriggerSize;
    //隐藏判断的参数
    public bool isStartHide;
    public short[] arrEventIndex;

    /// <summary>
    /// 虎相的数据
    /// </summary>
    private ME_MoneyList.Type enumHuXiangType;
    /// <summary>
    /// This field and the ones below are read only for Item_Group records and are later copied onto
    /// ME_MoneyList.
    /// </summary>
    private byte bHuXingNodeNum ;
    private float fBaseLength;
    private float fHeight;
    private ME_MoneyList.Enum_ListType eListType = ME_MoneyList.Enum_ListType.Bridge;
    private float fPtControl2;
    private float fPtControl3;
    private float fHorizonMove;

    public ItemSingleNodeData ()
    {
    }

    #region 解析
    /// <summary>
    /// 解析流对象
    /// </summary>
    /// <param name="r">流对象</param>
    /// <param name="version">解析版本:为了兼容之前的相同过来的数据，以前的数据添加了新的数据.</param>
    /// <returns>判断物件是否需要hashtable.</returns>
    public bool ParseStream(BinaryReader r, float version)
    {
      bool needHashtable = false;
      this.fVersion = version;
      this.isChild = r.ReadBoolean ();
      if (this.isChild) {
        // Before 1.05 the enemy flag is absent and stays false, so child records take their prefab
        // from the parent.
        if (this.fVersion >= 1.05f) {
          this.isEnemy = r.ReadBoolean ();
        }
        if (this.isEnemy) {
          this.strPrefabName = r.ReadString ();
          this.bEnemyShowCondition = r.ReadByte ();
          this.bEnemyJumpOutDistance = r.ReadByte ();
        }
        this.iGroupIndex = r.ReadInt16 ();
        this.ParseVector3 (r, ref this.position);
        this.ParseRotation (r);
      } else {
        // Files before 1.13 carry no id, so it stays 0.
        if (version >= 1.13f) {
          this.id = r.ReadInt16 ();
        }
        this.strPrefabName = r.ReadString ();
        this.isAbleMove = r.ReadBoolean ();
        this.fMoveSpeed = r.ReadSingle ();
        
        this.ParseVector3 (r, ref this.position);
        this.ParseRotation (r);
        bool hasCollider = r.ReadBoolean ();
        if (hasCollider) {
          this.iTriggerEffectIndex = r.ReadInt16 ();
          string strTemp = r.ReadString ();
          this.triggerType = (Enum_ItemTriggerEffectType)Enum.Parse (typeof(Enum_ItemTriggerEffectType), strTemp);
          this.ParseVector3 (r, ref this.v3TriggerPosition);
          this.ParseVector3 (r, ref this.v3TriggerSize);
          if (version >= 1.13f) {
            // The byte is cast directly to the enum without a range check.
            byte bParameterParam = r.ReadByte ();
            this.enumColliderExpandParam = (Enum_ColliderExpandParam)bParameterParam;
            if (this.triggerType == Enum_ItemTriggerEffectType.ShowAfterQteWin) {
              int eventCount = r.ReadInt16 ();
              this.listEventParam = new List<int> ();
              for (int i = 0; i < eventCount; i++) {
                this.listEventParam.Add ((int)r.ReadInt16 ());
              }
              needHashtable = true;
            }
          }
        }

        this.isStartHide = r.ReadBoolean ();

        int eventNum = r.ReadSByte ();
        this.arrEventIndex = new short[eventNum];
        for (int i = 0; i < eventNum; i++) {
          this.arrEventIndex[i] = r.ReadInt16 ();
        }
        //虎相特有属性
        if (this.strPrefabName.Equals ("Item_Group")) {
          byte type = r.ReadByte ();
          this.enumHuXiangType = (ME_MoneyList.Type)type;
          this.bHuXingNodeNum = r.ReadByte ();
          this.fBaseLength = r.ReadSingle ();
          this.fHeight = r.ReadSingle ();

          type = r.ReadByte ();
          this.eListType = (ME_MoneyList.Enum_ListType)type;
          this.fPtControl2 = r.ReadSingle ();
          this.fPtControl3 = r.ReadSingle ();

          if (version >= 1.12f) {
            this.fHorizonMove = r.ReadSingle ();
          }
        }
      }
      return needHashtable;
    }

    private void ParseVector3(BinaryReader r, ref Vector3 v3)
    {
      v3.x = r.ReadSingle ();
      v3.y = r.ReadSingle ();
      v3.z = r.ReadSingle ();
    }

    private void ParseRotation(BinaryReader r)
    {
      // The four components are stored raw, without normalization.
      this.rotation.x = r.ReadSingle ();
      this.rotation.y = r.ReadSingle ();
      this.rotation.z = r.ReadSingle ();
      this.rotation.w = r.ReadSingle ();
    }
    #endregion
    #region 初始化为可重用物体
    /// <summary>
    /// 创建子物体
    /// </summary>
    /// <returns>The child object.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="prefabName">Prefab name.</param>
    public ItemNode InitChildObject(Transform parent, string prefabName)
    {
      ItemNode item = null;
      Transform trans = null;

      // Enemy child records use their own prefab name. Others use the parent record's prefab name.
      if (this.isEnemy) {
        prefabName = this.strPrefabName;
      } 
      if (trans == null) {
        trans = ItemManager.GetItem (prefabName, parent);
      }

      if (trans) {
        item = trans.GetComponent<ItemNode> ();
      }
      if (item) {
        item.Reset ();
        item.transform.position = this.position;
        item.transform.name = parent.childCount.ToString ("000");

        // Position is set in world space but rotation in local space relative to the group root.
        item.transform.localRotation = this.rotation;
        //敌人的特殊出现条件
        if (this.isEnemy) {
          item.enemyShowCondition = (Enum_EnemyShowCondition)this.bEnemyShowCondition;
          item.InitEnemyJumpTrigger (this.bEnemyJumpOutDistance);
        }
        //添加地图触发获取速度倍数
        if (ConstValue.isEndless && item.isNeedScaleTrigger && item.triggerNeedScaleAfterSpeedUp != null) {
          var box = item.triggerNeedScaleAfterSpeedUp.collider as BoxCollider;
          if (box != null) {
            float playerSpeed = 1f; //技能未进行升速时为1
            if (PlayerManager.ins) {
              playerSpeed = PlayerManager.ins.speedRatio;
            }
            float size = item.fScaleTriggerBaseSize * playerSpeed;
            float newCenter = (size / -2f) + 0.5f;
            Vector3 vSize = box.size;
            Vector3 vCenter = box.center;
            vSize.z = size;
            vCenter.z = newCenter;
            box.size = vSize;
            box.center = vCenter;
          }
        }
      }
      return item;
    }

    /// <summary>
    /// 获取或创建单体物件
    /// </summary>
    /// <returns>The single object.</returns>
    /// <param name="parent">Parent.</param>
    /// <param name="listEvent">List event.</param>
    /// <param name="m">M.</param>
    public ItemNode InitSingleObject(
      Transform parent, 
      List<EventNode> listEvent, 
      Matrix4x4 m)
    {
      // Returns null when no Transform is obtained or it has no ItemNode, and the caller then
      // caches nothing.
      ItemNode item = null;
      Transform trans = ItemManager.GetItem (this.strPrefabName, parent);
      if (trans) {
        item = trans.GetComponent<ItemNode> ();
      }
      if (item) {
        item.Reset ();
        item.transform.name = parent.childCount.ToString ("000");
        item.transform.position = this.position;
        item.transform.localRotation = this.rotation;
        // The active state comes from the parsed hide flag, before any events may change it.
        item.gameObject.SetActive (!this.isStartHide);
        // The collider data is applied only when the prefab's own ItemNode type is Collider,
        // whatever the record held.
        if (item.type == Enum_ItemType.Collider) {
          item.iTriggerEffectIndex = this.iTriggerEffectIndex;
          item.triggerEffectType = this.triggerType;
          item.SetCollider (this.v3TriggerPosition, this.v3TriggerSize);  
          item.enumColliderExpandParam = this.enumColliderExpandParam;
          if (null != this.listEventParam) {
            item.listEventParam.AddRange (this.listEventParam);
          }
        }
        // Movable items take the parsed speed and start with their model hidden. All other items
        // get a speed of 0.
        if (isAbleMove) {
          item.fMoveSpeed = this.fMoveSpeed;
          //Enemy_ReLoad特殊需求
          item.ShowHideModel (false);
        } else {
          //init enemy speed
          item.fMoveSpeed = 0f;
        }
        //运行事件
        if (this.arrEventIndex != null && this.arrEventIndex.Length > 0) {
          GameObject eventObj = item.gameObject;
          ItemEvent itemEvent = eventObj.GetComponent<ItemEvent> ();
          if (!itemEvent) itemEvent = eventObj.AddComponent<ItemEvent> ();
          itemEvent.SetEvent (this.arrEventIndex, listEvent);
          // The counter is local and starts at 0, so changes made by events are discarded.
          int num = 0;
          itemEvent.RunEvent (ref num);
        }
        //虎相
        if (this.strPrefabName.Equals ("Item_Group")) {
          // trans and item refer to the same object, so ME_MoneyList is read from the spawned item
          // itself.
          ME_MoneyList mlist = trans.GetComponent<ME_MoneyList> ();
          if (mlist != null) {
            mlist.type = this.enumHuXiangType;
            mlist.iNum = this.bHuXingNodeNum;
            mlist.fBaseLength = this.fBaseLength;
            mlist.fHeight = this.fHeight;
            mlist.eListType = this.eListType;
            mlist.fPtControl2 = this.fPtControl2;
            mlist.fPtControl3 = this.fPtControl3;
            mlist.fHorizonMove = this.fHorizonMove;
            mlist.UpdateInGame ();
          }
        }
        //添加所在路数据
        item.transform.position = m.MultiplyPoint3x4 (item.transform.position);
        // The group matrix is applied just above, so InitItemRoad sees the final world position,
        // while the Item_Group layout before it ran at the untransformed position.
        item.InitItemRoad ();

        // When the activity is open, refresh-point items get a companion word item. It has the
        // same parent, local position and rotation and unit scale, and is created only for a
        // non-zero drop id.
        if (ActivityData.Singleton().isOpen(ActivityData.EActivityID.E_ACTIVITY_ID_103) )
          if(item.type == Enum_ItemType.RefreshPoint && this.strPrefabName.Equals ("Tool_RefreshPoint"))
          {
            Active_Data_Node Active = GodBLL.publicData.Get_Active_Drop_Data(ConstValue.attrStageMode) ;
            int dropID =  Active.GetActivityDropID() ; 
            ConstTools.LogError ("dropID " + dropID) ; 
            if (dropID != 0) {            
              string strPrefabName = "Item_Word_" + dropID ;
              ItemNode node2 = ItemManager.CreateSingleItem (strPrefabName, false);
              node2.transform.parent = item.transform.parent;
              node2.transform.localPosition = item.transform.localPosition;
              node2.transform.localRotation = item.transform.localRotation;
              node2.transform.localScale = Vector3.one;
            }
          }
      }
      return item;
    }
    #endregion
  }
}

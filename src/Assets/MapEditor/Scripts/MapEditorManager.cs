/*
 * Drives the map editor scene: it spawns items under objModelList, opens and closes the file,
 * length and camera panels, and saves and loads levels. A save writes an XML file under
 * Assets/MapEditor/Data/DiWuData and a binary .btb file under StreamingAssets/StreamDiWu, both
 * named from inputFileName, with a Random_ prefix for random maps. A load clears the scene through
 * NewConfirm, rebuilds the items from XML, and then links QTE-triggered colliders to their
 * targets. iMapLength and the static ME_ItemNodeUsed.iIndex are shared state, saved with each file
 * and restored from it.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Xml;
using System;
using dradevan.Data;
using dradevan.Tools;
using dradevan.Item;
using dradevan.Road;

public class MapEditorManager : MonoBehaviour
{
	//当前地图的版本号
	public const float fVersion = 1.13f;

	//长度步进
	private const int iBaseLength = 56;

	//每次米数增加
	private const int iMapLengthStep = 10;

	
	//直线组命名规则
	public const string strName_StraightGroup = "-[S-直线物体]";
	//弧线组
	public const string strName_HuXianGroup = "-[H-弧线物体]";
	//道具
	public const string strName_DaoJu = "-[D-道具]";
	//敌人
	public const string strName_Enemy = "-[E-敌人]";
	//碰撞
	public const string strName_Collider = "-[C-碰撞]";
	//刷新点
	public const string strName_RefreshPoint = "-[R-刷新点]";
	/// <summary>
	/// 文件窗口
	/// </summary>
	public GameObject objFile;
	/// <summary>
	/// 镜头窗口
	/// </summary>
	public GameObject objCameraTool;
	/// <summary>
	/// 地图长度窗口
	/// </summary>
	public GameObject objSetLength;
	/// <summary>
	/// 地图地面列表对象
	/// </summary>
	public GameObject objGroundList;
	/// <summary>
	/// 地图长度文本控件
	/// </summary>
	public UILabel labelLength;
	/// <summary>
	/// 关卡名称输入文本控件
	/// </summary>
	public UIInput inputFileName;
	/// <summary>
	/// 备注
	/// </summary>
	public UIInput inputBeiZhu;
	/// <summary>
	/// 提示对话框
	/// </summary>
	public ME_MessageBox messageBox;
	/// <summary>
	/// 地图长度滑动控件
	/// </summary>
	public UISlider sliderLength;
	/// <summary>
	/// 物体列表对象
	/// </summary>
	public GameObject objModelList;
	/// <summary>
	/// 当前打开文件显示文本
	/// </summary>
	public UILabel labelCurrentFile;
	/// <summary>
	/// 设置地图长度Toggle列表
	/// </summary>
	public List<UIToggle> listMapLength = new List<UIToggle>();
	/// <summary>
	/// 地图配置信息
	/// </summary>
	private int iMapLength = iBaseLength;//地图长度
	/// <summary>
	/// 事件管理器
	/// </summary>
	public ME_EventManager scriptEventManager;
	/// <summary>
	/// 地面节点对象
	/// </summary>
	public Transform transGround;
	/// <summary>
	/// 模式信息
	/// </summary>
	public ME_Info scriptInfo;
	/// <summary>
	/// Boss关信息
	/// </summary>
	public ME_BossInfo scriptBossInfo;
	/// <summary>
	/// 道路管理器
	/// </summary>
	public ME_RoadManager scriptRoadManager;
	/// <summary>
	/// Turns off gravity for the whole scene so placed items stay where they are put, flags editor
	/// mode, and loads the road and item pools under this object.
	/// </summary>
	void Start()
	{
		Physics.gravity = Vector3.zero;

		ConstValue.isEditorModel = true;

		ConstTools.LoadNewPrefab("Pool_Road", Enum_PrefabType.Other, transform);
		ConstTools.LoadNewPrefab("Pool_Item", Enum_PrefabType.Other, transform);
	}
	public void AddItem(GameObject objItem)
	{
		//实例化对象
		GameObject objAdd = Instantiate(objItem) as GameObject;
		//设置父节点
		objAdd.transform.parent = objModelList.transform;
		//设置比例
		objAdd.transform.localScale = Vector3.one;

		// Rigidbodies that use gravity are made kinematic so physics cannot move an item once it
		// is placed.
		if (objAdd.rigidbody != null && objAdd.rigidbody.useGravity)
		{
			objAdd.rigidbody.useGravity = false;
			objAdd.rigidbody.isKinematic = true;
		}
		//策划需要组的概念
		//需要一个临时父节点
		GameObject objTempNode = null;
		//获取待添加对象的ItemNode脚本
		ItemNode node = objAdd.GetComponent<ItemNode>();
		if (node)
		{
			//首先通过底部节点获取与地面节点的高度差,以这个差值去定位
			Vector3 tempBottomPosition = node.transBottomPoint.position;
			// The item is lowered so its bottom point sits on the ground, and x and z are set to
			// zero. For example, a pivot at y=2 with its bottom point at y=0.5 gives an offset of
			// 1.5; with the ground at y=10 the pivot goes to 11.5.
			Vector3 tempOffset = node.transform.position - tempBottomPosition;
			Vector3 tempNodePosition = Vector3.zero;
			tempNodePosition.y = transGround.position.y + tempOffset.y;
			objAdd.transform.position = tempNodePosition;

			// Coins and enemies are wrapped in a new group node that holds ME_ItemCopyTools, and
			// the clone becomes its first member "0000". All other types get ME_ItemNodeUsed on
			// the clone itself, with the prefab name recorded.
			switch (node.type)
			{
				//金币
				case Enum_ItemType.JinBi:
					objTempNode = new GameObject();
					objTempNode.transform.parent = objModelList.transform;
					objTempNode.transform.position = Vector3.zero;
					objTempNode.transform.localScale = Vector3.one;
					objAdd.transform.parent = objTempNode.transform;
					objAdd.name = "0000";
					objTempNode.AddComponent<ME_ItemNodeUsed>();
					ME_ItemCopyTools tempTools = objTempNode.AddComponent<ME_ItemCopyTools>();
					tempTools.Set(transGround, objItem);
					// The group object keeps its default name with the tag appended, and the tag
					// marks the group's kind in the hierarchy.
					objTempNode.name += strName_StraightGroup;
					break;
				//敌人
				case Enum_ItemType.Enemy:
					objTempNode = new GameObject();
					objTempNode.transform.parent = objModelList.transform;
					objTempNode.transform.position = Vector3.zero;
					objTempNode.transform.localScale = Vector3.one;
					objAdd.transform.parent = objTempNode.transform;
					objAdd.name = "0000";
					objTempNode.AddComponent<ME_ItemNodeUsed>();
					ME_ItemCopyTools enemyTools = objTempNode.AddComponent<ME_ItemCopyTools>();
					enemyTools.Set(transGround, objItem);
					objTempNode.name += strName_Enemy;
					break;
				//碰撞
				case Enum_ItemType.Collider:
					ME_ItemNodeUsed itemUsed = objAdd.AddComponent<ME_ItemNodeUsed>();
					itemUsed.SetPrefabName(objItem.name);
					objAdd.name += strName_Collider;
					break;
				//刷新点
				case Enum_ItemType.RefreshPoint:
					ME_ItemNodeUsed itemRefresh = objAdd.AddComponent<ME_ItemNodeUsed>();
					itemRefresh.SetPrefabName(objItem.name);
					objAdd.name += strName_RefreshPoint;
					break;
				//弧线组(金币)
				case Enum_ItemType.ItemGroup:
					ME_ItemNodeUsed itemHuXian = objAdd.AddComponent<ME_ItemNodeUsed>();
					itemHuXian.SetPrefabName(objItem.name);
					objAdd.name += strName_HuXianGroup;
					// Arc coin groups enable their ME_MoneyList if the prefab has one.
					ME_MoneyList moneyList = itemHuXian.GetComponent<ME_MoneyList>();
					if (moneyList != null)
					{
						moneyList.enabled = true;
					}
					break;
				//道具
				case Enum_ItemType.DaoJu:
					ME_ItemNodeUsed itemDaoJu = objAdd.AddComponent<ME_ItemNodeUsed>();
					itemDaoJu.SetPrefabName(objItem.name);
					objAdd.name += strName_DaoJu;
					break;
				//其他
				default:
					ME_ItemNodeUsed itemOther = objAdd.AddComponent<ME_ItemNodeUsed>();
					itemOther.SetPrefabName(objItem.name);
					break;
			}
		}
		// The event component goes on the group when one was made, otherwise on the clone. A
		// prefab without ItemNode gets only this component and no ME_ItemNodeUsed.
		ME_EventUsed eventUsed = null;
		if (objTempNode)
		{
			eventUsed = objTempNode.AddComponent<ME_EventUsed>();
		}
		else
		{
			eventUsed = objAdd.AddComponent<ME_EventUsed>();
		}
	}
	public void CloseFile()
	{
		if (objFile)
		{
			objFile.SetActive(false);
		}
	}
	public void OpenFile()
	{
		if (objFile)
		{
			objFile.SetActive(true);
		}
	}
	public void ShowSetLength()
	{
		if (objSetLength)
		{
			objSetLength.SetActive(true);
			// Picks the toggle for the current length. For example, 112 / 56 - 1 gives 1, the
			// second toggle. This requires listMapLength to be ordered by multiples of iBaseLength
			// and iMapLength to be at least 56.
			int index = iMapLength / iBaseLength - 1;
			listMapLength[index].value = true;
		}
	}
	public void HideSetLength()
	{
		if (objSetLength)
		{
			objSetLength.SetActive(false);
		}
	}
	public void ShowCameraTool(GameObject obj)
	{
		if (!objCameraTool)
		{
			return;
		}
		// obj is the clicked control, and the panel follows its toggle state. A sender without a
		// UIToggle changes nothing.
		UIToggle toggle = obj.GetComponent<UIToggle>();
		if (toggle)
		{
			objCameraTool.SetActive(toggle.value);
		}
	}
	/// <summary>
	/// 设置地面长度,地图节点名是000,001,002,按长度除以基础长度得到显示的地面节点数量,设置地图的长度
	/// </summary>
	public void SetGroundLength(string length)
	{
		if (objGroundList)
		{
			// The input carries a 米 suffix, for example "168米". Once stripped, 168 / 56 = 3, so
			// ground segments 000, 001 and 002 are shown and the rest hidden. Text that is not
			// numeric makes int.Parse throw.
			length = length.Replace("米", string.Empty);
			int iLength = int.Parse(length);
			int iValue = iLength / iBaseLength;
			
			for (int i = 0, max = objGroundList.transform.childCount; i < max; i++)
			{
				// Segments are found by their three-digit name rather than by child order, and a
				// name that is not found is skipped.
				Transform trans = objGroundList.transform.FindChild(i.ToString("000"));
				if (trans)
				{
					trans.gameObject.SetActive(i < iValue);
				}
			}
			// iMapLength changes only when objGroundList is assigned.
			iMapLength = iLength;
		}
	}
	/// <summary>
	/// 设置地图长度
	/// </summary>
	private void SetMapLength(int length)
	{
		iMapLength = length;
		// Builds the suffixed string so that loading goes through the same parse and show path as
		// the length toggles.
		SetGroundLength(iMapLength + "米");
	}
	/// <summary>
	/// 存储XML文件夹
	/// </summary>
	private string GetXMLPath(bool isRandom)
    {
		string FileName = inputFileName.value;
		
		//xml为所有关卡的路径
		if (isRandom)
		{
			// Any occurrence of "Random_" counts as already prefixed. Otherwise the prefix is
			// added and written back into the input field, so the FileName attribute, the stream
			// path and the label all use the prefixed name. For example, "Stage1" becomes
			// Assets/MapEditor/Data/DiWuData/Random_Stage1.xml.
			int index = FileName.IndexOf("Random_");
			if (index == -1)
			{
				inputFileName.value = FileName = "Random_" + FileName;
			}
		}

		string xmlDir = "Assets/MapEditor/Data/DiWuData/";
		string strPath = FileName + ".xml";
		strPath = xmlDir + strPath;
		return strPath;
	}
	//得到文件流地址
	private string GetStreamPath(bool isRandom)
	{
		string FileName = inputFileName.value;
		
		// Applies the same prefix rule without touching the input field. In SaveConfirm,
		// GetXMLPath has already updated the field by the time this runs.
		if (isRandom)
		{
			int index = FileName.IndexOf("Random_");
			if (index == -1)
			{
				FileName = "Random_" + FileName;
			}
		}

		string fileName = FileName + ".btb";
		string streamPath = Application.streamingAssetsPath;
		streamPath = System.IO.Path.Combine(streamPath, "StreamDiWu");
		streamPath = System.IO.Path.Combine(streamPath, fileName);
		return streamPath;
	}
	//点击保存按钮
	public void Save()
	{
		//文件名不能为空
		if (string.IsNullOrEmpty(inputFileName.value))
		{
			messageBox.Show(ME_MessageBox.ButtonType.OK, "文件名不能为空", null);
			return;
		}

        //根据xml地址判断改文件是否存在
        string xmlPath = GetXMLPath(scriptInfo.isRandom);
        // For an existing file, SaveConfirm runs only as the Yes callback of the dialog.
        // GetXMLPath may already have prefixed the input field by this point.
        if (System.IO.File.Exists(xmlPath))
        {
            messageBox.Show(ME_MessageBox.ButtonType.YesNo, "文件已经存在,是否覆盖？", SaveConfirm);
        }
        else
		{
            SaveConfirm();
        }
    }
	private void SaveConfirm()
	{
        // The steps run in order: XML save, label, binary stream, success box. An exception at any
        // step skips the rest and is only logged, with no message box.
        try
        {
            string xmlPath = GetXMLPath(scriptInfo.isRandom);

            XmlDocument doc = new XmlDocument();
            XmlElement root = doc.CreateElement("Root");


            XmlAttribute attr = doc.CreateAttribute("SaveTime");
            // SaveTime uses the current culture, while Version and the ground coordinates use the
            // invariant culture so that the invariant float.Parse in Load reads them back.
            attr.Value = DateTime.Now.ToString();
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("Version");
            attr.Value = fVersion.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("FileName");
            attr.Value = inputFileName.value;
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("MapLength");
            attr.Value = iMapLength.ToString();
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("MaxIndex");
            // Saves the static item counter, which Load writes back after the items are rebuilt.
            attr.Value = ME_ItemNodeUsed.iIndex.ToString();
            root.Attributes.Append(attr);

			attr = doc.CreateAttribute("GroundY");
			attr.Value = transGround.position.y.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.Attributes.Append(attr);

			attr = doc.CreateAttribute("GroundZ");
			attr.Value = transGround.position.z.ToString(System.Globalization.CultureInfo.InvariantCulture);
            root.Attributes.Append(attr);

            attr = doc.CreateAttribute("BeiZhu");
            attr.Value = inputBeiZhu.value;
            root.Attributes.Append(attr);

			scriptInfo.Serialize(doc, root);

            scriptBossInfo.Serialize(doc, root);

            scriptRoadManager.Serialize(doc, root);

			doc.AppendChild(root);
			//模型列表
			for (int i = 0, max = objModelList.transform.childCount; i < max; i++)
			{
				// Each direct child of objModelList becomes one Item element. The components found
				// on it decide which extra data goes inside; a group node carries both
				// ME_ItemNodeUsed and ME_ItemCopyTools.
				Transform trans = objModelList.transform.GetChild(i);
				
				XmlElement element = doc.CreateElement("Item");
				attr = doc.CreateAttribute("ObjName");
				attr.Value = trans.name;
				element.Attributes.Append(attr);
				//Node
				ME_ItemNodeUsed node = trans.GetComponent<ME_ItemNodeUsed>();
				if (node)
				{
					node.Serialize(doc, element);
				}

				ME_ItemCopyTools tools = trans.GetComponent<ME_ItemCopyTools>();
				if (tools)
				{
					tools.Serialize(doc, element);
				}
				ME_MoneyList moneyList = trans.GetComponent<ME_MoneyList>();
				if (moneyList)
				{
					moneyList.Serialize(doc, element);
				}


				root.AppendChild(element);
			}
           
			//保存事件节点

			scriptEventManager.Serialize(doc, root);
			// Event data is written after the items, and Load finds it by the EventRoot element
			// name.
			doc.Save(xmlPath);

			SetCurrentFile();

			SaveStream();

			messageBox.Show(ME_MessageBox.ButtonType.OK, "保存成功", null);
            
        }
        catch (Exception ex)
        {
            dradevan.Tools.Debug.Log(ex.ToString());
        }
	}
	/// <summary>
	/// 保存文件流
	/// </summary>
	private void SaveStream()
	{
		string strPath = GetStreamPath(scriptInfo.isRandom);
		DataWriter.Save(strPath, SaveStreamDelegate);
	}
	/// <summary>
	/// 存储文件流协议
	/// </summary>
	private void SaveStreamDelegate(System.IO.BinaryWriter writer)
	{
		// The first pass numbers the groups in hierarchy order, tags each group member with its
		// group's index, and gathers group members and standalone items into a single node list.
		List<ME_ItemCopyTools> listCopy = new List<ME_ItemCopyTools>();
		List<ItemNode> listNode = new List<ItemNode>();
		int childCount = objModelList.transform.childCount;
		int iParentGroupIndex = 0;
		for (int i = 0; i < childCount; i++)
		{
			Transform trans = objModelList.transform.GetChild(i);
			ME_ItemCopyTools copyTools = trans.GetComponent<ME_ItemCopyTools>();
			//组
			if (copyTools)
			{
				copyTools.iGroupIndex = iParentGroupIndex++;
				listCopy.Add(copyTools);

				int childCount2 = trans.childCount;
				for (int j = 0; j < childCount2; j++)
				{
					Transform trans2 = trans.GetChild(j);
					ItemNode node = trans2.GetComponent<ItemNode>();
					node.iParentGroupIndex = copyTools.iGroupIndex;
					listNode.Add(node);
				}
			}
			else
			{
				ItemNode node = trans.GetComponent<ItemNode>();
				listNode.Add(node);
			}
		}
		//按照Z坐标排序
		IEnumerable<ItemNode> listInfo = listNode.OrderBy(node => node.transform.position.z);
		listNode = listInfo.ToList();

		//先写版本号大不标识 后面的同理
		writer.Write(fVersion.ToString(System.Globalization.CultureInfo.InvariantCulture));
		// Header layout: version string, short map length, environment string, the isRandom flag,
		// then the random-only level, type and group name. A reader must consume the fields in
		// this same order and with these same types.
		writer.Write((short)iMapLength);
		//写入默认场景
		writer.Write(scriptInfo.roadEnvironment.ToString());
		//是否随机地图
		writer.Write(scriptInfo.isRandom);
		// Boss fields follow only when the map is random and of the Boss type, so a reader must
		// check both conditions before reading them.
		if (scriptInfo.isRandom)
		{
			writer.Write((sbyte)scriptInfo.level);
			writer.Write(scriptInfo.roadType.ToString());
			writer.Write(scriptInfo.roadGroupName.ToString());
			//Boss信息
			if (scriptInfo.roadType == Enum_RoadTypeOfRandom.Boss)
			{
				//NextRoadLength
				writer.Write((sbyte)scriptBossInfo.iNextRoadLength);
				//JiangLiName
				writer.Write(scriptBossInfo.strJiangLiRoadName);
				//PlayerSpeed
				writer.Write((sbyte)scriptBossInfo.iPlayerSpeed);
				//MinLevel
				writer.Write((sbyte)scriptBossInfo.bMinLevel);
				//MaxLevel
				writer.Write((sbyte)scriptBossInfo.bMaxLevel);
				//NextBossName
				writer.Write(scriptBossInfo.strNextBossRoadName);

			}
		}

		//事件信息
		scriptEventManager.SerializeStream(writer);



		// Group section: a count, then for each group its ME_ItemNodeUsed id (0 if there is none)
		// followed by the copy tool's own data.
		short iTempID = 0;
		//内存量最大的是普通物体
		writer.Write((short)listCopy.Count);
		for (int i = 0; i < listCopy.Count; i++)
		{
            iTempID = 0;
			ME_ItemNodeUsed temp = listCopy[i].GetComponent<ME_ItemNodeUsed>();
			if (temp != null)
			{
				iTempID = (short)temp.id;
			}            
			writer.Write(iTempID);
			listCopy[i].SerializeStream(writer);
		}

		ME_MoneyList moneyList = null;
		//组
		writer.Write((short)listNode.Count);
		// Node section: a count, then for each node a flag. It is false for items carrying their
		// own ME_ItemNodeUsed, followed by that data and any money list. It is true for group
		// members, followed by the enemy fields if any, the parent group index, the world position
		// and the local rotation as x, y, z, w.
		for (int i = 0; i < listNode.Count; i++)
		{
			ME_ItemNodeUsed used = listNode[i].transform.GetComponent<ME_ItemNodeUsed>();
			//物体
			if (used)
			{
				//是否组
				writer.Write(false);
				used.SerializeStream(writer);

				moneyList = listNode[i].transform.GetComponent<ME_MoneyList>();
				if (moneyList != null)
				{
					moneyList.SerializeStream(writer);
				}
			}
			//组
			else
			{
				//是否组
				writer.Write(true);

				//是否敌人
				bool bIsEnemy = (listNode[i].type == Enum_ItemType.Enemy);
				writer.Write(bIsEnemy);

				if (bIsEnemy)
				{
					writer.Write(listNode[i].strPrefabName);
					//触发条件
					writer.Write((byte)listNode[i].enemyShowCondition);
					//跳出距离
					writer.Write((byte)listNode[i].iEnemyJumpOutDistance);
				}
				
				//父亲组
				writer.Write((short)listNode[i].iParentGroupIndex);
				//坐标
				writer.Write(listNode[i].transform.position.x);
				writer.Write(listNode[i].transform.position.y);
				writer.Write(listNode[i].transform.position.z);
				//旋转
				writer.Write(listNode[i].transform.localRotation.x);
				writer.Write(listNode[i].transform.localRotation.y);
				writer.Write(listNode[i].transform.localRotation.z);
				writer.Write(listNode[i].transform.localRotation.w);
			}
		}
	}



	public void Load()
	{
        //文件名
        if (string.IsNullOrEmpty(inputFileName.value))
        {
            messageBox.Show(ME_MessageBox.ButtonType.OK, "文件名不能为空", null);
            return;
        }
        //获取路径
        string xmlPath = GetXMLPath(false);
        //判断文文件是否存在
        if (!System.IO.File.Exists(xmlPath))
        {
            messageBox.Show(ME_MessageBox.ButtonType.OK, "文件不存在", null);
            return;
        }
		// Clears the scene without a prompt before parsing, so an exception in the try block
		// leaves only what was rebuilt up to that point.
		NewConfirm();
        try
        {
            XmlDocument doc = new XmlDocument();
            doc.Load(xmlPath);
			XmlElement root = doc.SelectSingleNode("Root") as XmlElement;

			// The file version is the compatibility key: road data is read only from 1.1 on, and
			// the version is passed on to the item deserializers.
			float fTempVersion = float.Parse(root.GetAttribute("Version"), System.Globalization.CultureInfo.InvariantCulture);

			//AllInfo信息
			scriptInfo.Deserialize(root);
			
			//Boss关卡信息
			scriptBossInfo.Deserialize(root);

			//跑道信息
			if (fTempVersion >= 1.1f)
			{
				scriptRoadManager.Deserialize(root);
			}
            
			//读取活动信息
			XmlElement xmlEventRoot = root.SelectSingleNode("EventRoot") as XmlElement;
            if (xmlEventRoot != null)
			{
				scriptEventManager.Deserialize(xmlEventRoot);
			}
			
			inputBeiZhu.value = root.GetAttribute("BeiZhu");

			List<ME_ItemNodeUsed> listHasEventWinShow = new List<ME_ItemNodeUsed>();
			XmlNodeList nodeList = root.SelectNodes("Item");
			for (int i = 0; i < nodeList.Count; i++)
			{
				XmlElement element = nodeList[i] as XmlElement;
				GameObject itemObj = ME_ItemNodeUsed.Deserialize(element, objModelList, fTempVersion);

				//存在子节点
				if (element.ChildNodes.Count > 0 && itemObj && element.ChildNodes[0].Name.Equals("Node"))
				{
					// Only a first child named "Node" is examined, and its Type attribute selects
					// the extra component. ME_ItemCopyTools is added fresh, while ME_MoneyList is
					// fetched and must already exist on the object.
					string nodeName = element.ChildNodes[0].Name;
					XmlElement xmlChild = element.SelectSingleNode(nodeName) as XmlElement;

					string type = xmlChild.GetAttribute("Type");
					if (type.Equals("ME_MoneyList"))
					{
						ME_MoneyList list = itemObj.GetComponent<ME_MoneyList>();
						list.Deserialize(xmlChild, fTempVersion);
					}
					else if (type.Equals("ME_ItemCopyTools"))
					{
                        ME_ItemCopyTools tools = itemObj.AddComponent<ME_ItemCopyTools>();
						tools.Deserialize(xmlChild, fTempVersion, transGround);
					}
				}

				ItemNode node = itemObj.GetComponent<ItemNode>();
				ME_ItemNodeUsed used = itemObj.GetComponent<ME_ItemNodeUsed>();
				if (node != null && used != null)
				{
                    // Colliders that appear after a QTE win are collected here and linked in a
                    // second pass, once every item exists.
                    if (node.type == Enum_ItemType.Collider && used.triggerEffectType == Enum_ItemTriggerEffectType.ShowAfterQteWin)
					{
						//这个碰撞是可出发并显示的，先记录
						listHasEventWinShow.Add(used);
					}
				}
			}

			//按层级需要对触发出现的进行目标寻找
			List<ME_ItemNodeUsed> listNodeUsed = new List<ME_ItemNodeUsed>();
			// Searches the whole hierarchy, group members included; GetComponentsInChildren
			// without arguments skips inactive objects.
			ME_ItemNodeUsed[] arrTempNode = objModelList.GetComponentsInChildren<ME_ItemNodeUsed>();
			listNodeUsed.AddRange(arrTempNode);
			for (int i = 0; i < listHasEventWinShow.Count; i++)
			{
				listHasEventWinShow[i].FindEventTarget(listNodeUsed);
			}

            
			iMapLength = int.Parse(root.GetAttribute("MapLength"));
            SetMapLength(iMapLength);

            // Runs after the items are rebuilt, so the saved counter replaces any value the item
            // deserializers left.
            ME_ItemNodeUsed.iIndex = int.Parse(root.GetAttribute("MaxIndex"));
			SetCurrentFile();
			messageBox.Show(ME_MessageBox.ButtonType.OK, "读取成功", null);
        }
        catch (Exception ex)
        {
            dradevan.Tools.Debug.Log(ex.ToString());
        }
	}
	//点击新建
	public void New()
	{
		//有对象的情况
		if (objModelList.transform.childCount > 0)
		{
			// With an empty model list nothing happens, and no settings are reset.
			messageBox.Show(ME_MessageBox.ButtonType.YesNo, "是否新建？", NewConfirm);
		}
	}
	//新建成功后回调
	public void NewConfirm()
	{
		// Iterates backwards because DestroyImmediate removes each child at once, which would
		// shift forward indices.
		for (int i = objModelList.transform.childCount - 1; i >= 0; i--)
		{
			Transform trans = objModelList.transform.GetChild(i);
			DestroyImmediate(trans.gameObject);
		}
		scriptEventManager.Clear();
		scriptBossInfo.Reset();
		scriptInfo.Reset();
		ME_ItemNodeUsed.iIndex = 0;
	}
	private void SetCurrentFile()
	{
		if (labelCurrentFile)
		{
			// Shows the name as it is after any Random_ prefix has been applied.
			labelCurrentFile.text = inputFileName.value + ".xml";
		}
	}
}

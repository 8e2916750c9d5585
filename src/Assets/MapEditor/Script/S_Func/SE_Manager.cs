/*
 * Coordinates the stage editor. On startup it loads the road prefabs from Resources into
 * listRoadPrefabs, hands them to the drag tool, and later routes add-road requests to the straight
 * or corner manager by shape. UpdateRoadConnect starts at the straight group flagged as stage
 * start and walks through corners and straight groups, placing each piece from the one before it;
 * LateUpdate runs it when isReconnectRoad is set. Save writes the stage as XML and then as a
 * binary .btb stream, and Load clears the scene through NewConfirm before reading the XML back.
 * strFileName must be set through SetFileName before Save or Load will do anything.
 */
using dradevan.Data;
using dradevan.Road;
using dradevan.Tools;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using UnityEngine;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// 场景编辑器总管理
/// </summary>
public class SE_Manager : MonoBehaviour
{
    #region 变量
    //当前场景配置版本号---------------------------------------------------------
    const string strVersion = "1.10";

    /// <summary>
    /// 文件工具
    /// </summary>
    public GameObject objFileTools;
    /// <summary>
    /// 右下角的摄影机配置
    /// </summary>
    public GameObject objCameraTool;
    /// <summary>
    /// 地物物体列表
    /// </summary>
    public GameObject objDiWuList;

    /// <summary>
    /// 编辑器操作提示
    /// </summary>
    public GameObject objInfo;

    /// <summary>
    /// 消息框
    /// </summary>
    public ME_MessageBox messageBox;

    /// <summary>
    /// 地块摆放工具
    /// </summary>
    public SE_DragRootManager scriptDragManager;

    /// <summary>
    /// 添加地物预设
    /// </summary>
    public GameObject objAddDiWu;

    /// <summary>
    /// 添加地物
    /// </summary>
    public SE_AddDiWuManager scriptAddDiWuManager;

    /// <summary>
    /// 地物列表
    /// </summary>
    public SE_DiWuListManager scriptDiWuListManager;

    /// <summary>
    /// 当前文件的label
    /// </summary>
    public UILabel labelCurrentFile;
    //添加地块相关----------------------------------------------------------

    /// <summary>
    /// 弯路
    /// </summary>
    public GameObject objCornerParent;
    /// <summary>
    /// Assigned in Start from objCornerParent, so it stays null until Start has run; reconnecting,
    /// saving, loading, New and IsHaveData all use it directly.
    /// </summary>
    [HideInInspector]
    public SE_CornerManager scriptCornerManager = null;

    /// <summary>
    /// 直路
    /// </summary>
    public GameObject objStraightParent;

    /// <summary>
    /// Assigned in Start from objStraightParent; like the corner manager, it must be set before any
    /// reconnect, save, load or query runs.
    /// </summary>
    [HideInInspector]
    public SE_StraightManager scriptStraightManager = null;
    //添加地块相关---------------------------------------------------------
    //对应游戏快捷键
    public SE_ShortcutKey scriptShortcutKey;
    //ss文件相关
    public SE_StageData scriptStageData;

    /// <summary>
    /// Written into and read back from the XML next to the stage data, and handed to
    /// SE_StageData.SerializeStream for the binary file.
    /// </summary>
    public ME_BossInfo scriptBossInfo;
    //场景掉落数据
    public SE_RoadInfo scriptRoadInfo;
    /// <summary>
    /// 当前保存文件名
    /// </summary>
    string strFileName = null;
    /// <summary>
    /// 是否重新连接路
    /// </summary>
    bool isReconnectRoad = false;
    /// <summary>
    /// 当前是否正在测试场景
    /// </summary>
    bool isTestStage = false;
    /// <summary>
    /// 地块列表 显示出来的Prefab
    /// </summary>
    List<RoadNode> listRoadPrefabs = new List<RoadNode>();
    #endregion 变量

    #region 系统方法
    /// <summary>
    /// Awake runs before any Start in the loaded scene, so other components already see both global
    /// flags set when they start.
    /// </summary>
    private void Awake()
    {
        ConstValue.isTestStage = true;
        ConstValue.isEditorModel = true;
    }

    // Use this for initialization
    private void Start()
    {
        // Both managers are cached from their parent objects here, and the file panel is closed
        // before the road prefabs load.
        scriptStraightManager = objStraightParent.GetComponent<SE_StraightManager>();

        scriptCornerManager = objCornerParent.GetComponent<SE_CornerManager>();

        //关闭文件界面

        CloseFile();

        //加载地块Prefab
        LoadRoadPrefab();

        // Loads the road and item pool prefabs, passing this object's transform.
        ConstTools.LoadNewPrefab("Pool_Road", Enum_PrefabType.Other, transform);
        ConstTools.LoadNewPrefab("Pool_Item", Enum_PrefabType.Other, transform);
    }

    private void LateUpdate()
    {
        // Reconnection runs after all Update calls and at most once a frame, however often the
        // flag was raised; the flag is cleared afterwards.
        if (isReconnectRoad)
        {
            UpdateRoadConnect();
            isReconnectRoad = false;
        }
    }
    #endregion 系统方法

    #region 设置
    /// <summary>
    /// 加载地块Prefab
    /// </summary>
    private void LoadRoadPrefab()
    {
        UnityEngine.Object[] objs = null;

        // Takes every asset under Resources/Prefabs/NSNS_Road, casts each one to GameObject and
        // keeps its RoadNode. The list order becomes the prefab table written into save files.
        objs = Resources.LoadAll("Prefabs/NSNS_Road");

        // Cleared first so that calling this again does not duplicate entries.
        listRoadPrefabs.Clear();

        Debug.Log("Road num: " + objs.Length);

        for (int i = 0; i < objs.Length; i++)
        {
            GameObject obj = objs[i] as GameObject;
            RoadNode road = obj.GetComponent<RoadNode>();
            listRoadPrefabs.Add(road);
        }

        if (scriptDragManager)
        {
            // The drag tool gets the list only when it is assigned.
            scriptDragManager.SetDiKuaiList(listRoadPrefabs);
        }
    }
    #endregion 设置

    #region 功能方法
    /// <summary>
    /// 测试编辑的场景
    /// </summary>
    public void TestStage()
    {
        // The flag makes SaveConfirm open the stage through scriptShortcutKey instead of showing
        // the success box. If Save returns early because no file name is set, the flag stays true
        // and the next successful save opens the stage.
        isTestStage = true;
        Save();
    }

    /// <summary>
    /// 跳转到地物界面
    /// </summary>
    public void ShowDiWu()
    {
        ShowAddDiWu(true);
    }

    /// <summary>
    /// 隐藏地物界面
    /// </summary>
    public void HideDiWu()
    {
        ShowAddDiWu(false);
    }
    /// <summary>
    /// Switches between placing scenery and placing roads. The add-scenery panel and the drag tool
    /// are set to opposite active states, each one only if it is assigned.
    /// </summary>
    private void ShowAddDiWu(bool isShow)
    {
        if (objAddDiWu)
        {
            objAddDiWu.SetActive(isShow);
        }

        if (scriptDragManager)
        {
            scriptDragManager.gameObject.SetActive(!isShow);
        }
    }

    /// <summary>
    /// 关闭文件
    /// </summary>
    public void CloseFile()
    {
        if (objFileTools)
        {
            objFileTools.SetActive(false);
        }
    }

    /// <summary>
    /// 打开文件
    /// </summary>
    public void OpenFile()
    {
        if (objFileTools)
        {
            objFileTools.SetActive(true);
        }
    }

    /// <summary>
    /// 隐藏编辑器界面
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowInfo(bool isShow)
    {
        if (objInfo)
        {
            objInfo.SetActive(isShow);

            UIGrid grid = objCameraTool.transform.parent.GetComponent<UIGrid>();
            if (grid)
            {
                // repositionNow asks the NGUI grid to lay out its children again, since one of
                // them was just shown or hidden.
                grid.repositionNow = true;
            }
        }
    }

    /// <summary>
    /// 隐藏摄影机工具
    /// </summary>
    /// <param name="isShow"></param>
    public void ShowCameraTool(bool isShow)
    {
        if (objCameraTool)
        {
            objCameraTool.SetActive(isShow);

            // Re-lays out the grid that holds the camera tool after its visibility changes.
            UIGrid grid = objCameraTool.transform.parent.GetComponent<UIGrid>();
            if (grid)
            {
                grid.repositionNow = true;
            }
        }
    }
    #endregion 功能方法

    #region 地块添加
    /// <summary>
    /// 按预设名字添加地块
    /// </summary>
    /// <param name="prefabName"></param>
    public void AddRoadByPrefabName(string prefabName)
    {
        // Finds the prefab by path only to learn its shape and environment; AddRoad then searches
        // again using all three keys.
        RoadNode road = listRoadPrefabs.FirstOrDefault(node => node.strPrefabPath.Equals(prefabName));

        AddRoad(road.roadShape, road.roadEnvironment, prefabName);
    }

    public void AddRoad(Enum_RoadShape shape, Enum_RoadEnvironment environment, string prefabName)
    {
        // Shape, environment and prefab path must all match; if nothing matches, nothing is added.
        RoadNode road = listRoadPrefabs.FirstOrDefault(node => node.roadShape == shape && node.roadEnvironment == environment && node.strPrefabPath.Equals(prefabName));

        if (road)
        {
            switch (shape)
            {
                // Straight pieces and the environment transition pieces go to the straight
                // manager's current group. Nothing happens when no group is selected.
                case Enum_RoadShape.Straight:
                case Enum_RoadShape.Village2City01:
                case Enum_RoadShape.Village2City02:
                case Enum_RoadShape.Village2City03:
                case Enum_RoadShape.Village2City04:
                case Enum_RoadShape.City2Village01:
                case Enum_RoadShape.City2Village02:
                case Enum_RoadShape.City2Village03:
                case Enum_RoadShape.City2Village04:
                case Enum_RoadShape.City2Water:
                case Enum_RoadShape.Water2City:
                    if (scriptStraightManager && scriptStraightManager.scriptCurrentRoadGroup)
                    {
                        scriptStraightManager.scriptCurrentRoadGroup.AddRoad(road);
                    }
                    break;
                // Turns and T-junctions go to the SE_CornerManager taken from objCornerParent;
                // shapes not listed in this switch are ignored.
                case Enum_RoadShape.Left:
                case Enum_RoadShape.Right:
                case Enum_RoadShape.TShape:
                    if (objCornerParent)
                    {
                        SE_CornerManager script = objCornerParent.GetComponent<SE_CornerManager>();
                        if (script)
                        {
                            script.AddRoad(road);
                        }
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// 更新路的连接
    /// </summary>
    public void UpdateRoadConnect()
    {
        List<SE_StraightGroup> listStraight = scriptStraightManager.GetStraightList();
        List<SE_CornerNode> listCorner = scriptCornerManager.GetCornerList();

        // Takes the first straight group whose isStageStart is true; it is the fixed anchor and is
        // not moved.
        SE_StraightGroup straight = listStraight.FirstOrDefault(n =>
        {
            bool isBegin = true;
            return n.isStageStart == isBegin;
        });

        // Without a start group the chain has nothing to anchor to, so the user is told and no
        // piece moves.
        if (!straight)
        {
            messageBox.Show(ME_MessageBox.ButtonType.OK, "没有直路起点", null);
            return;
        }

        // Places the corner whose iStartIndex equals the start group's index at the end of that
        // group, then follows the chain outward from it.
        SE_CornerNode corner = StraightConnectCornerStart(straight, listCorner);
        RoadConnect(corner, listStraight, listCorner);
    }

    /// <summary>
    /// Depth-first walk. From a corner it places the straight group leaving it, then the corner
    /// that starts at the end of that group, and recurses. A branch ends when a lookup returns null
    /// or a null corner arrives.
    /// </summary>
    private void RoadConnect(SE_CornerNode corner, List<SE_StraightGroup> listStraight, List<SE_CornerNode> listCorner)
    {
        if (corner == null)
        {
            return;
        }

        if (corner.road.roadShape == Enum_RoadShape.TShape)
        {
            // A T-junction has two exits: the left branch is fully placed before the right one is
            // started.
            SE_StraightGroup straight = CornerEndConnectStraight(corner, corner.iLeftIndex, listStraight);

            if (straight)
            {
                SE_CornerNode nextCorner = StraightConnectCornerStart(straight, listCorner);
                RoadConnect(nextCorner, listStraight, listCorner);
            }

            straight = CornerEndConnectStraight(corner, corner.iRightIndex, listStraight);

            if (straight)
            {
                SE_CornerNode nextCorner = StraightConnectCornerStart(straight, listCorner);
                RoadConnect(nextCorner, listStraight, listCorner);
            }
        }
        else
        {
            // Every other corner shape has one exit, given by iEndIndex.
            SE_StraightGroup straight = CornerEndConnectStraight(corner, corner.iEndIndex, listStraight);
            if (straight)
            {
                SE_CornerNode nextCorner = StraightConnectCornerStart(straight, listCorner);
                RoadConnect(nextCorner, listStraight, listCorner);
            }
        }
    }

    /// <summary>
    /// 直路组连接弯路起点
    /// </summary>
    /// <param name="straight"></param>
    /// <param name="listCorner"></param>
    /// <returns></returns>
    private SE_CornerNode StraightConnectCornerStart(SE_StraightGroup straight, List<SE_CornerNode> listCorner)
    {
        // The corner copies the group's angle and rotation and sits iDistance units ahead of the
        // group's position along its facing. Example: a group at (0,0,0) rotated 90° about Y with
        // iDistance 30 puts the corner at (30,0,0).
        int straightIndex = straight.GetIndex();
        SE_CornerNode corner = listCorner.FirstOrDefault(n => n.iStartIndex == straightIndex);
        // A missing corner is reported in a message box and null is returned, which ends this
        // branch of RoadConnect.
        if (!corner)
        {
            messageBox.Show(ME_MessageBox.ButtonType.OK, string.Format("未找到iStartIndex连接直路组<{0}>的弯路", straightIndex), null);
            return null;
        }

        corner.road.iCurrentRotateEulerAngle = straight.iCurrentRotateEulerAngle;

        corner.transform.localRotation = straight.transform.localRotation;
        corner.transform.position = straight.transform.position + (straight.transform.localRotation * Vector3.forward) * straight.iDistance;

        return corner;
    }

    /// <summary>
    /// 弯路结束点 连接指定索引的直路
    /// </summary>
    /// <param name="corner"></param>
    /// <param name="endIndex"></param>
    /// <param name="listStraight"></param>
    /// <returns></returns>
    private SE_StraightGroup CornerEndConnectStraight(SE_CornerNode corner, int endIndex, List<SE_StraightGroup> listStraight)
    {
        // Finds the group whose GetIndex equals the requested exit index; a miss is reported and
        // null is returned.
        SE_StraightGroup straight = listStraight.FirstOrDefault(n => n.GetIndex() == endIndex);
        if (!straight)
        {
            messageBox.Show(ME_MessageBox.ButtonType.OK, string.Format("未找到索引未<{0}>的直路", endIndex), null);
            return null;
        }

        // The exit heading starts from the corner's own angle. For a T-junction, the left index
        // turns -90 and any other index turns +90. For other corners, bit value 4 in
        // GetAbleTurnDir turns -90; otherwise bit value 8 turns +90; otherwise the heading is
        // kept.
        int rotate = corner.road.iCurrentRotateEulerAngle;
        if (corner.road.roadShape == Enum_RoadShape.TShape)
        {
            //是否左侧连接路
            bool isLeftConnect = endIndex == corner.iLeftIndex;
            if (isLeftConnect)
            {
                rotate -= 90;
            }
            else
            {
                rotate += 90;
            }
        }
        else
        {
            byte roadType = corner.road.GetAbleTurnDir();
            if ((roadType & 4) != 0)
            {
                rotate -= 90;
            }
            else if ((roadType & 8) != 0)
            {
                rotate += 90;
            }
        }

        // Brings the angle into 0..359. Example: a corner at 0 with a -90 turn gives -90, and the
        // loop adds 360 to reach 270. A corner at 270 with a +90 turn gives 360, and the modulo
        // makes it 0.
        while (rotate < 0)
        {
            rotate += 360;
        }

        rotate %= 360;

        straight.iCurrentRotateEulerAngle = rotate;
        // The rotation is rebuilt from the angle alone, as a turn about the up axis.
        straight.transform.localRotation = Quaternion.AngleAxis(rotate, Vector3.up);

        Vector3 dir = straight.transform.localRotation * Vector3.forward;
        // The group is placed the fixed SE_StraightGroup.iStraightRoadDistance ahead of the corner
        // along its new heading. For example, heading 270 makes the direction (-1,0,0).
        Vector3 diff = dir * SE_StraightGroup.iStraightRoadDistance;
        straight.transform.position = corner.transform.position + diff;
        // Called only after the group's own position is final.
        straight.UpdateBoundDiWuGroupPosition();
        return straight;
    }
    #endregion 地块添加

    #region 文件操作
    /// <summary>
    /// 设置当前保存的文件信息
    /// </summary>
    private void SetCurrentFile()
    {
        if (labelCurrentFile)
        {
            // Shows the current name with the .xml extension.
            labelCurrentFile.text = strFileName + ".xml";
        }
    }

    public void SetFileName(string name)
    {
        strFileName = name;
    }

    /// <summary>
    /// 获取文件路径
    /// </summary>
    /// <returns></returns>
    private string GetPath()
    {
        string path = string.Empty;
        string fileName = string.Empty;
        fileName = strFileName + ".xml";
        // Relative to the project folder: a name of stage01 gives
        // Assets/MapEditor/Data/StageData/stage01.xml.
        path = "Assets/MapEditor/Data/StageData/" + fileName;

        return path;
    }

    /// <summary>
    /// 保存
    /// </summary>
    public void Save()
    {
        // A null or empty name is only logged; the user sees no message box.
        if (string.IsNullOrEmpty(strFileName))
        {
            Debug.Log("文件名不能为空");
            return;
        }

        string path = GetPath();
        // For an existing file, SaveConfirm runs only as the message box callback; for a new file,
        // it runs at once.
        if (File.Exists(path))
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
        // Any exception is only logged, and every step after the throw is skipped. For example, a
        // failure in the binary save leaves the XML already written.
        try
        {
            string path = GetPath();
            XmlDocument doc = new XmlDocument();

            XmlElement root = doc.CreateElement("Root");

            XmlAttribute attrId = doc.CreateAttribute("SaveTime");
            // The save time is the local clock in the default string format.
            attrId.Value = System.DateTime.Now.ToString();
            root.Attributes.Append(attrId);

            attrId = doc.CreateAttribute("Version");
            attrId.Value = strVersion;
            root.Attributes.Append(attrId);

            attrId = doc.CreateAttribute("StageDistance");
            // The stage distance is read from the straight manager at save time.
            attrId.Value = scriptStraightManager.GetStageDistance().ToString();
            root.Attributes.Append(attrId);

            //ss文件数据---------------------------------
            SE_StageData scriptSS = scriptStageData;
            // Stage data is written only when that component is assigned; boss info is always
            // written.
            if (scriptSS)
            {
                scriptSS.Serialize(doc, root);
            }
            //场景名称大字  BOSS配置----------------------
            scriptBossInfo.Serialize(doc, root);

            //地块Prefab
            XmlElement path_GroundRoot = doc.CreateElement("DiKuaiPath");
            XmlElement path_Node = null;
            // Writes the loaded prefab list in order as the path table. The road data below gets
            // the same list, and Load passes the read-back paths together with the current list to
            // the managers.
            for (int i = 0; i < listRoadPrefabs.Count; i++)
            {
                path_Node = doc.CreateElement("Node");
                attrId = doc.CreateAttribute("PrefabName");
                attrId.Value = listRoadPrefabs[i].strPrefabPath;
                path_Node.Attributes.Append(attrId);

                path_GroundRoot.AppendChild(path_Node);
            }
            root.AppendChild(path_GroundRoot);

            //掉落信息--------------------------------
            XmlElement dropRoot = doc.CreateElement("RoadInfo");
            // Drop info goes in its own RoadInfo element, which SE_RoadInfo fills with a Num
            // attribute and Node children.
            scriptRoadInfo.SerializeXML(doc, dropRoot);
            root.AppendChild(dropRoot);

            //地块数据---------------------
            XmlElement ground_Root = doc.CreateElement("RoadRoot");
            // Straight groups and then corners write into one RoadRoot element; Load reads both
            // from that element in the same order.
            scriptStraightManager.Serialize(doc, ground_Root, listRoadPrefabs);
            scriptCornerManager.Serialize(doc, ground_Root, listRoadPrefabs);
            root.AppendChild(ground_Root);

            //地物数据
            int diwuTotalNum = objDiWuList.transform.childCount;

            XmlElement diwu_Root = doc.CreateElement("DiWuRoot");

            // Writes one DiWuParent for each direct child of objDiWuList, named after the child.
            // It holds the SE_DiWuGroupInfo components found on or below that child;
            // GetComponentsInChildren skips inactive ones by default.
            for (int i = 0; i < diwuTotalNum; i++)
            {
                Transform tran = objDiWuList.transform.GetChild(i);

                XmlElement diwu_parent = doc.CreateElement("DiWuParent");
                attrId = doc.CreateAttribute("ObjName");
                attrId.Value = tran.name;
                diwu_parent.Attributes.Append(attrId);

                SE_DiWuGroupInfo[] infos = tran.GetComponentsInChildren<SE_DiWuGroupInfo>();
                for (int j = 0; j < infos.Length; j++)
                {
                    infos[j].Serialize(doc, diwu_parent);
                }

                diwu_Root.AppendChild(diwu_parent);
            }
            root.AppendChild(diwu_Root);

            // The root is attached last, after every section has been built into it.
            doc.AppendChild(root);
            doc.Save(path);

            SetCurrentFile();

            // A test run opens the saved stage by file name and clears the flag; a plain save
            // shows the success box.
            if (isTestStage)
            {
                scriptShortcutKey.LoadStage(strFileName);
                isTestStage = false;
            }
            else
            {
                messageBox.Show(ME_MessageBox.ButtonType.OK, "保存成功", null);
            }

            // The binary copy is written after the XML and after the message or the stage launch.
            SaveStream();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 获取Byte数据路径
    /// </summary>
    /// <returns></returns>
    private string GetStreamPath()
    {
        string itemFileName = strFileName + ".btb";
        // The binary file goes to StreamingAssets/StreamStage/<name>.btb.
        string path = Path.Combine(Application.streamingAssetsPath, "StreamStage");

        path = Path.Combine(path, itemFileName);

        return path;
    }

    /// <summary>
    /// 场景数据保存为Stream
    /// </summary>
    private void SaveStream()
    {
        string path = GetStreamPath();
        // DataWriter.Save gets SaveStreamDelegate as the callback that writes the file body.
        DataWriter.Save(path, SaveStreamDelegate);
    }

    /// <summary>
    /// 保存的具体细节
    /// </summary>
    /// <param name="w"></param>
    private void SaveStreamDelegate(BinaryWriter w)
    {
        // The write order here is the binary layout: version string, stage distance as a short,
        // stage and boss data, drop info, prefab paths, straight groups, corners, then scenery. A
        // reader must consume it in this exact order.
        w.Write(strVersion);
        // Cast to short, so a distance above 32767 wraps.
        w.Write((short)scriptStraightManager.GetStageDistance());

        scriptStageData.SerializeStream(w, scriptBossInfo);

        scriptRoadInfo.SerializeStream(w);

        //地块Prefab
        w.Write((short)listRoadPrefabs.Count);
        // Each path follows the count in list order, so a path's position is its index in the
        // table.
        for (int i = 0; i < listRoadPrefabs.Count; i++)
        {
            w.Write(listRoadPrefabs[i].strPrefabPath);
        }

        //地块数据
        scriptStraightManager.SerializeStream(w, listRoadPrefabs);
        scriptCornerManager.SerializeStream(w, listRoadPrefabs);

        //地物数据
        int diwuTotalNum = objDiWuList.transform.childCount;
        // The scenery parent count is written as a short.
        w.Write((short)diwuTotalNum);
        for (int i = 0; i < diwuTotalNum; i++)
        {
            Transform tran = objDiWuList.transform.GetChild(i);

            // Each parent's object name must parse as an integer. If it does not, int.Parse
            // throws, the binary save stops, and SaveConfirm's catch logs the error.
            w.Write((short)int.Parse(tran.name));

            SE_DiWuGroupInfo[] infos = tran.GetComponentsInChildren<SE_DiWuGroupInfo>();

            // The number of groups under this parent, written before the groups themselves.
            w.Write((short)infos.Length);

            for (int j = 0; j < infos.Length; j++)
            {
                infos[j].SerializeStream(w);
            }
        }
    }


    /// <summary>
    /// 关卡信息读取
    /// </summary>
    public void Load()
    {
        // Asks for confirmation only when road pieces exist; IsHaveData does not look at scenery.
        if (IsHaveData())
        {
            messageBox.Show(ME_MessageBox.ButtonType.YesNo, "读取数据将覆盖现有的数据，是否继续？", LoadConfirm);
        }
        else
        {
            LoadConfirm();
        }
    }

    /// <summary>
    /// 读取前确认清除掉之前的场景
    /// </summary>
    public void LoadConfirm()
    {
        // The name and file are checked before anything is cleared, so a bad name or missing file
        // leaves the current scene untouched.
        if (string.IsNullOrEmpty(strFileName))
        {
            Debug.Log("文件名不能为空");
            return;
        }

        string path = GetPath();
        if (!File.Exists(path))
        {
            Debug.Log("文件不存在" + path);
            return;
        }

        // The scene is cleared before parsing, so a parse error afterwards leaves the scene empty
        // or partly loaded.
        NewConfirm();

        try
        {
            XmlDocument doc = new XmlDocument();
            // A null XmlResolver stops the parser from fetching external resources such as DTDs.
            doc.XmlResolver = null;
            doc.Load(path);
            XmlElement root = doc.SelectSingleNode("Root") as XmlElement;

            //解析场景ss数据
            SE_StageData scriptSS = scriptStageData;
            if (scriptSS)
            {
                scriptSS.Deserialize(root);
            }
            //场景名称大字  BOSS配置----------------------
            scriptBossInfo.Deserialize(root);
            //版本号
            string version = "0";
            // A file without a Version attribute is treated as version "0"; the string is passed
            // to both road deserializers.
            if (root.HasAttribute("Version"))
            {
                version = root.GetAttribute("Version");
            }

            List<string> listRoadPath = new List<string>();
            // Collects the saved prefab paths in file order. If the DiKuaiPath element is missing,
            // this throws, and the catch only logs it.
            XmlElement path_Ground_Root = (XmlElement)root.SelectSingleNode("DiKuaiPath");
            XmlNodeList path_ground_Node = (XmlNodeList)path_Ground_Root.SelectNodes("Node");
            XmlElement path_ground_item = null;
            for (int i = 0; i < path_ground_Node.Count; i++)
            {
                path_ground_item = path_ground_Node[i] as XmlElement;
                listRoadPath.Add(path_ground_item.GetAttribute("PrefabName"));
            }

            //掉落信息
            XmlElement dropRoot = (XmlElement)root.SelectSingleNode("RoadInfo");
            // RoadInfo is optional; its entries are appended to the drop list that NewConfirm just
            // reset.
            if (dropRoot != null)
            {
                scriptRoadInfo.Deserialize(dropRoot);
            }

            //解析地块数据
            XmlElement ground_Root = (XmlElement)root.SelectSingleNode("RoadRoot");

            scriptStraightManager.Deserialize(ground_Root, listRoadPath, listRoadPrefabs, version);

            scriptCornerManager.Deserialize(ground_Root, listRoadPath, listRoadPrefabs, version);

            //地物数据
            XmlElement diwu_Root = (XmlElement)root.SelectSingleNode("DiWuRoot");
            XmlNodeList diwu_nodeParents = (XmlNodeList)diwu_Root.SelectNodes("DiWuParent");
            // Each DiWuGroup names a separate scenery file in this folder. That file is loaded and
            // passed, with its Index and StraightIndex, to the add-scenery manager.
            string diwuPath = "Assets/MapEditor/Data/DiWuData/";
            for (int i = 0; i < diwu_nodeParents.Count; i++)
            {
                XmlElement diwu_parent = diwu_nodeParents[i] as XmlElement;
                string name = diwu_parent.GetAttribute("ObjName");

                XmlNodeList diwu_Nodes = (XmlNodeList)diwu_parent.SelectNodes("DiWuGroup");

                for (int j = 0; j < diwu_Nodes.Count; j++)
                {
                    XmlElement diwu_groupInfo = diwu_Nodes[j] as XmlElement;

                    string fileName = diwu_groupInfo.GetAttribute("FileName");
                    // Index and StraightIndex must be integers; a parse failure stops the rest of
                    // the load.
                    int iIndex = int.Parse(diwu_groupInfo.GetAttribute("Index"));
                    int straightIndex = int.Parse(diwu_groupInfo.GetAttribute("StraightIndex"));

                    string strFile = Path.Combine(diwuPath, fileName) + ".xml";
                    XmlDocument newdoc = new XmlDocument();
                    newdoc.XmlResolver = null;
                    newdoc.Load(strFile);
                    scriptAddDiWuManager.LoadDiWuGroup(newdoc, iIndex, straightIndex);
                    newdoc = null;
                }
            }

            // The success box and the item count log appear only after every section has loaded.
            SetCurrentFile();
            messageBox.Show(ME_MessageBox.ButtonType.OK, "读取成功", null);
            scriptAddDiWuManager.ShowItemNumLog();
        }
        catch (System.Exception e)
        {
            Debug.Log(e.ToString());
        }
    }

    /// <summary>
    /// 弹出新建确认提示
    /// </summary>
    public void New()
    {
        // Does nothing when no road pieces exist; otherwise the clear waits for confirmation.
        if (IsHaveData())
        {
            messageBox.Show(ME_MessageBox.ButtonType.YesNo, "是否新建？", NewConfirm);
        }
    }

    /// <summary>
    /// 新建一个场景
    /// </summary>
    private void NewConfirm()
    {
        // Resets boss info, the straight groups (then recomputes their distances), drop info and
        // corners, then destroys the scenery.
        scriptBossInfo.Reset();
        //直路组
        scriptStraightManager.Reset();
        scriptStraightManager.UpdateStageDistance();
        scriptStraightManager.SetStraightDistance();

        scriptRoadInfo.Reset();
        //弯路
        scriptCornerManager.Reset();

        //清除地物
        for (int i = objDiWuList.transform.childCount - 1; i >= 0; i--)
        {
            // Walks the children from last to first so that destroying one does not shift indices
            // still to visit. DestroyImmediate empties the list right away, which a Load that
            // follows relies on.
            Transform diwu = objDiWuList.transform.GetChild(i);
            DestroyImmediate(diwu.gameObject);
        }

        if (labelCurrentFile)
        {
            labelCurrentFile.text = string.Empty;
        }
    }
    #endregion 文件操作

    #region 查询方法
    /// <summary>
    /// 是否存在场景物体
    /// </summary>
    /// <returns></returns>
    private bool IsHaveData()
    {
        // True when either the straight manager or the corner manager reports a child.
        return scriptStraightManager.IsHaveChild() || scriptCornerManager.IsHaveChild();
    }
    #endregion 查询方法
}

/*
 * Tests that drive the item-group editor (MapEditorManager) and the stage editor (SE_Manager) in a
 * test scene, save what they build, and check that the game's own loading reads it back and runs
 * it. Item groups are built by placing prefabs at a lane and a z distance (Place, Teach,
 * PlaceLines) inside SaveItemGroup. The stage editor then puts saved groups on straight groups
 * joined by a corner, either by calling components directly (TestPlayStage, AddItemGroup) or
 * through host text commands sent with Cmd (StartStageEditorWithTwoGroups, NameStage, TestPlay).
 * The static counters ME_ItemNodeUsed.iIndex and SE_StraightManager.iStraightIndex outlive a test,
 * so they are reset before each editor start. Item groups have to be saved before a stage refers
 * to them, so the stage tests first run SaveStageOneItemGroups or SaveEndlessItemGroups.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using dradevan.Event;
using dradevan.Item;
using dradevan.Road;

public class EditorTests : TestScene
{
    /// <summary>
    /// xUnit creates a new instance for each test, so this runs before every test.
    /// Directory.CreateDirectory does nothing when the folder already exists.
    /// </summary>
    public EditorTests()
    {
        // 编辑器存到工程下的 Assets/MapEditor/Data/… (测试里是程序的目录)
        Directory.CreateDirectory("Assets/MapEditor/Data/DiWuData");
        Directory.CreateDirectory("Assets/MapEditor/Data/StageData");
    }

    // 地物编辑器: 放一件物件 (按钮点的列表里的预设), 放在跑道上, 距离 z
    static ME_ItemNodeUsed Place(MapEditorManager me, string prefab, ME_ItemNodeUsed.Enum_Road road, float z)
    {
        // AddItem is followed by one frame so the new model exists. It is then taken as the last
        // child of objModelList, which relies on AddItem appending it at the end.
        me.AddItem(ME_ItemListManager.GetPrefab(prefab));
        Engine.RunFrames(1);
        Transform t = me.objModelList.transform.GetChild(me.objModelList.transform.childCount - 1);
        // Only z is set from the argument. x is forced to 0 and y is kept, because the lane comes
        // from the road field and not from x. For example, Place(me, "Item_Money", Middle, 20)
        // ends at (0, y, 20).
        t.position = new Vector3(0, t.position.y, z);
        ME_ItemNodeUsed used = t.GetComponent<ME_ItemNodeUsed>();
        used.road = road;
        return used;
    }

    // 中间跑道上的触发器, 设好效果和索引
    static void Teach(MapEditorManager me, Enum_ItemTriggerEffectType type, int index, float z)
    {
        // The meaning of index depends on type: a cast Enum_PlayerAction, a cast
        // Enum_TeachDialogType, or 0 when unused.
        ME_ItemNodeUsed t = Place(me, "Tool_Trigger", ME_ItemNodeUsed.Enum_Road.Middle, z);
        t.triggerEffectType = type;
        t.iTriggerEffectIndex = index;
    }

    // 地物编辑器里存一个物件组: 名字、长度 (路块的预设名), 摆放
    void SaveItemGroup(string name, Enum_RoadPrefabName[] roads, System.Action<MapEditorManager> place)
    {
        ME_ItemNodeUsed.iIndex = 0;    // 新开的编辑器: 物件从 000000 编起 (静态的, 上一个测试留下的)
        // Two frames let the started objects initialise before FindObjectOfType looks for the
        // manager.
        Start("MapEditorManager", "ME_ItemListManager");
        Frames(2);
        MapEditorManager me = Object.FindObjectOfType<MapEditorManager>();
        // 场景里事件的模板: 隐藏, 带一个条件和一个动作
        GameObject tmpl = me.scriptEventManager.objBaseEvent;
        // The template receives one condition child and one action child, both named "0".
        // Stage_1_02 later reads an event's condition and action with GetComponentInChildren,
        // which finds nothing without them.
        tmpl.SetActive(false);
        ME_Event evt = tmpl.GetComponent<ME_Event>();
        GameObject first = new GameObject("0");
        first.transform.parent = evt.objConditionParent.transform;
        first.AddComponent<ME_Condition>();
        first = new GameObject("0");
        first.transform.parent = evt.objActionParent.transform;
        first.AddComponent<ME_Action>();
        // Each road block counts as 56 m. Two blocks give "112米", which is the 112 offset and the
        // 112米 label the stage tests check.
        me.SetGroundLength(roads.Length * 56 + "米");
        me.scriptRoadManager.listName.AddRange(roads);
        place(me);
        Frames(2);
        me.inputFileName.value = name;
        me.Save();
        // The confirm is clicked only when the yes/no box is visible, so a first save and an
        // overwrite both end with the box closed.
        if (me.messageBox.objButtonYesNo.activeSelf) me.messageBox.ClickConfirm();
        Frames(1);
    }

    // 第一关的两个物件组: 金币一排、障碍、磁铁、敌人、Boss; 金币弧线、敌人、Boss 触发器、过关触发器, 一个事件
    void SaveStageOneItemGroups()
    {
        // Placement order matters: ItemGroupIsSavedAndLoadedBack expects the loaded prefab names
        // in this order, with items[1] on the left lane and items[3] holding 8 coins.
        SaveItemGroup("Stage_1_01", new Enum_RoadPrefabName[] { Enum_RoadPrefabName.Road_City_Straight01, Enum_RoadPrefabName.Road_City_Straight02 }, me =>
        {
            ME_ItemNodeUsed coins = Place(me, "Item_Money", ME_ItemNodeUsed.Enum_Road.Middle, 20);
            // num sets how many coins the copy tool lays out in the row, here 5.
            coins.GetComponent<ME_ItemCopyTools>().num = 5;
            Place(me, "ZhangAi_Box", ME_ItemNodeUsed.Enum_Road.Left, 45);
            Place(me, "Item_CiTie", ME_ItemNodeUsed.Enum_Road.Right, 60);
            Place(me, "Item_Money", ME_ItemNodeUsed.Enum_Road.Right, 70).GetComponent<ME_ItemCopyTools>().num = 8;
            Place(me, "Enemy1", ME_ItemNodeUsed.Enum_Road.Middle, 40);
            Place(me, "Boss_ZhutianTongzi", ME_ItemNodeUsed.Enum_Road.Middle, 100);
            // 教学 (第一次玩第一关, 磁铁之后): 要左划、要跳, 对话框"完成了基础操作", 放开操作, 记下教学已完成
            Teach(me, Enum_ItemTriggerEffectType.TeachOperation, (int)Enum_PlayerAction.MoveLeft, 62);
            Teach(me, Enum_ItemTriggerEffectType.TeachOperation, (int)Enum_PlayerAction.Jump, 66);
            Teach(me, Enum_ItemTriggerEffectType.ShowDialog, (int)Enum_TeachDialogType.AllowInput, 68);
            Teach(me, Enum_ItemTriggerEffectType.AllowOperation, 0, 68);
            Teach(me, Enum_ItemTriggerEffectType.TeachFinish, 0, 68);
        });
        SaveItemGroup("Stage_1_02", new Enum_RoadPrefabName[] { Enum_RoadPrefabName.Road_City_Straight01, Enum_RoadPrefabName.Road_City_Straight03 }, me =>
        {
            Place(me, "Item_Group", ME_ItemNodeUsed.Enum_Road.Middle, 10);
            Place(me, "Enemy1", ME_ItemNodeUsed.Enum_Road.Middle, 40);
            // A Boss trigger at z 60 with effect index 1.
            ME_ItemNodeUsed boss = Place(me, "Tool_Trigger", ME_ItemNodeUsed.Enum_Road.Middle, 60);
            boss.triggerEffectType = Enum_ItemTriggerEffectType.Boss;
            boss.iTriggerEffectIndex = 1;
            // 事件: 跑到 80 米时显示隐藏的那排金币
            me.scriptEventManager.AddEvent();
            // The frame lets the new ME_Event appear. Index [0] then takes the first ME_Event
            // under the event manager.
            Frames(1);
            ME_Event evt = me.scriptEventManager.GetComponentsInChildren<ME_Event>()[0];
            ME_Condition cond = evt.objConditionParent.GetComponentInChildren<ME_Condition>();
            cond.conditionType = Enum_ConditionType.RunDistance;
            // The condition parameter is a string, so the distance 80 is stored as "80".
            cond.strParam1 = "80";
            evt.objActionParent.GetComponentInChildren<ME_Action>().actionType = Enum_ActionType.ShowObject;
            ME_ItemNodeUsed hidden = Place(me, "Item_Money", ME_ItemNodeUsed.Enum_Road.Left, 85);
            // Exactly one item in this group gets an event. The load test uses Single on that, so
            // adding another item with an event would break it.
            hidden.GetComponent<ME_EventUsed>().isStartHide = true;
            hidden.GetComponent<ME_EventUsed>().listEvent.Add(evt);
            // 手势关卡: 碰到就开始手势 (面板上出现要画的形状, 画对了面板消失), 后面的触发器结束手势
            Place(me, "ZA_Gesture", ME_ItemNodeUsed.Enum_Road.Middle, 25).triggerEffectType = Enum_ItemTriggerEffectType.GestureBegin;
            Place(me, "Tool_Trigger", ME_ItemNodeUsed.Enum_Road.Middle, 32).triggerEffectType = Enum_ItemTriggerEffectType.GestureEnd;
            // 骰子 (过关后摇奖); 过关触发器, 终点柱子 (关底路块上, 约 82 米处) 前的胜利触发器: 时间比例 100/100, 跑过柱子摆胜利姿势, 结算
            Place(me, "Item_TouZi", ME_ItemNodeUsed.Enum_Road.Right, 50);
            ME_ItemNodeUsed end = Place(me, "Tool_Trigger", ME_ItemNodeUsed.Enum_Road.Middle, 78);
            end.triggerEffectType = Enum_ItemTriggerEffectType.SetTimeScaleWhenWin;
            // For SetTimeScaleWhenWin the index carries the value 100 and not an enum.
            end.iTriggerEffectIndex = 100;
            ME_ItemNodeUsed win = Place(me, "Tool_Trigger", ME_ItemNodeUsed.Enum_Road.Middle, 70);
            // ShowWin is placed last so that the load test's Last() finds it as the final
            // ME_ItemNodeUsed.
            win.triggerEffectType = Enum_ItemTriggerEffectType.ShowWin;
        });
    }

    // 无尽模式的物件组: 随机拼接的起点空路 empty-50, 两个随机物件组 (信息里勾随机, 等级 1、2, 城市, 城市路组的四段路) 存成 Random_<名字>;
    // 同工程里的 Random_Endless_01/02: 中间道金币、敌人、障碍, 左道障碍和道具, 右道能量豆 (一排五个, 数字是个数) 和能量弧线 (E);
    // 水路的 Random_Endless_Water_01/02 一样摆在水路组的四段路上; Boss 路段 Random_Endless_Boss (同 Boss_DuMoJiang 摆, 一段路) 和水路上一样的 Random_Endless_Water_Boss, 互为下一个 Boss 路段 (隔四段);
    // 过渡路段 Random_Endless_City2Water、Random_Endless_Water2City (空的, 过渡路组的四段路)
    void SaveEndlessItemGroups()
    {
        // One block and no items. The endless test expects this group to be the first one loaded.
        SaveItemGroup("empty-50", new Enum_RoadPrefabName[] { Enum_RoadPrefabName.Road_City_Straight01 }, me => { });
        // 路组的四段路 (编辑器的信息里按路组铺的, ConstValue.arrRoadGroup)
        System.Func<Enum_RoadGroupName, Enum_RoadPrefabName[]> group = g => Enumerable.Range(0, 4).Select(i => dradevan.Tools.ConstValue.arrRoadGroup[(int)g, i]).ToArray();
        // blocks[0] is used for level 1 and blocks[1] for level 2. Each string is in the format
        // PlaceLines parses.
        string[][] blocks = {
            new[] { "Item_Money Middle 20 5", "Item_Energy Right 30 5", "ZhangAi_Box Left 45", "Enemy1 Middle 70", "Item_Group Right 90 E", "Item_CiTie Left 100",
                    "Item_Money Middle 120 5", "Item_Energy Right 150 5", "ZA_MoGu Left 160", "ZhangAi_Box Middle 180", "Item_Energy Right 200 5" },
            new[] { "Item_Energy Right 20 5", "Item_Group Middle 30", "ZhangAi_Box Left 40", "Item_Energy Right 60 5", "Enemy1 Middle 80 4", "Item_WuDi Left 100",
                    "Item_Group Right 110 E", "ZhangAi_Box Left 130", "Item_Money Middle 150 5", "Item_Energy Right 170 5", "Item_JinBiShuangBei Left 180", "ZhangAi_Box Middle 200" } };
        // 城市和水路各: 两个随机物件组 (路组的四段路), 一个 Boss 路段 (一段路, 下一个是另一个环境的)
        foreach (Enum_RoadGroupName g in new[] { Enum_RoadGroupName.City01, Enum_RoadGroupName.Water01 })
        {
            bool water = g == Enum_RoadGroupName.Water01;
            // City groups get names such as Endless_01, and water groups get names such as
            // Endless_Water_01.
            string name = water ? "Endless_Water_" : "Endless_";
            System.Action<MapEditorManager> random = me =>
            {
                me.scriptInfo.isRandom = true;
                me.scriptInfo.roadEnvironment = water ? Enum_RoadEnvironment.Water : Enum_RoadEnvironment.City;
                me.scriptInfo.roadGroupName = g;
            };
            for (int level = 1; level <= 2; level++)
            {
                // The loop value is copied into a per-iteration local for the lambda. It picks
                // both the name suffix (01, 02) and the block list (lv - 1).
                int lv = level;
                SaveItemGroup(name + "0" + lv, group(g), me =>
                {
                    random(me);
                    me.scriptInfo.level = lv;
                    PlaceLines(me, blocks[lv - 1]);
                });
            }
            // The Boss group uses only the first road of the group, via Take(1). Its coins start
            // at z -20, before the boss at 5.
            SaveItemGroup(name + "Boss", group(g).Take(1).ToArray(), me =>
            {
                random(me);
                me.scriptInfo.roadType = Enum_RoadTypeOfRandom.Boss;
                me.scriptBossInfo.iNextRoadLength = 4;
                // Each Boss group names the other environment's Boss group: the water one names
                // Random_Endless_Boss, and the city one names Random_Endless_Water_Boss.
                me.scriptBossInfo.strNextBossRoadName = water ? "Random_Endless_Boss" : "Random_Endless_Water_Boss";
                PlaceLines(me, new[] { "Item_Money Middle -20 3", "Boss_DuMoJiang Middle 5" });
            });
        }
        foreach (Enum_RoadGroupName guodu in new[] { Enum_RoadGroupName.GuoDu_City2Water, Enum_RoadGroupName.GuoDu_Water2City })
            SaveItemGroup("Endless_" + guodu.ToString().Substring(6), group(guodu), me =>
            {
                me.scriptInfo.isRandom = true;
                // The road type is parsed from the same enum name. Enum_RoadTypeOfRandom therefore
                // needs members named exactly like these road groups, or Enum.Parse throws.
                me.scriptInfo.roadType = (Enum_RoadTypeOfRandom)System.Enum.Parse(typeof(Enum_RoadTypeOfRandom), guodu.ToString());
                me.scriptInfo.roadGroupName = guodu;
            });
    }

    // 一行一件: 预设, 跑道, 距离, 一排的个数或能量弧线 (E)
    static void PlaceLines(MapEditorManager me, string[] lines)
    {
        // Line format: "Item_Money Middle 20 5" gives prefab Item_Money, lane Middle, z 20 and a
        // row of 5. "Item_Group Right 90 E" instead switches the ME_MoneyList to energy. The
        // distance goes through int.Parse, so "-20" works but a decimal throws. Lane names must
        // match Enum_Road members case-sensitively.
        foreach (string[] a in lines.Select(line => line.Split(' ')))
        {
            ME_ItemNodeUsed used = Place(me, a[0], (ME_ItemNodeUsed.Enum_Road)System.Enum.Parse(typeof(ME_ItemNodeUsed.Enum_Road), a[1]), int.Parse(a[2]));
            if (a.Length > 3 && a[3] == "E") used.GetComponent<ME_MoneyList>().type = ME_MoneyList.Type.Energy;
            else if (a.Length > 3) used.GetComponent<ME_ItemCopyTools>().num = int.Parse(a[3]);
        }
    }

    // 场景编辑器存无尽关: 随机拼接, 用全部 Random_ 物件组, 第一个 Boss 路段
    void SaveEndlessStage()
    {
        // Only SE_Manager is started. No item group is placed here, because random joining takes
        // the saved Random_ groups.
        Start("SE_Manager");
        SE_Manager se = Object.FindObjectOfType<SE_Manager>();
        WireStageEditor(se);
        Frames(2);
        se.scriptStageData.stageJointModel = Enum_StageJointModel.Random;
        se.scriptStageData.isRandomAllData = true;
        se.scriptBossInfo.iNextRoadLength = 3;      // 三段之后 Boss 路段
        se.scriptBossInfo.strNextBossRoadName = "Random_Endless_Boss";
        // The stage is saved as Stage_Endless.
        se.SetFileName("Stage_Endless");
        se.Save();
        if (se.messageBox.objButtonYesNo.activeSelf) se.messageBox.ClickConfirm();
        Frames(1);
    }

    // 场景编辑器: 当前直路组上放一个物件组 (从列表拖进来), 再按物件组的路块加直路 (Inspector 里勾 isAddGrounds)
    static void AddItemGroup(SE_Manager se, string name)
    {
        // The drag root is shown so the SE_DiWuDragNode objects exist to be found. The node is
        // matched by name plus ".xml", and First throws when no saved group has that name.
        se.scriptAddDiWuManager.scriptDiWuDragRoot.Show();
        SE_DiWuDragNode drag = Object.FindObjectsOfType<SE_DiWuDragNode>().First(n => n.strFileName == name + ".xml");
        se.scriptAddDiWuManager.AddSelectedDiWuGroup(drag.doc);
        SE_DiWuGroupInfo[] infos = se.objDiWuList.GetComponentsInChildren<SE_DiWuGroupInfo>();
        // The last SE_DiWuGroupInfo is taken as the group just added, so ground is laid only under
        // that one.
        infos[infos.Length - 1].isAddGrounds = true;
    }

    // 场景里连上的: 各处引用的直路管理器是同一个 (占位的连线只连到第三层)
    static void WireStageEditor(SE_Manager se)
    {
        // Only the manager on objStraightParent is kept. DestroyImmediate removes the other
        // managers within this frame, before the references are pointed at the survivor.
        SE_StraightManager straight = se.objStraightParent.GetComponent<SE_StraightManager>();
        foreach (SE_StraightManager other in Object.FindObjectsOfType<SE_StraightManager>())
            if (other != straight) Object.DestroyImmediate(other.gameObject);
        // Find returns null if the child is absent, so this line requires scriptCurrentRoadGroup
        // to exist under the straight parent.
        Object.DestroyImmediate(straight.transform.Find("scriptCurrentRoadGroup").gameObject);
        foreach (SE_DiWuListManager list in Object.FindObjectsOfType<SE_DiWuListManager>()) list.scriptStraightManager = straight;
        se.objCornerParent.GetComponent<SE_CornerManager>().straightManager = straight;
    }

    // 场景编辑器里做一关: 直路组 000 (起点) - 左弯 - 直路组 001, 每组上一个物件组; 存好就测试 (游戏的读取步骤)
    void TestPlayStage(string name, string group1, string group2)
    {
        SE_StraightManager.iStraightIndex = 0;  // 新开的编辑器: 直路组从 000 编起 (静态的, 上一个测试留下的)
        Start("SE_Manager", "GodBLL");
        SE_Manager se = Object.FindObjectOfType<SE_Manager>();
        WireStageEditor(se);
        Frames(2);
        AddItemGroup(se, group1);
        Frames(2);
        // Setting add and waiting two frames creates straight group 001, which index [1] then
        // selects so that group2 lands on it.
        se.scriptStraightManager.add = true;
        Frames(2);
        se.scriptStraightManager.GetStraightList()[1].isSelected = true;
        Frames(2);
        AddItemGroup(se, group2);
        Frames(2);
        se.AddRoadByPrefabName("Road_City_Left");
        SE_CornerNode corner = se.scriptCornerManager.GetCornerList()[0];
        // Corner 0 joins straight group 0 to straight group 1. UpdateRoadConnect then moves the
        // straights to fit the corner.
        corner.iStartIndex = 0;
        corner.iEndIndex = 1;
        Frames(2);
        se.UpdateRoadConnect();
        se.SetFileName(name);
        se.TestStage();
        // TestStage may ask to overwrite an existing file, and the box is confirmed only when
        // shown.
        if (se.messageBox.objButtonYesNo.activeSelf) se.messageBox.ClickConfirm();
        Frames(1);
    }

    // 场景编辑器里测试一关 (存好就跑): 游戏自己的读取 (ParentBLL.LoadStage, DataReader) 读出直路、弯路和物件组, 英雄在跑
    [Fact]
    public void StageIsTestPlayedFromTheEditor()
    {
        SaveStageOneItemGroups();
        TestPlayStage("MyStage", "Stage_1_01", "Stage_1_02");
        Frames(150);
        GameMainBLL game = GameMainBLL.ins;
        Assert.Equal("MyStage", game.strStageName);
        // 224 is two straight groups of 112 m, each group being two 56 m road blocks.
        Assert.Equal(224, game.stageDistance);
        Assert.Equal(2, game.roadManager.scriptStraightManager.GetStraightList().Count);
        Assert.Single(game.roadManager.scriptCornerManager.GetCornerList());
        // The group is dragged in by its .xml name, but the game reads the .btb file of the same
        // name.
        Assert.Equal("Stage_1_02.btb", game.roadManager.scriptStraightManager.GetStraightList()[1].scriptBoundItemGroup.listItemGroupNode[0].strFileName);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        // Position is sampled and compared 30 frames later: a larger z means the hero is running
        // forward.
        Vector3 pos = PlayerManager.ins.transform.position;
        Frames(30);
        Assert.True(PlayerManager.ins.transform.position.z > pos.z);
    }

    // 场景编辑器, 用户的操作 (host 的命令, 同 README): 直路组 001 上放两个物件组, 后一个接在前一个后面; 左弯连起直路组 000 和 001
    // (UpdateRoadConnect): 001 转到弯后, 它的两个物件组跟着它
    [Fact]
    public void ItemGroupsOnAStraightFollowOneAnotherAndMoveWithIt()
    {
        StartStageEditorWithTwoGroups();
        string[] lines = {
            "set " + strAdd + "popupListName UIPopupList value Stage_1_01", "click " + strAdd + "AddCurrentSelected", "frames 1",
            "set " + strList + "001/000-Stage_1_02 SE_DiWuGroupInfo listName Road_City_Left",
            "set " + strList + "001/000-Stage_1_02 SE_DiWuGroupInfo isAddGrounds true", "frames 1",
            "set SE_Manager/objCornerParent/NoConnect SE_CornerNode iStartIndex 0",
            "set SE_Manager/objCornerParent/NoConnect SE_CornerNode iEndIndex 1" };
        // Cmd returns an empty string on success, so each command asserts an empty result.
        foreach (string line in lines) Assert.Equal("", Cmd(line));
        Transform first = GameObject.Find(strList + "001/000-Stage_1_02").transform, second = GameObject.Find(strList + "001/001-Stage_1_01").transform;
        // The second group follows the first by 112 along +z, the length of Stage_1_02's two 56 m
        // blocks.
        Assert.True((second.position - first.position - Vector3.forward * 112).magnitude < 0.01f);
        Cmd("click SE_Manager/UpdateRoadConnect");
        Frames(1);
        Transform straight = GameObject.Find("SE_Manager/objStraightParent/001").transform;
        // After the corner connects them, straight 001 has moved more than 100 from the origin.
        // Both groups must have moved with it, keeping the 112 offset along its new forward.
        Assert.True(straight.position.magnitude > 100f);
        Assert.True((first.position - straight.position).magnitude < 0.01f);
        Assert.True((second.position - first.position - straight.forward * 112).magnitude < 0.01f);
    }

    const string strAdd = "SE_Manager/scriptAddDiWuManager/", strList = "SE_Manager/objDiWuList/";

    // 场景编辑器 (README 的步骤, host 的命令): 开编辑器, 场景的连线, 直路组 000 放 Stage_1_01 铺上路, 加直路组 001, 选中, 放 Stage_1_02
    void StartStageEditorWithTwoGroups()
    {
        SaveStageOneItemGroups();
        SE_StraightManager.iStraightIndex = 0;
        Start("SE_Manager", "GodBLL");
        string[] lines = {
            "set " + strAdd + "scriptDiWuList SE_DiWuListManager scriptStraightManager SE_Manager/objStraightParent", "frames 1",   // 场景里连上的
            "set SE_Manager/objStraightParent/scriptCurrentRoadGroup GameObject active false",
            "set " + strAdd + "popupListName UIPopupList eventReceiver SE_Manager/scriptAddDiWuManager",
            "set " + strAdd + "popupListName UIPopupList functionName SetCurrentSelected", "frames 1",
            "set " + strAdd + "popupListName UIPopupList value Stage_1_01", "click " + strAdd + "AddCurrentSelected", "frames 1",
            "set " + strList + "000/000-Stage_1_01 SE_DiWuGroupInfo isAddGrounds true",
            "set SE_Manager/objStraightParent SE_StraightManager add true", "frames 2",
            "set SE_Manager/objStraightParent/001 SE_StraightGroup isSelected true", "frames 1",
            "set " + strAdd + "popupListName UIPopupList value Stage_1_02", "click " + strAdd + "AddCurrentSelected", "frames 1" };
        foreach (string line in lines) Assert.Equal("", Cmd(line));
    }

    // 直路组 000、001 各一个物件组, 左弯连起来, 名字框里输入名字, 存
    void BuildAndSaveStage(string name)
    {
        StartStageEditorWithTwoGroups();
        string[] lines = {
            "set " + strList + "001/000-Stage_1_02 SE_DiWuGroupInfo isAddGrounds true", "frames 1",
            "set " + strList + "001/000-Stage_1_02 SE_DiWuGroupInfo listName Road_City_Left",
            "set " + strList + "001/000-Stage_1_02 SE_DiWuGroupInfo isAddGrounds true", "frames 1",
            "set SE_Manager/objCornerParent/NoConnect SE_CornerNode iStartIndex 0",
            "set SE_Manager/objCornerParent/NoConnect SE_CornerNode iEndIndex 1",
            "click SE_Manager/UpdateRoadConnect" };
        foreach (string line in lines) Assert.Equal("", Cmd(line));
        NameStage(name);
        Cmd("click SE_Manager/Save");
        Cmd("click SE_Manager/messageBox/ClickConfirm");     // 覆盖 (或关掉"保存成功")
    }

    // 文件工具的名字框 (场景里连好的), 输入名字, 回车
    void NameStage(string name)
    {
        // The input's receiver and function are set to SetFileName, the input is clicked to focus
        // it, the value is typed, and Return submits it to SE_Manager.
        foreach (string line in new string[] { "click SE_Manager/OpenFile", "set SE_Manager/objFileTools UIInput eventReceiver SE_Manager",
            "set SE_Manager/objFileTools UIInput functionName SetFileName", "click SE_Manager/objFileTools",
            "set SE_Manager/objFileTools UIInput value " + name, "key Return", "frames 1" })
            Assert.Equal("", Cmd(line));
    }

    // 试玩: 编辑器的内容放在 SE_ShortcutKey 的地面下 (场景里这样摆), 点测试, 覆盖存档, 读取条走完
    void TestPlay()
    {
        Assert.Equal("", Cmd("set SE_Manager/objStraightParent Transform parent SE_Manager/scriptShortcutKey/objStraightGround"));
        Assert.Equal("", Cmd("set SE_Manager/objCornerParent Transform parent SE_Manager/scriptShortcutKey/objCornerGround"));
        Assert.Equal("", Cmd("set SE_Manager/objDiWuList Transform parent SE_Manager/scriptShortcutKey/objDiWuList"));
        // TestStage may show a confirm box. The 150 frames are for the loading bar to finish.
        Cmd("click SE_Manager/TestStage");
        Cmd("click SE_Manager/messageBox/ClickConfirm");
        Frames(150);
    }

    // 场景编辑器里试玩: 编辑器的直路、弯路和物件组的盒子藏起来, 英雄在游戏的路面上跑; 退出试玩 (暂停, 退出), 编辑器的又显示出来
    [Fact]
    public void TestPlayHidesTheEditorAndRunsOnTheRoad()
    {
        BuildAndSaveStage("ShownStage");
        // These are collected before test play because GameObject.Find finds only active objects,
        // and test play hides them.
        GameObject[] content = { GameObject.Find("SE_Manager/objStraightParent/001"), GameObject.Find("SE_Manager/objCornerParent/0 connect 1"), GameObject.Find("SE_Manager/objDiWuList/000/000-Stage_1_01") };
        TestPlay();
        Assert.Equal("ShownStage", GameMainBLL.ins.strStageName);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        // y between 0 and 0.01 means the hero stands on the game's road surface.
        Assert.InRange(PlayerManager.ins.transform.position.y, 0f, 0.01f);
        Assert.All(content, go => Assert.False(go.activeInHierarchy));
        Cmd("click GodBLL/God/GameMainRoot001/GameMain/objPauseRoot/Pause");
        Frames(2);
        // The pause menu's third button exits test play. Two frames let the editor objects become
        // active again.
        Cmd("click GodBLL/UI/GamePauseUiRoot/ClickButton3");
        Frames(2);
        Assert.All(content, go => Assert.True(go.activeInHierarchy));
    }

    // 一次启动里存的关卡, 下次启动的编辑器读进来 (名字, 读取, 确认): 直路组、弯路、物件组都回来, 再试玩就跑这一关
    [Fact]
    public void StageSavedInOneStartLoadsInTheNextAndTestPlays()
    {
        BuildAndSaveStage("LoadedStage");
        SE_StraightManager.iStraightIndex = 0;     // 新的进程
        Start("SE_Manager", "GodBLL");
        Assert.Equal("", Cmd("set SE_Manager/scriptAddDiWuManager/scriptDiWuList SE_DiWuListManager scriptStraightManager SE_Manager/objStraightParent"));
        Frames(1);
        // This repeats the scene wiring from StartStageEditorWithTwoGroups, because the new start
        // has none of it.
        Assert.Equal("", Cmd("set SE_Manager/objStraightParent/scriptCurrentRoadGroup GameObject active false"));
        Assert.Equal("", Cmd("set SE_Manager/objStraightParent/labelCurrentStraightDistance Transform parent SE_Manager"));  // 场景里距离在编辑器的界面上
        Assert.Equal("", Cmd("set SE_Manager/objStraightParent/labelStageDistance Transform parent SE_Manager"));
        NameStage("LoadedStage");
        Assert.Equal("", Cmd("click SE_Manager/Load"));
        Assert.Equal("", Cmd("click SE_Manager/messageBox/ClickConfirm"));
        Frames(2);
        SE_Manager se = Object.FindObjectOfType<SE_Manager>();
        // Both straight groups come back in order, with the names they were saved under.
        Assert.Equal(new string[] { "000", "001" }, se.scriptStraightManager.GetStraightList().Select(n => n.name));
        Assert.Single(se.scriptCornerManager.GetCornerList());
        Assert.NotNull(GameObject.Find("SE_Manager/objDiWuList/001/000-Stage_1_02"));
        // The screen dump holds the label texts: 112米 for the selected straight group and 224米 for
        // the whole stage.
        string screen = Cmd("screen");      // 读进来的直路组的距离, 关卡的距离
        Assert.Contains("labelCurrentStraightDistance \"112米\"", screen);
        Assert.Contains("labelStageDistance \"224米\"", screen);
        TestPlay();
        Assert.Equal("LoadedStage", GameMainBLL.ins.strStageName);
        Assert.Equal(224, GameMainBLL.ins.stageDistance);
        Assert.Equal(Enum_GameState.Game_Running, GodBLL.gameState);
        Assert.InRange(PlayerManager.ins.transform.position.y, 0f, 0.01f);
    }

    // 答题模式的关卡, Inspector 里 QTE 次数填得比距离多: 照样存下, 试玩时跑的是填了距离的那个 QTE
    [Fact]
    public void QTEStageWithFewerDistancesThanQTEsIsSavedAndTestPlays()
    {
        StartStageEditorWithTwoGroups();
        // The stage mode is set by its display name. Two QTEs are given but only one distance,
        // 100.
        foreach (string line in new string[] { "set SE_Manager/scriptStageData SE_StageData enumStageMode 答题模式",
            "set SE_Manager/scriptStageData SE_StageData iQTETime 2", "set SE_Manager/scriptStageData SE_StageData listQTEDistance 100" })
            Assert.Equal("", Cmd(line));
        NameStage("QTEStage");
        TestPlay();
        Assert.Equal("QTEStage", GameMainBLL.ins.strStageName);
        // Assert.Single returns the only distance, which must be 100.
        Assert.Equal(100, Assert.Single(GameMainBLL.ins.listQTEDistance));
    }

    // 存一个物件组再读回来: 同样的物件、跑道、事件
    [Fact]
    public void ItemGroupIsSavedAndLoadedBack()
    {
        SaveStageOneItemGroups();
        // The group saved under the name Stage_1_01 is written as Stage_1_01.btb in
        // StreamingAssets/StreamDiWu.
        Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "StreamDiWu", "Stage_1_01.btb")));
        // This is the editor still in the scene after the second SaveItemGroup.
        MapEditorManager me = Object.FindObjectOfType<MapEditorManager>();
        me.inputFileName.value = "Stage_1_01";
        me.Load();
        Frames(2);
        ME_ItemNodeUsed[] items = me.objModelList.GetComponentsInChildren<ME_ItemNodeUsed>();
        // Items with ME_ItemCopyTools report their copied prefab's name, and the others report
        // prefabName. The five Tool_Trigger entries are the teaching triggers.
        Assert.Equal(new string[] { "Item_Money", "ZhangAi_Box", "Item_CiTie", "Item_Money", "Enemy1", "Boss_ZhutianTongzi", "Tool_Trigger", "Tool_Trigger", "Tool_Trigger", "Tool_Trigger", "Tool_Trigger" }, items.Select(n => n.GetComponent<ME_ItemCopyTools>() ? n.GetComponent<ME_ItemCopyTools>().objPrefab.name : n.prefabName));
        Assert.Equal(ME_ItemNodeUsed.Enum_Road.Left, items[1].road);
        Assert.Equal(8, items[3].GetComponent<ME_ItemCopyTools>().num);

        me.inputFileName.value = "Stage_1_02";
        me.Load();
        Frames(2);
        // Single throws unless exactly one loaded item has an event, the hidden coin row.
        ME_EventUsed hidden = me.objModelList.GetComponentsInChildren<ME_EventUsed>().Single(n => n.listEvent.Count > 0);
        Assert.True(hidden.isStartHide);
        // The loaded event keeps its single condition.
        Assert.Equal(1, hidden.listEvent[0].GetComponentsInChildren<ME_Condition>().Length);
        Assert.Equal(Enum_ItemTriggerEffectType.ShowWin, me.objModelList.GetComponentsInChildren<ME_ItemNodeUsed>().Last().triggerEffectType);
    }

    // 无尽关 (随机拼接): 游戏自己的读取读出 Random_ 物件组, 按等级铺路放物件组
    [Fact]
    public void EndlessStageIsReadByTheRunsLoader()
    {
        SaveEndlessItemGroups();
        SaveEndlessStage();
        // Start with no names opens the game itself, and 60 frames let it load before going to
        // stage select.
        Start();
        Frames(60);
        GodBLL.GoToSelectStageUI();
        Frames(5);
        // The endless state preference is written before the endless mode button is clicked.
        PlayerPrefs.SetInt(Enum_PlayerPrefsKey.KeyEndlessState.ToString(), 2);
        Cmd("click GodBLL/UI/NSNSSelectStageRoot_33/rootStatic/ClickWuJinMoShi");
        Frames(150);
        Assert.Equal(Enum_StageJointModel.Random, GameMainBLL.ins.jointModel);
        // Exactly two groups are placed: the empty-50 start and the level-1 group.
        Assert.Equal(new string[] { "empty-50.btb", "Random_Endless_01.btb" }, Object.FindObjectsOfType<ItemGroupNode>().Select(n => n.strFileName));
        // The level-2 group is loaded but not yet placed.
        Assert.True(GodBLL.GetItemGroupData("Random_Endless_02.btb").isLoadOver);
    }
}

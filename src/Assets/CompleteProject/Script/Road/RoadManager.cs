/*
 * Builds and maintains a segmented road for two stage modes and routes the road's trigger events
 * to the player. In Random mode, ParseFromStream reads stage settings and queues item-group files.
 * InitDiWuGroupLevel then polls until they have loaded, files them by environment and level, and
 * calls RandomInitRoad to lay the first pieces. After that, each Border trigger exit ages older
 * nodes toward deletion, and CreateNextRoad extends every open end in listLinkEnd with straights,
 * corners, new item groups, boss groups and environment transitions. In Fixed mode, parsed
 * straights and corners are placed end to end by UpdateRoadConnect, and passed nodes are removed
 * through pausable delayed timers. The class also pulses a ground material's brightness and
 * resolves item drops by distance.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using dradevan.Item;
using dradevan.Tools;
using dradevan.Road;
namespace dradevan.Road
{
    public class RoadManager : MonoBehaviour
    {
        /// <summary>
        /// Name of the item group placed at the origin by RandomInitRoad; ParseFromStream loads it
        /// into the buffer before any other group.
        /// </summary>
        private const string strEmptyDiWuGroupName = "empty-50.btb";
        private const int iBaseLowLevelPercent = 80;
        /// <summary>
        /// Value given to iNeedFollowStraight of every new node while endlessModelType is not Base;
        /// because it stays above zero, no corners are generated in those modes.
        /// </summary>
        private const int iLowLevelSubStep = 10;
        public string strStageName = string.Empty;

        /// <summary>
        /// Assigned in OnSpawned rather than Awake, so it is only set once the pool has spawned
        /// this object.
        /// </summary>
        public static RoadManager ins;
		public StraightManager scriptStraightManager;
		public CornerManager scriptCornerManager;

        public GameObject objBuffParent;
        /// <summary>
        /// Set to true by InitDiWuGroupLevel once the random data is ready, or by
        /// InitStartDiWuGroup in the fixed flow.
        /// </summary>
        public bool isInitOver = false;

        /// <summary>
        /// Both bounds are derived from bMinLevel and bMaxLevel: the minimum is at least 1 and the
        /// maximum is at least the minimum plus one. For example, bMinLevel 3 and bMaxLevel 2 give
        /// a range of 3 to 4.
        /// </summary>
        private int iDiWuGroupMinLevel;
        private int iDiWuGroupMaxLevel;//难度等级
        /// <summary>
        /// Raised to the highest iLevel among the loaded groups, then clamped to bMaxLevel when
        /// loading finishes.
        /// </summary>
        private int iDiWuGroupTopLevel = 1;//DiWuGroup中的最大等级
        /// <summary>
        /// Counts of straights between corners; SetFollowStraightNum multiplies them by 5 before
        /// storing them on a node.
        /// </summary>
        private int iMinConnectStraight = 8;
        private int iMaxConnectStraight = 12;
        private Enum_RoadEnvironment randomEnvironment;
        private bool isRandomAllData = false;
        /// <summary>
        /// Names still waiting to load. InitDiWuGroupLevel removes each name once its data has
        /// loaded, and initialisation completes when the list is empty.
        /// </summary>
        private List<string> listRandomDiWuGroupNames;
        /// <summary>
        /// Maps an environment to a Hashtable, which in turn maps a level key string to a List of
        /// ItemGroupData.
        /// </summary>
        private Hashtable tableEnvironment = new Hashtable();
        /// <summary>
        /// Maps a transition road type name to a List of ItemGroupData.
        /// </summary>
        private Hashtable tableGuoDu = new Hashtable();

        private string strStraightPrefabName;
        private string strLeftPrefabName;
        private string strRightPrefabName;
        private string strTPrefabName;

        private ItemGroupNode scriptCurrentItemGroup;

        //endless data
        //for random stage
        public int iNextRoadLength = 1;//剩余需要生成随机路的次数
        /// <summary>
        /// Multiplier for the boss distance: 5 remaining roads give iBossDistance = 5 * 280 = 1400.
        /// </summary>
        private int iPerRoadLength = 280;
        public string strJiangLiRoadName = string.Empty;
        public int iPlayerSpeed = 10;
        public sbyte bMinLevel = 1;
        public sbyte bMaxLevel = 2;
        public string strNextBossRoadName = string.Empty;
        public int nextRoadLength
        {
            get
            {
                // Returns the distance, not the remaining count held in iNextRoadLength.
                return iBossDistance;
            }
        }
        private int iBossDistance;
        /// <summary>
        /// Row and column into ConstValue.arrRoadEnvironment. The row is chosen at random in
        /// ParseFromStream, and the column is advanced by AddEnvironmentIndex after each boss.
        /// </summary>
        private int iRoadEnvironment0;
        private int iRoadEnvironment1;
        private int iCurrentRandomLevel;
        /// <summary>
        /// Oldest node still alive; DeleteRoad moves it forward as passed nodes are removed.
        /// </summary>
        RoadNode linkHead;

        /// <summary>
        /// One entry per open end that can still grow. Index 0 is the main end, and a T node adds a
        /// second entry for its other branch.
        /// </summary>
        private List<RoadNode> listLinkEnd = new List<RoadNode>();
        public string[] arrRoadPrefabName;

        /// <summary>
        /// Delay used both for pooled destruction of passed nodes and for the prepare-delete
        /// timers.
        /// </summary>
        private float fRoadDeleDelayTime = 5f;
        /// <summary>
        /// Keys of the TimeCounter timers returned by RoadNode.PrepareDele, kept so they can be
        /// paused and resumed together.
        /// </summary>
        private List<int> listPrepareDeleKey = new List<int>();
        [HideInInspector]
        public List<RoadDropInfo> listRoadDropInfo = new List<RoadDropInfo>();

        public static string strPoolName = string.Empty;

        /// <summary>
        /// Prevents a second CheckLevel repeater from starting when the object is enabled again;
        /// CancelAllInvoke clears it.
        /// </summary>
        bool isInvokeRun = false;
        private void Awake()
        {
            strPoolName = Enum_PoolName.Road.ToString();
        }

        private void Start()
        {
        }

        private void OnDestroy()
        {
            CancelAllInvoke();
        }

        private void OnSpawned()
        {
            ins = this;
            AwakeInit();
        }

        private void OnDespawned()
        {
            CancelAllInvoke();
        }

        private void OnEnable()
        {
            // Only Random mode polls CheckLevel, once per second; the ground flash repeats every
            // 0.1 s in both modes.
            if ((Enum_StageJointModel.Random == GameMainBLL.ins.jointModel) && !isInvokeRun)
            {
                isInvokeRun = true;
                InvokeRepeating("CheckLevel", 1f, 1f);
            }
            InvokeRepeating("UpdateGroundFlash", 0f, 0.1f);
        }

        private void OnDisable()
        {
            CancelAllInvoke();
        }

        /// <summary>
        /// CancelInvoke with no arguments stops every repeater on this behaviour, including
        /// InitDiWuGroupLevel. Resetting the flag lets OnEnable start CheckLevel again.
        /// </summary>
        private void CancelAllInvoke()
        {
            isInvokeRun = false;
            CancelInvoke();
        }

        /// <summary>
        /// 初始化road前执行
        /// </summary>
        private void AwakeInit()
        {
            // Resets the shared counter that names new road nodes, so names restart at "1" on each
            // spawn.
            RoadNode.iIndex = 1;
        }

        public Material matGroundWuDi;
        private bool isAddAlpha;
        private int iRoadGroupIndex;//Road下标
        private float fMaterialAlpha = 0.4f;
        public float fMaterialAlphaSpeed = 3f;
        private float fAlphaMax = 0.45f;
        private float fAlphaMin = 0.2f;
        /// <summary>
        /// Moves the material's brightness up and down between fAlphaMin and fAlphaMax, reversing
        /// direction at each bound. It is called every 0.1 s but steps by the frame's smoothed
        /// delta, so at 60 fps each call adds about 0.0167 * 3 = 0.05, and a full climb from 0.2 to
        /// 0.45 takes about five calls.
        /// </summary>
        private void UpdateGroundFlash()
        {
            float deltaValue = Time.smoothDeltaTime * fMaterialAlphaSpeed;
            if (isAddAlpha)
            {
                fMaterialAlpha += deltaValue;
                if (fMaterialAlpha > fAlphaMax)
                {
                    fMaterialAlpha = fAlphaMax;
                    isAddAlpha = false;
                }
            }
            else
            {
                fMaterialAlpha -= deltaValue;
                if (fMaterialAlpha < fAlphaMin)
                {
                    fMaterialAlpha = fAlphaMin;
                    isAddAlpha = true;
                }
            }
            matGroundWuDi.SetFloat("_Brightness", fMaterialAlpha);
        }
        /// <summary>
        /// Picks the next item group for an open end and builds its first ground piece. Nothing
        /// happens unless the current environment has filed groups.
        /// </summary>
        private void RandomDiWuGroup(int linkEndIndex)
        {
            if (!tableEnvironment.ContainsKey(randomEnvironment))
            {
                return;
            }

            //boss
            if (this.iNextRoadLength <= 0)
            {
                if (!string.IsNullOrEmpty(strNextBossRoadName))
                {
                    var sbLoadName = new System.Text.StringBuilder();
                    sbLoadName.Append(strNextBossRoadName);
                    sbLoadName.Append(".btb");
                    var itemGroupData = GodBLL.GetItemGroupData(sbLoadName.ToString());
                    if (itemGroupData != null)
                    {
                        currentItemGroup = itemGroupData;
                        CreateRoadAndItemGroup(linkEndIndex);
                        EndlessModelKillBoss();
                        return;
                    }
                }
            }

            if (tableEnvironment.ContainsKey(randomEnvironment))
            {
                Hashtable tableLevel = null;
                List<ItemGroupData> listGroup = null;
                // The level tables are keyed by the groups' strKeyLevel strings, so the numeric
                // level is converted for the lookup.
                string strCurrentLevel = iCurrentRandomLevel.ToString();
                int randomIndex = 0;
                tableLevel = tableEnvironment[randomEnvironment] as Hashtable;
                if (tableLevel.ContainsKey(strCurrentLevel))
                {
                    listGroup = tableLevel[strCurrentLevel] as List<ItemGroupData>;
                    if (listGroup.Count == 0)
                    {
                        return;
                    }
                    randomIndex = ConstTools.RandomInRange(0, listGroup.Count - 1);
                    var itemGroup = listGroup[randomIndex];
                    // Avoids using the same file twice in a row by taking the next index with
                    // wrap-around. With 3 groups and index 2, index 0 is used instead. With a
                    // single group, the repeat is unavoidable.
                    if (currentItemGroup != null)
                    {
                        if(currentItemGroup.strFileName.Equals(itemGroup.strFileName))
                        {
                            itemGroup = listGroup[(randomIndex + 1) % listGroup.Count];
                        }
                    }
                    currentItemGroup = itemGroup;
                    // The level is raised before the next pick, capped by AddLevel at
                    // iDiWuGroupMaxLevel.
                    AddLevel();
                    CreateRoadAndItemGroup(linkEndIndex);
                    // Only a normal pick counts toward the boss; the boss path has already
                    // returned.
                    iNextRoadLength--;
                }
                else { }
            }
        }

        /// <summary>
        /// Starts a new road group: it takes the group's row in ConstValue.arrRoadGroup, builds the
        /// first piece of that row on the given end, and places the item group at that piece's
        /// local pose. Later straights continue the same row through CreateNextGround.
        /// </summary>
        private void CreateRoadAndItemGroup(int linkEndIndex)
        {
            roadGroupName = currentItemGroup.roadGroupName;
            // Restarting the column means CreateNextGround reads from the first entry of the new
            // row.
            iRoadGroupIndex = 0;
            var newGround = CreateNextGround(linkEndIndex);
            var newItemGroup = ItemGroupNode.Create(currentItemGroup.strFileName,
                newGround.transform.localPosition,
                newGround.transform.localRotation);
            if (newItemGroup)
            {
                newItemGroup.transform.localScale = Vector3.one;
                // Binding the item group to the ground node ties the two together.
                newGround.boundItemGroup = newItemGroup;
                scriptCurrentItemGroup = newItemGroup;
            }
        }

        /// <summary>
        /// Places the reward group named by strJiangLiRoadName, with ".btb" appended, the given
        /// distance ahead of the player.
        /// </summary>
        public void CreateNSNSJiangLiGroup(int distance)
        {
            string strJiangLiRoad = this.strJiangLiRoadName + ".btb";
            CreateItemGroupByPlayerPosition(strJiangLiRoad, distance);
        }

        public void CreateItemGroupByPlayerPosition(string roadName, int distance)
        {
            Vector3 pos = PlayerManager.ins.posRoleInMiddle;
            Quaternion rot = PlayerManager.ins.transform.rotation;
            // The offset runs along the player's facing. Facing +X with a distance of 100 puts the
            // group 100 units along +X from posRoleInMiddle.
            Vector3 addPos = rot * Vector3.forward * distance;
            Vector3 posFinal = pos + addPos;

            ItemGroupNode newItemGroup = ItemGroupNode.Create(roadName, posFinal, rot);
            if (newItemGroup)
            {
                newItemGroup.transform.localScale = Vector3.one;
            }
        }

        /// <summary>
        /// Same placement and binding as CreateRoadAndItemGroup, but on an existing node and
        /// without creating new ground.
        /// </summary>
        private void CreateJiangLiItemGroup(RoadNode roadNode, string roadName)
        {
            var newItemGroup = ItemGroupNode.Create(roadName,
                roadNode.transform.localPosition,
                roadNode.transform.localRotation);
            if (newItemGroup)
            {
                newItemGroup.transform.localScale = Vector3.one;
                roadNode.boundItemGroup = newItemGroup;
                scriptCurrentItemGroup = newItemGroup;
            }
        }

        /// <summary>
        /// Called right after a boss group is built. It copies the next cycle's settings from that
        /// group, resets the level range, and moves to the next environment column. If the
        /// environment changes, it builds a transition group on end 0.
        /// </summary>
        public void EndlessModelKillBoss()
        {
            iNextRoadLength = currentItemGroup.iNextRoadLength;
            iBossDistance = iNextRoadLength * iPerRoadLength;
            strJiangLiRoadName = currentItemGroup.strJiangLiRoadName;
            iPlayerSpeed = currentItemGroup.iPlayerSpeed;
            bMinLevel = currentItemGroup.bMinLevel;
            bMaxLevel = currentItemGroup.bMaxLevel;
            strNextBossRoadName = currentItemGroup.strNextBossRoadName;
            // Same derivation as in ParseFromStream: bMinLevel 0 and bMaxLevel 3 give a minimum of
            // max(0, 1) = 1 and a maximum of max(1, 3) = 3. Picking then restarts at the minimum.
            iDiWuGroupMinLevel = bMinLevel;
            iDiWuGroupMinLevel = Mathf.Max(iDiWuGroupMinLevel, 1);
            iDiWuGroupMaxLevel = bMinLevel + 1;
            iDiWuGroupMaxLevel = Mathf.Max(iDiWuGroupMaxLevel, bMaxLevel);
            iCurrentRandomLevel = iDiWuGroupMinLevel;
            AddEnvironmentIndex();
            var randomEnvironmentOld = randomEnvironment;
            randomEnvironment = ConstValue.arrRoadEnvironment[iRoadEnvironment0, iRoadEnvironment1];
            // The same environment keeps normal picking in Base mode. A new environment switches
            // to GuoDu mode, in which every new node keeps iLowLevelSubStep straights to follow.
            if (randomEnvironmentOld == randomEnvironment)
            {
                endlessModelType = Enum_EndlessModelType.Base;
            }
            else
            {
                endlessModelType = Enum_EndlessModelType.GuoDu;
                // The transition defaults to City-to-Water; Water-to-City is used only when the
                // previous environment was Water.
                Enum_RoadTypeOfRandom roadTypeOfRandom = Enum_RoadTypeOfRandom.GuoDu_City2Water;
                if (randomEnvironmentOld == Enum_RoadEnvironment.Water)
                {
                    roadTypeOfRandom = Enum_RoadTypeOfRandom.GuoDu_Water2City;
                }
                string roadType = roadTypeOfRandom.ToString();
                if (tableGuoDu.ContainsKey(roadType))
                {
                    List<ItemGroupData> listGroup = tableGuoDu[roadType] as List<ItemGroupData>;
                    int randomIndex = ConstTools.RandomInRange(0, listGroup.Count - 1);
                    currentItemGroup = listGroup[randomIndex];
                    CreateRoadAndItemGroup(0);
                }
            }
        }

        private void AddEnvironmentIndex()
        {
            // Advances the column and wraps it to 0 at the row length. With 2 columns, the
            // sequence is 0, 1, 0.
            iRoadEnvironment1 = ((iRoadEnvironment1 += 1) < ConstValue.arrRoadEnvironment.GetLength(1)) ? iRoadEnvironment1 : 0;
        }

        /// <summary>
        /// Builds the opening stretch of a random stage. It places the first straight at the origin
        /// as both head and only open end, places the empty group there, picks the first item
        /// group, then adds further ground pieces.
        /// </summary>
        public void RandomInitRoad()
        {
            RandomInit();
            RoadNode road = null;
            var sbStraight = new StringBuilder();
            sbStraight.Append(strStraightPrefabName);
            sbStraight.Append("01");
            // With the City environment, this loads "Road_City_Straight01", following the names
            // set in RandomInit.
            var itemRoad = GetStraightRoad(sbStraight.ToString());
            if (itemRoad)
            {
                itemRoad.transform.localScale = Vector3.one;
                itemRoad.transform.localPosition = Vector3.zero;
                itemRoad.transform.name = RoadNode.iIndex.ToString();
                RoadNode.iIndex++;
                ItemGroupNode.Create(strEmptyDiWuGroupName, Vector3.zero, Quaternion.identity);
                linkHead = itemRoad;
                road = linkHead;
                listLinkEnd.Add(road);
            }
            // The first corner comes after iMinConnectStraight * 5 pieces, with no randomness.
            SetFollowStraightNum(0, false, iMinConnectStraight);
            // This local shadows the iPlayerSpeed field and equals 56, the rounded piece length.
            // 135 / 56 = 2, minus 1 gives 1; 135 % 56 = 23 is non-zero, so roadNumFirst becomes 2.
            int iPlayerSpeed = Mathf.RoundToInt(55.9f);
            int roadNumFirst = (135 / iPlayerSpeed) - 1;
            if (135 % iPlayerSpeed != 0)
            {
                roadNumFirst++;
            }
            // This creates one ground piece through CreateRoadAndItemGroup; the loop then
            // continues along that group's row.
            RandomDiWuGroup(0);
            for (int i = 0; i < roadNumFirst; i++)
            {
                CreateNextGround(0);
            }
            dradevan.Tools.Debug.Log("roadNum " + roadNumFirst);
        }

        /// <summary>
        /// Builds prefab names from the current environment. City gives "Road_City_Straight",
        /// "CityLeft" and "CityRight". It also resets the random level to 1 and the game timer to
        /// 0.
        /// </summary>
        private void RandomInit()
        {
            string straight = "Road_";
            string randomEnv = "_";
            string nameStraight = "Straight";
            string nameLeft = "Left";
            string nameRight = "Right";
            var sb = new StringBuilder();
            sb.Append(straight);
            sb.Append(randomEnvironment.ToString());
            sb.Append(randomEnv);
            sb.Append(nameStraight);
            strStraightPrefabName = sb.ToString();
            sb.Remove(0, sb.Length);

            sb.Append(randomEnvironment.ToString());
            sb.Append(nameLeft);
            strLeftPrefabName = sb.ToString();
            sb.Remove(0, sb.Length);

            sb.Append(randomEnvironment.ToString());
            sb.Append(nameRight);
            strRightPrefabName = sb.ToString();
            sb.Remove(0, sb.Length);

            iCurrentRandomLevel = 1;
            ConstValue.timeGame = 0;
        }

        /// <summary>
        /// Loads the named prefab from the road pool under this transform and returns its RoadNode,
        /// or null if the load or the component lookup fails.
        /// </summary>
        private RoadNode GetStraightRoad(string name)
        {
            Transform newObj = ObjectManager.LoadPrefab(strPoolName,name, transform);
            RoadNode itemRoad = null;
            if (newObj)
            {
                itemRoad = newObj.GetComponent<RoadNode>();
            }
            return itemRoad;
        }

        /// <summary>
        /// Unity calls Reset in the editor when the component is added or reset; this version does
        /// nothing.
        /// </summary>
        public void Reset()
        {
        }

        /// <summary>
        /// Increments the level and caps it at iDiWuGroupMaxLevel. With a maximum of 3, the
        /// sequence is 1, 2, 3, 3.
        /// </summary>
        private void AddLevel()
        {
            iCurrentRandomLevel = ((iCurrentRandomLevel += 1) < iDiWuGroupMaxLevel) ? iCurrentRandomLevel : iDiWuGroupMaxLevel;
        }
        /// <summary>
        /// 设置下个弯道之前需要生成的直道个数
        /// </summary>
        private void SetFollowStraightNum(int linkEndIndex, bool isRandom, int num)
        {
            // Either way the count is multiplied by 5. A random 10 from the range 8 to 12 stores
            // 50.
            if (isRandom)
            {
                listLinkEnd[linkEndIndex].iNeedFollowStraight =
                    ConstTools.RandomInRange(iMinConnectStraight, iMaxConnectStraight) * 5;
            }
            else
            {
                listLinkEnd[linkEndIndex].iNeedFollowStraight = num * 5;
            }
        }
        /// <summary>
        /// 给prenode赋释放类型　　  roadDeleteType
        /// </summary>
        /// <param name="node"></param>
        private void AddPrevRoadDeleteType(RoadNode node)
        {
            // Walks backward from the node, moving each node one stage further along
            // Enum_RoadDeleteType. A T node that reaches PrepareDele loses the branch the player
            // did not take. The first node that reaches Delete is removed together with everything
            // before it, which ends the walk.
            for (; node != null; node = node.previous)
            {
                node.roadDeleteType += 1;
                if (node.IsTRoad() && node.roadDeleteType == Enum_RoadDeleteType.PrepareDele)
                {
                    CutLinkBranch(node);
                }
                if (node.roadDeleteType == Enum_RoadDeleteType.Delete)
                {
                    DeleteRoad(node);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns every node from linkHead up to and including the given node to the pool, after
        /// fRoadDeleDelayTime, under objBuffParent. It clears each node's back link and resets it,
        /// leaving linkHead on the node that follows.
        /// </summary>
        private void DeleteRoad(RoadNode node)
        {
            RoadNode headScan = linkHead;
            RoadNode headTemp = null;
            RoadNode nodeTemp = node.next;
            // The loop stops at node.next, so the given node itself is also removed.
            while (headScan != null && !headScan.Equals(nodeTemp))
            {
                ObjectManager.Destroy(strPoolName, headScan.transform, objBuffParent.transform, fRoadDeleDelayTime);
                headTemp = headScan;
                headScan = headScan.next;
                headScan.previous = null;
                headTemp.ResetNode();
                linkHead = headScan;
            }
        }
        /// <summary>
        /// turnDir was recorded by OnTriggerEnterEvent. SetRoadData gives a T node's next the left
        /// heading and its next2 the right heading, so this decides which child chain to drop.
        /// </summary>
        private void CutLinkBranch(RoadNode nodeT)
        {
            switch (nodeT.turnDir)
            {
                case Enum_RoadDirection.Left:
                    CutLinkOneBranch(nodeT.next2);
                    break;
                // After a right turn the kept branch is next2; it is moved into next so the chain
                // continues as a single list.
                case Enum_RoadDirection.Right:
                    CutLinkOneBranch(nodeT.next);
                    nodeT.next = nodeT.next2;
                    nodeT.next2 = null;
                    break;
            }
        }
        /// <summary>
        /// Removes every node along the next links immediately (delay 0), then takes the branch's
        /// last node out of listLinkEnd so that end stops growing.
        /// </summary>
        private void CutLinkOneBranch(RoadNode nodeStart)
        {
            RoadNode nodeTemp = null;
            while (nodeStart != null)
            {
                nodeTemp = nodeStart;
                nodeStart = nodeStart.next;
                nodeTemp.ResetNode();
                ObjectManager.Destroy(strPoolName, nodeTemp.transform, objBuffParent.transform, 0);
            }
            listLinkEnd.Remove(nodeTemp);
        }

        /// <summary>
        /// Repeated every 0.3 s by ParseFromStream. Each pass files the groups that have finished
        /// loading; the rest wait for the next pass.
        /// </summary>
        private void InitDiWuGroupLevel()
        {
            ItemGroupData itemGroup = null;
            string keyLevel = null;
            Enum_RoadEnvironment roadEnv = Enum_RoadEnvironment.City;
            List<ItemGroupData> listGroup = null;
            List<ItemGroupData> listGuoDu = null;
            string guoduType = null;
            Hashtable tableLevel = null;
            // The scan runs backward so that RemoveAt does not shift entries not yet visited.
            for (int i = listRandomDiWuGroupNames.Count - 1; i >= 0; i--)
            {
                itemGroup = GodBLL.GetItemGroupData(listRandomDiWuGroupNames[i]);
                if (itemGroup != null && itemGroup.isLoadOver)
                {
                    // Level-0 groups are discarded. Non-Base groups of the two transition types go
                    // into tableGuoDu, and other non-Base types are dropped.
                    if (itemGroup.iLevel == 0)
                    {
                        listRandomDiWuGroupNames.RemoveAt(i);
                        continue;
                    }
                    else if (Enum_RoadTypeOfRandom.Base != itemGroup.roadType)
                    {
                        switch (itemGroup.roadType)
                        {
                            case Enum_RoadTypeOfRandom.GuoDu_City2Water:
                            case Enum_RoadTypeOfRandom.GuoDu_Water2City:
                                guoduType = itemGroup.roadType.ToString();
                                if (tableGuoDu.ContainsKey(guoduType))
                                {
                                    listGuoDu = tableGuoDu[guoduType] as List<ItemGroupData>;
                                }
                                else
                                {
                                    listGuoDu = new List<ItemGroupData>();
                                    tableGuoDu.Add(guoduType, listGuoDu);
                                }
                                listGuoDu.Add(itemGroup);
                                break;
                        }
                        listRandomDiWuGroupNames.RemoveAt(i);
                        continue;
                    }

                    // Base groups are filed by environment, then by strKeyLevel.
                    roadEnv = itemGroup.roadEnvironment;
                    if (tableEnvironment.ContainsKey(roadEnv))
                    {
                        tableLevel = tableEnvironment[roadEnv] as Hashtable;
                    }
                    else
                    {
                        tableLevel = new Hashtable();
                        tableEnvironment.Add(roadEnv, tableLevel);
                    }
                    keyLevel = itemGroup.strKeyLevel;
                    iDiWuGroupTopLevel = Mathf.Max(itemGroup.iLevel, iDiWuGroupTopLevel);
                    if (tableLevel.ContainsKey(keyLevel))
                    {
                        listGroup = tableLevel[keyLevel] as List<ItemGroupData>;
                    }
                    else
                    {
                        listGroup = new List<ItemGroupData>();
                        tableLevel.Add(keyLevel, listGroup);
                    }
                    listGroup.Add(itemGroup);
                    
                    listRandomDiWuGroupNames.RemoveAt(i);
                }
            }

            // When every name has been handled, polling stops and the road is built. CancelInvoke
            // also stops the ground flash, so it is restarted here.
            if (listRandomDiWuGroupNames.Count <= 0)
            {
                CancelInvoke();
                InvokeRepeating("UpdateGroundFlash", 0f, 0.1f);
                RandomInitRoad();
                iDiWuGroupTopLevel = Mathf.Min(iDiWuGroupTopLevel, bMaxLevel);
                isInitOver = true;
            }
        }

        /// <summary>
        /// Grows each open end from linkEndIndex to the end of listLinkEnd, recursing with the next
        /// index. An index out of range stops the recursion.
        /// </summary>
        private void CreateNextRoad(int linkEndIndex)
        {
            if (linkEndIndex < 0 ||
                linkEndIndex >= listLinkEnd.Count)
            {
                return;
            }
            RoadNode node = listLinkEnd[linkEndIndex];
            // A T node with no child yet is added a second time as a new end, so each of its two
            // branches grows from its own entry.
            if ((node.roadShape == Enum_RoadShape.TShape) && (node.next == null))
            {
                listLinkEnd.Add(node);
            }
            if (node.iNeedFollowStraight > 0)
            {
                //创建直道
                if (null == CreateNextGround(linkEndIndex))
                {
                    // CreateNextGround returns null when the current row is used up or a piece
                    // fails to load; a new item group then starts a new row.
                    RandomDiWuGroup(linkEndIndex);
                }
            }
            else
            {
                //创建弯道
                int iRandom = ConstTools.RandomInRange(0, 100);
                Enum_RoadShape shape = Enum_RoadShape.TShape;
                // Draws under 50 give a left corner; all others give a right corner. This path
                // never builds a T node.
                if (iRandom < 50)
                {
                    shape = Enum_RoadShape.Left;
                }
                else
                {
                    shape = Enum_RoadShape.Right;
                }
                CreateNextRoad(shape, 0, linkEndIndex);
                // Runs after the corner has replaced the end in listLinkEnd, so the new random
                // straight count is stored on the corner.
                SetFollowStraightNum(linkEndIndex, true, 0);
            }
            linkEndIndex++;
            CreateNextRoad(linkEndIndex);
        }

        private Enum_RoadGroupName roadGroupName = Enum_RoadGroupName.City01;//Road类型

        public Enum_EndlessModelType endlessModelType;
        private ItemGroupData currentItemGroup;
        /// <summary>
        /// Loads the prefab named at ConstValue.arrRoadGroup[group, column], attaches it to the
        /// end, and advances the column. Once the column reaches the row length, it returns null
        /// without loading. With 4 columns, the fifth call returns null.
        /// </summary>
        private RoadNode CreateNextGround(int linkEndIndex)
        {
            if (iRoadGroupIndex >= ConstValue.arrRoadGroup.GetLength(1))
            {
                return null;
            }
            var fileName = ConstValue.arrRoadGroup[(int)roadGroupName, iRoadGroupIndex].ToString();
            Transform objTransform = ObjectManager.LoadPrefab(strPoolName,fileName, transform);
            RoadNode itemRoad = null;
            if (objTransform)
            {
                itemRoad = objTransform.GetComponent<RoadNode>();
                if (itemRoad)
                {
                    SetRoadData(itemRoad.gameObject, linkEndIndex);
                    itemRoad.Reset();
                }
            }

            iRoadGroupIndex++;
            // In Boss mode the column wraps to 0, so that row never runs out.
            if (endlessModelType == Enum_EndlessModelType.Boss)
            {
                iRoadGroupIndex = (iRoadGroupIndex < ConstValue.arrRoadGroup.GetLength(1)) ? iRoadGroupIndex : 0;
            }
            return itemRoad;
        }

        /// <summary>
        /// Builds a corner of the given shape on the end; a Straight shape returns without creating
        /// anything.
        /// </summary>
        private void CreateNextRoad(Enum_RoadShape shape, int level, int linkEndIndex)
        {
            RoadNode itemRoad = null;
            string path = null;
            switch (shape)
            {
                case Enum_RoadShape.Straight:
                    return;
                case Enum_RoadShape.Left:
                    path = strLeftPrefabName;
                    break;
                case Enum_RoadShape.Right:
                    path = strRightPrefabName;
                    break;
                case Enum_RoadShape.TShape:
                    path = strTPrefabName;
                    break;
            }
            Transform objTransform = ObjectManager.LoadPrefab(strPoolName,path, transform);
            if (objTransform)
            {
                itemRoad = objTransform.GetComponent<RoadNode>();
                if (itemRoad)
                {
                    var objNew = objTransform.gameObject;
                    SetRoadData(objNew, linkEndIndex);
                    itemRoad.Reset();
                }
            }
        }

        /// <summary>
        /// Attaches a new node after the end at linkEndIndex. It sets the node's name, heading and
        /// position, links it both ways, and replaces that end with the new node.
        /// </summary>
        private void SetRoadData(GameObject objNew, int linkEndIndex)
        {
            var objLinkEnd = listLinkEnd[linkEndIndex];
            objNew.transform.parent = transform;
            objNew.transform.localScale = Vector3.one;
            objNew.name = RoadNode.iIndex.ToString();
            RoadNode.iIndex++;
            Vector3 posOffset = objLinkEnd.transform.localPosition;

            // The end's turn flags set the new heading. For a T end, the first child turns left
            // and the second turns right.
            byte turnDir = objLinkEnd.GetAbleTurnDir();
            if (objLinkEnd.IsTRoad())
            {
                if (objLinkEnd.next == null)
                {
                    //T
                    turnDir = (byte)Enum_RoadDirection.Left;
                }
                else
                {
                    //L
                    turnDir = (byte)Enum_RoadDirection.Right;
                }
            }
            int turnNum = objLinkEnd.iCurrentRotateEulerAngle;
            if ((turnDir & (byte)Enum_RoadDirection.Left) != 0)
            {
                turnNum -= 90;
            }
            else if ((turnDir & (byte)Enum_RoadDirection.Right) != 0)
            {
                turnNum += 90;
            }
            // Negative angles are lifted by 360, and the modulo folds 360 back to 0. An end at 0°
            // turning left gives -90, then 270; turning right from 270 gives 360, then 0.
            for (; turnNum < 0; )
            {
                turnNum += 360;
            }
            turnNum %= 360;
            objNew.transform.localRotation = Quaternion.AngleAxis(turnNum, Vector3.up);
            // The heading in quarter turns selects the step direction: 0 steps forward (+Z), 1
            // right (+X), 2 back (-Z) and 3 left (-X).
            int turnIndex = turnNum / 90;
            Vector3 posMoveForward = Vector3.forward;
            switch (turnIndex)
            {
                case 0:
                    posMoveForward = Vector3.forward;
                    break;
                case 1:
                    posMoveForward = Vector3.right;
                    break;
                case 2:
                    posMoveForward = Vector3.back;
                    break;
                case 3:
                    posMoveForward = Vector3.left;
                    break;
            }
            // Each piece sits 55.9 units from the previous one along the new heading. At 270°,
            // that is (-55.9, 0, 0) from the end.
            posOffset = posMoveForward * 55.9f;

            objNew.transform.localPosition = objLinkEnd.transform.localPosition + posOffset;

            var roadNode = objNew.GetComponent<RoadNode>();
            roadNode.iCurrentRotateEulerAngle = turnNum;
            // The first child goes in next and a second child in next2; only a T end gets two.
            if (objLinkEnd.next == null)
            {
                objLinkEnd.next = roadNode;
            }
            else
            {
                objLinkEnd.next2 = roadNode;
            }
            roadNode.previous = objLinkEnd;
            listLinkEnd[linkEndIndex] = roadNode;
            if (endlessModelType == Enum_EndlessModelType.Base)
            {
                // In Base mode the straight count drops by one per piece. When it reaches 0,
                // CreateNextRoad places a corner: a corner set to 50 is followed by straights
                // holding 49, 48 and so on.
                listLinkEnd[linkEndIndex].iNeedFollowStraight = listLinkEnd[linkEndIndex].previous.iNeedFollowStraight - 1;
            }
            else
            {
                listLinkEnd[linkEndIndex].iNeedFollowStraight = iLowLevelSubStep;
            }
        }

        /// <summary>
        /// Turn triggers record the chosen direction on the node, which CutLinkBranch reads later,
        /// and rotate the player by 90° to that side. Border marks the node as the player's current
        /// one.
        /// </summary>
        public void OnTriggerEnterEvent(Enum_RoadTrigger type, RoadNode roadNode)
        {
            switch (type)
            {
                case Enum_RoadTrigger.TrunLeft:
                    roadNode.turnDir = Enum_RoadDirection.Left;
                    PlayerManager.ins.Turn(-90);
                    break;
                case Enum_RoadTrigger.TrunRight:
                    roadNode.turnDir = Enum_RoadDirection.Right;
                    PlayerManager.ins.Turn(90);
                    break;
                case Enum_RoadTrigger.Border:
                    if (PlayerManager.ins != null)
                    {
                        PlayerManager.ins.currentRoadNode = roadNode;
                    }
                    break;
                case Enum_RoadTrigger.CloseInput:
                    PlayerManager.ins.SetPlayerInput(false);
                    break;
                case Enum_RoadTrigger.OpenInput:
                    PlayerManager.ins.SetPlayerInput(true);
                    break;
                case Enum_RoadTrigger.TurnOver:
                    PlayerManager.ins.TurnOver();
                    break;
                case Enum_RoadTrigger.Water:
                    PlayerManager.ins.FallIntoWater();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Leaving a node's Border ages that node and earlier ones toward deletion. Fixed mode then
        /// starts a timed prepare-delete and stores its key, while Random mode grows every open end
        /// from index 0. All other triggers are ignored on exit.
        /// </summary>
        public void OnTriggerExitEvent(Enum_RoadTrigger type, RoadNode roadNode)
        {
            switch (type)
            {
                case Enum_RoadTrigger.Border:
                    int key;
                    AddPrevRoadDeleteType(roadNode);
                    switch (GameMainBLL.ins.jointModel)
                    {
                        case Enum_StageJointModel.Fixed:
                            key = roadNode.PrepareDele(fRoadDeleDelayTime, objBuffParent.transform);
                            listPrepareDeleKey.Add(key);
                            break;
                        case Enum_StageJointModel.Random:
                            CreateNextRoad(0);
                            break;
                    }
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Pauses each timer that still exists and drops keys whose timers are gone, so the list
        /// holds only live timers.
        /// </summary>
        public void PauseAllDeleteCounter()
        {
            int countKey = listPrepareDeleKey.Count;
            List<int> listTemp = new List<int>();
            int n = 0;
            for (int i = 0; i < countKey; i++)
            {
                n = listPrepareDeleKey[i];
                if (TimeCounter.ContainsKey(n))
                {
                    listTemp.Add(n);
                    TimeCounter.PauseTimeData(n);
                }
            }
            listPrepareDeleKey.Clear();
            listPrepareDeleKey.AddRange(listTemp);
            return;
        }

        /// <summary>
        /// Resumes every stored key, including any added since the last pause.
        /// </summary>
        public void ResumeAllDeleteCounter()
        {
            int countKey = listPrepareDeleKey.Count;
            int n = 0;
            for (int i = 0; i < countKey; i++)
            {
                n = listPrepareDeleKey[i];
                TimeCounter.ResumeTimeData(n);
            }
        }

        /// <summary>
        /// The stream must be read in this exact order: random-mode settings, drop info, prefab
        /// names, then fixed-mode straight and corner data. Fields exist only from the versions
        /// checked below.
        /// </summary>
        public void ParseFromStream(System.IO.BinaryReader r, Enum_StageJointModel jointModel, float version)
        {
            int length = 0;
            if (jointModel == Enum_StageJointModel.Random)
            {
                // Random mode picks a random environment row and always starts at column 0.
                iRoadEnvironment0 = ConstTools.RandomInRange(0, ConstValue.arrRoadEnvironment.GetLength(0) - 1);
                iRoadEnvironment1 = 0;
                randomEnvironment = ConstValue.arrRoadEnvironment[iRoadEnvironment0, iRoadEnvironment1];
                if (version >= 1.05f)
                {
                    iNextRoadLength = r.ReadSByte();//boss 剩余路长
                    this.iBossDistance = this.iNextRoadLength * this.iPerRoadLength;
                    this.strJiangLiRoadName = r.ReadString();
                    this.iPlayerSpeed = r.ReadSByte();
                    this.bMinLevel = r.ReadSByte();
                    this.bMaxLevel = r.ReadSByte();
                    this.strNextBossRoadName = r.ReadString();
                }
                // Read for every version in Random mode, directly after the boss fields present
                // from version 1.05.
                this.isRandomAllData = r.ReadBoolean();//random ok

                iMinConnectStraight = r.ReadSByte();
                iMaxConnectStraight = r.ReadSByte();

                // The level range is derived here, after the bMinLevel and bMaxLevel of version
                // 1.05 have been read; older streams keep the field defaults of 1 and 2.
                iDiWuGroupMinLevel = bMinLevel;
                iDiWuGroupMinLevel = Mathf.Max(iDiWuGroupMinLevel, 1);
                iDiWuGroupMaxLevel = bMinLevel + 1;
                iDiWuGroupMaxLevel = Mathf.Max(iDiWuGroupMaxLevel, bMaxLevel);

                // The count is a 16-bit value. Each name is a length-prefixed string that gets
                // ".btb" appended and is queued for loading; InitDiWuGroupLevel later consumes the
                // queue.
                length = r.ReadInt16();
                listRandomDiWuGroupNames = new List<string>();
                ItemGroupNode.LoadDataToBuffer(strEmptyDiWuGroupName, this);
                string name = null;
                for (int i = 0; i < length; i++)
                {
                    name = r.ReadString() + ".btb";
                    ItemGroupNode.LoadDataToBuffer(name, this);
                    listRandomDiWuGroupNames.Add(name);
                }
                InvokeRepeating("InitDiWuGroupLevel", 0f, 0.3f);
            }
            if (version >= 1.07f)
            {
                listRoadDropInfo.Clear();
                // The drop-info count is a single byte, so at most 255 entries.
                length = r.ReadByte();
                RoadDropInfo roadDropInfo = null;
                for (int i = 0; i < length; i++)
                {
                    roadDropInfo = new RoadDropInfo();
                    roadDropInfo.Parse(r);
                    listRoadDropInfo.Add(roadDropInfo);
                }
            }
            length = r.ReadInt16();
            arrRoadPrefabName = new string[length];
            for (int i = 0; i < length; i++)
            {
                arrRoadPrefabName[i] = r.ReadString();
            }

            // Straights are parsed before corners, and only then are corners linked to straights.
            if (jointModel == Enum_StageJointModel.Fixed)
            {
                scriptStraightManager.ParseStream(r, arrRoadPrefabName, strPoolName);
                scriptCornerManager.ParseStream(r, arrRoadPrefabName, strPoolName);
                scriptCornerManager.MakeCornerLink(scriptStraightManager);
            }
        }

        /// <summary>
        /// Starts the item group bound to the stage's start straight, if both exist, and marks
        /// initialisation done either way.
        /// </summary>
        public void InitStartDiWuGroup(Enum_ViewModel model)
        {
            var listStraight = scriptStraightManager.GetStraightList();
            var straightStart = listStraight.FirstOrDefault(n => n.isStageStart);
            if (straightStart && straightStart.scriptBoundItemGroup)
            {
                straightStart.scriptBoundItemGroup.StartInit(model);
            }
            isInitOver = true;
        }

        public void UpdateRoadConnect()
        {
            var listStraight = scriptStraightManager.GetStraightList();
            var listCorner = scriptCornerManager.GetCornerList();
            // The comparison with false uses Unity's object truth test, so a missing or destroyed
            // start straight returns early.
            var straightStart = listStraight.FirstOrDefault(n => (true == n.isStageStart));
            if (straightStart == false)
            {
                return;
            }
            // Places the corner after the start straight, then RoadConnect places everything
            // reachable from it.
            var cornerStart = StraightConnectCornerStart(straightStart, listCorner);
            RoadConnect(cornerStart, listStraight, listCorner);
        }

        /// <summary>
        /// Depth-first placement: each corner places its outgoing straight, and each straight
        /// places the next corner. For T corners the left branch is completed before the right.
        /// </summary>
        private void RoadConnect(CornerNode corner, List<StraightGroup> listStraight, List<CornerNode> listCorner)
        {
            if (corner == null)
            {
                return;
            }
            if (corner.shape == Enum_RoadShape.TShape)
            {
                var straightLeft = CornerEndConnectStraight(corner, corner.iLeftIndex, listStraight);
                if (straightLeft)
                {
                    var cornerNext = StraightConnectCornerStart(straightLeft, listCorner);
                    RoadConnect(cornerNext, listStraight, listCorner);
                }

                var straightRight = CornerEndConnectStraight(corner, corner.iRightIndex, listStraight);
                if (straightRight)
                {
                    var cornerNext = StraightConnectCornerStart(straightRight, listCorner);
                    RoadConnect(cornerNext, listStraight, listCorner);
                }
            }
            else
            {
                var straight = CornerEndConnectStraight(corner, corner.iEndIndex, listStraight);
                if (straight)
                {
                    var cornerNext = StraightConnectCornerStart(straight, listCorner);
                    RoadConnect(cornerNext, listStraight, listCorner);
                }
            }
        }

        /// <summary>
        /// Finds the corner whose iStartIndex matches the straight's index and moves it to the
        /// straight's far end with the same heading. A straight at the origin facing +Z with
        /// fDistance 100 puts the corner at (0, 0, 100).
        /// </summary>
        private CornerNode StraightConnectCornerStart(StraightGroup straight, List<CornerNode> listCorner)
        {
            var straightIndex = straight.GetIndex();
            var corner = listCorner.FirstOrDefault(n => n.iStartIndex == straightIndex);
            if (!corner)
            {
                return null;
            }
            corner.road.iCurrentRotateEulerAngle = straight.iCurrentRotateEulerAngle;
            corner.transform.localRotation = straight.transform.localRotation;
            corner.transform.position = straight.transform.position + (straight.transform.localRotation * Vector3.forward * straight.fDistance);
            return corner;
        }

        /// <summary>
        /// Finds the straight with the given index and turns it 90° off the corner's heading: a T
        /// corner picks left or right by whether the index is its iLeftIndex, other corners use
        /// their turn flags. The heading is normalized and the straight placed 55.9 units along it.
        /// A corner at 90° whose left branch leads to this straight sets it to 0°, at corner + (0,
        /// 0, 55.9).
        /// </summary>
        private StraightGroup CornerEndConnectStraight(CornerNode corner, int endIndex, List<StraightGroup> listStraight)
        {
            var straightLeft = listStraight.FirstOrDefault(n => n.GetIndex() == endIndex);
            if (!straightLeft)
            {
                return null;
            }
            var iRotateNum = corner.road.iCurrentRotateEulerAngle;
            if (corner.shape == Enum_RoadShape.TShape)
            {
                bool isTurnLeft = endIndex == corner.iLeftIndex;
                if (isTurnLeft)
                {
                    iRotateNum -= 90;
                }
                else
                {
                    iRotateNum += 90;
                }
            }
            else
            {
                byte turnDir = corner.road.GetAbleTurnDir();
                if ((turnDir & ((byte)Enum_RoadDirection.Left)) != 0)
                {
                    iRotateNum -= 90;
                }
                else if ((turnDir & ((byte)Enum_RoadDirection.Right)) != 0)
                {
                    iRotateNum += 90;
                }
            }
            for (; iRotateNum < 0; )
            {
                iRotateNum += 360;
            }
            iRotateNum %= 360;
            straightLeft.iCurrentRotateEulerAngle = iRotateNum;
            straightLeft.transform.localRotation = Quaternion.AngleAxis(iRotateNum, Vector3.up);

            var vectorMoveForward = straightLeft.transform.localRotation * Vector3.forward;
            var posOffset = vectorMoveForward * 55.9f;
            straightLeft.transform.position = corner.transform.position + posOffset;
            // The straight's bound group is moved to follow the straight's new position.
            straightLeft.UpdateBoundDiWuGroupPosition();
            return straightLeft;
        }

        /// <summary>
        /// Returns the first non-None drop from entries that start at or before fEnemyMeter. The
        /// early break relies on the list being ordered by iStartMeter.
        /// </summary>
        public Enum_ItemID OnRoadDrop(float fEnemyMeter, Enum_DropFrom eDropFrom)
        {
            //关卡固定掉落 fStartDistance
            Enum_ItemID dropItem = Enum_ItemID.None;
            float attrSumStraightDis = PlayerManager.ins.attrSumStraightDis;
            List<int> listInt = new List<int>();
            for (int i = 0; i < listRoadDropInfo.Count; i++)
            {
                if (listRoadDropInfo[i].iStartMeter > fEnemyMeter)
                {
                    break;
                }
                dropItem = listRoadDropInfo[i].GetDropItem(fEnemyMeter, attrSumStraightDis, eDropFrom);
                // Entries flagged isDele after a query are collected, then removed in reverse
                // order so the earlier indices stay valid.
                if (listRoadDropInfo[i].isDele)
                {
                    listInt.Add(i);
                }
                if (dropItem != Enum_ItemID.None)
                {
                    break;
                }
            }
            for (int i = listInt.Count - 1; i >= 0; i--)
            {
                listRoadDropInfo.RemoveAt(listInt[i]);
            }
            return dropItem;
        }
    }
}

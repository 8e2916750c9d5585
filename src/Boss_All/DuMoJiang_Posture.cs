/*
 * Spawns the items a boss throws during an attack posture. When spawned from a pool, a posture
 * loads its item list from XML under StreamingAssets/PostureData. HurtPoint then creates each item
 * at once or after its delay through TimeCounter, keeping pending timer keys so InterruptSkill can
 * cancel them. CreateItem places an item on a lane chosen relative to the player or boss, or at an
 * offset from the boss with an optional warning marker. StartMove then sets it moving, possibly
 * after a second delay. Loads are throttled by a shared frame counter on BasicBoss.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using dradevan;
using dradevan.Item;
using dradevan.Tools;
using System.Collections;
using System.IO;
using System.Xml;
using System.Globalization;
using Debug = dradevan.Tools.Debug;

/// <summary>
/// One thrown item of a posture: what to spawn, where, when and how it moves. Sentinel values are
/// read elsewhere: an fHeight or fSpeed of -100 means keep the item's own height or match the
/// player's normal speed, and a strItemName of "None" skips the entry.
/// </summary>
public class PostureItem
{
    public Enum_BossPostureType postureType;
    public string strItemName = null;
    public float fDistance = 0f;
    public Enum_BossHorizonState eHorizonState;
    public float fHeight = 0f;
    public float fSpeed = 0f;
    public float fAccelerate = 0f;
    public float fDelay = 0f;
    public float fDelayMove = 0f;

    public Vector3 posStart = Vector3.zero;
    public Vector3 posEnd = Vector3.zero;
    public float fTime_ItemFly = -1f;
    public string strWarning = null;
    public Vector3 posWarning = Vector3.zero;

    /// <summary>
    /// Solves distance = v*t + a*t*t/2 for the starting speed v, with t taken from fTime_ItemFly.
    /// Example: 10 units in 2 seconds at acceleration 1 gives 10/2 - 1*2/2 = 4.
    /// </summary>
    public void CalcSpeed()
    {
        float fDelta = (posEnd - posStart).magnitude;
        fSpeed = fDelta / fTime_ItemFly - fAccelerate * fTime_ItemFly / 2;
    }
}

public class Common_Posture : BossPosture
{
    public string subName;
    public int nSkillAnimatorID = 0;
    public List<PostureItem> postureItems = new List<PostureItem>();

    /// <summary>
    /// Timer keys of delayed spawns still pending; a key that has fired is overwritten with -1 so
    /// InterruptSkill leaves it alone.
    /// </summary>
    private List<int> keyTimeCounter = new List<int>();

    void Awake()
    {
    }

    void Start()
    {
    }

    // 关卡中的Boss从对象池取出时读取招式（剧情里展示的Boss不读）
    void OnSpawned()
    {
        LoadPostures(subName);
    }

    public override void DoAttack()
    {
        BasicBoss.ins.ChangeAnimator_DoAttack(nSkillAnimatorID);
    }

    public override void HurtPoint()
    {
        // Only keys from this call are tracked. Delays under 0.001 spawn immediately with key -1;
        // others are scheduled and their keys kept.
        keyTimeCounter.Clear();
        for (int i = 0; i < postureItems.Count; i++)
        {
            if (postureItems[i].strItemName == "None")
            {
                continue;
            }
            List<object> list = new List<object>();
            // The item index travels in the callback list so CreateItem can look the item up when
            // the timer fires.
            list.Add(i);
            if(postureItems[i].fDelay < 0.001)
            {
                CreateItem(list,-1);
            }
            else
            {
                int key = TimeCounter.AddTimeData(postureItems[i].fDelay, CreateItem, list, true);
                keyTimeCounter.Add(key);
            }
        }
    }

    public override void InterruptSkill()
    {
        // Cancels every delayed spawn not yet fired; items already spawned are not affected.
        foreach (int key in keyTimeCounter)
        {
            if(key != -1)
            {
                TimeCounter.ClearTimeData(key);
            }
        }
    }

    public override void AttackEnd()
    {
    }

    #region 子协程功能
    public Enum_PlayerCurrentRoad GetAimRoad(Enum_BossHorizonState roadState)
    {
        // Neighbour cases shift by one lane through enum arithmetic, which relies on Left, Middle
        // and Right being consecutive, and stay put at the edge. With the player on Middle,
        // leftPlayer gives Left; with the player on Left it stays Left. The Boss cases do the same
        // from the boss's lane.
        Enum_PlayerCurrentRoad roadTmp = PlayerManager.ins.playerCurrentRoad;
        switch (roadState)
        {
            case Enum_BossHorizonState.followPlayer:
                break;
            case Enum_BossHorizonState.leftPlayer:
                {
                    if (roadTmp != Enum_PlayerCurrentRoad.Left)
                    {
                        roadTmp--;
                    }
                }
                break;
            case Enum_BossHorizonState.rightPlayer:
                {
                    if (roadTmp != Enum_PlayerCurrentRoad.Right)
                    {
                        roadTmp++;
                    }
                }
                break;
            case Enum_BossHorizonState.midRoad:
                roadTmp = Enum_PlayerCurrentRoad.Middle;
                break;
            case Enum_BossHorizonState.leftRoad:
                roadTmp = Enum_PlayerCurrentRoad.Left;
                break;
            case Enum_BossHorizonState.rightRoad:
                roadTmp = Enum_PlayerCurrentRoad.Right;
                break;
            case Enum_BossHorizonState.followBoss:
                roadTmp = BasicBoss.ins.GetBossRoad();
                break;
            case Enum_BossHorizonState.leftBoss:
                {
                    roadTmp = BasicBoss.ins.GetBossRoad();
                    if (roadTmp != Enum_PlayerCurrentRoad.Left)
                    {
                        roadTmp--;
                    }
                }
                break;
            case Enum_BossHorizonState.rightBoss:
                {
                    roadTmp = BasicBoss.ins.GetBossRoad();
                    if (roadTmp != Enum_PlayerCurrentRoad.Right)
                    {
                        roadTmp++;
                    }
                }
                break;
            default:
                Debug.Log("XX_XX");
                return roadTmp;
        }

        return roadTmp;
    }

    // 根据路段状态
    public Vector3 GetPos_BossRoad(Enum_PlayerCurrentRoad road)
    {
        // The middle lane is the boss's middle position; side lanes shift it by fMaxDis along the
        // player's right vector.
        Vector3 pos = BasicBoss.ins.moveData.posBossInMiddle;

        switch (road)
        {
            case Enum_PlayerCurrentRoad.Left:
                {
                    pos -= PlayerManager.ins.transform.right.normalized * BasicBoss.ins.moveData.moveHorizon.fMaxDis;
                }
                break;
            case Enum_PlayerCurrentRoad.Right:
                {
                    pos += PlayerManager.ins.transform.right.normalized * BasicBoss.ins.moveData.moveHorizon.fMaxDis;
                }
                break;
            default:
                break;
        }

        return pos;
    }

    public void CreateItem(List<object> list,int key)
    {
        // A real timer key means the timer fired, so it is marked spent in keyTimeCounter before
        // the item is made.
        if(key !=-1)
        {
            RemoveKey(key);
        }

        /// 飞来物体初始设定
        {
            if (list.Count == 1)
            {
                int postureID = (int)list[0];
                if (postureID >= postureItems.Count)
                {
                    Debug.Log("溢出");
                }
                PostureItem postureTmp = postureItems[postureID];
                
                // 创建物体
                ItemNode node = ItemManager.CreateSingleItem(postureTmp.strItemName);

                Vector3 pos;
                if (postureTmp.postureType == Enum_BossPostureType.followPlayer)
                {
                    // 1、  创建并获得物体（已知路段、固定或目标路段中线）
                    pos = GetPos_BossRoad(GetAimRoad(postureTmp.eHorizonState));

                    // 1.1 获得道路及直线距离
                    pos += -BasicBoss.ins.transform.forward * postureTmp.fDistance;
                    if(Mathf.Abs(postureTmp.fHeight + 100) < 0.001)
                    {
                        // A height of -100 is a sentinel meaning keep the y the item was created
                        // with; any other value is an absolute y.
                        pos.y = node.transform.position.y;
                    }
                    else
                    {
                        pos.y = postureTmp.fHeight;
                    }
                    
                }
                else
                {
                    // Other posture types offset from the boss along its own axes, with posStart.z
                    // measured backwards from the boss's forward direction.
                    pos = BasicBoss.ins.transform.position;
                    pos += -BasicBoss.ins.transform.forward * postureTmp.posStart.z;
                    pos += BasicBoss.ins.transform.up * postureTmp.posStart.y;
                    pos += BasicBoss.ins.transform.right * postureTmp.posStart.x;

                    CreateWarningItem(postureTmp);
                }

                // 1.2 物体初始朝向和位置
                node.transform.position = pos;
                node.transform.rotation = BasicBoss.ins.transform.rotation;
               
                if (node.objShadow != null)
                {
                    Vector3 posTmp = node.objShadow.transform.position;
                    // The shadow's y is set to the player's current road node, so it stays at road
                    // level whatever the item's height.
                    posTmp.y = PlayerManager.ins.currentRoadNode.transform.position.y;
                    node.objShadow.transform.position = posTmp;
                }

                // 1.3 持续时间

                if (postureTmp.fDelayMove < 0.01f)
                {
                    // 999 is only a marker other than -1, so that StartMove, called right away,
                    // does not report a missing key; the delayed branch stores the real timer key
                    // instead.
                    node.iDelayMoveKey = 999;
                    List<object> param = new List<object>();
                    param.Add(postureTmp);
                    param.Add(node);
                    StartMove(param);
                }
                else
                {
                    List<object> param = new List<object>();
                    param.Add(postureTmp);
                    param.Add(node);
                    node.iDelayMoveKey = TimeCounter.AddTimeData(postureTmp.fDelayMove, StartMove, param, true);
                }
            }
            else
            {
                Debug.Log("error");
            }
        }
    }

    void StartMove(List<object> nothing)
    {
        PostureItem postureTmp = (PostureItem)nothing[0];
        ItemNode node = (ItemNode)nothing[1];

        // The key is cleared to -1 when movement starts; finding -1 already means movement was
        // started twice for this node.
        if(node.iDelayMoveKey == -1)
        {
            Debug.LogError("物体执行延迟移动时，发现key已为-1。严重！不管啥情况，请通知程序。");
        }
        else
        {
            node.iDelayMoveKey = -1;
        }

        if (postureTmp.postureType == Enum_BossPostureType.followPlayer)
        {
            // 2 开始移动
            // 2.1 施加初速度、加速度和自运动
            if (Mathf.Abs(postureTmp.fSpeed) > 0.001)
            {
                if(Mathf.Abs(postureTmp.fSpeed + 100) < 0.001)
                {
                    node.fMoveSpeed = -PlayerManager.ins.fNormalSpeed;
                }
                else
                {
                    node.fMoveSpeed = postureTmp.fSpeed;
                }
                node.isStartMove = true;
                node.StartMove(postureTmp.fAccelerate);
            }
        }
        else if (postureTmp.postureType == Enum_BossPostureType.StartAndEndPt)
        {
            // 2.1.2
            node.isStartMove = true;
            node.fMoveSpeed = postureTmp.fSpeed;
            Vector3 vDelta = postureTmp.posEnd - postureTmp.posStart;
            Vector3 moveSlow = Vector3.zero;
            // The flight vector is projected onto this posture object's axes, with z negated, and
            // handed to the node together with the flight time.
            moveSlow.z = -Vector3.Dot(vDelta, transform.forward);
            moveSlow.y = Vector3.Dot(vDelta, transform.up);
            moveSlow.x = Vector3.Dot(vDelta, transform.right);

            node.StartMove(postureTmp.fAccelerate, moveSlow, postureTmp.fTime_ItemFly);
        }
    }

    void CreateWarningItem(PostureItem item)
    {
        // "XX" and "None" both mean no warning marker.
        if(item.strWarning == "XX" || item.strWarning == "None")
        {
            return;
        }

        Vector3 pos = BasicBoss.ins.transform.position;
        pos += -BasicBoss.ins.transform.forward * item.posWarning.z;
        pos += BasicBoss.ins.transform.up * item.posWarning.y;
        pos += BasicBoss.ins.transform.right * item.posWarning.x;

        // 创建物体
        ItemNode node = ItemManager.CreateSingleItem(item.strWarning);

        node.transform.position = pos;
        node.transform.rotation = BasicBoss.ins.transform.rotation;
    }

    void RemoveKey(int key)
    {
        for (int i = 0; i < keyTimeCounter.Count; i++)
        {
            if (key == keyTimeCounter[i])
            {
                keyTimeCounter[i] = -1;
                break;
            }
        }
    }

    void LoadPostures(string name)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "PostureData");
        string file = Path.Combine(path, name);
        // The coroutine runs on GameMainBLL.ins, so its lifetime follows that object rather than
        // this posture.
        GameMainBLL.ins.StartCoroutine(LoadPostures_(file));
    }

    IEnumerator LoadPostures_(string path)
    {
        // Lets one loader through per frame: each loader remembers the shared count, waits a
        // frame, and proceeds only if no other loader raised it. Two loaders reading 0 both wake
        // the next frame; the first sees 0, raises it to 1 and goes on, while the second sees 1,
        // waits again and goes on a frame later.
        while (true)
        {
            int nCurCount = BasicBoss.g_nFrameCount;
            yield return 1;
            if (nCurCount == BasicBoss.g_nFrameCount)
            {
                BasicBoss.g_nFrameCount++;
                break;
            }
        }

        string xml = null;
        WWW www = new WWW(path);
        yield return www;
        xml = www.text;
        int i = 0;
        System.Xml.XmlElement e = null;
        string strTmp = null;
        try
        {
            System.Xml.XmlDocument doc = ConstTools.GetXmlDocument(xml);
            XmlElement root = doc.SelectSingleNode("Root") as XmlElement;
            // If parsing the document throws, the old items stay. A failure later, inside the
            // loop, leaves only the items added before it.
            postureItems.Clear();
            for (i = 0; i < root.ChildNodes.Count; i++)
            {
                e = root.ChildNodes[i] as XmlElement;

                PostureItem itemTmp = new PostureItem();
                itemTmp.strItemName = e.GetAttribute("ItemName");
                strTmp = e.GetAttribute("Distance");
                // Invariant culture keeps '.' as the decimal point whatever the device locale.
                itemTmp.fDistance = float.Parse(strTmp, CultureInfo.InvariantCulture);
                strTmp = e.GetAttribute("HorizonMove");
                itemTmp.eHorizonState = (Enum_BossHorizonState)int.Parse(strTmp);
                strTmp = e.GetAttribute("Height");
                itemTmp.fHeight = float.Parse(strTmp, CultureInfo.InvariantCulture);
                strTmp = e.GetAttribute("ItemSpeed");
                itemTmp.fSpeed = float.Parse(strTmp, CultureInfo.InvariantCulture);
                strTmp = e.GetAttribute("TimeDelay");
                itemTmp.fDelay = float.Parse(strTmp, CultureInfo.InvariantCulture);

                // Accelerate and TimeDelayMove are optional and stay 0 when absent. The other
                // attributes are required, since a missing one yields an empty string that
                // float.Parse or int.Parse rejects.
                if (e.HasAttribute("Accelerate"))
                {
                    strTmp = e.GetAttribute("Accelerate");
                    itemTmp.fAccelerate = float.Parse(strTmp, CultureInfo.InvariantCulture);
                }
                if (e.HasAttribute("TimeDelayMove"))
                {
                    strTmp = e.GetAttribute("TimeDelayMove");
                    itemTmp.fDelayMove = float.Parse(strTmp, CultureInfo.InvariantCulture);
                }

                postureItems.Add(itemTmp);
            }
        }
        catch (Exception ex)
        {
            Debug.LogError(ex.ToString());
        }
    }
    #endregion
}

/*
 * Data-driven events. An EventNode owns condition and action child nodes, which EventManager loads
 * from the event pool. The nodes are filled either from EventNodeData through Set or from a binary
 * stream through ParseStream. CheckCondition requires every condition to pass, and each condition
 * reads counters from PlayerManager. DoAction applies every action in turn to a shared counter and
 * an optional object. OnDespawned sends the children back through ObjectManager and empties the
 * lists.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using dradevan.Tools;
using System;

namespace dradevan.Event
{
    public class ActionNode : MonoBehaviour
    {
        public ActionNodeData actionData;        
        /// <summary>
        /// The parsed integer form of strParam1, used only by the add and subtract actions.
        /// </summary>
        int iParam1;

        void Start()
        {
            InitParam();
        }

        private void InitParam()
        {
            switch (actionData.actionType)
            {
                case Enum_ActionType.SubItemNum:
                    // int.Parse throws on text that is not an integer; hide and show actions never
                    // read their parameters.
                    iParam1 = int.Parse(actionData.strParam1);
                    break;
                case Enum_ActionType.AddItemNum:
                    iParam1 = int.Parse(actionData.strParam1);
                    break;
                case Enum_ActionType.HideObject:
                    break;
                case Enum_ActionType.ShowObject:
                    break;
            }
        }

        public void DoAction(ref int num, GameObject obj)
        {
            // Parsing again on every call picks up actionData assigned after creation, whether or
            // not Start has run yet.
            InitParam();
            switch (actionData.actionType)
            {
                case Enum_ActionType.SubItemNum:
                    num -= iParam1;
                    // Subtraction stops at 0; 3 minus 5 gives 0.
                    num = num > 0 ? num : 0;
                    break;
                case Enum_ActionType.AddItemNum:
                    num += iParam1;
                    break;
                case Enum_ActionType.HideObject:
                    // A null or destroyed object is skipped.
                    if (obj)
                    {
                        obj.SetActive(false);
                    }
                    break;
                case Enum_ActionType.ShowObject:
                    if (obj)
                    {
                        obj.SetActive(true);
                    }
                    break;
            }
        }

        public void ParseStream(BinaryReader r)
        {
            // Reads three length-prefixed strings in order: the action type name, then the two
            // parameters. Enum.Parse throws on an unknown name.
            actionData.actionType = (Enum_ActionType)Enum.Parse(typeof(Enum_ActionType), r.ReadString());
            actionData.strParam1 = r.ReadString();
            actionData.strParam2 = r.ReadString();
        }
    }

    public class ConditionNode : MonoBehaviour
    {
        public ConditionNodeData conditionData;
        int iParam1;
        int iParam2;

        void Start()
        {
            InitParam();
        }

        private void InitParam()
        {
            switch (conditionData.conditionType)
            {
                case Enum_ConditionType.QingJiaState:
                    break;
                case Enum_ConditionType.ZhongJiaState:
                    break;
                case Enum_ConditionType.TriggerCollider:
                    // The parameters' meaning depends on the condition type; the type alone
                    // decides which strings are parsed.
                    iParam1 = int.Parse(conditionData.strParam1); //触发器编号               
                    break;                
                case Enum_ConditionType.EatItem:
                    iParam1 = int.Parse(conditionData.strParam1);             //道具编号 
                    iParam2 = int.Parse(conditionData.strParam2);             //次数
                    break;
                case Enum_ConditionType.FinishAction:
                    iParam1 = int.Parse(conditionData.strParam1);//玩家动作类型
                    iParam2 = int.Parse(conditionData.strParam2);//已触发的次数
                    break;
                case Enum_ConditionType.KillEnemy:                                //Item.Enum_EnemyType  iParam1是敌人类型，iParam2 是击杀次数
                    iParam1 = int.Parse(conditionData.strParam1);
                    iParam2 = int.Parse(conditionData.strParam2);            
                    break;
                case Enum_ConditionType.TotalKillEnemyNum:
                    // Unlike the other cases, a bad value leaves iParam1 at 0 instead of throwing.
                    int.TryParse(conditionData.strParam1, out iParam1);          //击杀总数要求
                    break;
                case Enum_ConditionType.RunDistance:
                    iParam1 = int.Parse(conditionData.strParam1);                //要求最小值
                    iParam2 = int.Parse(conditionData.strParam2);                //要求最大值
                    break;
                case Enum_ConditionType.ReviveTime:
                    iParam1 = int.Parse(conditionData.strParam1);                //复活次数要求
                    break;
            }
        }

        public bool IsMeetCondition()
        {
            // Parameters are parsed again on each check; without a PlayerManager, every condition
            // fails.
            InitParam();
            if(!PlayerManager.ins)
            {
                return false;
            }
            switch (conditionData.conditionType)
            {
                case Enum_ConditionType.QingJiaState:
                    return !PlayerManager.ins.armor;
                case Enum_ConditionType.ZhongJiaState:
                    return PlayerManager.ins.armor;
                case Enum_ConditionType.TriggerCollider:
                    return PlayerManager.ins.playerCount.IsContainsColliderIndex(iParam1);                    
                case Enum_ConditionType.EatItem:
                    Item.Enum_ItemID itemId = (Item.Enum_ItemID)iParam1;
                    // Undefined ids fail the condition rather than querying the counter with them.
                    if (System.Enum.IsDefined(typeof(Item.Enum_ItemID), itemId))
                    {
                        int itemNum = PlayerManager.ins.playerCount.GetItemNum(itemId);
                        // The count must reach the required number; 3 items against a requirement
                        // of 3 passes.
                        if (itemNum >= iParam2)
                        {
                            return true;
                        }
                    }
                    break;
                case Enum_ConditionType.FinishAction:
                    Enum_PlayerAction actionType = (Enum_PlayerAction)iParam1;
                    if (System.Enum.IsDefined(typeof(Enum_PlayerAction), actionType))
                    {
                        int actionNum = PlayerManager.ins.playerCount.GetPlayerActionTime(actionType);
                        if (actionNum >= iParam2)
                        {
                            return true;
                        }
                    }
                    break;
                case Enum_ConditionType.KillEnemy:
                    Item.Enum_EnemyType enemyType = (Item.Enum_EnemyType)iParam1;
                    if (System.Enum.IsDefined(typeof(Item.Enum_EnemyType), enemyType))
                    {
                        int killNum = PlayerManager.ins.playerCount.GetKillEnemyNum(enemyType);
                        if (killNum >= iParam2)
                        {
                            return true;
                        }
                    }
                    break;
                case Enum_ConditionType.TotalKillEnemyNum:
                    int countNum = PlayerManager.ins.playerCount.GetTotalKillEnemyNum();
                    if (countNum >= iParam1)
                    {
                        return true;
                    }
                    break;
                case Enum_ConditionType.RunDistance:
                    // Both bounds are inclusive; with 100 and 500, any distance from 100 to 500
                    // passes.
                    if (PlayerManager.ins.attrSumStraightDis >= iParam1 && PlayerManager.ins.attrSumStraightDis <= iParam2)
                    {
                        return true;
                    }
                    break;
                case Enum_ConditionType.ReviveTime:
                    if (PlayerManager.ins.playerCount.attrPlayerRevive >= iParam1)
                    {
                        return true;
                    }
                    break;
            }
            // Types with no case, and counts below their requirement, fail.
            return false;
        }

        public void ParseStream(BinaryReader r)
        {
            conditionData.conditionType = (Enum_ConditionType)Enum.Parse(typeof(Enum_ConditionType), r.ReadString());
            conditionData.strParam1 = r.ReadString();
            conditionData.strParam2 = r.ReadString();
        }
    }

    public class EventEnum
    {
    }

    public class EventManager : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake; DestroyEvent and EventNode.OnDespawned read its transform.
        /// </summary>
        public static EventManager ins = null;
        public static string strPoolName;        
        void Awake()
        {
            ins = this;
            strPoolName = Enum_PoolName.Event.ToString();
        }

        void Start()
        {

        }

        public static ConditionNode CreateCondition(Transform parent)
        {
            // The prefab named "Condition" is loaded from the event pool under the given parent.
            Transform tf = ObjectManager.LoadPrefab(strPoolName, "Condition", parent);
            return tf.GetComponent<ConditionNode>();
        }

        public static ActionNode CreateAction(Transform parent)
        {
            Transform tf = ObjectManager.LoadPrefab(strPoolName, "Action", parent);
            return tf.GetComponent<ActionNode>();
        }

        public static EventNode CreateEvent(Transform parent)
        {
            Transform tf = ObjectManager.LoadPrefab(strPoolName, "EventNode", parent);
            return tf.GetComponent<EventNode>();
        }

        public static void DestroyEvent(EventNode node)
        {
            // Passes the manager's transform as the parent argument, as EventNode.OnDespawned does
            // for its children.
            ObjectManager.Destroy(strPoolName, node.transform, ins.transform, 1.0f);
        }
    }

    public class EventNode : MonoBehaviour
    {
        public GameObject objConditionParent;
        public GameObject objActionParent;
        public int iIndex;
        [HideInInspector]
        public bool isRepeat;
        public EventNodeData eventData;
        /// <summary>
        /// Filled by Set or ParseStream, and emptied only in OnDespawned.
        /// </summary>
        List<ConditionNode> listCondition = new List<ConditionNode>();
        List<ActionNode> listAction = new List<ActionNode>();

        void Start()
        {
            
        }

        void  OnDespawned()
        {
            Transform parent = EventManager.ins.transform;
            for (int i = 0; i < listCondition.Count; i++)
            {
                // Each child condition goes back through ObjectManager before the lists are
                // cleared.
                ObjectManager.Destroy(EventManager.strPoolName, listCondition[i].transform, parent, 0.0f);
            }
            for (int i = 0; i < listAction.Count; i++)
            {
                ObjectManager.Destroy(EventManager.strPoolName, listAction[i].transform, parent, 0.0f);
            }
            listCondition.Clear();
            listAction.Clear();
        }

        public bool CheckCondition()
        {
            // Stops at the first failing condition; an event with no conditions passes.
            for (int i = 0; i < listCondition.Count; i++)
            {
                if (!listCondition[i].IsMeetCondition())
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The same num flows through every action in order. Starting at 5, add 3 then subtract 10
        /// gives 8 and then 0.
        /// </summary>
        public void DoAction(ref int num, GameObject obj)
        {
            for (int i = 0; i < listAction.Count; i++)
            {
                listAction[i].DoAction(ref num, obj);
            }
        }

        /// <summary>
        /// Appends to the existing lists without clearing them, and the nodes share the data
        /// entries from data.
        /// </summary>
        public void Set(EventNodeData data)
        {
            iIndex = data.iIndex;
            isRepeat = data.isRepeat;
            ConditionNode condition = null;
            Transform parent = objConditionParent.transform;                                    
            for (int i = 0; i < data.listCondition.Count; i++)
            {
                condition = EventManager.CreateCondition(parent);
                condition.conditionData = data.listCondition[i];   
                listCondition.Add(condition);
            }
            ActionNode action = null;
            parent = objActionParent.transform;                                    
            for (int i = 0; i < data.listAction.Count; i++)
            {
                action = EventManager.CreateAction(parent);
                action.actionData = data.listAction[i];     
                listAction.Add(action);
            }
        }

        /// <summary>
        /// Stream layout: an Int16 index, a bool repeat flag, a signed-byte condition count
        /// followed by that many conditions, then a signed-byte action count followed by that many
        /// actions. A negative count reads none.
        /// </summary>
        public void ParseStream(BinaryReader reader)                            // binaryReader 不能同时多线程使用。
        {
            iIndex = reader.ReadInt16();
            isRepeat = reader.ReadBoolean();
            eventData.iIndex = iIndex;
            eventData.isRepeat = isRepeat;
            // Fresh lists make eventData mirror exactly what this stream produced.
            eventData.listCondition = new List<ConditionNodeData>();
            eventData.listAction = new List<ActionNodeData>();

            int count = reader.ReadSByte();
            ConditionNode condition = null;
            Transform parent = objConditionParent.transform;
            for (int i = 0; i < count; i++)
            {
                condition = EventManager.CreateCondition(parent);
                condition.ParseStream(reader);
                listCondition.Add(condition);
                eventData.listCondition.Add(condition.conditionData);
            }

            count = reader.ReadSByte();
            ActionNode action = null;
            parent = objActionParent.transform;        
            for (int i = 0; i < count; i++)
            {
                action = EventManager.CreateAction(parent);
                action.ParseStream(reader);
                listAction.Add(action);
                eventData.listAction.Add(action.actionData);
            }
        }
    }
}

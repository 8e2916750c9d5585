/*
 * Data shapes for scripted events: each EventNodeData pairs a list of typed conditions with a list
 * of typed actions, and every node carries two string parameters.
 */
using UnityEngine;
using System.Collections.Generic;

namespace dradevan
{
    namespace Event
    {
        public enum Enum_ActionType
        {
            None = 0,
            AddItemNum,
            SubItemNum,
            ShowObject,
            HideObject
        }

        public enum Enum_ConditionType
        {
            None = 0,
            QingJiaState,
            ZhongJiaState,
            TriggerCollider,
            EatItem,
            FinishAction,
            KillEnemy,
            TotalKillEnemyNum,
            RunDistance,
            ReviveTime
        }

        public struct ActionNodeData
        {
            public Enum_ActionType actionType;
            public string strParam1;
            public string strParam2;
        }

        public struct ConditionNodeData
        {
            public Enum_ConditionType conditionType;
            public string strParam1;
            public string strParam2;
        }

        /// <summary>
        /// A default EventNodeData has both lists null, so they must be created before nodes are
        /// added; copying the struct copies only the list references, so both copies edit the same
        /// lists.
        /// </summary>
        public struct EventNodeData
        {
            public List<ConditionNodeData> listCondition;
            public List<ActionNodeData> listAction;
            public int iIndex;
            public bool isRepeat;
        }
    }
}

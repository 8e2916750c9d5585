/*
 * Reports the player touching this trigger to RoadManager, along with the trigger's type and road
 * node. An entry is reported only once until the object is enabled again, while every exit is
 * reported.
 */
using UnityEngine;

namespace dradevan.Road
{
    /// <summary>
    /// 路块上的触发器（边界、转弯…）：玩家碰到时交给 RoadManager
    /// </summary>
    public class RoadTrigger : MonoBehaviour
    {
        public Enum_RoadTrigger type;
        public RoadNode roadNode;

        bool isEnter = false;

        void OnEnable()
        {
            isEnter = false;
        }

        public void OnTriggerEnter(Collider colliderObj)
        {
            if (isEnter || !colliderObj.tag.Equals("Player")) return;
            isEnter = true;
            RoadManager.ins.OnTriggerEnterEvent(type, roadNode);
        }

        public void OnTriggerExit(Collider colliderObj)
        {
            if (colliderObj.tag.Equals("Player")) RoadManager.ins.OnTriggerExitEvent(type, roadNode);
        }
    }
}

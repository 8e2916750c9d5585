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

        //没有物理：玩家沿路跑过触发器所在处（这块路的范围里），和碰到它一样
        void Update()
        {
            if (isEnter || PlayerManager.ins == null) return;
            Vector3 pos = transform.InverseTransformPoint(PlayerManager.ins.posRoleInMiddle);
            if (pos.z >= 0 && pos.z < 55.9f && Mathf.Abs(pos.x) < 27.95f)
            {
                OnTriggerEnter(PlayerManager.ins.collider);
            }
        }

        public void OnTriggerEnter(Collider colliderObj)
        {
            if (isEnter || !colliderObj.tag.Equals("Player")) return;
            isEnter = true;
            RoadManager.ins.OnTriggerEnterEvent(type, roadNode);
        }
    }
}

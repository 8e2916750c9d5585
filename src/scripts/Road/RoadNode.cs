/*
 * One piece of the running track, linked to its neighbours through previous, next and next2, the
 * right branch of a T junction. GetAbleTurnDir turns the shape into Enum_RoadDirection flags, and
 * Reset clears per-use state after spawning. PrepareDele marks the piece and starts a TimeCounter
 * timer; when the timer fires, Dele detaches the next piece, clears the links and returns the
 * object to the RoadManager pool. The invincibility ground overlay can be shown on this piece or
 * on its successors.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Item;

namespace dradevan.Road
{
    /// <summary>
    /// 一块路（直路、弯路、T型路），前后相连成玩家跑的路
    /// </summary>
    public class RoadNode : MonoBehaviour
    {
        //路块的编号，生成一块加一
        public static int iIndex = 1;

        //预设名字，编辑器和关卡数据按它找预设
        public string strPrefabPath = string.Empty;
        public Enum_RoadShape roadShape = Enum_RoadShape.Straight;
        public Enum_RoadEnvironment roadEnvironment = Enum_RoadEnvironment.City;
        //在这块路上复活时站的跑道
        public Enum_PlayerCurrentRoad enumPlayerRevive = Enum_PlayerCurrentRoad.Middle;

        public Transform transGround;       //地面
        public Transform transTarget;       //终点柱子
        public Transform transYuanXin;      //转弯的圆心
        public Transform transFenSi1;       //路边粉丝
        public Transform transFenSi2;
        public GameObject objPlayerPositionAdjust;  //转弯后校正玩家位置
        public GameObject objWuDiGround;    //无敌时的地面

        /// <summary>
        /// The link and state fields below are hidden in the Inspector. ResetNode clears the links,
        /// and Dele also breaks the next piece's back link.
        /// </summary>
        [HideInInspector]
        public RoadNode previous;
        [HideInInspector]
        public RoadNode next;
        [HideInInspector]
        public RoadNode next2;              //T型路的右边
        [HideInInspector]
        public int iCurrentRotateEulerAngle = 0;
        [HideInInspector]
        public int iNeedFollowStraight = 0; //下个弯道之前还要生成的直路数
        [HideInInspector]
        public Enum_RoadDeleteType roadDeleteType = Enum_RoadDeleteType.None;
        [HideInInspector]
        public Enum_RoadDirection turnDir = Enum_RoadDirection.None;
        /// <summary>
        /// Cleared by ResetNode so a recycled piece keeps no item group.
        /// </summary>
        [HideInInspector]
        public ItemGroupNode boundItemGroup;

        /// <summary>
        /// Set by PrepareDele and used by Dele as the parent when the piece goes back to the pool.
        /// </summary>
        Transform transDeleParent;

        /// <summary>
        /// 这块路可以走的方向(Enum_RoadDirection按位)
        /// </summary>
        public byte GetAbleTurnDir()
        {
            // A TShape returns Left | Right, so both turn bits are set. Straight and any other
            // shape allow only Up.
            switch (roadShape)
            {
                case Enum_RoadShape.Left:
                    return (byte)Enum_RoadDirection.Left;
                case Enum_RoadShape.Right:
                    return (byte)Enum_RoadDirection.Right;
                case Enum_RoadShape.TShape:
                    return (byte)(Enum_RoadDirection.Left | Enum_RoadDirection.Right);
                default:
                    return (byte)Enum_RoadDirection.Up;
            }
        }

        public Transform GetYuanXin()
        {
            return transYuanXin;
        }

        public bool IsTRoad()
        {
            return roadShape == Enum_RoadShape.TShape;
        }

        /// <summary>
        /// 生成后重置状态
        /// </summary>
        public void Reset()
        {
            // Leaves the links alone; ResetNode is the method that clears them.
            roadDeleteType = Enum_RoadDeleteType.None;
            turnDir = Enum_RoadDirection.None;
            ShowHideWuDiGround(false);
        }

        /// <summary>
        /// 从路链上摘下
        /// </summary>
        public void ResetNode()
        {
            // Clears only this piece's own fields and leaves turnDir and the overlay untouched.
            // Dele breaks next.previous before calling this.
            previous = null;
            next = null;
            next2 = null;
            boundItemGroup = null;
            iNeedFollowStraight = 0;
            roadDeleteType = Enum_RoadDeleteType.None;
        }

        /// <summary>
        /// 玩家走过后延时回收，返回计时器的key
        /// </summary>
        public int PrepareDele(float delayTime, Transform parent)
        {
            // Dele runs when the timer fires after delayTime, and the returned key is the one
            // TimeCounter.AddTimeData gives back.
            transDeleParent = parent;
            roadDeleteType = Enum_RoadDeleteType.PrepareDele;
            return TimeCounter.AddTimeData(delayTime, Dele, null, true);
        }

        void Dele(List<object> listParam)
        {
            // Breaks the back link so the next piece no longer points at a recycled object.
            if (next != null)
            {
                next.previous = null;
            }
            ResetNode();
            // Returns the transform to the pool named RoadManager.strPoolName under
            // transDeleParent, with no extra delay.
            ObjectManager.Destroy(RoadManager.strPoolName, transform, transDeleParent, 0f);
        }

        public void ShowHideWuDiGround(bool isShow)
        {
            // Pieces without an overlay object are skipped without error.
            if (objWuDiGround)
            {
                objWuDiGround.SetActive(isShow);
            }
        }

        public void ShowNextRoadWuDiGround()
        {
            // Both branches of a T junction get the overlay, since either may come next.
            if (next)
            {
                next.ShowHideWuDiGround(true);
            }
            if (next2)
            {
                next2.ShowHideWuDiGround(true);
            }
        }
    }
}

/*
 * Runs a fixed series of gesture rounds on one item. For round i, the rank in lstRank[i] picks one
 * of three panel lists, and each panel in it gets a distinct random type from lstGesturePool, is
 * attached and is registered with GameMainBLL. Panels report back through OnGestureOK. When the
 * last active panel of a round reports, the next round starts, and after the final round the game
 * object is deactivated. InitItemGesture must come first: it clears every panel, resets the round
 * counter and starts round 0.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Tools;
using PathologicalGames;

namespace dradevan.Item
{
    public class ItemGestureManager : MonoBehaviour
    {
        /// <summary>
        /// Round order: entry i chooses which rank list round i uses, and the list's Count is the
        /// number of rounds.
        /// </summary>
        public List<Enum_GestureRank> lstRank;
        public List< Enum_GestureType> lstGesturePool;

        public List<GesturePanel> lstGestureRankAll;

        public List<GesturePanel> lstGestureRank1;
        public List<GesturePanel> lstGestureRank2;
        public List<GesturePanel> lstGestureRank3;

        /// <summary>
        /// Panels of the current round that have not yet reported completion; the round ends when
        /// this list becomes empty.
        /// </summary>
        List<GesturePanel> lstMyActiveGesture = new List<GesturePanel>();
        /// <summary>
        /// Index of the next round to start. After InitItemGesture has started round 0 it holds 1.
        /// </summary>
        int iTurnOnCollider = 0;

        public void InitItemGesture()
        {
            for (int n=0;n<lstGestureRankAll.Count;n++)
            {
                lstGestureRankAll[n].RemoveGesture();
            }

            lstMyActiveGesture.Clear();
            iTurnOnCollider = 0;
            InitItemGesture_ThisTurn(iTurnOnCollider);
            iTurnOnCollider++;
        }
        public void InitItemGesture_ThisTurn(int iTurn)
        {

            List<GesturePanel> lstGestureRank = null;
            switch (lstRank[iTurn])
            {
                case Enum_GestureRank.E_GestureRank1:
                    lstGestureRank = lstGestureRank1;
                    break;
                case Enum_GestureRank.E_GestureRank2:
                    lstGestureRank = lstGestureRank2;
                    break;
                case Enum_GestureRank.E_GestureRank3:
                    lstGestureRank = lstGestureRank3;
                    break;
                default:
                    ConstTools.LogError("严重错误");
                    break;
            }

            int iLength = lstGestureRank.Count;
            int[] iRandGestureType = new int[iLength];

            // Marks which pool indices this round has already used, so no two panels in a round
            // share a type.
            bool []isHaveThisType = new bool[lstGesturePool.Count];

            for (int n = 0; n < iRandGestureType.Length; n++)
            {
                int iRand = Random.Range(0, lstGesturePool.Count);
                // Draw without repeats: a free random index is used as is, and a taken one is
                // probed forward with wraparound to the next free index. Example: with a pool of 4
                // where indices 2 and 3 are taken, a roll of 2 probes 3, then wraps to 0.
                if (isHaveThisType[iRand]==false)
                {
                    isHaveThisType[iRand] = true;
                    iRandGestureType[n] = iRand;
                }
                else
                {
                    while (isHaveThisType[iRand]==true)
                    {
                        iRand = iRand + 1;
                        iRand = (iRand + lstGesturePool.Count) % lstGesturePool.Count;
                    }
                    isHaveThisType[iRand] = true;
                    iRandGestureType[n] = iRand;
                }
            }
            // 随机获得手势类型完毕

            // 下面赋值
            for (int n = 0; n < lstGestureRank.Count;n++)
            {
                
                // Slot n receives the pool entry chosen for it above.
                lstGestureRank[n].eGestureType = lstGesturePool[iRandGestureType[n]];
                // theParent lets the panel call OnGestureOK on this manager when it is done.
                lstGestureRank[n].theParent = this;

                lstGestureRank[n].AttachGesture();

                GameMainBLL.ins.AddGestureToPool(lstGestureRank[n]);
                // 加入栈里
                lstMyActiveGesture.Add(lstGestureRank[n]);
            }
        }

        public void OnGestureOK(GesturePanel panel)
        {
            lstMyActiveGesture.Remove(panel);
            // Only when every panel of the round has reported does the manager advance.
            if (lstMyActiveGesture.Count==0)
            {
                // Example: with three entries in lstRank, rounds 0, 1 and 2 run; once round 2
                // empties, the counter is 3 and the object is switched off.
                if (iTurnOnCollider>=lstRank.Count)
                {
                    this.gameObject.SetActive(false);
                }
                else
                {
                    InitItemGesture_ThisTurn(iTurnOnCollider);
                    iTurnOnCollider++;
                }
            }
        }
    }

}

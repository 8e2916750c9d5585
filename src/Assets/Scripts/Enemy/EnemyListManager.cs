/*
 * Lays out this object's child enemies, named by three-digit numbers, in a line along local
 * forward. The spacing comes from the ConstValue.arrEnemySpace row chosen by the role type in
 * play, scaled by the player's speedRatio. Each child's speed-dependent trigger is rescaled as
 * well. Sorting stops entirely when it meets an enemy that has already jumped out.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class EnemyListManager : MonoBehaviour {
    // Use this for initialization
    void Start()
    {
    }

    public void SortEnemy()
    {
        float speedRatio = 1.0f;
        // Without a PlayerManager, the spacing is used unscaled.
        if (PlayerManager.ins)
        {
            speedRatio = PlayerManager.ins.speedRatio;
        }

        int iIndex = (int)GodBLL.roleTypeInGame;
        int iMaxNum = transform.childCount;
        int iArriveIndex = 0;
        int iCycleNum = 1;

        Transform tf = null;
        ItemNode node = null;
        Vector3 v3Tmp = Vector3.zero;
        Vector3 v3DiffValue;
        int n2 = 0;

        // Tries the names 001 to 099 in order, skipping missing names, until it has found as many
        // ItemNodes as there are children.
        while ((iArriveIndex < iMaxNum) && (iCycleNum < 100))
        {
            tf = transform.Find(iCycleNum.ToString("000"));
            if (null != tf)
            {
                node = tf.GetComponent<ItemNode>();
                if (null != node)
                {
                    if ((null != node.scriptEnemyAction) && node.scriptEnemyAction.bAlreadyJumpOut)
                    {
                        // Children handled before this point keep their new positions.
                        return;
                    }

                    // The first found enemy stays put and anchors the chain at its start local
                    // position. Each later one goes one spacing further; a spacing of 10 with
                    // speedRatio 1.5 adds 15 per step.
                    if (0 == iArriveIndex)
                    {
                        v3Tmp = node.v3StartLocalPosition;
                    }
                    else
                    {
                        // The column is chosen by the child's name number minus one, wrapping
                        // around the table width.
                        n2 = (iCycleNum - 1) % ConstValue.arrEnemySpace.GetLength(1);
                        v3DiffValue = Vector3.forward * ConstValue.arrEnemySpace[iIndex, n2] * speedRatio;
                        v3Tmp += v3DiffValue;
                        tf.localPosition = v3Tmp;
                    }

                    if (node.triggerNeedScaleAfterSpeedUp)
                    {
                        node.triggerNeedScaleAfterSpeedUp.ScaleTrigger(iIndex, speedRatio);
                    }
                    ++iArriveIndex;
                }
            }
            ++iCycleNum;
        }
    }

}

/*
 * Decides which enemies the player knocks away. Enemies in reach are queued with AddEnemy.
 * SaveAttackStartPos records the attack pose and raises bAttacking_beforeHurt. ExecuteAttack first
 * throws off enemies that bumped the player during the wind-up, then sweeps the queue with a zone
 * sized by the pose. ExecuteStrike handles direct collisions, either caching them for the next
 * ExecuteAttack or knocking them off at once according to the movement state. Start must run
 * first, since it creates the queue and reads the road width.
 */
using UnityEngine;
using System.Collections;
using dradevan.Item;
using System.Collections.Generic;

public class AttackManager
{
    /// <summary>
    /// Holds ItemNode objects and stays null until Start, so Reset and AddEnemy need Start to have
    /// run.
    /// </summary>
    ArrayList arrEnemy; //攻击范围内的敌人
    /// <summary>
    /// Filled by AddToStruckArr and emptied by each ExecuteAttack.
    /// </summary>
    List<ItemNode> arrEnemy_Struck = new List<ItemNode>(); //攻击阶段被我直接撞击的敌人
    Vector3 posStart;

    Enum_AttackState eAttackState; //一个攻击周期内的攻击姿势
    float fRoadWidth;

    //在攻击阶段是否被我中心打的敌人
    public bool bAttacking_beforeHurt = false;

    public AttackManager()
    {

    }

    public void Start()
    {
        fRoadWidth = PlayerManager.ins.GetRoadWidth();

        arrEnemy = new ArrayList();
    }
    /// <summary>
    /// Clears only the queue and the pose; cached struck enemies and the flag are kept.
    /// </summary>
    public void Reset()
    {
        arrEnemy.Clear();
        eAttackState = Enum_AttackState.None;
    }

    public void AddEnemy(ItemNode enemy) //加入可能被攻击的敌人
    {
        arrEnemy.Add(enemy);
    }

    public void SaveAttackStartPos()
    {
        bAttacking_beforeHurt = true;
        posStart = PlayerManager.ins.transform.position;
        eAttackState = PlayerManager.ins.GetAttackState();
    }
    public void ExecuteAttack()
    {
        // The cache is handled first so that those enemies leave the queue before the sweep and
        // are not hit twice. The flag drops afterwards so later bumps are handled at once.
        AttackEnemyStruck();
        bAttacking_beforeHurt = false;
        // attack3 uses the shorter zone; None or any other pose sweeps nothing.
        switch (eAttackState)
        {
            case Enum_AttackState.attack1:
            case Enum_AttackState.attack2:
            case Enum_AttackState.attack4:
                AttackArea_ShortLine();
                break;
            case Enum_AttackState.attack3:
                AttackArea_LittleLine();
                break;
        }
    }
    /// <summary>
    /// 碰撞攻击
    /// </summary>
    /// <param name="enemy">被碰撞的敌人</param>
    public void ExecuteStrike(ItemNode enemy)
    {
        // A cached enemy gets no effect or sound now; it flies at the next ExecuteAttack.
        if (AddToStruckArr(enemy))
        {
            return;
        }
        //撞击{击飞动作},
        bool bEffect = true;
        // CanStrike always returns true, so any bump during an attack uses the plain FlyOut.
        if (PlayerManager.ins.IsAttacking() && CanStrike()) //处在攻击中
        {
            EnemyAction a = (EnemyAction)((dradevan.Item.ItemNode)enemy).transform.GetComponent("EnemyAction");
            a.FlyOut();
            arrEnemy.Remove(enemy);
        }
        else if (!PlayerManager.ins.IsAttacking()) //撞击时没攻击
        {
            #region 不攻击时的撞击{左，右，下，上，前}
            // Without an attack, the knock-off follows the player's move. Left or right sends the
            // enemy to that side, jumpDown lays it down with no hit effect, and anything else is a
            // plain FlyOut.
            if (PlayerManager.ins.GetMoveState() == Enum_PlayerMoveState.left)
            {
                EnemyAction a = (EnemyAction)((dradevan.Item.ItemNode)enemy).transform.GetComponent("EnemyAction");
                a.LeftFlyOut();
                arrEnemy.Remove(enemy);
            }
            else if (PlayerManager.ins.GetMoveState() == Enum_PlayerMoveState.right)
            {
                EnemyAction a = (EnemyAction)((dradevan.Item.ItemNode)enemy).transform.GetComponent("EnemyAction");
                a.RightFlyOut();
                arrEnemy.Remove(enemy);
            }
            else if (PlayerManager.ins.GetMoveState() == Enum_PlayerMoveState.jumpDown)
            {
                EnemyAction a = (EnemyAction)((dradevan.Item.ItemNode)enemy).transform.GetComponent("EnemyAction");
                a.LieDown();
                arrEnemy.Remove(enemy);
                bEffect = false;
            }
            else
            {
                EnemyAction a = (EnemyAction)((dradevan.Item.ItemNode)enemy).transform.GetComponent("EnemyAction");
                a.FlyOut();
                arrEnemy.Remove(enemy);
            }
            #endregion
        }

        if (bEffect == true)
        {
            Transform tran = EffectManager.LoadEffect("Hitzhuangji", PlayerManager.ins.transform);
            tran.localPosition = Vector3.zero;
            tran.localRotation = Quaternion.identity;
            tran.localScale = Vector3.one;

            SoundManager.PlayerSoundEffect(Enum_SoundEffect.Player_Collider);
        }
    }
    public bool CanAttack(ItemNode enemy)
    {
        Vector3 posStart = PlayerManager.ins.transform.position;
        Vector3 posEnemy = enemy.transform.position;

        // Projects the offset onto the player's right axis; with a road width of 8, an enemy
        // counts when its sideways offset is under 2.
        float offSethorizon = Vector3.Dot(PlayerManager.ins.transform.right.normalized, posEnemy - posStart);
        if (Mathf.Abs(offSethorizon) < fRoadWidth * 0.25f)
        {
            return true;
        }
        return false;
    }
    public bool CanStrike()
    {
        return true;
    }
    public void AttackArea_ShortLine()
    {
        float fOffsetStraight = 0f;
        ItemNode enemy_tem = null;
        EnemyAction tem = null;
        // Snapshot so that the attack effect plays only when the sweep removed an entry, including
        // stale or far-behind ones.
        int iCount_enemy = arrEnemy.Count;
        // The index advances only when an entry stays, because RemoveAt shifts the next entry into
        // slot i.
        for (int i = 0; i < arrEnemy.Count; )
        {
            enemy_tem = arrEnemy[i] as ItemNode;

            if (arrEnemy[i] == null || enemy_tem.enumDeleteState != Enum_DeleteState.None)
            {
                arrEnemy.RemoveAt(i);
                // After a stale entry is dropped, the index steps back one, with a floor of 0.
                // Removing at i = 3 resumes at 2, which checks the entry before it again.
                i = (--i > 0 ? i : 0);
                continue;
            }

            if (AttackArea_ShortLine(enemy_tem, out fOffsetStraight))
            {
                tem = (EnemyAction)((ItemNode)arrEnemy[i]).transform.GetComponent<EnemyAction>();
                tem.FlyOut();
                arrEnemy.RemoveAt(i);
            }
            else
            {
                // Misses more than 7 units behind the player are dropped for good; those ahead
                // stay queued.
                if (fOffsetStraight < -7f)
                {
                    arrEnemy.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
        if (iCount_enemy != arrEnemy.Count)
        {
            AttackingEffect();
        }
    }
    public bool AttackArea_ShortLine(ItemNode enemy, out float fStraight)
    {
        // An enemy is hit when its sideways offset is under 0.75 of the road width and its forward
        // offset lies strictly between -2 and 4.5. With a road width of 4, an enemy 3 ahead and 1
        // to the right is hit. fStraight is set on every call because the caller needs it for the
        // cull.
        float fRightLengh = fRoadWidth * 0.75f;
        float start = -2.0f;
        float end = 4.5f;

        Vector3 posStart = PlayerManager.ins.transform.position;
        Vector3 posVectorStright = PlayerManager.ins.transform.forward;
        Vector3 posEnemy = enemy.transform.position;

        fStraight = Vector3.Dot(posVectorStright.normalized, posEnemy - posStart);
        float fHorizon = Vector3.Dot(PlayerManager.ins.transform.right.normalized, posEnemy - posStart);
        if (Mathf.Abs(fHorizon) < fRightLengh && fStraight < end && fStraight > start)
        {
            return true;
        }
        return false;
    }

    public void AttackArea_LittleLine()
    {
        float fOffsetStraight = 0f;
        ItemNode enemy_tem = null;
        int iCount_enemy = arrEnemy.Count;
        for (int i = 0; i < arrEnemy.Count; )
        {
            enemy_tem = (ItemNode)arrEnemy[i];

            if (arrEnemy[i] == null || enemy_tem.enumDeleteState != Enum_DeleteState.None)
            {
                arrEnemy.RemoveAt(i);
                i = (--i > 0 ? i : 0);
                continue;
            }
            if (AttackArea_LittleLine(enemy_tem, out fOffsetStraight))
            {
                EnemyAction tem = (EnemyAction)((ItemNode)arrEnemy[i]).transform.GetComponent("EnemyAction");
                tem.FlyOut();
                arrEnemy.RemoveAt(i);
            }
            else
            {
                if (fOffsetStraight < -7f)
                {
                    arrEnemy.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
        if (iCount_enemy != arrEnemy.Count)
        {
            AttackingEffect();
        }
    }
    public bool AttackArea_LittleLine(ItemNode enemy,out float fStraight)
    {
        float fRightLengh = fRoadWidth * 0.75f;
        // Same test, with the forward range narrowed to -1 to 2.
        float start = -1.0f;
        float end = 2f;

        Vector3 posStart = PlayerManager.ins.transform.position;
        Vector3 posVectorStright = PlayerManager.ins.transform.forward;
        Vector3 posEnemy = enemy.transform.position;

        fStraight = Vector3.Dot(posVectorStright.normalized, posEnemy - posStart);
        float fHorizon = Vector3.Dot(PlayerManager.ins.transform.right.normalized, posEnemy - posStart);
        if (Mathf.Abs(fHorizon) < fRightLengh && fStraight < end && fStraight > start)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 如果攻击阶段被我撞击，那么这个敌人放入被攻击反而直接撞击我的一个缓存中，在下一个攻击时段被击飞
    /// </summary>
    /// <param name="enemy"></param>
    /// <returns>如果需要放在缓存中返回true，否则返回false</returns>
    private bool AddToStruckArr(ItemNode enemy)
    {
        // While the larger buff is active, bumps are never cached and are handled at once.
        if (PlayerManager.ins.playerBuff.bLarger == true)
        {
            return false;
        }

        // Caching applies only between SaveAttackStartPos and ExecuteAttack, and only at normal
        // speed.
        if (bAttacking_beforeHurt == true && PlayerManager.ins.GetSpeedState() == Enum_PlayerSpeedState.normal)
        {
            // If the attack has already ended or the player is in jump or jumpDown, the flag is
            // cleared, so later bumps in this window also skip caching.
            if (PlayerManager.ins.IsAttacking() == false || PlayerManager.ins.GetMoveState() == Enum_PlayerMoveState.jump || PlayerManager.ins.GetMoveState() == Enum_PlayerMoveState.jumpDown) //攻击已经结束，但是还返回了true就设置状态为false
            {
                bAttacking_beforeHurt = false;
                return false;
            }

            arrEnemy_Struck.Add(enemy);
            return true;
        }
        return false;
    }
    private void AttackEnemyStruck()
    {
        // One effect covers all cached enemies, not one per enemy.
        if (arrEnemy_Struck.Count > 0)
        {
            AttackingEffect();
        }

        for (int i = 0; i < arrEnemy_Struck.Count; ++i)
        {
            ItemNode enemy = arrEnemy_Struck[i];
            EnemyAction tem = (EnemyAction)((ItemNode)enemy).transform.GetComponent("EnemyAction");
            tem.FlyOut();
            arrEnemy.Remove(enemy);
        }

        arrEnemy_Struck.Clear();
    }

    void AttackingEffect()
    {
        Transform tran = EffectManager.LoadEffect("HeroAttack_Boom", PlayerManager.ins.transform);
        tran.localPosition = Vector3.zero;
        tran.localRotation = Quaternion.identity;
        tran.localScale = Vector3.one;
    }
}

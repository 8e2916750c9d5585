/*
 * An eye enemy that claims one of three lanes, moves toward the player and keeps firing wave
 * projectiles until it dies or despawns. The static lane table is shared by every eye, so each
 * lane holds at most one active eye; an eye appearing on a taken lane is returned to its buffer at
 * once. Firing loops: ShootAgain starts the Shoot animation, the animation calls Shoot to spawn a
 * wave, and ShootEnd returns to Stand and schedules the next ShootAgain 1.2 seconds later while
 * the eye is active.
 */
using UnityEngine;
using System.Collections.Generic;
using dradevan.Item;
using dradevan.Tools;

public class HJ_Enemy_Eye : EnemyAction
{
    /// <summary>
    /// Indexed by the lane enum; true means an active eye holds that lane.
    /// </summary>
    public static bool[] arrRoadOccupied = new bool[3];         // 记录当前的路是否被占据。
    private Transform tmp;
    private bool bBurstMoney;
    private Enum_PlayerCurrentRoad eRoad;
    void Start()
    {
        // The animator is found on the child named "yanqiuguai".
        enemyAnimator = (Animator)this.transform.FindChild("yanqiuguai").GetComponent<Animator>();
    }

    void OnSpawned()
    {
        fHp_Cur = fBaseHp;
        bBurstMoney = false;
        // Keeping bActive false until OnAppear stops OnDespawned from freeing a lane this eye
        // never claimed.
        bActive = false;
    }

    void OnDespawned()
    {
        // Frees the lane only if this eye had claimed it.
        if (bActive)
        {
            arrRoadOccupied[(int)eRoad] = false;
            bActive = false;
        }
        
    }

    public override void OnAppear()
    {
        // A second OnAppear call on an active eye is ignored.
        if (bActive)
        {
            return;
        }

        // EyeExist both checks the lane and claims it.
        if (this.EyeExist())
        {
            return;
        }
        bActive = true;
        ItemNode node = this.transform.GetComponent<ItemNode>();
        node.isStartMove = true;
        // Moves toward the player at the player's run speed as read now; later speed changes are
        // not applied.
        node.fMoveSpeed = -1 * PlayerManager.ins.fRunSpeed_Cur;
        node.StartMove();

        // The first shot comes 1.2 seconds after the eye appears.
        TimeCounter.AddTimeData(1.2f, this.ShootAgain);
    }

    public void ShootAgain(List<System.Object> nothing)
    {
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Shoot);
    }

    public override void JumpOutEnd()
    {
        
    }

    public override void Reset()
    {
        Start();
    }

    public override void FlyOut()
    {
       // 占时没用。
    }

    public override void LeftFlyOut()
    {
        // 该特效不可用
    }

    public override void RightFlyOut()
    {
        // 该特效不可用
    }

    public override void LieDown()
    {
        // 该特效不可用
    }

    /// <summary>
    /// 在动画帧结束处使用，同样的敌人操作也放在这里。
    /// </summary>
    public override void Shoot()
    {
        // 真正的发射目标。
        ItemNode node = ItemManager.CreateSingleItem("Enemy_Eye_Wave");
        // 就认为该物品的Y轴为真正的高度。
        float fCurItemHigh = node.transform.position.y;             // 道具生成时候的高度。

        Vector3 posBurst = transform.position;
        // The wave keeps its own spawn height but takes the eye's horizontal position and
        // rotation.
        posBurst.y = fCurItemHigh;

        node.transform.position = posBurst;
        node.transform.rotation = transform.rotation;

        // StartMove runs only if the wave is not already moving.
        if (!node.isStartMove)
        {
            node.isStartMove = true;
            node.StartMove();
        }
    }

    public override void ShootEnd()
    {
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Stand);
        // The firing loop ends here once the eye is no longer active.
        if (!bActive)
        {
            return;
        }
        TimeCounter.AddTimeData(1.2f, this.ShootAgain);
    }

    public override void SubHP(float delta)
    {
        hp_Cur -= delta;
        // Any remainder below 1e-5 counts as dead, and bBurstMoney stops a second death from
        // repeated hits.
        if (hp_Cur < 1e-5 && !bBurstMoney)
        {
            hp_Cur = 0.0f;
            // 死亡特效。
            tmp = EffectManager.LoadEffect("EnemyDead");
            tmp.position = transform.position;
            this.BurstMoney(Enum_BurstMoneyType.lieDown);           // 炸出金币。
            bBurstMoney = true;
            // Frees the lane before the node goes back to its buffer.
            arrRoadOccupied[(int)eRoad] = false;
            // 删除物体。
            transform.GetComponent<ItemNode>().AddToBuffer(true);
        }
    }

    private bool EyeExist()
    {
        eRoad = CalcMyRoad();                               // 检查该物品是在哪一条是上。
        if (HJ_Enemy_Eye.arrRoadOccupied[(int)eRoad])
        {
            // An eye that finds its lane taken removes itself at once.
            transform.GetComponent<ItemNode>().AddToBuffer(true);
            return true;
        }
        else
        {
            HJ_Enemy_Eye.arrRoadOccupied[(int)eRoad] = true;
        }
        return false;
    }

    /// <summary>
    /// Takes the signed sideways offset from the player along the player's right axis. Within 0.1
    /// of zero counts as the middle lane, negative is left and positive is right; an offset of -2
    /// gives Left.
    /// </summary>
    private Enum_PlayerCurrentRoad CalcMyRoad()
    {
        Vector3 v3 = transform.position - PlayerManager.ins.transform.position;
        float f = Vector3.Dot(v3, PlayerManager.ins.transform.right.normalized);
        if (Mathf.Abs(f) < 0.1)
        {
            return Enum_PlayerCurrentRoad.Middle;
        }
        else if(f < 0)
        {
            return Enum_PlayerCurrentRoad.Left;
        }
        return Enum_PlayerCurrentRoad.Right;
    }

}

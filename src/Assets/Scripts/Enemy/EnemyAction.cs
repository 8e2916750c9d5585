/*
 * Base component for enemies. It tracks current health, with an optional blood-bar sprite, and
 * declares the state and animation hooks that each enemy type overrides. It also handles what
 * drops when an enemy dies. JudgeDaoju_OnEnemyDead records the death position and asks RoadManager
 * for an item; if one is due, it stores BurstDaoJu as a one-shot callback. BurstMoney then
 * scatters coins through the static CreateMoney and runs that callback afterwards, so
 * JudgeDaoju_OnEnemyDead must be called first for the item to appear.
 */
using UnityEngine;
using System.Collections;
using dradevan.Item;
using dradevan.Road;
using dradevan.Tools;
using Debug = dradevan.Tools.Debug;

public abstract class EnemyAction : MonoBehaviour
{
    public Enum_EnemyType type = Enum_EnemyType.None;
    public bool bAlreadyJumpOut;
    public bool bFly;
    public bool bLieDown;
    [HideInInspector]
    public bool bActive;
    public UISprite spriteBlood;

    [HideInInspector]
    public Animator enemyAnimator;
    protected GameObject enemy;                // 预制体中应静态残留的enemy模型；

    /// <summary>
    /// Writing this field directly skips the blood-bar update that the hp_Cur property performs.
    /// </summary>
    protected float fHp_Cur = 10.0f;
    public float fBaseHp = 10.0f;
    public int iMinMoneyBurst = 1;
    public int iMaxMoneyBurst = 5;

    /// <summary>
    /// Upper limit on the height at which BurstDaoJu places a dropped item.
    /// </summary>
    private float fDaojuHighest = 2.5f;
    /// <summary>
    /// Set only by JudgeDaoju_OnEnemyDead, and cleared by BurstMoney right after it runs, so each
    /// item bursts at most once.
    /// </summary>
    public VoidDelegate BurstDaoJu_CallBack;
    /// <summary>
    /// World position captured at death; BurstDaoJu measures from it later.
    /// </summary>
    private Vector3 posDead = new Vector3();
    private Enum_ItemID eDaoJu = Enum_ItemID.None;
    public delegate void VoidDelegate();

    protected float hp_Cur
    {
        get { return fHp_Cur; }
        set
        {
            fHp_Cur = value;

            if(null != spriteBlood)
            {
                // The bar fill is the ratio of current health to base health; for example, 5 of 10
                // gives 0.5.
                spriteBlood.fillAmount = fHp_Cur / fBaseHp;
            }
        }
    }

    public abstract void Reset();
    public virtual void LeftFlyOut() { }

    public virtual void RightFlyOut() { }

    public abstract void FlyOut();

    public virtual void LieDown() { }

    public virtual void JumpOutEnd() { }

    public virtual void Shoot() { }

    public virtual void ShootEnd() { }

    /// <summary>
    /// The default ignores damage; only subclasses that override it can die from hits.
    /// </summary>
    public virtual void SubHP(float delta) { }

    /// <summary>
    /// Requires enemyAnimator to be assigned, which subclasses do in Start.
    /// </summary>
    public virtual void MeleeAttack()
    {
        enemyAnimator.SetInteger("enemyAction", (int)Enum_EnemyAction.Melee);
    }

    public abstract void OnAppear();

    public virtual void ShowEnemy()                // 动态生成的敌人模型出现。
    {
        if (null != enemy)
        {
            enemy.SetActive(true);
        }
    }

    // 炸出
    public void  BurstMoney(Enum_BurstMoneyType eType)
    {
        // 随机炸出的数目。
        int iNum = UnityEngine.Random.Range(iMinMoneyBurst, iMaxMoneyBurst + 1);
        // The integer Random.Range excludes its upper bound, hence the +1; with 1 and 5 the count
        // is 1 to 5 inclusive.
        CreateMoney(iNum, eType, this.transform);

        if (BurstDaoJu_CallBack != null)
        {
            BurstDaoJu_CallBack();
            BurstDaoJu_CallBack = null;
        }
    }

    /// <summary>
    /// Creates nCount coins on an upward half circle around the given transform. A count of 0
    /// returns before creating anything. The first node is created before the loop so its Money
    /// script can supply fBaseRadius.
    /// </summary>
    public static void CreateMoney(int nCount, Enum_BurstMoneyType eType, Transform transform)
    {
        ItemNode node = null;
        if (nCount == 0)
        {
            return;
        }
        else
        {
            node = ItemManager.CreateSingleItem("Item_Money_EnemyBurst");
        }


        float _radious;
        if(nCount == 1)
        {
            _radious = 0;
        }
        else
        {
            Money script = node.scriptBurstItem;
            script.enabled = true;
            // The radius grows with the count but stays below twice the base radius. With 2 coins
            // it is fBaseRadius; with 3 it is 1.5 times that; with 5 it is 1.875 times that. A
            // single coin gets radius 0.
            _radious = script.fBaseRadius * (2.0f - Mathf.Pow(0.5f, (nCount - 2)));
        }
        ArrayList arrPos = new ArrayList();
        Vector3 v3tmp = new Vector3();
        if (1 == nCount)
        {
            v3tmp.Set(0.0f, 0.0f, 0.0f);
            // Vector3 is a struct, so Add stores a boxed copy and v3tmp can be reused.
            arrPos.Add(v3tmp);
        }
        else
        {
            for (int i = 0; i < nCount; ++i)
            {
                // Angles step evenly from 0 to MathConst.PI. With 3 coins they are 0, PI/2 and PI,
                // giving local offsets (r,0), (0,r) and (-r,0).
                float fAngle = MathConst.PI / (nCount - 1) * i;
                v3tmp.Set(Mathf.Cos(fAngle) * _radious, Mathf.Sin(fAngle) * _radious, 0.0f);
                arrPos.Add(v3tmp);
            }
        }

        for (int i = 0; i < nCount; ++i)
        {
            // Index 0 reuses the node already created for the radius lookup.
            if(0 != i)
            {
                node = ItemManager.CreateSingleItem("Item_Money_EnemyBurst");
            }
            node.transform.rotation = transform.rotation;
            node.transform.position = transform.position;
            // Translate works in the node's local space after it copies the enemy's rotation, so
            // the arc follows the enemy's facing.
            node.transform.Translate((Vector3)arrPos[i]);
            ((Money_EnemyBurst)node.transform.GetComponent<Money_EnemyBurst>()).enabled = true;
        }
    }

    /// <summary>
    /// Converts the death point into road distance: the player's accumulated straight distance plus
    /// the enemy's offset from the player, projected on the player's forward axis. RoadManager
    /// decides the drop from that distance.
    /// </summary>
    public void JudgeDaoju_OnEnemyDead(Enum_DropFrom eDropFrom)
    {
        // 记录死亡位置。
        posDead = this.transform.position;
        // 计算道具。
        float fCurDis = PlayerManager.ins.attrSumStraightDis;
        fCurDis += Vector3.Dot(PlayerManager.ins.transform.forward, posDead - PlayerManager.ins.transform.position);

        eDaoJu = RoadManager.ins.OnRoadDrop(fCurDis, eDropFrom);
        if (eDaoJu != Enum_ItemID.None)
        {
            // 等待掉落金币结束之后，才炸出道具。
            BurstDaoJu_CallBack = this.BurstDaoJu;
        }
    }

    /// <summary>
    /// Starts at the death point, shifts it along the player's forward axis by however far this
    /// enemy has since moved along that axis, and takes the height from the current position.
    /// </summary>
    private void BurstDaoJu()
    {
        Vector3 posBurstItem = this.transform.position;
        Vector3 posBurst = posDead;
        posBurst += Vector3.Dot( PlayerManager.ins.transform.forward, posBurstItem - posDead) * PlayerManager.ins.transform.forward;
        posBurst.y = posBurstItem.y;
        if (eDaoJu == Enum_ItemID.None)
        {
            Debug.LogError("严重错误");
            return;
        }
        // Column 4 of the item text table, indexed by item id, supplies the prefab name to spawn.
        string strItemName = Text.arrItem_Name_MiaoShu[(int)eDaoJu, 4];
        ItemNode node = ItemManager.CreateSingleItem(strItemName);
        // 道具出生时的高度。
        float fCurItemHigh = node.transform.position.y;
        // Clamps the height first to at most fDaojuHighest and then to at least the item's spawn
        // height, so the spawn height wins when it is higher. For example, y=4 with spawn 0.5
        // gives 2.5, and y=0.2 gives 0.5.
        posBurst.y = Mathf.Min(posBurst.y, fDaojuHighest);
        posBurst.y = Mathf.Max(fCurItemHigh, posBurst.y);

        node.transform.position = posBurst;
        node.transform.rotation = PlayerManager.ins.transform.rotation;
        if (null != node.scriptBurstItem)
        {
            node.scriptBurstItem.enabled = true;
        }
    }



}

/*
 * A simpler enemy that starts moving when it appears and does not shoot, fly or fall. Damage
 * lowers health through hp_Cur; at zero it spawns a death effect, bursts coins and returns its
 * node to the buffer.
 */
using UnityEngine;
using dradevan.Item;
using dradevan.Tools;

public class HJ_Enemy_LaoShu : EnemyAction
{

    private Transform tmp;
    private bool bBurstMoney;
	// Use this for initialization
	void Start () {
        
	}

    void OnSpawned()
    {
        // Resetting through the property also refills the blood bar.
        hp_Cur = fBaseHp;
        bBurstMoney = false;
        bActive = false;
    }

    void OnDespawned()
    {
        
    }


	
    public override void OnAppear()
    {
        // Unlike the eye, this enemy claims no lane and can appear repeatedly.
        bActive = true;
        ItemNode node = this.transform.GetComponent<ItemNode>();
        node.isStartMove = true;
        node.StartMove();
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
        // 不发射
    }

    public override void ShootEnd()
    {

    }

    public override void SubHP(float delta)
    {
        hp_Cur -= delta;
        // Uses the same 1e-5 threshold and single-death guard as the eye enemy.
        if (hp_Cur < 1e-5 && !bBurstMoney)
        {
            hp_Cur = 0.0f;
            // 死亡特效。
            tmp = EffectManager.LoadEffect("EnemyDead");
            tmp.position = transform.position;
            this.BurstMoney(Enum_BurstMoneyType.lieDown);           // 炸出金币。
            bBurstMoney = true;
            // 删除物体。
            transform.GetComponent<ItemNode>().AddToBuffer();
        }
    }
}

/*
 * A skill projectile that flies forward and deals damage. On start and on each spawn, it looks up
 * its damage in the weapon table for the current role and weapon level, and adds a bonus for
 * Xiao_Tu. Update moves it forward each frame and destroys it when it gets too far from the player
 * or has travelled too far. OnItemCollider reacts to what it touches by item type.
 */
using UnityEngine;

/// <summary>
/// 技能物体
/// </summary>
public class HeroSkill : EffectParent
{
    public float fSkillDamage = 0f;

    protected float fDistanceTotal;

    /// <summary>
    /// 整体移动速度
    /// </summary>
    public float fRunSpeed = 70f;
    /// <summary>
    /// 离父物体最远距离时销毁
    /// </summary>
    public float fDistanceFromPlayer = 120f;
    /// <summary>
    /// 离出生点最远距离时销毁
    /// </summary>
    public float fDistanceFromStart = 200f;

    void Start()
    {
        if(PlayerManager.ins != null)
        {
            // The row id is (type index + 1) * 100 + 1, read at weapon level minus 1 and column 9;
            // type index 2 at level 3 reads GetWeaponData(301, 2, 9). Parsing uses the invariant
            // culture and throws on text that is not a number.
            int i = PlayerManager.ins.GetRoleLevelWeapon();
            int j = GodBLL.GetTypeName(GodBLL.roleTypeInGame);
            int num = (j+1) * 100 + 1;
            string str = GodBLL.publicData.GetWeaponData(num, i - 1, 9);
            fSkillDamage = float.Parse(str, System.Globalization.CultureInfo.InvariantCulture);
            AdditionalDamageByHero();
        }
    }
    /// <summary>
    /// 人物本身能力id加成
    /// </summary>
    void AdditionalDamageByHero()
    {
        if ((int)GodBLL.roleTypeInGame == (int)Enum_Role.Xiao_Tu)
        {
            int i = PlayerManager.ins.GetRoleLevel();
            int name = GodBLL.GetTypeName(GodBLL.roleTypeInGame);
            // The row is the role's type index and the column is its level minus 1, so the level
            // must be at least 1.
            float result = PublicData.fRoleAttribute[name,i-1];
            fSkillDamage += result;
        }
    }
    protected void OnSpawned()
    {
        fDistanceTotal = 0;
        // Rerunning Start recomputes damage, so a pooled object that is reused after a level
        // change picks up the new value.
        Start();
        base.OnSpawned();
    }
    void Update()
    {
        // Moves along its own forward axis, and the distance travelled since spawn is tallied
        // separately.
        transform.Translate(Vector3.forward * fRunSpeed * Time.deltaTime);
        fDistanceTotal += fRunSpeed * Time.deltaTime;

        // Either limit destroys it; at speed 70, the 200 travel limit is reached after about 2.9
        // seconds.
        if ((transform.position - PlayerManager.ins.transform.position).magnitude > fDistanceFromPlayer)
        {
            DestroySelf();
        }

        if (fDistanceTotal > fDistanceFromStart)
        {
            DestroySelf();
        }
    }

    /// <summary>
    /// 触发碰撞器
    /// </summary>
    /// <param name="item"></param>
    /// <param name="trigger"></param>
    public virtual void OnItemCollider(dradevan.Item.ItemNode item, dradevan.Item.ItemTrigger trigger)
    {
        switch (item.type)
        {
            case dradevan.Item.Enum_ItemType.ZhangAi:
                item.HideTriggers();
                item.BurstMoneyBySkill();
                trigger.ItemFly();
                break;
            case dradevan.Item.Enum_ItemType.Enemy:
                switch (trigger.type)
                {
                    case dradevan.Item.Enum_ItemTriggerType.Attack:
                        break;
                    case dradevan.Item.Enum_ItemTriggerType.DestroyEnemy:
                        EnemyAction a = (EnemyAction)item.transform.GetComponent("EnemyAction");
                        if (a != null)
                        {
                            if (a.bActive)
                            {
                                a.FlyOut();
                            }
                        }
                        break;
                    case dradevan.Item.Enum_ItemTriggerType.HitBoss:
                        // Boss damage applies only while the boss is active and the player is
                        // alive.
                        if (item.GetComponent<BasicBoss>().IsActive() && !PlayerManager.ins.dead)
                        {
                            item.GetComponent<BasicBoss>().SufferHit(fSkillDamage);
                        }
                        break;
                }
                break;
            case dradevan.Item.Enum_ItemType.Collider:
                break;
            case dradevan.Item.Enum_ItemType.JinBi:
                break;
            case dradevan.Item.Enum_ItemType.Other:
                switch (trigger.type)
                {
                    case dradevan.Item.Enum_ItemTriggerType.HurtOrDisappear:
                        item.AddToBuffer();
                        break;
                }
                break;
        }
    }
}

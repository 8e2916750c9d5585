/*
 * Base class with empty virtual hooks; subclasses override only the move stages they use.
 */
using UnityEngine;

// Boss的招式：攻击动作、伤害点出招、打断、结束
public class BossPosture : MonoBehaviour
{
    public virtual void DoAttack() { }

    public virtual void HurtPoint() { }

    public virtual void InterruptSkill() { }

    public virtual void AttackEnd() { }
}

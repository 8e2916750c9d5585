/*
 * Base for boss skills. CastSkill starts the cooldown, marks the AI busy and plays the attack
 * animation. Update then times the cast, firing HurtPoint once after fHurtTime and AttackEnd after
 * fAttackTime, which hands control back through BasicBoss.ins.SkillEnd. InterruptSkill stops the
 * cast without calling SkillEnd. Subclasses override these steps and call base; the posture, when
 * set, gets each step too.
 */
using UnityEngine;

// Boss技能：做出攻击动作，伤害点时出招（招式或近身攻击），动作结束后回到待机
public class BossSkill : MonoBehaviour
{
    public int iAnimatorID = 1;         // 攻击动画
    public BossPosture posture;         // 招式（飞来的物体等）
    public float fCoolDown = 5f;        // 冷却时间
    public float fHurtTime = 0.5f;      // 动作开始到伤害点
    public float fAttackTime = 1f;      // 动作时长
    [HideInInspector]
    public Enum_BossSkillStep eSkillStep = Enum_BossSkillStep.ending;

    protected float fCoolDownRemain = 0f;
    protected float fStepTime = 0f;
    protected bool bCasting = false;
    protected bool bHurtDone = false;

    public virtual void Update()
    {
        if (BasicBoss.bPause || GameMainBLL.isPauseAllExceptHero || Time.timeScale == 0)
        {
            return;
        }
        // The cooldown keeps counting while no cast runs, but not during any of the pauses above.
        if (fCoolDownRemain > 0)
        {
            fCoolDownRemain -= Time.deltaTime;
        }
        if (!bCasting)
        {
            return;
        }
        fStepTime += Time.deltaTime;
        // bHurtDone limits HurtPoint to one call per cast. If fStepTime passes both times in one
        // frame, the hurt point still fires before AttackEnd.
        if (!bHurtDone && fStepTime >= fHurtTime)
        {
            bHurtDone = true;
            HurtPoint();
        }
        if (fStepTime >= fAttackTime)
        {
            AttackEnd();
        }
    }

    public virtual bool IsInCoolDown()
    {
        return fCoolDownRemain > 0;
    }

    public virtual void CastSkill()
    {
        BasicBoss.ins.myAI.bIdle = false;
        fCoolDownRemain = fCoolDown;
        fStepTime = 0;
        bHurtDone = false;
        bCasting = true;
        eSkillStep = Enum_BossSkillStep.attack;
        BasicBoss.ins.ChangeAnimator_DoAttack(iAnimatorID);
        if (posture != null)
        {
            posture.DoAttack();
        }
    }

    public virtual void HurtPoint()
    {
        if (posture != null)
        {
            posture.HurtPoint();
        }
    }

    public virtual void AttackEnd()
    {
        bCasting = false;
        eSkillStep = Enum_BossSkillStep.ending;
        if (posture != null)
        {
            posture.AttackEnd();
        }
        BasicBoss.ins.SkillEnd();
    }

    public virtual void InterruptSkill()
    {
        bCasting = false;
        eSkillStep = Enum_BossSkillStep.ending;
        if (posture != null)
        {
            posture.InterruptSkill();
        }
    }

    public virtual void PauseSkill() { }

    public virtual void ResumeSkill() { }
}

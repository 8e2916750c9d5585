// 近身普通技能：Boss退到玩家面前，伤害点时近身攻击，结束后退回
public class MeleeNormalSkill : BossSkill
{
    public int iMeleeID = (int)Enum_BossMeleeAttack.verticalCut;
    public float fMoveSpeed = 40f;

    public override void CastSkill()
    {
        base.CastSkill();
        // Closes to the near distance at fMoveSpeed while the attack animation plays.
        BasicBoss.ins.VerticalMove(fMoveSpeed, Enum_BossDisState.near);
    }

    public override void HurtPoint()
    {
        base.HurtPoint();
        // The melee hit lands at fHurtTime, after any posture's hurt point.
        MeleeAttackManager.DoAttack(iMeleeID);
    }

    public override void AttackEnd()
    {
        // The retreat starts before base.AttackEnd calls BasicBoss.ins.SkillEnd.
        BasicBoss.ins.VerticalMove(fMoveSpeed, Enum_BossDisState.far);
        base.AttackEnd();
    }
}

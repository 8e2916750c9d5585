// 近身大招：横切，带大招特效和文字
public class MeleeStrikeSkill : BossSkill
{
    /// <summary>
    /// The default is crossCut, where MeleeNormalSkill defaults to verticalCut.
    /// </summary>
    public int iMeleeID = (int)Enum_BossMeleeAttack.crossCut;
    public float fMoveSpeed = 40f;

    public override void CastSkill()
    {
        base.CastSkill();
        BasicBoss.ins.LoadEffect_Ultimate();
        BasicBoss.ins.LoadText_Ultimate();
        // The ultimate effect and text load before the boss closes to the near distance.
        BasicBoss.ins.VerticalMove(fMoveSpeed, Enum_BossDisState.near);
    }

    public override void HurtPoint()
    {
        base.HurtPoint();
        // The cut happens once per cast at fHurtTime, after the posture's hurt point.
        MeleeAttackManager.DoAttack(iMeleeID);
    }

    public override void AttackEnd()
    {
        // The boss moves back to far before SkillEnd returns control to the AI.
        BasicBoss.ins.VerticalMove(fMoveSpeed, Enum_BossDisState.far);
        base.AttackEnd();
    }
}

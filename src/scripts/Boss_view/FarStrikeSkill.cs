// 远程大招：带大招特效和文字
public class FarStrikeSkill : BossSkill
{
    public override void CastSkill()
    {
        // Base runs first, so the cooldown and attack animation start before the ultimate effect
        // loads.
        base.CastSkill();
        BasicBoss.ins.LoadEffect_Ultimate();
        BasicBoss.ins.LoadText_Ultimate();
    }
}

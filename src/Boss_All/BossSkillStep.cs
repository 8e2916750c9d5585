// 技能的一步：开始时做什么，何时可以进入下一步
public abstract class BossSkillStep
{
    /// <summary>
    /// Each concrete step must override both members, since neither has a base body.
    /// </summary>
    public abstract void BeginTheStep();

    public abstract bool CanSkipTheStep();
}

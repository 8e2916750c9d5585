// 度魔将的动画编号（与Enum_ZhutianAnimatorState同一套Animator）
public enum Enum_DuMoJiangAnimatorState
{
    idle = 0,
    bossShow = 2,
    attacked = 4,
    dead = 8
};

/// <summary>
/// The second and third variants use the same values as the first, so one integer means the same
/// state in all three.
/// </summary>
public enum Enum_DuMoJiang2AnimatorState
{
    idle = 0,
    bossShow = 2,
    attacked = 4,
    dead = 8
};

public enum Enum_DuMoJiang3AnimatorState
{
    idle = 0,
    bossShow = 2,
    attacked = 4,
    dead = 8
};

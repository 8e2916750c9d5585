// Boss相关的枚举

// Boss动画状态（各Boss再转换成自己的动画编号）
public enum Enum_BossAnimatorState
{
    idle,
    bossShow,
    attacked,
    dead
}

// Boss横向目标：跟随玩家/Boss的左右，或固定路段
public enum Enum_BossHorizonState
{
    followPlayer,
    leftPlayer,
    rightPlayer,
    midRoad,
    leftRoad,
    rightRoad,
    followBoss,
    leftBoss,
    rightBoss
}

// Boss与玩家的距离状态
public enum Enum_BossDisState
{
    /// <summary>
    /// Melee skills move to near on cast and back to far when the attack ends.
    /// </summary>
    near,
    far
}

// 飞来物体的方式
public enum Enum_BossPostureType
{
    followPlayer,
    StartAndEndPt
}

// 技能种类
public enum Enum_BossSkillType
{
    /// <summary>
    /// BossAI cycles through these with (start + i) % 4, so their order and count matter there.
    /// </summary>
    farNormal,
    farStrike,
    meleeNormal,
    meleeStrike
}

// 技能进行的阶段
public enum Enum_BossSkillStep
{
    prepareWalk,
    attack,
    ending
}

// 无尽模式Boss倒计时的阶段
public enum Enum_BossTimeSection
{
    First,
    Second,
    Third
}

// Boss近身攻击
public enum Enum_BossMeleeAttack
{
    /// <summary>
    /// These explicit numbers are what the melee skills pass to MeleeAttackManager.DoAttack.
    /// </summary>
    crossCut = 1,       //横切
    verticalCut = 2     //竖切
}

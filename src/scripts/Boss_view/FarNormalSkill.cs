// 远程普通技能：招式从Boss处向玩家飞来
public class FarNormalSkill : BossSkill
{
}

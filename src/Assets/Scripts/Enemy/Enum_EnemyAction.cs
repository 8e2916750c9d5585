// 敌人Animator的"enemyAction"取值
public enum Enum_EnemyAction
{
    /// <summary>
    /// These ints are written to the Animator parameter "enemyAction" and must match the
    /// controller's conditions. The value 3 is not used.
    /// </summary>
    Stand = 0,      // 站立
    Lie = 1,        // 倒地
    Fly = 2,        // 被击飞
    Shoot = 4,      // 射击
    Melee = 5       // 近战
}

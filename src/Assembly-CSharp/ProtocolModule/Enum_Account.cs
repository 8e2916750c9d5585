using UnityEngine;

/// <summary>
/// 账户相关的变量
/// </summary>

/// <summary>
/// 性别
/// </summary>
public enum Gender
{
    /// <summary>
    /// UNKNOW is 0, so an unset Gender reads as UNKNOW.
    /// </summary>
    UNKNOW,      // 未知
    MALE,        // 男
    FEMALE,      // 女
}

/*
 * Accumulates one endless run's results: item score, QTE score and count, max combo and kills per
 * enemy type. Reset clears all five for a new run. The getters convert these values: distance
 * counts one point per metre, the combo multiplier is iMaxCombat / 10, and a total score converts
 * to coins at 10 points per coin. Both divisions are integer divisions.
 */
using System.Collections.Generic;
using dradevan.Item;

/// <summary>
/// 本局无尽模式的成绩：路程、能量豆、QTE、连击和杀敌
/// </summary>
public class EndlessData
{
    public int iScore;              // 吃到的能量豆等道具的积分
    public int iScore_QTE;          // QTE得分
    public int iTimes_QTE;          // QTE次数
    public int iMaxCombat;          // 连击数
    public Dictionary<Enum_EnemyType, int> lstNumKillEnemy = new Dictionary<Enum_EnemyType, int>();

    private const int iCombatPerTime = 10;   // 每10连击加1倍
    private const int iScorePerCoin = 10;    // 每10分换1金币

    public void Reset()
    {
        iScore = 0;
        iScore_QTE = 0;
        iTimes_QTE = 0;
        iMaxCombat = 0;
        lstNumKillEnemy.Clear();
    }

    /// <summary>
    /// 路程得分：每米1分
    /// </summary>
    public int GetLuCheng_CoinNum(int iLuCheng)
    {
        return iLuCheng;
    }

    public int GetNengLiangDouSocre()
    {
        return iScore;
    }

    public int GetScoreQTE()
    {
        return iScore_QTE;
    }

    /// <summary>
    /// 连击倍数
    /// </summary>
    public int GetCombatTime()
    {
        // A combo of 27 gives 2, and anything below 10 gives 0.
        return iMaxCombat / iCombatPerTime;
    }

    /// <summary>
    /// 总分换算的金币
    /// </summary>
    public int GetCoinNum(int iScoreAll)
    {
        // 1234 points give 123 coins, and the remainder is dropped.
        return iScoreAll / iScorePerCoin;
    }
}

/*
 * Once per frame, while the boss singleton is active, idle and nothing is paused, counts down a
 * shared cooldown. When it runs out, asks the boss to cast one of the four skill types, then
 * restarts the cooldown. BossSkill.CastSkill clears bIdle, and IncompleteReset sets it again.
 */
using UnityEngine;

// Boss的AI：空闲且公共冷却结束时，挑一类技能释放
public class BossAI : MonoBehaviour
{
    [HideInInspector]
    public bool bIdle = false;          // 空闲，可放技能
    public float fCommonCD = 2f;        // 技能公共冷却
    private float fCommonCDRemain = 0f;

    void Update()
    {
        BasicBoss boss = BasicBoss.ins;
        if (boss == null || !boss.IsActive() || !bIdle || BasicBoss.bPause)
        {
            return;
        }
        if (GameMainBLL.isPauseAllExceptHero || Time.timeScale == 0)
        {
            return;
        }
        fCommonCDRemain -= Time.deltaTime;
        if (fCommonCDRemain > 0)
        {
            return;
        }

        // 随机从一类技能开始，放不出来就换下一类（CastSkill由各Boss实现）
        int iStart = Random.Range(0, 4);
        for (int i = 0; i < 4; i++)
        {
            // The loop stops only when a CastSkill receiver changes nSkillIndex from -1; for
            // example, start 3 tries 3, 0, 1, 2. The cooldown restarts even if none cast.
            boss.nSkillIndex = -1;
            boss.SendMessage("CastSkill", (Enum_BossSkillType)((iStart + i) % 4));
            if (boss.nSkillIndex != -1)
            {
                break;
            }
        }
        ResetCommonCD();
    }

    public void ResetCommonCD()
    {
        fCommonCDRemain = fCommonCD;
    }

    // 回到空闲
    public void IncompleteReset()
    {
        bIdle = true;
        ResetCommonCD();
    }
}

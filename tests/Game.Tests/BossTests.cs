/*
 * Drives the first stage's opening boss and a sword enemy through direct trigger touches, and
 * checks boss activation, the health bar, melee damage, knockback, coin bursts and chained
 * attacks. MeetBoss touches the boss's BossActive trigger on the player and hands back its
 * ZhutianTongzi component. All paths are built from the shared item prefix.
 */
using System.Collections.Generic;
using UnityEngine;
using dradevan.Item;
using Xunit;

public class BossTests : TestScene
{
    const string strItems = "GodBLL/God/GameMainRoot/GameMain/objBaseViewParent/itemManager/ItemGroup001/000/TempRoot/";
    const string strBoss = strItems + "004/001";     // 第一关第一段 100 米处的 Boss (Stage_1_01)

    // 玩家碰到 Boss 的出场触发器
    ZhutianTongzi MeetBoss()
    {
        Cmd("touch " + strPlayer + " " + strBoss + "/Triggers/BossActive");
        return GameObject.Find(strBoss).GetComponent<ZhutianTongzi>();
    }

    [Fact]
    public void BossActivatesAtItsTriggerLosesLifeToTheSkillAndDies()
    {
        StartRun();
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        // Before the boss appears the bar must not be active in the hierarchy; later checks use
        // the bar's own active flag.
        Assert.False(ui.objBossBlood.activeInHierarchy);       // Boss 出场前没有血条
        ZhutianTongzi boss = MeetBoss();
        Frames(20);
        Assert.True(boss.IsActive());
        Assert.True(ui.objBossBlood.activeSelf);
        // A full bar has a fill amount of 1.
        Assert.Equal(1f, ui.spriteBossBlood.fillAmount);

        // 玩家点技能按钮 (开跑时怒气是满的): 技能物体向前飞, 撞上 Boss 的受击盒子; 第一关的 Boss 挨一记技能就倒下
        Cmd("click GodBLL/God/GameMainRoot/GameMain/ClickSkill");
        Frames(60);
        // After 60 frames the skill lies beyond the boss along world z.
        Assert.True(Object.FindObjectOfType<HeroSkill>().transform.position.z > boss.transform.position.z);
        // One skill hit must leave exactly zero life.
        Assert.Equal(0f, boss.fBossLife);
        Assert.False(boss.IsActive());
        Assert.False(ui.objBossBlood.activeSelf);
        Assert.True(boss.GetComponent<ItemNode>().isBossDead);

        // 跑酷继续
        Frames(50);
        Assert.False(PlayerManager.ins.dead);
        Assert.False(GameMainBLL.ins.isGameOver);
    }

    [Fact]
    public void BossMeleeInThePlayersLaneTakesAHeart()
    {
        StartRun();
        MeetBoss();
        int iHeart = PlayerManager.ins.iHeart;
        // Gives the boss 300 frames to strike; only a loss of at least one heart is required.
        Frames(300);
        Assert.True(PlayerManager.ins.iHeart < iHeart);
    }

    // 路上 40 米处的刀兵进了攻击范围: 玩家出刀, 刀兵被打飞, 炸出金币, 金币飞到英雄身上, 算进金币
    [Fact]
    public void EnemyHitByTheAttackFliesOutAndDropsCoins()
    {
        StartRun();
        Frames(60);
        Transform enemy = GameObject.Find(strItems + "003/001").transform;
        Vector3 pos = enemy.position;
        // After 60 frames the enemy should be 4 to 8 units ahead along world forward.
        Assert.InRange(Vector3.Dot(enemy.position - PlayerManager.ins.transform.position, Vector3.forward), 4f, 8f);

        Cmd("touch " + strPlayer + " " + strItems + "003/001/Triggers/Attack");
        Frames(40);
        Assert.True(enemy.GetComponent<Enemy1>().bFly);
        Assert.True((enemy.position - pos).magnitude > 1f);
        int iCoins = System.Array.FindAll(Object.FindObjectsOfType<Money_EnemyBurst>(), m => m.name.StartsWith("Item_Money_EnemyBurst")).Length;
        Assert.InRange(iCoins, 1, 5); // iMinMoneyBurst .. iMaxMoneyBurst
        Frames(200);                                                 // 金币追上英雄, 被吃掉
        Assert.Equal(iCoins, GameMainBLL.ins.iStageEarnMoney);
    }

    // 一刀还没收又碰上要打的 (连击): 接着出下一刀, 打完收刀, 接着跑
    [Fact]
    public void ASecondAttackDuringTheFirstChainsAndEnds()
    {
        PlayerManager pm = StartRun();
        Frames(60);
        string strAttack = strItems + "003/001/Triggers/Attack";
        Cmd("touch " + strPlayer + " " + strAttack);
        Frames(5);
        // The second touch comes 5 frames after the first, while the first attack is still
        // playing.
        Cmd("touch " + strPlayer + " " + strAttack);
        Frames(100);
        // After 100 frames the animator state integer is back to moubing.
        Assert.Equal((int)Enum_PlayerAnimatorState.moubing, pm.playerAnimator.GetComponent<Animator>().GetInteger("iAnimatorState"));
    }
}

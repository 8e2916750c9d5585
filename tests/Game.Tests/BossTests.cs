using System.Collections.Generic;
using UnityEngine;
using dradevan.Item;
using Xunit;

public class BossTests : TestScene
{
    const string strItems = "GodBLL/God/GameMainRoot/objBaseViewParent/itemManager/ItemGroup001/000/TempRoot/";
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
        ZhutianTongzi boss = MeetBoss();
        boss.transform.Find("skill").GetComponent<MeleeNormalSkill>().enabled = false;
        Frames(150);
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        Assert.True(boss.IsActive());
        Assert.True(ui.objBossBlood.activeSelf);
        Assert.Equal(1f, ui.spriteBossBlood.fillAmount);

        // 玩家点技能按钮放技能, 技能物体飞过 Boss 的受击触发器
        Cmd("click GodBLL/God/GameMainRoot/ClickSkill");
        Frames(60);
        HeroSkill skill = Object.FindObjectOfType<HeroSkill>();
        Assert.Equal("HeroSkill", skill.tag);
        List<float> lstBlood = new List<float>();
        for (int i = 0; i < 50 && BasicBoss.AliveAndActive(); i++)
        {
            boss.transform.Find("Triggers/HitBoss").SendMessage("OnTriggerEnter", skill.collider);
            lstBlood.Add(ui.spriteBossBlood.fillAmount);
            Frames(30);
        }
        Assert.True(lstBlood.Count > 1 && lstBlood[0] < 1f && lstBlood[1] < lstBlood[0]);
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
        Frames(300);
        Assert.True(PlayerManager.ins.iHeart < iHeart);
    }

    // 路上 40 米处的刀兵进了攻击范围: 玩家出刀, 刀兵被打飞, 炸出金币
    [Fact]
    public void EnemyHitByTheAttackFliesOutAndDropsCoins()
    {
        StartRun();
        Frames(60);
        Transform enemy = GameObject.Find(strItems + "003/001").transform;
        Vector3 pos = enemy.position;
        Assert.InRange(Vector3.Dot(enemy.position - PlayerManager.ins.transform.position, Vector3.forward), 4f, 8f);

        Cmd("touch " + strPlayer + " " + strItems + "003/001/Triggers/Attack");
        Frames(40);
        Assert.True(enemy.GetComponent<Enemy1>().bFly);
        Assert.True((enemy.position - pos).magnitude > 1f);
        int iCoins = System.Array.FindAll(Object.FindObjectsOfType<Money_EnemyBurst>(), m => m.name.StartsWith("Item_Money_EnemyBurst")).Length;
        Assert.InRange(iCoins, 1, 5); // iMinMoneyBurst .. iMaxMoneyBurst
    }
}

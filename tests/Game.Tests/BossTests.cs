using System.Collections.Generic;
using UnityEngine;
using dradevan.Item;
using Xunit;

public class BossTests : TestScene
{
    // 主菜单后, 和选关界面一样载入 BigLoadingRoot, 跑进关卡
    void StartRun()
    {
        Start();
        Frames(60);
        dradevan.Tools.ConstValue.iStageIndex = 1;
        GameObject obj = Resources.Load(dradevan.Tools.ConstTools.GetPrefabPath("BigLoadingRoot", Enum_PrefabType.UI)) as GameObject;
        PathologicalGames.PoolManager.Pools["God"].Spawn(obj.transform).GetComponent<BigLoadingBLL>();
        Frames(40);
        GameMainBLL.ins.roadManager.isInitOver = true; // Stage_1 的数据还没有时, 读取条一直等路 (数据来了就删掉这行)
        Frames(60);
        PlayerManager.ins.tag = "Player";
    }

    // 关卡里的 Boss (prefab 不写出来): ItemNode, 出场触发器, 受击触发器, skill 上的技能
    ZhutianTongzi AddBoss()
    {
        GameObject go = new GameObject("Boss");
        go.isPlaceholder = true;
        go.transform.position = PlayerManager.ins.transform.position; // 关卡把它摆在路上
        ItemNode node = go.AddComponent<ItemNode>();
        node.type = Enum_ItemType.Enemy;
        node.enemyType = Enum_EnemyType.Boss_ZhutianTongzi;
        go.transform.Find("skill").gameObject.AddComponent<MeleeNormalSkill>();
        Trigger(go, "BossActive", Enum_ItemTriggerType.BossActive);
        Trigger(go, "HitBoss", Enum_ItemTriggerType.HitBoss);
        ZhutianTongzi boss = go.AddComponent<ZhutianTongzi>();
        Frames(2);
        return boss;
    }

    static void Trigger(GameObject boss, string name, Enum_ItemTriggerType type)
    {
        ItemTrigger t = boss.transform.Find(name).GetComponent<ItemTrigger>();
        t.type = type;
        t.itemNode = boss.GetComponent<ItemNode>();
    }

    // 玩家碰到 Boss 的出场触发器
    static void MeetBoss(ZhutianTongzi boss)
    {
        boss.transform.Find("BossActive").SendMessage("OnTriggerEnter", PlayerManager.ins.collider);
    }

    [Fact]
    public void BossActivatesAtItsTriggerLosesLifeToTheSkillAndDies()
    {
        StartRun();
        ZhutianTongzi boss = AddBoss();
        boss.transform.Find("skill").GetComponent<MeleeNormalSkill>().enabled = false;
        MeetBoss(boss);
        Frames(150);
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        Assert.True(boss.IsActive());
        Assert.True(ui.objBossBlood.activeSelf);
        Assert.Equal(1f, ui.spriteBossBlood.fillAmount);

        // 玩家的技能 (雷光斩) 飞过 Boss 的受击触发器
        GameObject skill = new GameObject("LeiGuangZhan");
        skill.tag = "HeroSkill";
        skill.AddComponent<LeiGuangZhan>();
        skill.AddComponent<BoxCollider>();
        Frames(1);
        List<float> lstBlood = new List<float>();
        for (int i = 0; i < 50 && BasicBoss.AliveAndActive(); i++)
        {
            boss.transform.Find("HitBoss").SendMessage("OnTriggerEnter", skill.GetComponent<Collider>());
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
        ZhutianTongzi boss = AddBoss();
        MeetBoss(boss);
        int iHeart = PlayerManager.ins.iHeart;
        Frames(300);
        Assert.True(PlayerManager.ins.iHeart < iHeart);
    }

    // 路上的刀兵 (prefab 不写出来) 进了攻击范围: 玩家出刀, 刀兵被打飞, 炸出金币
    [Fact]
    public void EnemyHitByTheAttackFliesOutAndDropsCoins()
    {
        StartRun();
        GameObject prefab = new GameObject("Enemy_DaoBing");
        prefab.isPlaceholder = true;
        ItemNode node = prefab.AddComponent<ItemNode>();
        node.type = Enum_ItemType.Enemy;
        node.enemyType = Enum_EnemyType.Human1;
        prefab.AddComponent<Enemy1>();
        Trigger(prefab, "Attack", Enum_ItemTriggerType.Attack);
        Transform enemy = PathologicalGames.PoolManager.Pools[ItemManager.strPoolName].Spawn(prefab.transform, ItemManager.ins.transform);
        enemy.position = PlayerManager.ins.transform.position + PlayerManager.ins.transform.forward * 3f; // 路把它摆在玩家前面
        Vector3 pos = enemy.position;

        enemy.Find("Attack").SendMessage("OnTriggerEnter", PlayerManager.ins.collider);
        Frames(40);
        Assert.True(enemy.GetComponent<Enemy1>().bFly);
        Assert.True((enemy.position - pos).magnitude > 1f);
        int iCoins = System.Array.FindAll(Object.FindObjectsOfType<Money_EnemyBurst>(), m => m.name.StartsWith("Item_Money_EnemyBurst")).Length;
        Assert.InRange(iCoins, 1, 5); // iMinMoneyBurst .. iMaxMoneyBurst
    }

    // 遇到 QTE: 箭头题, 吃到答案方向的箭头赢, 吃到别的输
    [Fact]
    public void QteAnsweredRightWinsAndWrongLoses()
    {
        StartRun();
        GameUIRootBLL ui = GameMainBLL.ins.uiRootBLL;
        foreach (bool bRight in new bool[] { true, false })
        {
            QTEViewBLL.QTENode q = new QTEViewBLL.QTENode();
            q.answer = Enum_Direction.Up; q.arrowLeft = Enum_Direction.Up; q.arrowRight = Enum_Direction.Down;
            ui.QTE_SetView(1, Vector3.zero, new List<QTEViewBLL.QTENode> { q });
            QTEViewBLL view = Object.FindObjectOfType<QTEViewBLL>();
            Assert.True(view.objRoot.activeSelf);
            Assert.Equal("QTE_Up", view.spriteArrowLeft.spriteName);

            GameObject arrow = new GameObject("Arrow");
            ItemNode node = arrow.AddComponent<ItemNode>();
            node.type = Enum_ItemType.Arrow;
            node.direction = bRight ? Enum_Direction.Up : Enum_Direction.Down;
            ItemTrigger t = arrow.AddComponent<ItemTrigger>();
            t.itemNode = node;
            t.type = Enum_ItemTriggerType.Eat;
            t.OnTriggerEnter(PlayerManager.ins.collider);
            Frames(2);
            Assert.Equal(bRight, ui.QTE_GetPrevResult());
            Assert.False(view.objRoot.activeSelf);
        }
    }
}
